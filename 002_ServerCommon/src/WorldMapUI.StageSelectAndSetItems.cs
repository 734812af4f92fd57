/*
 * Builds and fills the world-map popups: the stage info popup opened from stage buttons in three
 * area groups, the first-clear reward popup, and the piece-item screen where pieces are crafted
 * into equipment or sold. Each handler learns its target from a GameObject name parsed as an
 * integer, either the pressed button's own name or its parent's, and looks the rest up in the
 * shared data tables. Popup state is kept in shared flags such as bOpenPopup, bOpenSellPopup and
 * bMakeSetItem, and the close handler for the piece screen checks them before hiding it. Piece
 * counts live in gPieceList, which the piece UI reads for display and sorting. Server requests
 * share the packet list: it is cleared, filled, sent through NetworkCS with RevDelegate, and
 * NetworkRev is started for the same packet type.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public partial class WorldMapUI : MonoBehaviour {
    /// <summary>
    /// Opens the info popup for a stage button in the continent area: the button name is the local
    /// stage number, which CalcContinentStageNumber turns into the global stage used for every
    /// table lookup. The seal and forgotten-island handlers below follow the same steps and differ
    /// only in the number converter and the title keys.
    /// </summary>
    public void SelectContinentStageBtn() {
        // The limit is one past the highest cleared stage, so the next unplayed stage can still be
        // inspected: with maxclearlevel 12, stages up to 13 open the popup and stage 14 does not.
        int maxStage = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
        // int.Parse throws if the button name is not a plain integer, so stage buttons must be
        // named by number.
        int SelectedStage = CalcContinentStageNumber(int.Parse(UIButton.current.name));

        if (SelectedStage <= maxStage)     //최고 클리어 단계 이하만 출력하기
        {
            // These steps run only for a reachable stage; for a locked stage only the three
            // SetActive calls after this block run.
            bOpenPopup = true;
            ToolTip.SetActive(false);
            InfoPopup.SetActive(true);
            CurrnetStage = SelectedStage;

            // The title comes from CurrentArea; a value outside the four cases leaves the previous
            // title text in place.
            switch ((eContinentArea)CurrentArea) {
                case eContinentArea.AREA1:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 69);
                    break;
                case eContinentArea.AREA2:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 70);
                    break;
                case eContinentArea.AREA3:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 71);
                    break;
                case eContinentArea.AREA4:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 72);
                    break;
            }
           

            // The stage label shows the raw button name, which is the local number within the
            // area, not the converted SelectedStage.
            InfoPopup.transform.FindChild("stage").GetComponent<UILabel>().text = UIButton.current.transform.name;

            Transform monsterTr = InfoPopup.transform.FindChild("monster");
            // Counts down from the last child so each GetChild index stays in range even if
            // destroying a child removes it from the list at once; this clears icons left from the
            // previously opened stage.
            for (int i = monsterTr.childCount; i > 0; i--) {
                NGUITools.Destroy(monsterTr.GetChild(i - 1).gameObject);
            }

            // Copies the six monster fields into an array so one loop can handle them; a value of
            // 0 marks an empty slot.
            int[] heroList = new int[6];

            // The same global stage number keys both the monster row here and the reward list
            // below.
            ServerCommon.DataTables.AdventureLevelBaseInfo baseInfoNode = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(SelectedStage);
            heroList[0] = baseInfoNode.monster1;
            heroList[1] = baseInfoNode.monster2;
            heroList[2] = baseInfoNode.monster3;
            heroList[3] = baseInfoNode.monster4;
            heroList[4] = baseInfoNode.monster5;
            heroList[5] = baseInfoNode.monster6;

            for (int i = 0; i < heroList.Length; i++)            //0이 아닌것만 보여주기
            {
                // The slot index i, not a running count of shown monsters, is passed to
                // SetInfoIcon, so skipped zeros still advance it.
                if (heroList[i] != 0) {
                    // bandline is true for a monster whose next slot is empty or that sits in the
                    // last slot. Example: monsters {5, 8, 0, 3, 0, 0} give false for slot 0 and
                    // true for slots 1 and 3.
                    bool bandline = false;
                    if (i == heroList.Length - 1)//맨 마지막 원소일 경우
                    {
                        bandline = true;
                    } else if (heroList[i + 1] == 0)    //다음 원소 값이 0일 경우 출력
                    {
                        bandline = true;
                    }
                    //0 이 아닐 때
                    SetInfoIcon(ServerCommon.RewardType.Hero, monsterTr, StageRewardicon, i, heroList[i], true, bandline);
                }
            }
            // The monster grid is laid out at once, while the reward grid below is laid out a
            // frame later through SortGrid.
            monsterTr.GetComponent<UIGrid>().Reposition();

            Transform rewardTr = InfoPopup.transform.FindChild("Scroll View/reward");
            for (int i = rewardTr.childCount; i > 0; i--) {
                NGUITools.Destroy(rewardTr.GetChild(i - 1).gameObject);
            }

            // Every reward row for the stage becomes one icon in the order Find returns them;
            // rdtype picks the icon kind and rdv1 is passed as its value.
            List<ServerCommon.DataTables.AdventureLevelRewardTable.Node> adventureNodeLst = TableManagerCS.instance.AdventureLevelRewardTable.Find(SelectedStage);        //현재 스테이지 보상 리스트
            for (int i = 0; i < adventureNodeLst.Count; i++) {
                SetInfoIcon(adventureNodeLst[i].rdtype, rewardTr, StageRewardicon, i, adventureNodeLst[i].rdv1, false, false, true);
            }
            StartCoroutine(SortGrid(rewardTr.GetComponent<UIGrid>()));

        }
        // These run whether or not the stage was reachable, so clicking a locked stage still hides
        // both dimension reward panels and turns on the fourth child of the popup's Sprite object.
        ContinentDimensionRewardInfo.SetActive(false);
        DimensionRewardInfo.SetActive(false);
        InfoPopup.transform.FindChild("Sprite").GetChild(3).gameObject.SetActive(true);
    }
    /// <summary>
    /// Same flow as the continent handler, with CalcSealStageNumber converting the button number
    /// and title keys 77 to 80 chosen through eSealArea.
    /// </summary>
    public void SelectSealStageBtn() {
        int maxStage = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
        int SelectedStage = CalcSealStageNumber(int.Parse(UIButton.current.name));


        if (SelectedStage <= maxStage)     //최고 클리어 단계 이하만 출력하기
        {
             bOpenPopup = true;
            ToolTip.SetActive(false);
            InfoPopup.SetActive(true);
            CurrnetStage = SelectedStage;

            switch ((eSealArea)CurrentArea) {
                case eSealArea.AREA1:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",77);   
                    break;
                case eSealArea.AREA2:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",78); 
                    break;
                case eSealArea.AREA3:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",79);                                                             
                    break;
                case eSealArea.AREA4:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",80);                                                             
                    break;
            }

            InfoPopup.transform.FindChild("stage").GetComponent<UILabel>().text = UIButton.current.transform.name;

            Transform monsterTr = InfoPopup.transform.FindChild("monster");
            for (int i = monsterTr.childCount; i > 0; i--) {
                NGUITools.Destroy(monsterTr.GetChild(i - 1).gameObject);
            }

            int[] heroList = new int[6];

            ServerCommon.DataTables.AdventureLevelBaseInfo baseInfoNode = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(SelectedStage);
            heroList[0] = baseInfoNode.monster1;
            heroList[1] = baseInfoNode.monster2;
            heroList[2] = baseInfoNode.monster3;
            heroList[3] = baseInfoNode.monster4;
            heroList[4] = baseInfoNode.monster5;
            heroList[5] = baseInfoNode.monster6;

            for (int i = 0; i < heroList.Length; i++)               //0이 아닌것만 보여주기
            {
                if (heroList[i] != 0) {
                    bool bandline = false;
                    if (i == heroList.Length - 1)   //맨 마지막 원소일 경우
                    {
                        bandline = true;
                    } else if (heroList[i + 1] == 0)    //다음 원소 값이 0일 경우 출력
                    {
                        bandline = true;
                    }
                    SetInfoIcon(ServerCommon.RewardType.Hero, monsterTr, StageRewardicon, i, heroList[i], true, bandline);
                }
            }
            monsterTr.GetComponent<UIGrid>().Reposition();

            Transform rewardTr = InfoPopup.transform.FindChild("Scroll View/reward");
            for (int i = rewardTr.childCount; i > 0; i--) {
                NGUITools.Destroy(rewardTr.GetChild(i - 1).gameObject);
            }

            List<ServerCommon.DataTables.AdventureLevelRewardTable.Node> adventureNodeLst = TableManagerCS.instance.AdventureLevelRewardTable.Find(SelectedStage);       //현재 스테이지 보상 리스트
            for (int i = 0; i < adventureNodeLst.Count; i++) {
                SetInfoIcon(adventureNodeLst[i].rdtype, rewardTr, StageRewardicon, i, adventureNodeLst[i].rdv1, false, false, true);
            }
            StartCoroutine(SortGrid(rewardTr.GetComponent<UIGrid>()));

        }
        ContinentDimensionRewardInfo.SetActive(false);
        DimensionRewardInfo.SetActive(false);
        InfoPopup.transform.FindChild("Sprite").GetChild(3).gameObject.SetActive(true);
    }
    /// <summary>
    /// Same flow again with CalcForgottenIslandStageNumber; the area is also read as eSealArea, and
    /// titles come from keys 95 to 98.
    /// </summary>
    public void SelectForgottenIslandStageBtn() {
        int maxStage = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel + 1;
        int SelectedStage = CalcForgottenIslandStageNumber(int.Parse(UIButton.current.name));


        if (SelectedStage <= maxStage)     //최고 클리어 단계 이하만 출력하기
        {
             bOpenPopup = true;
            ToolTip.SetActive(false);
            InfoPopup.SetActive(true);
            CurrnetStage = SelectedStage;

            switch ((eSealArea)CurrentArea) {
                case eSealArea.AREA1:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 95);
                    break;
                case eSealArea.AREA2:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",96); 
                    break;
                case eSealArea.AREA3:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map",97);
                    break;
                case eSealArea.AREA4:
                    InfoPopup.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("Map", 98);
                    break;
            }

            InfoPopup.transform.FindChild("stage").GetComponent<UILabel>().text = UIButton.current.transform.name;

            Transform monsterTr = InfoPopup.transform.FindChild("monster");
            for (int i = monsterTr.childCount; i > 0; i--) {
                NGUITools.Destroy(monsterTr.GetChild(i - 1).gameObject);
            }

            int[] heroList = new int[6];

            ServerCommon.DataTables.AdventureLevelBaseInfo baseInfoNode = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(SelectedStage);
            heroList[0] = baseInfoNode.monster1;
            heroList[1] = baseInfoNode.monster2;
            heroList[2] = baseInfoNode.monster3;
            heroList[3] = baseInfoNode.monster4;
            heroList[4] = baseInfoNode.monster5;
            heroList[5] = baseInfoNode.monster6;

            for (int i = 0; i < heroList.Length; i++)               //0이 아닌것만 보여주기
            {
                if (heroList[i] != 0) {
                    bool bandline = false;
                    if (i == heroList.Length - 1)   //맨 마지막 원소일 경우
                    {
                        bandline = true;
                    } else if (heroList[i + 1] == 0)    //다음 원소 값이 0일 경우 출력
                    {
                        bandline = true;
                    }
                    SetInfoIcon(ServerCommon.RewardType.Hero, monsterTr, StageRewardicon, i, heroList[i], true, bandline);
                }
            }
            monsterTr.GetComponent<UIGrid>().Reposition();

            Transform rewardTr = InfoPopup.transform.FindChild("Scroll View/reward");
            for (int i = rewardTr.childCount; i > 0; i--) {
                NGUITools.Destroy(rewardTr.GetChild(i - 1).gameObject);
            }

            List<ServerCommon.DataTables.AdventureLevelRewardTable.Node> adventureNodeLst = TableManagerCS.instance.AdventureLevelRewardTable.Find(SelectedStage);       //현재 스테이지 보상 리스트
            for (int i = 0; i < adventureNodeLst.Count; i++) {
                SetInfoIcon(adventureNodeLst[i].rdtype, rewardTr, StageRewardicon, i, adventureNodeLst[i].rdv1, false, false, true);
            }
            StartCoroutine(SortGrid(rewardTr.GetComponent<UIGrid>()));

        }
        ContinentDimensionRewardInfo.SetActive(false);
        DimensionRewardInfo.SetActive(false);
        InfoPopup.transform.FindChild("Sprite").GetChild(3).gameObject.SetActive(true);
    }
    /// <summary>
    /// Waits one frame before laying out the grid, so Reposition runs after the clearing and icon
    /// creation the caller did earlier in the same frame.
    /// </summary>
    IEnumerator SortGrid(UIGrid grid) {
        yield return null;
        grid.Reposition();
    }

    /// <summary>
    /// Shows what the first clear of a stage awards. The pressed button sits under the stage node,
    /// so the stage number comes from the parent's name and is converted by the converter matching
    /// the current scenario area.
    /// </summary>
    public void SelectFCInfoBtn() {
        // Does nothing while any tutorial is running.
        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None) return;

        // Outside scenario mode, or for a scenario state not listed, the stage stays 0 and the
        // reward is read from the table row for stage 0.
        int scenarioStage = 0;

        if (ManagerCS.instance.WorldMap_State == WorldMapState.SCENARIO) {
            if (ManagerCS.instance.Scenario_State == ScenarioState.ARMES)
                scenarioStage = CalcStageNumber(int.Parse(UIButton.current.transform.parent.name));
            else if (ManagerCS.instance.Scenario_State == ScenarioState.CONTINENT)
                scenarioStage = CalcContinentStageNumber(int.Parse(UIButton.current.transform.parent.name));
            else if (ManagerCS.instance.Scenario_State == ScenarioState.SEAL)
                scenarioStage = CalcSealStageNumber(int.Parse(UIButton.current.transform.parent.name));
            else if (ManagerCS.instance.Scenario_State == ScenarioState.FORGOTTEN_ISLAND)
                scenarioStage = CalcForgottenIslandStageNumber(int.Parse(UIButton.current.transform.parent.name));
        }

        // fc_rewardtype picks the branch below; fc_rewardv1 is used as a hero id for Hero, an
        // equipment id for Equip, an amount for Gold, Gems and DPlayPoint, and a coupon uidx for
        // RandomCoupon.
        ServerCommon.RewardType rewardType = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(scenarioStage).fc_rewardtype;
        int idx = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(scenarioStage).fc_rewardv1;
        Debug.Log(rewardType +" "+ idx);
        GameObject iconObj = FCInfoPopup.transform.FindChild("Icon/CharIcon").gameObject;
        GameObject nameObj = FCInfoPopup.transform.FindChild("Icon/Name").gameObject;
        GameObject starObj = FCInfoPopup.transform.FindChild("Icon/Star").gameObject;
        GameObject starBackObj = FCInfoPopup.transform.FindChild("Icon/Star_back").gameObject;
        GameObject randomBoxObj = FCInfoPopup.transform.FindChild("Icon/PickIcon").gameObject;
        UILabel labelText = FCInfoPopup.transform.FindChild("Label").GetComponent<UILabel>();
        UISprite bgSprite = FCInfoPopup.transform.FindChild("Icon/iconback").GetComponent<UISprite>();

        // Every optional part is hidden first so leftovers from the previous reward do not show;
        // each branch then turns on only what its reward type needs. A type with no branch leaves
        // only the name and background visible, with their previous text and color.
        iconObj.SetActive(false);
        starObj.SetActive(false);
        starBackObj.SetActive(false);
        randomBoxObj.SetActive(false);

        nameObj.SetActive(true);
        bgSprite.gameObject.SetActive(true);

        if (rewardType == ServerCommon.RewardType.Hero)   //기사 보상
        {
            iconObj.SetActive(true);
            iconObj.GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));
            nameObj.GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(idx);

            starObj.SetActive(true);
            starBackObj.SetActive(true);
            // The hero grade picks both the star sprite and the background color; the equipment
            // branch does the same with the item grade.
            int star = TableManagerCS.instance.HeroTable.GetGrade(idx);
            UISprite grade = starObj.GetComponent<UISprite>();
            grade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, star);
            grade.MakePixelPerfect();
            grade.transform.localScale = DefineClass.VECTOR_06;
            bgSprite.color = DefineClass.getHeroBackColor(star);
            labelText.text = SSLocalization.Format("popupCS", 19);     //전리품

        } else if (rewardType == ServerCommon.RewardType.Equip)   //장비
        {
            iconObj.SetActive(true);
            iconObj.GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(idx).g_index);
            nameObj.GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility(idx).names;



            starObj.SetActive(true);
            starBackObj.SetActive(true);
            int star = TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;
            UISprite grade = starObj.GetComponent<UISprite>();
            grade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, star);
            grade.MakePixelPerfect();
            grade.transform.localScale = DefineClass.VECTOR_06;
            bgSprite.color = DefineClass.getEquipBackColor(star);
            labelText.text = SSLocalization.Format("popupCS", 20);     //전리품

        } else if (rewardType == ServerCommon.RewardType.Gold)
        {
            iconObj.SetActive(true);
            // For currencies the icon is a fixed texture and idx is inserted into the localized
            // name as the amount, so idx 500 formats the "popupCS" 21 text with 500.
            iconObj.GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
            nameObj.GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 21, idx);

            bgSprite.color = DefineClass.DEFAULT_BGCOLOR;
            labelText.text = SSLocalization.Format("popupCS", 22);     //획득 가능한 보상
        } else if (rewardType == ServerCommon.RewardType.Gems)         //보석
        {
            iconObj.SetActive(true);
            iconObj.GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
            // Lifts the gem icon 21 units up within its parent.
            iconObj.transform.localPosition = new Vector3(0, 21, 0);
            nameObj.GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 23, idx);     //보석 + idx + 개

            bgSprite.color = DefineClass.DEFAULT_BGCOLOR;
            labelText.text = SSLocalization.Format("popupCS", 22);     //획득 가능한 보상
        } else if (rewardType == ServerCommon.RewardType.DPlayPoint)         //열쇠
        {
            iconObj.SetActive(true);
            iconObj.GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "key_e_i");
            iconObj.transform.localPosition = new Vector3(0, 21, 0);
            nameObj.GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 24, idx);     //열쇠 + idx + 개

            bgSprite.color = DefineClass.DEFAULT_BGCOLOR;
            labelText.text = SSLocalization.Format("popupCS", 22);     //획득 가능한 보상
        } else if (rewardType == ServerCommon.RewardType.RandomCoupon)   //랜덤쿠폰
        {
            // Coupons show no texture icon; the PickIcon sprite is turned on instead, and both its
            // sprite and the name come from the coupon row whose uidx matches idx.
            nameObj.GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == idx).names;
            randomBoxObj.SetActive(true);
            randomBoxObj.GetComponent<UISprite>().spriteName = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == idx).g_index;

            bgSprite.color = DefineClass.DEFAULT_BGCOLOR;
            labelText.text = SSLocalization.Format("popupCS", 25);     //상자를 획득 시
        }

        // bOpenPopup is set after all fields are filled; SelectCloseFCInfoBtn clears it again.
        bOpenPopup = true;
        FCInfoPopup.SetActive(true);

    }

    public void SelectCloseFCInfoBtn() {
        bOpenPopup = false;
        FCInfoPopup.SetActive(false);
    }

    // 피스아이템 전체 UI 만들기
    void initSetItemPopup(List<ServerCommon.ItemArticle> changelist, bool _result = false) {
        // Refreshes the slots of the piece grid, whose children are named by piece idx. With
        // _result false each slot is rebuilt from gPieceList; with _result true only slots whose
        // idx appears in changelist are updated, and their new counts are first written into
        // gPieceList so the sort below and later sells use them.
        Transform iter = null;
        ServerCommon.ItemArticle pieceItem = null;
        int pieceCnt = 0;
        int needCnt = 0;
        int pieceIdx = 0;
        if (_result) {
            for (int i = 0; i < setItemListGrid.transform.childCount; i++) {
                iter = setItemListGrid.transform.GetChild(i);
                pieceIdx = int.Parse(iter.name);
                pieceCnt = 0;
                pieceItem = changelist.Find(row => row.idx == pieceIdx);
                if (pieceItem != null) {
                    pieceCnt = pieceItem.cnt;
                    // The piece must already be in gPieceList, since the count is written into the
                    // entry that Find returns.
                    gPieceList.Find(row => row.idx == pieceItem.idx).cnt = pieceCnt;
                    needCnt = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == pieceIdx).exCnt;

                    // A slot is locked by donttouch until enough pieces are owned, and both sell
                    // buttons are masked when none are owned. Example: 3 owned of 10 needed gives
                    // a gauge of 0.3, donttouch on and both masks off.
                    iter.FindChild("donttouch").gameObject.SetActive((pieceCnt < needCnt));
                    iter.FindChild("sell_all/Mask").gameObject.SetActive((pieceCnt == 0));
                    iter.FindChild("sell_each/Mask").gameObject.SetActive((pieceCnt == 0));
                    // Casting both values to float keeps the fraction; integer division would give
                    // 0 for any count below the need.
                    iter.FindChild("gauge").GetComponent<UIProgressBar>().value = (float)pieceCnt / (float)needCnt;
                    iter.FindChild("gauge/value").GetComponent<UILabel>().text = SSLocalization.Format("Map", 61, pieceCnt, needCnt);
                }
            }
        } else {
            for (int i = 0; i < setItemListGrid.transform.childCount; i++) {
                iter = setItemListGrid.transform.GetChild(i);
                pieceIdx = int.Parse(iter.name);
                pieceCnt = 0;
                // A piece missing from gPieceList counts as 0, so its slot shows an empty gauge,
                // is locked and has both sell buttons masked.
                pieceItem = gPieceList.Find(row => row.idx == pieceIdx);
                if (pieceItem != null) {
                    pieceCnt = pieceItem.cnt;
                }
                // exCnt from the piece table is the number of pieces needed, used both as the
                // gauge maximum and as the lock threshold.
                needCnt = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == pieceIdx).exCnt;

                iter.FindChild("donttouch").gameObject.SetActive((pieceCnt < needCnt));
                iter.FindChild("sell_all/Mask").gameObject.SetActive((pieceCnt == 0));
                iter.FindChild("sell_each/Mask").gameObject.SetActive((pieceCnt == 0));
                iter.FindChild("gauge").GetComponent<UIProgressBar>().value = (float)pieceCnt / (float)needCnt;
                iter.FindChild("gauge/value").GetComponent<UILabel>().text = SSLocalization.Format("Map", 61, pieceCnt, needCnt);
            }
        }
        // The custom sort orders slots by owned count from high to low and breaks ties by
        // ascending idx. Example: idx 101 with 2, 102 with 5 and 103 with 2 end up as 102, 101,
        // 103.
        setItemListGrid.sorting = UIGrid.Sorting.Custom;
        setItemListGrid.onCustomSort = (a, b) =>
        {
            // Both names are parsed as piece idx, so every grid child must be named by a number; a
            // piece not in gPieceList sorts as if 0 were owned.
            int[] idx = new int[2] { int.Parse(a.name), int.Parse(b.name) };
            int[] pList = new int[2] { 0, 0 };
            ServerCommon.ItemArticle tempPiece = null;
            for (int i = 0; i < idx.Length; ++i) {
                tempPiece = gPieceList.Find(row => row.idx == idx[i]);
                if (tempPiece != null) {
                    pList[i] = tempPiece.cnt;
                }
            }

            if (pList[0] == pList[1]) { return idx[0].CompareTo(idx[1]); }
            if (pList[0] > pList[1]) { return -1; }
            if (pList[0] < pList[1]) { return 1; }
            return 0;
        };
        // The new sort takes effect only at this Reposition; ResetPosition then scrolls the list
        // back to its start.
        setItemListGrid.Reposition();

        setItemListScroll.ResetPosition();
    }
    public void SelectCloseSetItemBtn() {
        // The piece screen stays open while crafting, the small popup or the sell popup is in
        // progress, so a close press during them is ignored.
        if (bMakeSetItem == false && bOpenSmallPopup == false && bOpenSellPopup == false) {
            bOpenPopup = false;
            setItemPopup.SetActive(false);
        }
    }
    void SelectSetItemBtn() {
        // Asks the server for the piece data; the cleared packet carries no arguments, and
        // NetworkRev waits for the reply of this packet type.
        packet.Clear();
        NetworkCS.instance.Connect(ServerCommon.PacketType.PieceExchange_GetRequestParameter, packet, RevDelegate);
        StartCoroutine(NetworkRev(ServerCommon.PacketType.PieceExchange_GetRequestParameter));

    }

    /// <summary>
    /// The button's parent is named by the piece idx. relReward_v1 of that piece row is the
    /// finished equipment's uidx, used only to name the item in the confirm text; crafting starts
    /// in CreateSetItem only if the player confirms.
    /// </summary>
    void SelectCreateSetItemBtn() {
        // 만들 피스 슬롯의 idx 값
        int idx = int.Parse(UIButton.current.transform.parent.name);

        // 완성품 idx 값
        int setIdx = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == idx).relReward_v1;

        // 만들 피스 정보
        ServerCommon.ItemArticle createPiece = gPieceList.Find(row => row.idx == idx);

        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Map", 63, TableManagerCS.instance.EquipItemTable.ItemAbilities.Find(row => row.uidx == setIdx).names)
            , () => CreateSetItem(createPiece));
    }

    /// <summary>
    /// Checks the cost and the piece count on the client before sending the craft request, and
    /// stops with a popup at the first failed check.
    /// </summary>
    private void CreateSetItem(ServerCommon.ItemArticle piece) {
        ServerCommon.DataTables.PieceItemTable.PieceItemDesc spendItemInfo = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == piece.idx);
        //재화 차감
        switch (spendItemInfo.spendType) {
            // The owned balance of the spend type is compared with spendValue; gem and gold
            // shortages pass a store shortcut as the popup's action, while a ruby shortage shows a
            // plain OK popup.
            case ServerCommon.RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < spendItemInfo.spendValue)  //젬부족
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Map", 65), _uiController._FinaceObject.GoStoreDia);
                    return;
                }
                break;
            case ServerCommon.RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < spendItemInfo.spendValue)   //골드부족
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Map", 66), _uiController._FinaceObject.GoStoreGold);
                    return;
                }
                break;
            case ServerCommon.RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < spendItemInfo.spendValue)    //루비 부족
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 67));
                    return;
                }
                break;
            // Other spend types get no balance check here.
            default:
                break;
        }

        // With 7 pieces owned and exCnt 10 the piece popup is shown and no request is sent.
        if (piece.cnt < spendItemInfo.exCnt) {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 64));
            return;
        }

        // The piece article itself is the only argument of the craft request.
        packet.Clear();
        packet.Add(piece);
        NetworkCS.instance.Connect(ServerCommon.PacketType.PieceExchange_CommitEquipCraftRequestParameter, packet, RevDelegate);
        StartCoroutine(NetworkRev(ServerCommon.PacketType.PieceExchange_CommitEquipCraftRequestParameter));

    }

    /// <summary>
    /// 해당 piece 전부 판매
    /// </summary>
    void SelectSellAllSetItem() {
        // 판매할 피스 슬롯의 idx 값
        int idx = int.Parse(UIButton.current.transform.parent.name);

        // 완성품 idx 값    = 시트아이템에서는 필요 없는 정보(변수는 남겨둠)
        int setIdx = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == idx).relReward_v1;

        // 판매할 피스 정보
        ServerCommon.ItemArticle sellPiece = gPieceList.Find(row => row.idx == idx);

        // Passes the whole owned count, so every piece of that kind is offered for sale in one
        // step.
        SellSetItemPiecePopup(sellPiece, sellPiece.cnt);
    }
    /// <summary>
    /// 해당 piece를 선택해서 판매한다.
    /// </summary>
    void SelectSellEachSetItem() {
        // 판매할 피스 슬롯의 idx 값
        int idx = int.Parse(UIButton.current.transform.parent.name);

        // Opens the sell popup for one piece kind, where the player picks an amount with the arrow
        // buttons before selling. pieceInfo and pieceDesc come from the same table lookup, and the
        // popup opens only when that row exists.
        ServerCommon.DataTables.PieceItemTable.PieceItemDesc pieceInfo = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == idx);
        if (pieceInfo != null) {
            bOpenSellPopup = true;
            sellPopup.SetActive(true);

            // sellCount, bPress and the two coroutine handles are locals captured by the button
            // handlers below, so each opening of the popup starts with fresh values shared only by
            // that opening's handlers.
            int sellCount = 0;
            ServerCommon.ItemArticle sellPiece = gPieceList.Find(row => row.idx == idx);
            ServerCommon.DataTables.PieceItemTable.PieceItemDesc pieceDesc = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == idx);

            sellPopup.transform.FindChild("iteminfo/back/icon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, pieceInfo.resName);
            sellPopup.transform.FindChild("iteminfo/back/name").GetComponent<UILabel>().text = pieceDesc.name;
            sellPopup.transform.FindChild("iteminfo/back/count").GetComponent<UILabel>().text = SSLocalization.Format("Map", 91, sellPiece.cnt);

            UILabel count = sellPopup.transform.FindChild("sell_info/count").GetComponent<UILabel>();
            UILabel price = sellPopup.transform.FindChild("sell_btn/price").GetComponent<UILabel>();
            count.text = "0";
            price.text = "0";
            bool bPress = false;
            IEnumerator iPlusPress = null;
            UIEventTrigger plusButton = sellPopup.transform.FindChild("sell_info/rightarrow").GetComponent<UIEventTrigger>();
            // EventDelegate.Set replaces any earlier handler, so reopening the popup for another
            // piece does not stack handlers from the previous one.
            EventDelegate.Set(plusButton.onPress, () => {
                bPress = true;
                iPlusPress = LongPress(() => {
                    sellCount++;
                    // The count wraps: past the owned count it returns to 0. Example: 4 owned at
                    // sellPrice 50 step through 1, 2, 3, 4 with a price of 200, then back to 0 and
                    // 0.
                    if (sellCount > sellPiece.cnt) {
                        sellCount = 0;
                    }
                    count.text = sellCount.ToString();
                    price.text = (sellCount * pieceDesc.sellPrice).ToString(); 
                });
                StartCoroutine(iPlusPress);
            });
            // Releasing stops the repeat started on press; bPress is shared by both arrows.
            EventDelegate.Set(plusButton.onRelease, () => {
                bPress = false;
                if (iPlusPress != null) StopCoroutine(iPlusPress);
            });

            IEnumerator iMinusPress = null;
            UIEventTrigger minusButton = sellPopup.transform.FindChild("sell_info/leftarrow").GetComponent<UIEventTrigger>();
            EventDelegate.Set(minusButton.onPress, () => {
                bPress = true;
                iMinusPress = LongPress(() => {
                    sellCount--;
                    // Below 0 the count wraps up to the full owned count, so one press from 0
                    // selects all pieces.
                    if (sellCount < 0) {
                        sellCount = sellPiece.cnt;
                    }
                    count.text = sellCount.ToString();
                    price.text = (sellCount * pieceDesc.sellPrice).ToString(); 
                });
                StartCoroutine(iMinusPress);
            });
            EventDelegate.Set(minusButton.onRelease, () => {
                bPress = false;
                if (iMinusPress != null) StopCoroutine(iMinusPress);
            });

            EventDelegate.Set(sellPopup.transform.FindChild("sell_btn").GetComponent<UIButton>().onClick, () => {
                // A sell press while an arrow is held is ignored, so the sale uses a settled
                // count.
                if (bPress) return;
                SellSetItemPiecePopup(sellPiece, sellCount);
            });
        }

    }

    /// <summary>
    /// Runs update once immediately, then after a 0.3 second pause once per frame until the caller
    /// stops the coroutine. Example: holding for one second gives one step at press and then one
    /// step per frame for about the remaining 0.7 seconds.
    /// </summary>
    private IEnumerator LongPress(voidDelegate update) {
        update();
        yield return new WaitForSeconds(0.3f);
        while (true) {
            update();
            yield return null;
        }
    }
}
