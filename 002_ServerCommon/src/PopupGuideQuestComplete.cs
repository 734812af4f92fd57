/*
 * Fills a guide-quest reward popup from a server reward result, then decides what each press of
 * its close button does next. There are two SetRewardPopup overloads. The older one fills the
 * shared Reward_* widgets and the simple GuideQuestGradeRewardPop panel. The newer one also fills
 * the RenewalGuideQuestGrade* widgets and builds the title from the last finished quest. The
 * bGradeReward flag is shared state: SetRewardPopup sets it, and the close handlers read it and
 * clear it, so the first close can swap to a grade-reward panel and a later close moves on. On the
 * renewal path the close sends a journal-list request, RevDelegate stores the reply in RevParam,
 * and the NetworkRev coroutine polls for it, updates the quest lists, refreshes or removes the
 * other guide-quest popup, and then removes this one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ServerCommon;
using DataTables = ServerCommon.DataTables;

/// <summary>
/// Widget fields are assigned in the Inspector and are used without null checks. The SetRewardPopup
/// overload that is called decides which close handler the close button runs.
/// </summary>
public class PopupGuideQuestComplete : MonoBehaviour
{
    /// <summary>
    /// Found once in Awake and left null if no "UIObject" exists. NetworkRev checks it before use,
    /// while SelectCloseBtn reads GetEnterLobby from it directly.
    /// </summary>
    private UIController _uiController;

    /// <summary>
    /// The first reward panel shown by both overloads. A close handler hides it when a grade-reward
    /// panel is waiting to be shown.
    /// </summary>
    public GameObject GuideQuestRewardPop;

    public UILabel Reward_Title;
    public UITexture Reward_IconTex;
    public UISprite Reward_IconStar;
    public UISprite Reward_IconSp;
    public UISprite Reward_IconBack;
    public UILabel Reward_Explain;
    public UILabel Reward_Notice;

    public UIButton RewardPopCloseBtn;

    /// <summary>
    /// The grade-reward panel filled only by the NewGuideQuest overload and revealed by
    /// SelectRenewalGuideQuestCloseBtn.
    /// </summary>
    public GameObject RenewalGuideQuestGradeRewardPop;

    public UILabel RenewalGuideQuestGradeReward_Title;
    public UITexture RenewalGuideQuestGrade_IconTex;
    public UISprite RenewalGuideQuestGrade_IconStar;
    public UISprite RenewalGuideQuestGrade_IconSp;
    public UISprite RenewalGuideQuestGrade_IconBack;
    public UILabel RenewalGuideQuestGrade_Explain;
    public UILabel RenewalGuideQuestGrade_Notice;

    /// <summary>
    /// The grade-reward panel for the older overload, holding only a box sprite and a text.
    /// SelectCloseBtn reveals it.
    /// </summary>
    public GameObject GuideQuestGradeRewardPop;

    public UISprite GradeReward_BoxIcon;
    public UILabel GradeReward_Explain;
    public UIButton GradeRewardPopCloseBtn;

    /// <summary>
    /// True when the server result carries a nonzero take_gradeidx. Each close handler consumes it
    /// once by swapping panels and clearing it, so the next press runs the normal close path.
    /// </summary>
    private bool bGradeReward = false;

    /// <summary>
    /// Raw response text from the journal-list request. Null means no reply has arrived yet;
    /// NetworkRev waits on it and sets it back to null when done, so a later request starts from an
    /// empty state.
    /// </summary>
    private string RevParam;

    public PopupGuideQuestComplete()
    { }

    public void Awake()
    {
        // Looked up by name, so this only works if the scene holds an object named exactly
        // "UIObject".
        GameObject uiObj = GameObject.Find("UIObject");

        if (uiObj != null)
        {
            _uiController = uiObj.GetComponent<UIController>();
        }
    }

    /// <summary>
    /// Only the first entry of gqRewards is displayed; any further rewards in the list are not
    /// shown here.
    /// </summary>
    public void SetRewardPopup(GuideQuest_TakeRewardResultParameter _data)
    {
        RewardValueDesc _Reward = _data.gqRewards[0];
        if(_Reward == null)
        {
            Debug.LogError("Reward Data is Null");
            return;
        }
        // Hero, Pet and Equip rewards use a loaded texture with a grade-coloured background and
        // star sprite. Every other type uses a named sprite on the default background and leaves
        // the star widget in whatever state it already had.
        switch(_Reward.type)
        {
            case RewardType.Hero:
                Reward_IconSp.gameObject.SetActive(false);
                Reward_IconTex.gameObject.SetActive(true);

                DataTables.HeroBases _heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_Reward.v1);

                // Heroes and pets load from ASSET_ICON_128, while equipment loads from
                // ASSET_ICON_ITEM, keyed by each table row's g_index.
                Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);

                Reward_IconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
                Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
                // MakePixelPerfect resizes the star to its sprite's native size, so the 0.7 scale
                // is set afterwards to shrink the result to 70%.
                Reward_IconStar.MakePixelPerfect();
                Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                break;

            case RewardType.Pet:
                Reward_IconSp.gameObject.SetActive(false);

                Reward_IconTex.gameObject.SetActive(true);

                DataTables.Pets.PetPrime _petPrime = TableManagerCS.instance.PetTable.FindPetBase(_Reward.v1);

                Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _petPrime.g_index);

                Reward_IconBack.color = DefineClass.getPetBackColor(_petPrime.grade);
                // Pets pick their star sprite with GetTranscendenceStarCheck, which also takes
                // maxLV, unlike heroes and equipment, which use grade alone.
                Reward_IconStar.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _petPrime.maxLV, _petPrime.grade);
                Reward_IconStar.MakePixelPerfect();
                Reward_IconStar.transform.localScale = (Vector3.one * 0.7f);
                break;

            case RewardType.Equip:
                Reward_IconSp.gameObject.SetActive(false);
                Reward_IconTex.gameObject.SetActive(true);

                DataTables.EquipItemAbility _equipAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_Reward.v1);

                Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _equipAbility.g_index);
                Reward_IconBack.color = DefineClass.getEquipBackColor(_equipAbility.grade);
                Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, _equipAbility.grade);
                Reward_IconStar.MakePixelPerfect();
                Reward_IconStar.transform.localScale = (Vector3.one * 0.7f);
                break;

            default:
                Reward_IconTex.gameObject.SetActive(false);
                Reward_IconSp.gameObject.SetActive(true);

                // The whole reward object is passed with the flag false; the newer overload passes
                // true in its default case.
                Reward_IconSp.spriteName = TableManagerCS.instance.FindIconName(_Reward, false);
                Reward_IconBack.color = DefineClass.DEFAULT_BGCOLOR;
                break;
        }

        // Explain, notice and title are set for every reward type. In this overload the notice is
        // always entry 271 and the title always entry 459.
        Reward_Explain.text = ManagerCS.instance.GetRewardExplain(_Reward);
        Reward_Notice.text = SSLocalization.Format("mainLobby", 271);
        Reward_Title.text = SSLocalization.Format("mainlobby", 459);

        // A grade index of 0 means the result carries no grade reward.
        bGradeReward = (_data.take_gradeidx == 0 ? false : true);

        if(bGradeReward == true)
        {
            //레벨 보상 등급 설정
            GradeReward_BoxIcon.spriteName = GetBoxIconName((eGuideQuestGrade)_data.take_gradeidx);
            GradeReward_Explain.text = SSLocalization.Get("mainlobby", TableManagerCS.instance.GuideQuestTable.GetGradeExplainIdx(_data.take_gradeidx));
        }

        // The grade panel stays hidden until the first close press, even when bGradeReward is
        // true.
        this.GuideQuestRewardPop.SetActive(true);
        this.GuideQuestGradeRewardPop.SetActive(false);

        // EventDelegate.Set replaces any earlier onClick delegates. Reusing this popup through
        // either overload therefore rewires the button instead of stacking two handlers.
        EventDelegate.Set(RewardPopCloseBtn.onClick, SelectCloseBtn);
    }

    /// <summary>
    /// Unlike the older overload, it checks for a null result, a null list and an empty list before
    /// reading the first reward. Grade rewards come from RenewalGuideQuestTable instead of
    /// GuideQuestTable.
    /// </summary>
    public void SetRewardPopup(NewGuideQuest_TakeRewardResultParameter _data)
    {
        if (_data == null)
        {
            Debug.LogError("NewGuideQuest_TakeRewardResultParameter Null!!!");
            return;
        }

        if(_data.gqRewards == null)
        {
            Debug.LogError("NewGuideQuest_TakeRewardResultParameter.gqRewards Null!!!");
            return;
        }

        if(_data.gqRewards.Count <= 0)
        {
            Debug.LogError("NewGuideQuest_TakeRewardResultParameter.gqRewards Count Zero!!!");
            return;
        }
            
        RewardValueDesc _Reward = _data.gqRewards[0];

        // Declared at method scope because both this switch and the grade-reward switch below
        // reuse these variables.
        DataTables.Item _itemTable = null;
        DataTables.HeroBases _heroBase = null;

        if (_Reward == null)
        {
            Debug.LogError("Reward Data is Null");
            return;
        }

        switch (_Reward.type)
        {
            case RewardType.Hero:
                {
                    Reward_IconSp.gameObject.SetActive(false);
                    Reward_IconTex.gameObject.SetActive(true);

                    _heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_Reward.v1);

                    Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);

                    Reward_IconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
                    Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
                    Reward_IconStar.MakePixelPerfect();
                    Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                }
                break;

            case RewardType.Pet:
                {
                    Reward_IconSp.gameObject.SetActive(false);

                    Reward_IconTex.gameObject.SetActive(true);

                    DataTables.Pets.PetPrime _petPrime = TableManagerCS.instance.PetTable.FindPetBase(_Reward.v1);

                    Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _petPrime.g_index);

                    Reward_IconBack.color = DefineClass.getPetBackColor(_petPrime.grade);
                    Reward_IconStar.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _petPrime.maxLV, _petPrime.grade);
                    Reward_IconStar.MakePixelPerfect();
                    Reward_IconStar.transform.localScale = (Vector3.one * 0.7f);
                }
                break;

            case RewardType.Equip:
                {
                    Reward_IconSp.gameObject.SetActive(false);
                    Reward_IconTex.gameObject.SetActive(true);

                    DataTables.EquipItemAbility _equipAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_Reward.v1);

                    Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _equipAbility.g_index);
                    Reward_IconBack.color = DefineClass.getEquipBackColor(_equipAbility.grade);
                    Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, _equipAbility.grade);
                    Reward_IconStar.MakePixelPerfect();
                    Reward_IconStar.transform.localScale = (Vector3.one * 0.7f);
                }
                break;

            // Coupon rewards show a sprite chosen from type, v1 and v2 and hide the star. The
            // background colour is not changed in this case.
            case RewardType.RandomCoupon:
                {
                    Reward_IconSp.gameObject.SetActive(true);
                    Reward_IconTex.gameObject.SetActive(false);
                    Reward_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_Reward.type, _Reward.v1, _Reward.v2, 0, false);
                    Reward_IconStar.gameObject.SetActive(false);
                }
                break;

            case RewardType.OptionalCouponGroup:
                {
                    Reward_IconSp.gameObject.SetActive(true);
                    Reward_IconTex.gameObject.SetActive(false);

                    Reward_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_Reward.type, _Reward.v1, _Reward.v2, 0, false);

                    Reward_IconStar.gameObject.SetActive(false);
                }
                break;

            // Hero materials show an item-table texture with no star, and the background keeps its
            // previous colour.
            case RewardType.HeroMaterial:
                {
                    _itemTable = TableManagerCS.instance.ItemTable.Find(_Reward.v1);

                    Reward_IconSp.gameObject.SetActive(false);
                    Reward_IconTex.gameObject.SetActive(true);

                    Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _itemTable.g_index);

                    Reward_IconStar.gameObject.SetActive(false);
                }
                break;

            case RewardType.MasterHero:
                {
                    // MasterHero rows are found by uidx in HeroTable.bases rather than through
                    // FindHeroBase. If no row matches, the icon widgets keep their previous
                    // contents.
                    _heroBase = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _Reward.v1);

                    if (_heroBase != null)
                    {
                        Reward_IconSp.gameObject.SetActive(false);
                        Reward_IconTex.gameObject.SetActive(true);

                        Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);

                        Reward_IconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
                        Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
                        Reward_IconStar.MakePixelPerfect();
                        Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                    }
                }
                break;

            default:
                Reward_IconTex.gameObject.SetActive(false);
                Reward_IconSp.gameObject.SetActive(true);

                Reward_IconSp.spriteName = TableManagerCS.instance.FindIconName(_Reward, true);
                Reward_IconBack.color = DefineClass.DEFAULT_BGCOLOR;
                break;
        }

        // The explain text is built from type and v1 to v3 with the flag true, instead of from the
        // reward object as in the older overload.
        Reward_Explain.text = ManagerCS.instance.GetRewardExplain(_Reward.type, _Reward.v1, _Reward.v2, _Reward.v3, true);

        // Both coupon types use notice 271; every other type uses 677. The grade panel below
        // repeats the same rule.
        if (_Reward.type == RewardType.RandomCoupon || _Reward.type == RewardType.OptionalCouponGroup)
        {
            Reward_Notice.text = SSLocalization.Format("mainLobby", 271);
        }
        else
        {
            Reward_Notice.text = SSLocalization.Format("mainLobby", 677);
        }

        // The title comes from the last quest with bDone == 1. For example, in a list of [done,
        // done, not done], index 1 is chosen, its midx is mapped to a gradeidx through gradeInfo,
        // and that number is formatted into entry 581 followed by 585. With a null list or no
        // finished quest, the title keeps its earlier text.
        int _lastIndex = -1;

        if(_data.guideQuestList != null)
            _lastIndex = _data.guideQuestList.FindLastIndex(row => row.bDone == 1);

        if(_lastIndex > -1)
        {
            int _MIdx = _data.guideQuestList[_lastIndex].midx;

            int _lv = TableManagerCS.instance.RenewalGuideQuestTable.gradeInfo.Find(row => row.midx == _MIdx).gradeidx;

            Reward_Title.text = string.Format("{0} {1}", SSLocalization.Format("mainlobby", 581, _lv), SSLocalization.Format("mainlobby", 585));
        }

        // The same zero test as the older overload. Here a nonzero value selects the renewal grade
        // panel instead.
        bGradeReward = (_data.take_gradeidx == 0 ? false : true);

        if (bGradeReward == true)
        {
            // The reward row is matched on gradeidx equal to take_gradeidx. Its rewardtype is
            // stored as an int, so every case below casts the enum.
            var _RewardInfo = TableManagerCS.instance.RenewalGuideQuestTable.gradeRewards.Find(row => row.gradeidx == _data.take_gradeidx);

            // Mirrors the main reward switch, but writes to the RenewalGuideQuestGrade widgets.
            // The default case here passes v3 as well when choosing the sprite.
            switch(_RewardInfo.rewardtype)
            {
                case (int)RewardType.Hero:
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(false);
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(true);

                    _heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_RewardInfo.v1);

                    RenewalGuideQuestGrade_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);

                    RenewalGuideQuestGrade_IconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
                    RenewalGuideQuestGrade_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
                    RenewalGuideQuestGrade_IconStar.MakePixelPerfect();
                    RenewalGuideQuestGrade_IconStar.transform.localScale = Vector3.one * 0.7f;
                    break;

                case (int)RewardType.Pet:
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(false);

                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(true);

                    DataTables.Pets.PetPrime _petPrime = TableManagerCS.instance.PetTable.FindPetBase(_RewardInfo.v1);

                    RenewalGuideQuestGrade_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _petPrime.g_index);

                    RenewalGuideQuestGrade_IconBack.color = DefineClass.getPetBackColor(_petPrime.grade);
                    RenewalGuideQuestGrade_IconStar.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _petPrime.maxLV, _petPrime.grade);
                    RenewalGuideQuestGrade_IconStar.MakePixelPerfect();
                    RenewalGuideQuestGrade_IconStar.transform.localScale = (Vector3.one * 0.7f);
                    break;

                case (int)RewardType.Equip:
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(false);
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(true);

                    DataTables.EquipItemAbility _equipAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_RewardInfo.v1);

                    RenewalGuideQuestGrade_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _equipAbility.g_index);
                    RenewalGuideQuestGrade_IconBack.color = DefineClass.getEquipBackColor(_equipAbility.grade);
                    RenewalGuideQuestGrade_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, _equipAbility.grade);
                    RenewalGuideQuestGrade_IconStar.MakePixelPerfect();
                    RenewalGuideQuestGrade_IconStar.transform.localScale = (Vector3.one * 0.7f);
                    break;

                case (int)RewardType.RandomCoupon:
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(true);
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(false);
                    RenewalGuideQuestGrade_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, 0, false);
                    RenewalGuideQuestGrade_IconStar.gameObject.SetActive(false);
                    break;

                case (int)RewardType.OptionalCouponGroup:
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(true);
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(false);

                    RenewalGuideQuestGrade_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, 0, false);

                    RenewalGuideQuestGrade_IconStar.gameObject.SetActive(false);
                    break;

                case (int)RewardType.HeroMaterial:                    
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(false);
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(true);

                    _itemTable = TableManagerCS.instance.ItemTable.Find(_RewardInfo.v1);
                    RenewalGuideQuestGrade_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _itemTable.g_index);

                    RenewalGuideQuestGrade_IconStar.gameObject.SetActive(false);
                    break;

                case (int)RewardType.MasterHero:
                    _heroBase = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _RewardInfo.v1);

                    if (_heroBase != null)
                    {
                        RenewalGuideQuestGrade_IconSp.gameObject.SetActive(false);
                        RenewalGuideQuestGrade_IconTex.gameObject.SetActive(true);

                        RenewalGuideQuestGrade_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);

                        RenewalGuideQuestGrade_IconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
                        RenewalGuideQuestGrade_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
                        RenewalGuideQuestGrade_IconStar.MakePixelPerfect();
                        RenewalGuideQuestGrade_IconStar.transform.localScale = Vector3.one * 0.7f;
                    }
                    break;

                default:
                    RenewalGuideQuestGrade_IconTex.gameObject.SetActive(false);
                    RenewalGuideQuestGrade_IconSp.gameObject.SetActive(true);

                    RenewalGuideQuestGrade_IconSp.spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, _RewardInfo.v3, true);
                    RenewalGuideQuestGrade_IconBack.color = DefineClass.DEFAULT_BGCOLOR;
                    break;
            }

            // The title number is taken from the reward row's own gradeidx, not from the
            // finished-quest lookup used for the main title.
            RenewalGuideQuestGradeReward_Title.text = string.Format("{0} {1}", SSLocalization.Format("mainlobby", 581, _RewardInfo.gradeidx), SSLocalization.Format("mainlobby", 585));

            string msg = ManagerCS.instance.GetRewardExplain((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, _RewardInfo.v3, true);
            RenewalGuideQuestGrade_Explain.text = msg;

            if (_RewardInfo.rewardtype == (int)RewardType.RandomCoupon || _RewardInfo.rewardtype == (int)RewardType.OptionalCouponGroup)
            {
                RenewalGuideQuestGrade_Notice.text = SSLocalization.Format("mainLobby", 271);
            }
            else
            {
                RenewalGuideQuestGrade_Notice.text = SSLocalization.Format("mainLobby", 677);
            }
        }

        // Only the renewal grade panel is hidden here; GuideQuestGradeRewardPop is not touched by
        // this overload.
        this.GuideQuestRewardPop.SetActive(true);
        this.RenewalGuideQuestGradeRewardPop.SetActive(false);

        // The renewal close handler refreshes quest data from the server instead of opening the
        // next popup directly.
        EventDelegate.Set(RewardPopCloseBtn.onClick, SelectRenewalGuideQuestCloseBtn);
    }

    /// <summary>
    /// With a grade reward pending, the first press only swaps panels. Otherwise it closes every
    /// popup and opens the help popup for the first lobby quest with bDone == 0, skipping null
    /// entries. If no such quest exists, it opens the clear popup instead.
    /// </summary>
    public void SelectCloseBtn()
    {
        //보상 창이 또 있다면 먄저 보여지도록...
        if (bGradeReward == true)
        {
            GuideQuestRewardPop.SetActive(false);
            GuideQuestGradeRewardPop.SetActive(true);
            bGradeReward = false;
        }
        else
        {
            PopupManager.instance.RemoveAllPops();

            PerformGuideQuestTask Task = null;

            for (int i = 0; i < _uiController.GetEnterLobby.guideQuestList.Count; i++)
            {
                if (_uiController.GetEnterLobby.guideQuestList[i] != null &&
                    _uiController.GetEnterLobby.guideQuestList[i].bDone == 0)
                {
                    Task = _uiController.GetEnterLobby.guideQuestList[i];
                    break;
                }
            }

            if (Task == null)
            {
                PopupManager.instance.MakeGuideQuestClearPopup();
            }
            else
            {
                PopupManager.instance.MakeGuideQuestHelpPopup(Task);
            }
        }
    }

    /// <summary>
    /// With a grade reward pending, the first press swaps to the renewal grade panel. A later press
    /// starts the server refresh, which also removes this popup.
    /// </summary>
    public void SelectRenewalGuideQuestCloseBtn()
    {
        //보상 창이 또 있다면 먄저 보여지도록...
        if (bGradeReward == true)
        {
            GuideQuestRewardPop.SetActive(false);
            RenewalGuideQuestGradeRewardPop.SetActive(true);
            bGradeReward = false;
        }
        else
        {
            RefreshRenewalGuideQuestPopup();
        }
    }

    /// <summary>
    /// The request is sent with RevDelegate as its reply callback, and the coroutine started next
    /// polls RevParam for that reply.
    /// </summary>
    public void RefreshRenewalGuideQuestPopup()
    {
        NetworkCS.instance.Connect(PacketType.NewGuideQuest_GetJournalListRequestParameter, null, RevDelegate, false);
        StartCoroutine(NetworkRev(PacketType.NewGuideQuest_GetJournalListRequestParameter));
    }

    /// <summary>
    /// Only stores the reply text; all parsing happens in NetworkRev once it sees a non-null value.
    /// </summary>
    void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Waits frame by frame for RevParam, then acts on NetworkCS.ResultValue: 0 leads to handling
    /// the packet, and any other value goes to CheckNetworkError.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType)
    {
        var waittime = 0.0f;
        var timeout = false;

        do
        {
            // Yields before each check, so at least one frame passes before RevParam is read.
            yield return null;

            // Elapsed time is counted only for GetShopCashProductRequest. Passing 10 seconds only
            // sets the flag, because the loop itself ends only when RevParam becomes non-null.
            if (pType == PacketType.GetShopCashProductRequest)
            {
                waittime += Time.deltaTime;

                if (waittime > 10.0f)
                {
                    timeout = true;
                }
            }
        } while (RevParam == null);

        // When the timeout flag is set for the shop packet type, the game restarts instead of
        // parsing the reply.
        if (timeout == true && pType == PacketType.GetShopCashProductRequest)
        {
            ManagerCS.instance.RestartGame(true, false);
        }
        else if (NetworkCS.ResultValue == 0)
        {
            Debug.Log("pType ------ " + pType);
            switch (pType)
            {
                case PacketType.NewGuideQuest_GetJournalListRequestParameter:
                    {
                        // Deserialized with Newtonsoft.Json into the journal-list result type.
                        var res = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.NewGuideQuest_GetJournalListResultParameter>(RevParam);

                        if (_uiController != null)
                        {
                            // The lobby controller gets the list object itself, while ManagerCS
                            // receives a new List holding the same task entries.
                            _uiController.GetEnterLobby.guideQuestList = res.guideQuestList;
                        }

                        ManagerCS.instance.guideQuestList = new List<PerformGuideQuestTask>(res.guideQuestList);

                        PerformGuideQuestTask _currentTask = null;

                        RenewalGuideQuestUpdated.instance.SetCameraDepth(-1f);

                        // The current task is the first non-null quest with bDone == 0, the same
                        // rule SelectCloseBtn uses.
                        for (int i = 0; i < ManagerCS.instance.guideQuestList.Count; i++)
                        {
                            if (ManagerCS.instance.guideQuestList[i] != null &&
                                ManagerCS.instance.guideQuestList[i].bDone == 0)
                            {
                                _currentTask = ManagerCS.instance.guideQuestList[i];
                                break;
                            }
                        }

                        // If a quest remains, the first other GUIDEQUEST popup is refreshed with
                        // the new result and the next guide-quest popup is opened. If none
                        // remains, that other popup is removed. This popup is skipped in both
                        // loops by comparing Popup components.
                        if (_currentTask != null)
                        {
                            for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
                            {
                                if (res.guideQuestList.Count > 0 && PopupManager.CurrentPops[i]._PType == PopupType.GUIDEQUEST)
                                {
                                    if (PopupManager.CurrentPops[i] == this.GetComponent<Popup>())
                                        continue;

                                    PopupManager.CurrentPops[i].SetRenewalGuideQuestPopup(PopupType.GUIDEQUEST, res);

                                    break;
                                }
                            }

                            RenewalGuideQuestUpdated.instance.NextGuideQuestPopupOpen();
                        }
                        else
                        {
                            for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
                            {
                                if (res.guideQuestList.Count > 0 && PopupManager.CurrentPops[i]._PType == PopupType.GUIDEQUEST)
                                {
                                    if (PopupManager.CurrentPops[i] == this.GetComponent<Popup>())
                                        continue;

                                    PopupManager.CurrentPops[i].RemovePop();
                                    break;
                                }
                            }
                        }

                        // This popup removes itself on both branches once the other popups are
                        // updated.
                        GetComponent<Popup>().RemovePop();
                    }
                    break;
            }
        }
        else
        {
            Debug.Log("NetworkCS.ResultValue====== " + NetworkCS.ResultValue);
            NetworkCS.CheckNetworkError(null);
        }

        // Cleared after every outcome, including errors, so the next request waits for its own
        // reply.
        RevParam = null;
    }

    /// <summary>
    /// Maps a grade to a reward-box sprite name. Any grade without a case, such as a value outside
    /// the four listed, gets "rewardbox_a", the same as BEGINER.
    /// </summary>
    private string GetBoxIconName(eGuideQuestGrade _type)
    {
        string sRet = string.Empty;

        switch (_type)
        {
            case eGuideQuestGrade.BEGINER:
                sRet = "rewardbox_a";
                break;

            case eGuideQuestGrade.INTERMEDIATER:
                sRet = "rewardbox_c";
                break;

            case eGuideQuestGrade.HIGHER:
                sRet = "rewardbox_sss";
                break;

            case eGuideQuestGrade.MASTER:
                sRet = "rewardbox_master";
                break;

            default:
                sRet = "rewardbox_a";
                break;
        }

        return sRet;
    }
}
