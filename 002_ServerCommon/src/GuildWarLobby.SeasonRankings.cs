/*
 * Drives several guild war lobby popups: switching between hero and pet lists in the attack popup,
 * filling a defender popup with two rounds of hero and pet icons, and showing season rankings,
 * season rewards and member rankings. Server requests go out through NetworkCS.instance.Connect
 * with a callback. Each callback only deserializes the JSON reply into a field and raises a
 * matching bool flag. A separate Update method later sees the flag, clears it, checks for a
 * network error and rebuilds the list. The league the player asked for is kept in
 * TmpCurrentSelectedLeague and becomes CurrentSelectedLeague only when a reply is applied.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using ServerCommon.WorldGuildWar;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon;

public partial class GuildWarLobby : MonoBehaviour {

    #region 공격 Hero/Pet 탭
    /// <summary>
    /// Returns early when the requested tab is already active, so a repeated click plays no sound
    /// and rebuilds nothing. Otherwise it turns both scroll views and both "on" highlights off and
    /// both "off" sprites on, then re-enables only the chosen tab's view and highlight. An
    /// eTabState other than Hero or Pet leaves both lists hidden.
    /// </summary>
    private void selectAtkTabState(eTabState _state, Transform _popup) {
        if (_state == _AtkTabState)
            return;

        // The effect sound depends on the tab being left, not the one being entered: it plays only
        // when the previous state was not Hero.
        if (_AtkTabState != eTabState.Hero)
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        _AtkTabState = _state;

        _popup.FindChild("bottom/heroScrollView").gameObject.SetActive(false);
        _popup.FindChild("bottom/petScrollView").gameObject.SetActive(false);
        _popup.FindChild("bottom/hero_tab/on").gameObject.SetActive(false);
        _popup.FindChild("bottom/pet_tab/on").gameObject.SetActive(false);
        _popup.FindChild("bottom/hero_tab/off").gameObject.SetActive(true);
        _popup.FindChild("bottom/pet_tab/off").gameObject.SetActive(true);

        switch (_AtkTabState) {
            case eTabState.Hero:
                _popup.FindChild("bottom/heroScrollView").gameObject.SetActive(true);
                _popup.FindChild("bottom/hero_tab/on").gameObject.SetActive(true);
                break;

            case eTabState.Pet:
                _popup.FindChild("bottom/petScrollView").gameObject.SetActive(true);
                _popup.FindChild("bottom/pet_tab/on").gameObject.SetActive(true);
                break;
        }
    }
    #endregion

    #region 공격 캐릭 정보 세팅
    /// <summary>
    /// Fills one defender card: leader portrait, attack-state markers, level, nickname, server
    /// initial, master badge, then four slot grids (round 1 heroes and pets, round 2 heroes and
    /// pets). defenderInfo.teams must contain entries with idx 1 and 2, because Find returns null
    /// otherwise and the following .heroes or .petList access throws. The popup must have a child
    /// slot named "1", "2", … for every entry in each list.
    /// </summary>
    void SetDefenderInfoPopup(Transform popup, DefenderOverviewDesc defenderInfo, int serverid, CastleInfo enemyCastleInfo = null) {
        // One icon prefab is loaded once and reused for every hero and pet slot in all four grids.
        GameObject gridItem = (GameObject)Resmanager.Load("UI/Icon/New_PopupGuildWarIcon", "prefab");

        // leader hero icon
        if (defenderInfo.lHIdx != 0) {
            // The portrait is updated only when lHIdx is non-zero, so a defender without a leader
            // keeps whatever texture and color the popup already had.
            string costumeIcon = ManagerCS.instance.GetHeroCostumeIcon(defenderInfo.lHIdx, defenderInfo.leaderHero_cosidx);
            popup.FindChild("photo/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, costumeIcon);
            popup.FindChild("photo").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(defenderInfo.lHIdx));
        }

        // Both markers are hidden first so a reused popup never keeps a marker from the previous
        // defender.
        popup.FindChild("photo/end").gameObject.SetActive(false);
        popup.FindChild("photo/During").gameObject.SetActive(false);

        if (enemyCastleInfo != null) {
            popup.FindChild("photo/end").gameObject.SetActive(enemyCastleInfo.bMyAtk);
            // "end" follows bMyAtk, and "During" shows only when bMyAtk is false and bCombat is
            // true. Example: bMyAtk=false, bCombat=true gives During on and end off. When bMyAtk
            // is true, only "end" shows, whatever bCombat is.
            popup.FindChild("photo/During").gameObject.SetActive(enemyCastleInfo.bMyAtk ? false : enemyCastleInfo.bCombat);
		}


		popup.FindChild("lv").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 123, defenderInfo.uLv);
        popup.FindChild("name").GetComponent<UILabel>().text = defenderInfo.nick;
        popup.FindChild("server/server_name").GetComponent<UILabel>().text = GetServerInitial(serverid);

        string spriteName = string.Empty;
        // mg 0 selects the master badge and 1 the sub-master badge. Any other value leaves
        // spriteName empty, so no badge is shown.
        if (defenderInfo.mg == 0) { spriteName = "guildmaster_i"; }
        else if (defenderInfo.mg == 1) { spriteName = "subguildmaster_i"; }
        popup.FindChild("master").GetComponent<UISprite>().spriteName = spriteName;

        // round1
        List<DefenceTeamHeroOverviewDesc> round1_heros = defenderInfo.teams.Find(row => row.idx == 1).heroes;
        // Slots are addressed by 1-based name, so heroes[0] goes to "round1/1".
        for (int i = 0; i < round1_heros.Count; i++) {
            Transform grid = popup.FindChild("round1/" + (i + 1));
            // Any icon left from an earlier call is destroyed first, so each slot holds at most
            // one icon.
            if (grid.childCount > 0) {
                NGUITools.Destroy(grid.GetChild(0).gameObject);
            }

            GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);
            item.name = Convert.ToString(i + 1);
            // The slot number is written onto the "off" label so an empty slot still shows its
            // position.
            item.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i + 1);

            // The SoundBtn component is removed so these display-only icons make no click sound.
            if (item.GetComponent<SoundBtn>() != null) {
                Destroy(item.GetComponent<SoundBtn>());
            }

            GameObject itemObj = item.gameObject;
            // Builds a HeroCompanion only to carry the fields SetHeroIcon reads; fields not copied
            // here keep their default values.
            HeroCompanion heroInfo = new HeroCompanion();
            heroInfo.idx = round1_heros[i].idx;
            heroInfo.lv = round1_heros[i].lv;
            heroInfo.maxlv = round1_heros[i].maxlv;
            heroInfo.entStep = round1_heros[i].elv;
            heroInfo.specialStep = round1_heros[i].specialstep;
            heroInfo.costidx = round1_heros[i].cosidx;

            // An idx of 0 marks an empty slot, which shows the "off" placeholder instead of a hero
            // icon.
            if (heroInfo.idx == 0) {
                itemObj.transform.FindChild("off").gameObject.SetActive(true);
            }
            else {
                SetHeroIcon(itemObj, heroInfo);
            }
        }

        // round1 pet
        List<DefenceTeamHeroOverviewDesc> round1_pets = defenderInfo.teams.Find(row => row.idx == 1).petList;
        for (int i = 0; i < round1_pets.Count; i++) {
            Transform grid = popup.FindChild("round1/pets/" + (i + 1));
            if (grid.childCount > 0) {
                NGUITools.Destroy(grid.GetChild(0).gameObject);
            }

            GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);
            item.name = Convert.ToString(i + 1);
            // Pet slots hide the number label, so an empty pet slot shows the placeholder without
            // a number.
            item.transform.FindChild("off/Label").gameObject.SetActive(false);

            if (item.GetComponent<SoundBtn>() != null) {
                Destroy(item.GetComponent<SoundBtn>());
            }

            GameObject itemObj = item.gameObject;
            PetCompanion petInfo = new PetCompanion();
            petInfo.idx = round1_pets[i].idx;
            petInfo.lv = round1_pets[i].lv;
            petInfo.maxlv = round1_pets[i].maxlv;
            petInfo.entStep = round1_pets[i].elv;

            // As with heroes, pet idx 0 means an empty slot.
            if (petInfo.idx == 0) {
                itemObj.transform.FindChild("off").gameObject.SetActive(true);
            }
            else {
                SetPetIcon(itemObj, petInfo);
            }
        }

        // round2
        List<DefenceTeamHeroOverviewDesc> round2_heros = defenderInfo.teams.Find(row => row.idx == 2).heroes;
        // Same as round 1, using team idx 2 and the "round2/" slot names.
        for (int i = 0; i < round2_heros.Count; i++) {
            Transform grid = popup.FindChild("round2/" + (i + 1));
            if (grid.childCount > 0) {
                NGUITools.Destroy(grid.GetChild(0).gameObject);
            }

            GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);
            item.name = Convert.ToString(i + 1);
            item.transform.FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(i + 1);

            if (item.GetComponent<SoundBtn>() != null) {
                Destroy(item.GetComponent<SoundBtn>());
            }

            GameObject itemObj = item.gameObject;
            HeroCompanion heroInfo = new HeroCompanion();
            heroInfo.idx = round2_heros[i].idx;
            heroInfo.lv = round2_heros[i].lv;
            heroInfo.maxlv = round2_heros[i].maxlv;
            heroInfo.entStep = round2_heros[i].elv;
            heroInfo.specialStep = round2_heros[i].specialstep;
            heroInfo.costidx = round2_heros[i].cosidx;

            if (heroInfo.idx == 0) {
                itemObj.transform.FindChild("off").gameObject.SetActive(true);
            }
            else {
                SetHeroIcon(itemObj, heroInfo);
            }
        }

        // round2pet
        List<DefenceTeamHeroOverviewDesc> round2_pets = defenderInfo.teams.Find(row => row.idx == 2).petList;
        // Same as round 1 pets, using team idx 2 and "round2/pets/" slot names.
        for (int i = 0; i < round2_pets.Count; i++) {
            Transform grid = popup.FindChild("round2/pets/" + (i + 1));
            if (grid.childCount > 0) {
                NGUITools.Destroy(grid.GetChild(0).gameObject);
            }

            GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);
            item.name = Convert.ToString(i + 1);

            item.transform.FindChild("off/Label").gameObject.SetActive(false);

            if (item.GetComponent<SoundBtn>() != null) {
                Destroy(item.GetComponent<SoundBtn>());
            }

            GameObject itemObj = item.gameObject;
            PetCompanion petInfo = new PetCompanion();
            petInfo.idx = round2_pets[i].idx;
            petInfo.lv = round2_pets[i].lv;
            petInfo.maxlv = round2_pets[i].maxlv;
            petInfo.entStep = round2_pets[i].elv;

            if (petInfo.idx == 0) {
                itemObj.transform.FindChild("off").gameObject.SetActive(true);
            }
            else {
                SetPetIcon(itemObj, petInfo);
            } 
        }
    }


    /// <summary>
    /// Turns a slot icon into a hero display. It renames the icon to info.manidx, hides the
    /// placeholder, and sets portrait, star sprite, background color by grade, level, enhancement
    /// label and synastry badge from the hero tables.
    /// </summary>
    void SetHeroIcon(GameObject obj, HeroCompanion info) {
        Transform trans = obj.transform;
        // The object gets its name from manidx, which the defender popup's HeroCompanion builder
        // does not set, so those icons keep that field's default.
        trans.name = info.manidx.ToString();
        trans.FindChild("off").gameObject.SetActive(false);

        string costumeIcon = ManagerCS.instance.GetHeroCostumeIcon(info.idx, info.costidx, info.cosmanidx);
        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, costumeIcon);
        int grade = TableManagerCS.instance.HeroTable.GetGrade(info.idx);
        // This sets a base star sprite from the grade, but the next assignment replaces it with
        // the result that also uses maxlv, and that second value is the one displayed.
        trans.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);

        if (info != null)
            trans.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, info.maxlv, grade);

        trans.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
        trans.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, info.lv);
        // When specialStep is positive, the "Strong" label is hidden and the combined step is
        // shown instead. Example: entStep 5 and specialStep 2 display "7". Otherwise entStep 0
        // hides the label and entStep 3 displays "+3".
        if (info.specialStep > 0) {
            trans.FindChild("Strong").gameObject.SetActive(false);
            trans.FindChild("specialpowerLv").gameObject.SetActive(true);
            trans.FindChild("specialpowerLv").GetComponent<UILabel>().text = (info.entStep + info.specialStep).ToString();
        }
        else {

            trans.FindChild("specialpowerLv").gameObject.SetActive(false);
            if (info.entStep == 0) {
                trans.FindChild("Strong").gameObject.SetActive(false);
            }
            else {
                trans.FindChild("Strong").gameObject.SetActive(true);
                trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", info.entStep);
            }
        }
        int synastry = TableManagerCS.instance.HeroTable.GetHeroSynastry(info.idx);
        // The badge is hidden first and shown again only for a non-zero synastry value, so a
        // reused icon never keeps an old badge.
        trans.FindChild("Synastry").gameObject.SetActive(false);
        if (synastry != 0) {
            trans.FindChild("Synastry").gameObject.SetActive(true);
            trans.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastry);
        }
    }

    /// <summary>
    /// The pet version of SetHeroIcon. Icon name and grade come from the pet's base row (PetPrime)
    /// looked up by idx rather than from the companion. There is no special-step handling.
    /// </summary>
    void SetPetIcon(GameObject obj, PetCompanion info) {
        Transform trans = obj.transform;
        trans.name = info.manidx.ToString();
        trans.FindChild("off").gameObject.SetActive(false);

        PetPrime prime = TableManagerCS.instance.PetTable.FindPetBase(info.idx);
        // 여기에 펫 정보를 로드하여 세팅한다.
        string icon = prime.g_index;

        // The texture key is the base row's g_index field.
        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
        trans.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, info.maxlv, prime.grade);
        trans.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
        trans.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.getPetBackColor(prime.grade);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, info.lv);
        if (info.entStep == 0) {
            trans.FindChild("Strong").gameObject.SetActive(false);
        }
        else {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", info.entStep);
        }

        // Synastry is hidden only if the prefab has that child; pets never show a synastry badge.
        if (trans.FindChild("Synastry") != null)
            trans.FindChild("Synastry").gameObject.SetActive(false);

    }

    #endregion

    #region 점수 보상 정보 보기

    /// <summary>
    /// Toggles the league dropdown. When the list is open it closes it and resets the arrow
    /// rotation. Otherwise it opens the list and sets the other rotation. Either way it closes any
    /// small popups, such as the reward hero tooltip.
    /// </summary>
    private void PushRankingPop( Transform popup ) {
        if (popup.FindChild("leagueselect/league/list").gameObject.activeInHierarchy) {
            popup.FindChild("leagueselect/league/list").gameObject.SetActive(false);
            popup.FindChild("leagueselect/league/Sprite/arrow").transform.localRotation = new Quaternion(0f, 0f, 0f, 1f);
        }
        else {
            popup.FindChild("leagueselect/league/list").gameObject.SetActive(true);
            popup.FindChild("leagueselect/league/Sprite/arrow").transform.localRotation = new Quaternion(0f, 0f, 180f, 1f);
        }
        PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// A param of -1 means the call came from a league button, so the league number is parsed from
    /// that button's name, which must be an integer. The request sent depends on which toggle is
    /// on: "weekly" asks for sub-league rankings and "reward" asks for reward info. If neither is
    /// on, nothing is sent, but TmpCurrentSelectedLeague is still overwritten.
    /// </summary>
    void PushRankingIdx(Transform popup, int param = -1) {
        if (param == -1)
            TmpCurrentSelectedLeague = int.Parse(UIButton.current.name);
        else
            TmpCurrentSelectedLeague = param;

        if (popup.FindChild("weekly").GetComponent<UIToggle>().value == true) {
            List<object> tempList = new List<object>();
            tempList.Add(TmpCurrentSelectedLeague);
            NetworkCS.instance.Connect(ServerCommon.PacketType.WGW_GetGuildWarSeasonSubLeagueRankingsRequestParameter, tempList, SeasonRankingsDlg);
        }
        else if (popup.FindChild("reward").GetComponent<UIToggle>().value == true) {
            List<object> tempList = new List<object>();
            tempList.Add(TmpCurrentSelectedLeague);
            NetworkCS.instance.Connect(ServerCommon.PacketType.WGW_GetGuildWarSeasonRewardInfoRequestParameter, tempList, SeasonRewardDlg);
        }
        PopupManager.instance.RemoveSmallPops();
    }

    // 시즌 랭킹 보기
    void SeasonRankingsDlg( ref string p ) {
        // Only stores the reply and raises the flag; the UI work is done later in
        // UpdateSeasonRankings.
        GetGuildWarSeasonSubLeagueRankings = JsonConvert.DeserializeObject<WGW_GetGuildWarSeasonSubLeagueRankingsResultParameter>(p);
        bGetGuildWarSeasonSubLeagueRankings = true;
    }
    /// <summary>
    /// Handles a stored rankings reply exactly once. The flag is cleared before anything else, and
    /// the list is rebuilt only when CheckNetworkError returns true. The ranking popup is found by
    /// its instance name "New_Ranking(Clone)" under the current state object.
    /// </summary>
    void UpdateSeasonRankings() {
        if (bGetGuildWarSeasonSubLeagueRankings) {
            bGetGuildWarSeasonSubLeagueRankings = false;
            if (NetworkCS.CheckNetworkError(null) == true) {
                GameObject gridItem = (GameObject)Resmanager.Load("UI/ListItem/New_GuildWarRanking1", "prefab");

                WGW_GetGuildWarSeasonSubLeagueRankingsResultParameter param = GetGuildWarSeasonSubLeagueRankings;
                Transform popup = _uiController.CurStateObject.transform.FindChild("New_Ranking(Clone)").transform;
                // The pending league becomes the displayed league only here, so the header changes
                // only after a reply arrives.
                CurrentSelectedLeague = TmpCurrentSelectedLeague;
                SetLeagueIdx(popup, CurrentSelectedLeague);

                Transform grid = popup.FindChild("1/Box/Scroll View/Grid").transform;
                // Children are destroyed from the last index down to the first, emptying the grid
                // before the new rows are added.
                for (int i = grid.childCount; i > 0; i--)
                    NGUITools.Destroy(grid.GetChild(i - 1).gameObject);

                for (int i = 0; i < param.rankings.Count; i++) {
                    GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);


                    item.transform.FindChild("guild").GetComponent<UILabel>().text = param.rankings[i].guildName;
                    item.transform.FindChild("value1").GetComponent<UILabel>().text = param.rankings[i].rankPoint.ToString();
                    // The rank column shows the rank number and the rate to one decimal. Example:
                    // rankNo 3 and rankRate 12.345 display "3(12.3%)".
                    item.transform.FindChild("value2").GetComponent<UILabel>().text = param.rankings[i].rankNo + "(" + param.rankings[i].rankRate.ToString("0.0") + "%)";
                    item.transform.FindChild("GuildLeader").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(param.rankings[i].lhidx));
                    item.transform.FindChild("GuildLeader").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(param.rankings[i].lhidx));
                    item.transform.FindChild("server/server_name").GetComponent<UILabel>().text = GetServerInitial(param.rankings[i].srvid);

                    // The click handler reads the guild index from the clicked button's name,
                    // which is set on the next statement to guildidx. This lets one handler body
                    // serve every row without capturing the loop variable.
                    EventDelegate.Set(item.transform.FindChild("btn").GetComponent<UIButton>().onClick, delegate() {
                        List<object> tempList = new List<object>();
                        tempList.Add(int.Parse(UIButton.current.name));
                        NetworkCS.instance.Connect(ServerCommon.PacketType.GetGuildVisibleInfoRequestParameter, tempList, GetGuildVisibleInfoDlg);
                    });
                    item.transform.FindChild("btn").name = param.rankings[i].guildidx.ToString();
                }
                // "1/label" appears only when the rankings list is empty, which tells the player
                // there are no entries.
                if (param.rankings.Count == 0)
                    popup.FindChild("1/label").gameObject.SetActive(true);
                else
                    popup.FindChild("1/label").gameObject.SetActive(false);

                // The scroll position is reset and the grid is flagged to reposition its new
                // children.
                grid.parent.GetComponent<UIScrollView>().ResetPosition();
                grid.GetComponent<UIGrid>().repositionNow = true;


                SetLeagueActive(popup, true);
            }
        }
    }

    // 시즌 보상 보기
    void SeasonRewardDlg( ref string p ) {
        GetGuildWarSeasonRewardInfo = JsonConvert.DeserializeObject<WGW_GetGuildWarSeasonRewardInfoResultParameter>(p);
        bGetGuildWarSeasonRewardInfo = true;
    }
    /// <summary>
    /// The reward counterpart of UpdateSeasonRankings, with the same flag-clear, network-error
    /// check and league update sequence. It fills the "3" tab's grid from infolist.
    /// </summary>
    void UpdateSeasonReward() {
        if (bGetGuildWarSeasonRewardInfo) {
            bGetGuildWarSeasonRewardInfo = false;
            if (NetworkCS.CheckNetworkError(null) == true) {
                GameObject gridItem = (GameObject)Resmanager.Load("UI/ListItem/New_GuildWarRanking3", "prefab");

                Transform popup = _uiController.CurStateObject.transform.FindChild("New_Ranking(Clone)").transform;

                CurrentSelectedLeague = TmpCurrentSelectedLeague;
                SetLeagueIdx(popup, CurrentSelectedLeague);

                Transform grid = popup.FindChild("3/Box/Scroll View/Grid").transform;
                for (int i = grid.childCount; i > 0; i--)
                    NGUITools.Destroy(grid.GetChild(i - 1).gameObject);

                for (int i = 0; i < GetGuildWarSeasonRewardInfo.infolist.Count; i++) {
                    GameObject item = NGUITools.AddChild(grid.gameObject, gridItem);
                    // The row title uses localization key 76 + i + 1, so the first row (i = 0)
                    // uses key 77, the second 78, and so on. Key 76 itself is the rank-range
                    // format used for value1.
                    item.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 76 + i + 1);

                    // Rows with a best reward show the rank range and a hero portrait. Other rows
                    // hide both, leaving only the reward icon and count.
                    if (GetGuildWarSeasonRewardInfo.infolist[i].bBestReward) {
                        int hidx = GetGuildWarSeasonRewardInfo.infolist[i].best_heroidx;
                        item.transform.FindChild("value1").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 76, GetGuildWarSeasonRewardInfo.infolist[i].best_startRank, GetGuildWarSeasonRewardInfo.infolist[i].best_endRank);
                        item.transform.FindChild("GuildLeader").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(hidx));
                        item.transform.FindChild("GuildLeader").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(hidx));

                        // Clicking the portrait opens a small tooltip at the icon, offset by 0.1
                        // on x and y. The text is grade and hero name in NGUI color markup, e.g.
                        // "[ffdd1e]★5[-] name". hidx is declared inside the loop, so each row's
                        // handler keeps its own hero.
                        EventDelegate.Set(item.transform.FindChild("GuildLeader").GetComponent<UIEventTrigger>().onClick, delegate() {
                            PopupManager.instance.MakePopup(PopupType.SMALLPOP, "[ffdd1e]★" + TableManagerCS.instance.HeroTable.GetGrade(hidx) + "[-] " + TableManagerCS.instance.HeroTable.GetHeroName(hidx),
                                null, null, item.transform.FindChild("GuildLeader").transform.position + new Vector3(0.1f, 0.1f, 0f));
                        });
                    }
                    else {
                        item.transform.FindChild("value1").gameObject.SetActive(false);
                        item.transform.FindChild("GuildLeader").gameObject.SetActive(false);
                    }

                    item.transform.FindChild("reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(GetGuildWarSeasonRewardInfo.infolist[i].totalReward);
                    // The count comes from the reward's v1 field, shown as "X" followed by the
                    // value.
                    item.transform.FindChild("value2").GetComponent<UILabel>().text = "X" + GetGuildWarSeasonRewardInfo.infolist[i].totalReward.v1;
                }
                grid.parent.GetComponent<UIScrollView>().ResetPosition();
                grid.GetComponent<UIGrid>().repositionNow = true;


                SetLeagueActive(popup, true);
            }
        }
    }

    /// <summary>
    /// Shows or hides the whole league selector. Both update methods show it again after a
    /// successful rebuild.
    /// </summary>
    void SetLeagueActive(Transform popup, bool tf) {
        popup.FindChild("leagueselect").gameObject.SetActive(tf);
    }
    /// <summary>
    /// Writes the league header label. The color is picked by idx / 10 - 1, so league 10 uses the
    /// first color, 20 the second and 30 the third. An idx outside 10–39 indexes past the array and
    /// throws. GuildWarTable must contain a row with this leaguetype, or Find returns null and the
    /// access throws.
    /// </summary>
    void SetLeagueIdx(Transform popup, int idx) {
        string[] league_color = new string[3] { "[fe9b00]", "[dc5600]", "[bc1212]" };
        int maxcnt = TableManagerCS.instance.GuildWarTable.leaguelist.Find(row => row.leaguetype == idx).joinMaxCount;
        // The same joinMaxCount is passed for both format arguments.
        popup.FindChild("leagueselect/league/Label").GetComponent<UILabel>().text = league_color[idx / 10 - 1] + SSLocalization.Format("GuildPvp", 17, maxcnt, maxcnt);
    }
    #endregion

    #region 점수 현황

    /// <summary>
    /// While bRefreshHold is set, it only replays the notice's fade tween from the start, if that
    /// notice exists, and sends no request. Otherwise it asks the server for the member rankings of
    /// the player's own guild, guildInfo.guildIdx.
    /// </summary>
    void RefreshPointList() {

        //인원현황 새로고침 대기 중이면 안내 문구 표시
        if (bRefreshHold) {
            if (_transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop") != null) {
                _transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").gameObject.SetActive(true);
                _transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").GetComponent<TweenAlpha>().ResetToBeginning();
                _transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").GetComponent<TweenAlpha>().PlayForward();
            }
            return;
        }

        List<object> tempList = new List<object>();
        tempList.Add(guildInfo.guildIdx);
        NetworkCS.instance.Connect(ServerCommon.PacketType.WGW_GetGuildWarMemberRankingsRequestParameter, tempList, MemberRankingsDlg);
    }

    /// <summary>
    /// Like the other callbacks, it only stores the member rankings reply and raises
    /// bGetGuildWarMemberRankings for later handling.
    /// </summary>
    void MemberRankingsDlg( ref string p ) {
        GetGuildWarMemberRankings = JsonConvert.DeserializeObject<WGW_GetGuildWarMemberRankingsResultParameter>(p);
        bGetGuildWarMemberRankings = true;
    }
    #endregion

}
