/*
 * Fills and drives a paged guide-quest popup, and also holds the setup for several dungeon popups
 * and the lock, sell and decomposition button handlers for item and rune popups.
 * SetRenewalGuideQuestPopup takes one server result, works out the page of the first unfinished
 * quest, and calls RenewalGuideQuestInfoChange to fill eight slots: seven quest entries and one
 * page reward. Its arrow buttons change a shared page counter and re-render from the same result,
 * so paging sends no new request. Every Set...Popup method stacks the popup in depth, clears its
 * button delegates, and registers it with PopupManager. The lock toggles send a request and keep
 * the reply in fields, and UpdateItemLock applies the item reply on a later call.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.Runes;
using System.Collections.Generic;
using UnityEngine;

public partial class Popup : MonoBehaviour
{
    /// <summary>
    /// Set Renewal Guide Quest
    /// </summary>
    void RenewalGuideQuestInfoChange(GameObject[] _ItemObj, List<PerformGuideQuestTask> _CurrentStepQuestList, List<GuideQuestGradeRewardsInfo> _StepRewardList, int _SearchStep)
    {
        // Stays 0 when every entry is done, so in that case the first entry in the list acts as
        // the current one.
        int _CurIndex = 0;
        RenewalGuideQuestTable _TableQuestInfo = TableManagerCS.instance.RenewalGuideQuestTable;

        //현재 처리해야 하는 엔트리에 커서를 놓는다.
        for (int i = 0; i < _CurrentStepQuestList.Count; i++)
        {
            // Finds the first unfinished entry. Its midx is later compared with each slot's reward
            // to decide whether that slot is active, cleared or not yet reached.
            if (_CurrentStepQuestList[i].bDone == 0)
            {
                _CurIndex = i;
                break;
            }
        }

        //title
        PopupText.text = SSLocalization.Format("mainlobby", 581, (_SearchStep + 1).ToString());

        // Each page holds 7 quests. With step 2, the page covers gradeInfo indices 14 to 20, and
        // _EndIndex is 21.
        int _StartIndex = (_SearchStep) * 7;
        int _EndIndex = _StartIndex + 7;
        int _InfoCount = _TableQuestInfo.gradeInfo.Count;
        // Returns when the table has no complete page of 7 for this step. For example, 18 entries
        // and step 2 give an end of 21, which is past 18. The title has already been set by then,
        // but the slots keep whatever the last render left in them.
        if (_StartIndex >= _InfoCount || _EndIndex > _InfoCount)
        {
            return;
        }

        // Counts the finished quests on this page. The page reward slot shows this as "done / 7"
        // when the page is the current one.
        int _DoneCount = 0;
        // Keeps its last value after the loop, and is only assigned in the slot that holds the
        // current quest.
        UIButton _QuestBtn = null;
        UIButton _QuestIcon = null;

        // 1 step
        for (int i = _StartIndex; i < _EndIndex + 1; i++)
        {
            // The loop runs 8 times. Slots 0 to 6 come from gradeInfo, and the extra pass where i
            // equals _EndIndex fills slot 7 with the page's grade reward. Because of this,
            // _ItemObj must have at least 8 elements.
            if (i != _EndIndex)
            {
                // Each pass first resets the slot to the "in progress" look. Any cleared or locked
                // marks from an earlier page are removed before the state checks below switch them
                // back on.
                _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(true);
                _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(true);
                _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(false);
                _ItemObj[i - _StartIndex].transform.FindChild("un").gameObject.SetActive(false);
                
                // Step Info
                if(i < _CurrentStepQuestList.Count)
                {
                    // The same index i reads both the progress list and gradeInfo, so the two
                    // lists are treated as lined up entry by entry.
                    if(_CurrentStepQuestList[i].bDone == 1)
                    {
                        _DoneCount++;
                    }
                    // Shows progress as current count over the table's clear value, for example "3
                    // / 10".
                    _ItemObj[i - _StartIndex].transform.FindChild("number").GetComponent<UILabel>().text = string.Format("{0} / {1}", _CurrentStepQuestList[i].prgCur, _TableQuestInfo.GetClearVale(_TableQuestInfo.gradeInfo[i].midx).ToString());
                }
                else
                {
                    // The progress list can be shorter than the table. A quest beyond its end
                    // shows zero progress against the clear value.
                    _ItemObj[i - _StartIndex].transform.FindChild("number").GetComponent<UILabel>().text = string.Format("0 / {0}", _TableQuestInfo.GetClearVale(_TableQuestInfo.gradeInfo[i].midx).ToString());
                }

                // A new local on each pass, so the click handlers created below each capture this
                // slot's own reward and midx.
                RenewalGuideQuestTable.RewardInfo _RewardInfo = _TableQuestInfo.FindTakeReward(_TableQuestInfo.gradeInfo[i].midx);
                HeroBases _Hero = null;
                PetPrime _Pet = null;
                EquipItemAbility _Item = null;
                Item _MatItem = null;

                // Reward types with a loaded asset (hero, pet, equip, material) show the texture
                // container. Coupons and any other type show a named sprite. Only one of the two
                // containers is left active.
                switch ((RewardType)_RewardInfo.rewardtype)
                {
                    case RewardType.Hero:
                        _Hero = TableManagerCS.instance.HeroTable.FindHeroBase(_RewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        // Heroes and pets use the 128-pixel icon set. Equipment and materials use
                        // the item icon set.
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Hero.g_index);
                        break;
                    case RewardType.Pet:
                        _Pet = TableManagerCS.instance.PetTable.FindPetBase(_RewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Pet.g_index);
                        break;
                    case RewardType.Equip:
                        _Item = TableManagerCS.instance.EquipItemTable.FindAbility(_RewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _Item.g_index);
                        break;
                    case RewardType.RandomCoupon:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2);
                        break;
                    case RewardType.OptionalCouponGroup:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2);
                        break;
                    case RewardType.HeroMaterial:
                        _MatItem = TableManagerCS.instance.ItemTable.Find(_RewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _MatItem.g_index);
                        break;
                    case RewardType.MasterHero:
                        // Found by uidx in the bases list, not through FindHeroBase. If no base
                        // matches, neither icon container is switched, so both keep the state they
                        // had before.
                        _Hero = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _RewardInfo.v1);
                        if (_Hero != null)
                        {
                            _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                            _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                            _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Hero.g_index);
                        }
                        break;
                    default:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, 0, true);
                        break;
                }

                // Set Reward Count
                int _Count = _TableQuestInfo.FindTakeRewardNum(_TableQuestInfo.gradeInfo[i].midx);
                UILabel _Label = null;
                if (_ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.activeSelf)
                {
                    _Label = _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Label").GetComponent<UILabel>();
                }
                else if (_ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.activeSelf)
                {
                    _Label = _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Label").GetComponent<UILabel>();
                }
                if (_Label != null)
                {
                    if (_Count > 1)
                    {
                        _Label.gameObject.SetActive(true);
                        _Label.text = _Count.ToString();
                    }
                    else
                    {
                        _Label.gameObject.SetActive(false);
                    }
                }

                _ItemObj[i - _StartIndex].transform.FindChild("text").GetComponent<UILabel>().text = _TableQuestInfo.GetClearExplain(_TableQuestInfo.gradeInfo[i].midx);

                // Set ToolTip
                if (_ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.activeSelf)
                {
                    // The tooltip button is taken from the active icon container. Its click
                    // handler is bound below.
                    _QuestIcon = _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").GetComponent<UIButton>();
                }
                else if (_ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.activeSelf)
                {
                    _QuestIcon = _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").GetComponent<UIButton>();
                }

                if (_QuestIcon != null)
                {
                    // The explain text is built once here and captured by the handler. Clicking
                    // the icon opens a small popup placed 0.2 units above the pressed button.
                    string Msg = ManagerCS.instance.GetRewardExplain((RewardType)_RewardInfo.rewardtype, _RewardInfo.v1, _RewardInfo.v2, _RewardInfo.v3, true);
                    // EventDelegate.Set replaces the earlier handler list, so paging back and
                    // forth does not stack duplicate handlers on the same slot.
                    EventDelegate.Set(_QuestIcon.onClick, () =>
                    {
                        PopupManager.instance.MakeBasicSmallPopup(PopupType.SMALLPOP, Msg, transform.position, UIButton.current.transform.position + new Vector3(0.0f, 0.2f, 0), 1.0f);
                    });
                }

                // Slot state comes from comparing midx values. Equal means the current quest, a
                // smaller slot midx means an earlier quest shown as cleared, and a larger one
                // means a later quest shown as not yet reached.
                if (_CurrentStepQuestList[_CurIndex].midx == _RewardInfo.midx)
                {
                    bool _IsNavi = false;
                    _QuestBtn = _ItemObj[i - _StartIndex].transform.FindChild("go_btn").GetComponent<UIButton>();
                    // A finished current quest gets one label and a click that claims the reward.
                    // An unfinished one gets another label, and its click asks the lobby to
                    // navigate to the quest.
                    if (_CurrentStepQuestList[_CurIndex].prgCur == _CurrentStepQuestList[_CurIndex].prgMax)
                    {
                        _QuestBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 201);
                    }
                    else
                    {
                        _QuestBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 452);
                        _IsNavi = true;
                    }

                    if (_QuestBtn != null)
                    {
                        // The lobby is reached through the "UIObject" scene object and its main
                        // lobby object. Both handlers call into LobbyUI with the slot's midx.
                        LobbyUI _Lobby = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
                        if (_Lobby != null)
                        {
                            if (_IsNavi == true)
                            {
                                EventDelegate.Set(_QuestBtn.onClick, () =>
                                {
                                    _Lobby.SelectGuideQuestNavigationBtn(_RewardInfo.midx);
                                });
                            }
                            else
                            {
                                EventDelegate.Set(_QuestBtn.onClick, () =>
                                {
                                    _Lobby.SelectRenewalGuideQuestTakeRewardBtn(_RewardInfo.midx);
                                });
                            }
                        }
                    }
                }
                else if (_CurrentStepQuestList[_CurIndex].midx > _RewardInfo.midx)
                {
                    // An earlier quest hides its progress and button and shows the clear mark.
                    _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(false);
                    _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(false);
                    _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(true);
                }
                else
                {
                    // A later quest keeps its progress text, hides the button and shows the
                    // not-reached mark.
                    _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(false);
                    _ItemObj[i - _StartIndex].transform.FindChild("un").gameObject.SetActive(true);
                }
            }
            else if ( i == _EndIndex)
            {
                // Slot 7 holds the page's grade reward. gradeidx is 1-based while _SearchStep is
                // 0-based, so step 0 looks up grade 1.
                _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(true);
                _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(false);

                RenewalGuideQuestTable.GradeRewardInfo _GradeRewardInfo = _TableQuestInfo.gradeRewards.Find(row => row.gradeidx == (_SearchStep + 1));
                HeroBases _Hero = null;
                PetPrime _Pet = null;
                EquipItemAbility _Item = null;

                // Follows the same icon rules as the quest slots. There is no HeroMaterial case
                // here, so that type falls through to the sprite branch.
                switch ((RewardType)_GradeRewardInfo.rewardtype)
                {
                    case RewardType.Hero:
                        _Hero = TableManagerCS.instance.HeroTable.FindHeroBase(_GradeRewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Hero.g_index);
                        break;
                    case RewardType.Pet:
                        _Pet = TableManagerCS.instance.PetTable.FindPetBase(_GradeRewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Pet.g_index);
                        break;
                    case RewardType.Equip:
                        _Item = TableManagerCS.instance.EquipItemTable.FindAbility(_GradeRewardInfo.v1);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _Item.g_index);
                        break;
                    case RewardType.RandomCoupon:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_GradeRewardInfo.rewardtype, _GradeRewardInfo.v1, _GradeRewardInfo.v2);
                        break;
                    case RewardType.OptionalCouponGroup:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_GradeRewardInfo.rewardtype, _GradeRewardInfo.v1, _GradeRewardInfo.v2);
                        break;
                    case RewardType.MasterHero:
                        _Hero = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == _GradeRewardInfo.v1);
                        if (_Hero != null)
                        {
                            _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(false);
                            _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(true);
                            _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Hero.g_index);
                        }
                        break;
                    default:
                        _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.SetActive(false);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.SetActive(true);
                        _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)_GradeRewardInfo.rewardtype, _GradeRewardInfo.v1, _GradeRewardInfo.v2, 0, false);
                        break;
                }

                // Set Reward Count
                int _Count = _TableQuestInfo.FindTakeGradeRewardNum(_SearchStep + 1);
                UILabel _Label = null;
                if (_ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.activeSelf)
                {
                    _Label = _ItemObj[i - _StartIndex].transform.FindChild("iconTexture/Label").GetComponent<UILabel>();
                }
                else if (_ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.activeSelf)
                {
                    _Label = _ItemObj[i - _StartIndex].transform.FindChild("iconSprite/Label").GetComponent<UILabel>();
                }
                if (_Label != null)
                {
                    if (_Count > 1)
                    {
                        _Label.gameObject.SetActive(true);
                        _Label.text = _Count.ToString();
                    }
                    else
                    {
                        _Label.gameObject.SetActive(false);
                    }
                }

                // Below the page reward, the text is a localized string that carries the 1-based
                // page number.
                _ItemObj[i - _StartIndex].transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 582, (_SearchStep + 1).ToString());

                // Set ToolTip
                _QuestIcon = null;
                if (_ItemObj[i - _StartIndex].transform.FindChild("iconTexture").gameObject.activeSelf)
                {
                    _QuestIcon = _ItemObj[i - _StartIndex].transform.FindChild("iconTexture").GetComponent<UIButton>();
                }
                else if (_ItemObj[i - _StartIndex].transform.FindChild("iconSprite").gameObject.activeSelf)
                {
                    _QuestIcon = _ItemObj[i - _StartIndex].transform.FindChild("iconSprite").GetComponent<UIButton>();
                }

                string Msg = ManagerCS.instance.GetRewardExplain((RewardType)_GradeRewardInfo.rewardtype, _GradeRewardInfo.v1, _GradeRewardInfo.v2, _GradeRewardInfo.v3, true);
                EventDelegate.Set(_QuestIcon.onClick, () =>
                {
                    PopupManager.instance.MakeBasicSmallPopup(PopupType.SMALLPOP, Msg, transform.position, UIButton.current.transform.position + new Vector3(0.0f, 0.2f, 0), 1.0f);
                });

                // Stays false when the server list has no entry for this grade, so a missing grade
                // counts as not yet taken.
                bool _bTake = false;
                for (int k = 0; k < _StepRewardList.Count; k++)
                {
                    if(_StepRewardList[k].grade == (_SearchStep + 1))
                    {
                        _bTake = _StepRewardList[k].bTake;
                        break;
                    }
                }

                // Once the page reward is taken, the slot shows only the clear mark.
                if(_bTake)
                {
                    _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(false);
                    _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(true);
                }
                else
                {
                    _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(true);
                    _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(false);
                    
                    // When the reward is not taken, the page's grade is compared with the grade of
                    // the current quest entry, which is located by _CurIndex.
                    if (_TableQuestInfo.gradeInfo[_CurIndex] != null)
                    {
                        // This is the 1-based grade of the first unfinished quest. Comparing it
                        // with _SearchStep + 1 tells whether the shown page is the current, a past
                        // or a future one.
                        int _CurStageStep = _TableQuestInfo.gradeInfo[_CurIndex].gradeidx;

                        if (_SearchStep + 1 == _CurStageStep)
                        {
                            _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(false);
                            // Here i - _StartIndex is always 7. On the current page with 4 quests
                            // done, the slot reads "4 / 7".
                            _ItemObj[i - _StartIndex].transform.FindChild("number").GetComponent<UILabel>().text = string.Format("{0} / {1}", _DoneCount, i - _StartIndex);
                        }
                        else if (_SearchStep + 1 < _CurStageStep)
                        {
                            // On a past page, the grade is shown as cleared even when its reward
                            // flag is not set.
                            _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(false);
                            _ItemObj[i - _StartIndex].transform.FindChild("number").gameObject.SetActive(false);
                            _ItemObj[i - _StartIndex].transform.FindChild("clear").gameObject.SetActive(true);
                        }
                        else
                        {
                            _ItemObj[i - _StartIndex].transform.FindChild("go_btn").gameObject.SetActive(false);
                            // A future page shows "0 / 7".
                            _ItemObj[i - _StartIndex].transform.FindChild("number").GetComponent<UILabel>().text = string.Format("{0} / {1}", 0, i - _StartIndex);
                        }
                    }
                    else
                    {
                        Debug.LogError("GradeInfo Table Error!!");
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Shows the guide-quest popup for the given server result. It wires the close and arrow
    /// buttons and renders the page that holds the first unfinished quest.
    /// </summary>
    public void SetRenewalGuideQuestPopup(PopupType type, NewGuideQuest_GetJournalListResultParameter res)
    {
        // Stacks the popup in front of those already open. With 2 popups open, z becomes (2 + 1) *
        // -5 = -15. The count is read before this popup is added at the end.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = type;
        Btn1Dlg = null;
        Btn2Dlg = null;

        //Close Button
        EventDelegate.Set(RightBtn.GetComponent<UIButton>().onClick, () => {
            RemovePop();
            PopupManager.instance.RemoveSmallPops();
        });

        RenewalGuideQuestTable _TableQuestInfo = TableManagerCS.instance.RenewalGuideQuestTable;

        // A local captured by both arrow handlers, so left and right share one page counter for as
        // long as the popup lives.
        int _CurStep = 0;
        //현재 처리해야 하는 엔트리에 커서를 놓는다.
        for (int i = 0; i < res.guideQuestList.Count; i++)
        {
            if (res.guideQuestList[i].bDone == 0)
            {
                // Converts the 1-based grade of the first unfinished quest into a 0-based page. If
                // every quest is done, the page stays 0.
                _CurStep = _TableQuestInfo.gradeInfo.Find(row => row.midx == res.guideQuestList[i].midx).gradeidx - 1;
                break;
            }
        }

        // The arrow handlers reuse the same res lists, so paging re-renders from this one result
        // and sends no new request.
        RenewalGuideQuestInfoChange(SetItemPos, res.guideQuestList, res.list, _CurStep);
        // 좌 우 버튼
        UIButton left = transform.FindChild("Camera/Anchor/Panel/board/arrow_left").GetComponent<UIButton>();
        EventDelegate.Set(left.onClick, () =>
        {
            // Closes any open tooltip before the page changes, because the tooltip belongs to an
            // icon that is about to be redrawn.
            PopupManager.instance.RemoveSmallPops();
            _CurStep--;
            // Paging wraps around. The last page comes from the gradeidx of the last gradeInfo
            // row. If that gradeidx is 5, pages run 0 to 4, so left from 0 goes to 4 and right
            // from 4 goes to 0.
            if (_TableQuestInfo.gradeInfo.Count > 0)
            {
                // Only the below-zero check can trigger after a decrement. The upper check is kept
                // so both arrows share the same clamping code.
                if (_CurStep > _TableQuestInfo.gradeInfo[_TableQuestInfo.gradeInfo.Count - 1].gradeidx - 1)
                {
                    _CurStep = 0;
                }

                if (_CurStep < 0)
                {
                    _CurStep = _TableQuestInfo.gradeInfo[_TableQuestInfo.gradeInfo.Count - 1].gradeidx - 1;
                }
            }
            RenewalGuideQuestInfoChange(SetItemPos, res.guideQuestList, res.list, _CurStep);
        });

        UIButton right = transform.FindChild("Camera/Anchor/Panel/board/arrow_right").GetComponent<UIButton>();
        EventDelegate.Set(right.onClick, () =>
        {
            PopupManager.instance.RemoveSmallPops();
            _CurStep++;
            if (_TableQuestInfo.gradeInfo.Count > 0)
            {
                if (_CurStep > _TableQuestInfo.gradeInfo[_TableQuestInfo.gradeInfo.Count - 1].gradeidx - 1)
                {
                    _CurStep = 0;
                }

                if (_CurStep < 0)
                {
                    _CurStep = _TableQuestInfo.gradeInfo[_TableQuestInfo.gradeInfo.Count - 1].gradeidx - 1;
                }
            }
            RenewalGuideQuestInfoChange(SetItemPos, res.guideQuestList, res.list, _CurStep);

        });

        // Registration happens last. Tooltips are cleared, the popup is added to CurrentPops, and
        // the cameras are re-sorted to include it.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Sets up the dungeon hero list popup and hands the hero requirements to the
    /// VortexDungeonHeroPopup component on the same object.
    /// </summary>
    public void SetVortexDungeonHeroListPopup(List<VortexDungeonTable.HeroReqInfo> heroReqList)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.VortexDungeonHero;
        Btn1Dlg = null;
        Btn2Dlg = null;

        VortexDungeonHeroPopup popup = transform.GetComponent<VortexDungeonHeroPopup>();
        popup.SetData(heroReqList);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Only stacks and registers the craft popup. It fills no content of its own.
    /// </summary>
    public void SetVortexDungeonSetItemCraftPopup()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.VortexDungeonSetItemCraft;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Sets up the set item result popup through its component. It sorts cameras with
    /// BeforePopupHoldSortCamera instead of SortCamera.
    /// </summary>
    public void SetVortexDungeonSetItemResultPopup(EquipItemAbility _equip, bool bResult)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.VortexDungeonSetItemResult;
        Btn1Dlg = null;
        Btn2Dlg = null;

		VortexDungeonSetItemResultPopup popup = transform.GetComponent<VortexDungeonSetItemResultPopup>();
		popup.SetData(_equip, bResult);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.BeforePopupHoldSortCamera();
    }


    #region [ 아이템 팝업 버튼 이벤트 처리 ]

    /// <summary>
    /// The toggle handler for the equipment lock. A request is sent only when the toggle's new
    /// value differs from the stored lock, so a toggle event that matches the item's state sends
    /// nothing.
    /// </summary>
    public void SelectItemLockToggleBtn()
    {
        bool tlock = EquipItemInfo.tlock.Equals((short)1);
        if (UIToggle.current.value != tlock)
        {
            List<object> _args = new List<object>();
            _args.Add(EquipItemInfo.manidx);
            // Arguments are the item's manidx and the requested lock as a short, 1 for locked and
            // 0 for unlocked.
            _args.Add((short)(UIToggle.current.value.Equals(true) ? 1 : 0));
            NetworkCS.instance.Connect(PacketType.Equip_LockSwitchRequestParameter, _args, Equip_LockSwitchResult, false);
        }
    }

    /// <summary>
    /// Only keeps the deserialized reply and raises a flag. The item and its icon are updated later
    /// in UpdateItemLock.
    /// </summary>
    private void Equip_LockSwitchResult(ref string p)
    {
        Equip_LockSwitchResultData =
            JsonConvert.DeserializeObject<Equip_LockSwitchResultParameter>(p);
        bUpdateItemLock = true;
    }

    /// <summary>
    /// Applies a received lock reply once. The flag is cleared first, so each reply is applied a
    /// single time.
    /// </summary>
    private void UpdateItemLock()
    {
        if (bUpdateItemLock)
        {
            bUpdateItemLock = false;

            EquipItemInfo.tlock = Equip_LockSwitchResultData.tlock;
            if (SelectedIcon != null)
            {
                // The icon is refreshed from its own EquipItemContext.tlock, not from the reply
                // field.
                SelectedIcon.SetLock(SelectedIcon.EquipItemContext.tlock);
            }
        }
    }

    /// <summary>
    /// Locked equipment cannot be decomposed. Instead, an OK popup shows a localized message and
    /// nothing else happens.
    /// </summary>
    public void SelectEquipDecompositionBtn()
    {
        if (EquipItemInfo.tlock.Equals((short)1))
        {
            PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
            return;
        }

        UIController UIStateControl = GameObject.Find("UIObject").GetComponent<UIController>();

        // The UI state must change first, because CurStateObject only holds the decomposition
        // screen after ChangeUI returns.
        UIStateControl.ChangeUI(UIState.EquipItemDecomposition);

        UIStateControl.CurStateObject.GetComponent<EquipItemDecompositionUI>().SetSelectEquipItem(EquipItemInfo);

    }
    /// <summary>
    /// Runs the second button's delegate if one has been set. The Set...Popup methods above clear
    /// it, so on those popups this does nothing.
    /// </summary>
    public void SelectSellBtn()
    {
        if (Btn2Dlg != null)
        {
            Btn2Dlg();
        }
    }

    #endregion

    #region [ 룬 팝업 버튼 이벤트 처리 ]
    /// <summary>
    /// Follows the same rule as the equipment lock toggle, reading the lock state and manidx from
    /// the rune's primeInfo.
    /// </summary>
    public void SelectRuneLockToggleBtn()
    {
        bool tlock = RuneItemInfo.primeInfo.tlock.Equals((short)1);
        if (UIToggle.current.value != tlock)
        {
            List<object> _args = new List<object>();
            _args.Add(RuneItemInfo.primeInfo.manidx);
            _args.Add((short)(UIToggle.current.value.Equals(true) ? 1 : 0));
            NetworkCS.instance.Connect(PacketType.Rune_LockSwitchRequestParameter, _args, Rune_LockSwitchResult, false);
        }
    }

    /// <summary>
    /// Keeps the rune reply and sets bUpdateRuneLock, so the lock change is applied outside the
    /// network callback.
    /// </summary>
    private void Rune_LockSwitchResult(ref string p)
    {
        Rune_LockSwitchResultData =
            JsonConvert.DeserializeObject<Rune_LockSwitchResultParameter>(p);
        bUpdateRuneLock = true;
    }

    #endregion
}
