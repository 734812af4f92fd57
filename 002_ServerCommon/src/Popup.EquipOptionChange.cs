/*
 * Configures the shared popup prefab for several dialogs: race and combat-role detail views, a
 * failed-adventure guide, and the confirm-and-choose flow for rerolling an awakened equipment
 * option. Each setup method first pushes the popup forward on z according to how many popups are
 * already open, then fills its labels and toggles child objects. Last, it clears small popups,
 * adds itself to PopupManager.CurrentPops and calls BeforePopupHoldSortCamera. For the reroll,
 * EquipItemOptionChnage checks the currency and opens a cost confirmation; its OK callback sends
 * the change request through EquipEXUI. SetEquipChangeConfirmPopup then shows the before and after
 * items and sends the confirm request with the chosen index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

using ServerCommon;
using ServerCommon.Runes;
using ServerCommon.DataTables;
using ServerCommon.SpecialDungeon;

public partial class Popup : MonoBehaviour {

    #region 모드 설명 / 클래스 설명
    /// <summary>
    /// Shows the title and role text for a race key, and shows only the MakeMaterialRes entry whose
    /// object name equals that key. The SetItemPos buttons are rebound so that a click repeats the
    /// same lookup using the clicked button's name. Button names must therefore match the race keys
    /// the tables accept.
    /// </summary>
    public void SetMakeCharacterDetailRaceInfoPopup(string _Race)
    {
        // Count is read before this popup is added to CurrentPops, so with two popups open z
        // becomes (2 + 1) * -5 = -15, in front of the earlier ones.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        Btn1Dlg = null;
        Btn2Dlg = null;
        string TopMsg = TableManagerCS.instance.FindIconModeStr(_Race, true);
        string SubMsg = TableManagerCS.instance.FindRoleInfoText(_Race);

        SubText[0].text = TopMsg;
        SubText[1].text = SubMsg;

        for (int i = 0; i < MakeMaterialRes.Count; i++)
        {
            if (_Race == MakeMaterialRes[i].name)
            {
                MakeMaterialRes[i].SetActive(true);
            }
            else
            {
                MakeMaterialRes[i].SetActive(false);
            }
        }

        for (int i = 0; i < SetItemPos.Length; i++)
        {
            // EventDelegate.Set replaces any earlier onClick handlers, so reopening the popup does
            // not stack duplicate handlers. UIButton.current supplies the clicked button inside
            // the lambda.
            EventDelegate.Set(SetItemPos[i].GetComponent<UIButton>().onClick, () =>
            {
                TopMsg = TableManagerCS.instance.FindIconModeStr(UIButton.current.name, true);
                SubMsg = TableManagerCS.instance.FindRoleInfoText(UIButton.current.name);

                SubText[0].text = TopMsg;
                SubText[1].text = SubMsg;

                for (int j = 0; j < MakeMaterialRes.Count; j++)
                {
                    if (UIButton.current.name == MakeMaterialRes[j].name)
                    {
                        MakeMaterialRes[j].SetActive(true);
                    }
                    else
                    {
                        MakeMaterialRes[j].SetActive(false);
                    }
                }
            });
        }

        // The registration steps run after the content is filled; every setup method here ends in
        // the same order.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.BeforePopupHoldSortCamera();
    }

    /// <summary>
    /// Same flow as the race variant, keyed by HeroCombatRoleType. Object and button names are
    /// turned into enum values with Enum.Parse, which throws if a name is not a member of the enum.
    /// </summary>
    public void SetMakeCharacterDetailRoleTypeInfoPopup(HeroCombatRoleType _RoleType)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        Btn1Dlg = null;
        Btn2Dlg = null;
        string TopMsg = TableManagerCS.instance.FindIconTypeStr(_RoleType, true);
        string SubMsg = TableManagerCS.instance.FindHeroTypeText(_RoleType);

        SubText[0].text = TopMsg;
        SubText[1].text = SubMsg;

        for (int i = 0; i < MakeMaterialRes.Count; i++)
        {
            HeroCombatRoleType _Type = (HeroCombatRoleType)Enum.Parse(typeof(HeroCombatRoleType), MakeMaterialRes[i].name); ;

            if (_RoleType == _Type)
            {
                MakeMaterialRes[i].SetActive(true);
            }
            else
            {
                MakeMaterialRes[i].SetActive(false);
            }
        }
        for (int i = 0; i < SetItemPos.Length; i++)
        {
            EventDelegate.Set(SetItemPos[i].GetComponent<UIButton>().onClick, () =>
            {
                HeroCombatRoleType _Type2 = (HeroCombatRoleType)Enum.Parse(typeof(HeroCombatRoleType), UIButton.current.name); ;

                TopMsg = TableManagerCS.instance.FindIconTypeStr(_Type2, true);
                SubMsg = TableManagerCS.instance.FindHeroTypeText(_Type2);

                SubText[0].text = TopMsg;
                SubText[1].text = SubMsg;

                // The highlight is matched on the raw button name against the object names, not on
                // the parsed enum value.
                for (int j = 0; j < MakeMaterialRes.Count; j++)
                {
                    if (UIButton.current.name == MakeMaterialRes[j].name)
                    {
                        MakeMaterialRes[j].SetActive(true);
                    }
                    else
                    {
                        MakeMaterialRes[j].SetActive(false);
                    }
                }
            });
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.BeforePopupHoldSortCamera();
    }
    #endregion
    #region UpdateManager Pause 추가
    

    /// <summary>
    /// Consumes a one-shot flag that is set elsewhere. It copies the lock state from the switch
    /// result into the rune's info, then refreshes the selected icon's lock display if an icon is
    /// selected. Clearing the flag first makes each result apply only once.
    /// </summary>
    void UpdateRuneLock()
    {
        if (bUpdateRuneLock)
        {
            bUpdateRuneLock = false;

            RuneItemInfo.primeInfo.tlock = Rune_LockSwitchResultData.tlock;
            if (SelectedIcon != null)
                SelectedIcon.SetLock(SelectedIcon.RuneItemInfo.primeInfo.tlock);
        }
    }
    #endregion

    /// <summary>
    /// Saves a PlayerPrefs flag under this exact key before closing; other code that reads the key
    /// must use the same spelling.
    /// </summary>
    public void CloseCostumePackageHelp()
    {
        PlayerPrefs.SetString("CoustumePackageHelp_Cancel", "True");
        PressCloseBtn();
    }

    /// <summary>
    /// Turns on only the guide entry at SelectIdx, so any other entries keep whatever active state
    /// they already have. SelectIdx must be within SetItemPos.
    /// </summary>
    public void SetAdventureFailGuidePopup(int SelectIdx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        _PType = PopupType.AdventureFailGuide;

        Btn1Dlg = null;
        Btn2Dlg = null;

        SetItemPos[SelectIdx].gameObject.SetActive(true);
        
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.BeforePopupHoldSortCamera();

        //신규 가이드 퀘스트 관련 코드
        if (ManagerCS.instance.bNewGuideQuest)
        {
            Camera cam = transform.FindChild("Camera").GetComponent<Camera>();
            cam.depth = RenewalGuideQuestUpdated.instance.GetCameraDepth() + 1;
        }
    }


    #region 각성 장비
    /// <summary>
    /// Starts an awakened-equipment option reroll. It reads the cost from the first imbuecost
    /// entry, applies the discount, and stops with a shop or notice popup if the player cannot
    /// afford it. Otherwise it opens a confirmation whose OK callback sends the change request.
    /// </summary>
    public void EquipItemOptionChnage()
    {
        // Starts the multi-touch guard coroutine for the pressed button, so it begins before any
        // of the checks below run.
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));

        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        int _Cost = TableManagerCS.instance.AwakenEquipEffectTable.imbuecost[0].v1;
        RewardType _RewardType = TableManagerCS.instance.AwakenEquipEffectTable.imbuecost[0].RewardType;

        int _CalCost = ManagerCS.instance.GetDiscountPrice(_Cost);

        // _typeIndex selects the localization entry 342, 343 or 344 for gems, gold or ruby. A
        // reward type not listed here skips the balance check and keeps index 0.
        int _typeIndex = 0;
        switch (_RewardType)
        {
            case RewardType.Gems:
                {
                    _typeIndex = 0;
                    // The balance is compared with the discounted price, not the table price.
                    if (_uiController._FinaceObject._Finance.cash < _CalCost)
                    {
                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112),
                            new delegatePopupMessage(_uiController._FinaceObject.GoStoreDia));
                        return;
                    }
                }
                break;
            case RewardType.Gold:
                {
                    _typeIndex = 1;
                    if (_uiController._FinaceObject._Finance.gold < _CalCost)
                    {
                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113),
                            new delegatePopupMessage(_uiController._FinaceObject.GoStoreGold));
                        return;
                    }
                }
                break;
            case RewardType.Ruby:
                {
                    _typeIndex = 2;
                    if (_uiController._FinaceObject._Finance.ruby < _CalCost)
                    {
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
                        return;
                    }
                }
                break;
        }

        // PDALC is null when no daily limit applies. Otherwise the message gets a second line
        // showing the current and maximum count.
        ProtocolDailyActiveLimitContext PDALC = ManagerCS.instance.GetActiveLimitInfo(PacketType.AwakeningEquip_ChangeEffectRequestParameter);

        string str = SSLocalization.Format("heroEquip", 342 + _typeIndex, _CalCost);
        if (PDALC != null)
            str = string.Format("{0}\n{1}", str, SSLocalization.Format("mainlobby", 638, PDALC.cur, PDALC.max));

        PopupManager.instance.MakeEquipItemOptionChnageOkCLRPopup(str,
            () =>
            {
                // EquipEXUI is told the item's manidx and given this popup before the request is
                // sent, so its response handler EquipItemOptionChnageDlg can find both.
                List<object> Data = new List<object>();
                Data.Add(EquipItemManIdx);

                EquipEXUI _EquipExUI = _uiController.CurStateObject.GetComponent<EquipEXUI>();

                _EquipExUI.BeforeEquipItemManIdx = EquipItemManIdx;
                _EquipExUI.SetAwakenEquipItemPopup(this);

                NetworkCS.instance.Connect(PacketType.AwakeningEquip_ChangeEffectRequestParameter, Data, _EquipExUI.EquipItemOptionChnageDlg);
            });
    }


    /// <summary>
    /// Builds the cost confirmation. okdlg becomes the first button's action and the second button
    /// is cleared. The discount event info is set for the equip category and this request type, and
    /// its tooltip is shown on the popup's discount child.
    /// </summary>
    public void SetEquipItemOptionChnageOkCLRPopup(string str, delegatePopupMessage okdlg)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        
        

        Btn1Dlg = okdlg;
        Btn2Dlg = null;

        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_ChangeEffectRequestParameter);
        ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild("Camera/Anchor/Panel/discount").gameObject);
        
        PopupText.text = str;
        
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.BeforePopupHoldSortCamera();
    }

    /// <summary>
    /// Shows the item before and after the reroll side by side and lets the player keep one.
    /// EquipItemIdxs[0] is the current item index and [1] is the rerolled one; ManIdx identifies
    /// the owned item.
    /// </summary>
    public void SetEquipChangeConfirmPopup(List<int> EquipItemIdxs, long ManIdx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        _PType = PopupType.ChangeAwakenEqipItem;

        int _BeforeIdx = EquipItemIdxs[0];
        int _AfterIdx = EquipItemIdxs[1];

        EquipItemManIdx = ManIdx;

        // Any index at zero or below is logged. This component is then destroyed and the method
        // returns before the popup registers itself.
        if (_BeforeIdx <= 0 || _AfterIdx <= 0 || EquipItemManIdx <= 0)
        {
            Debug.LogError("_BeforeIdx " + _BeforeIdx + " _AfterIdx " + _AfterIdx + " EquipItemManIdx " + EquipItemManIdx);
            NGUITools.Destroy(this);
            return;
        }

        
        //장비 아이템 정보

        List<string> BeforestrList = TableManagerCS.instance.EquipItemTable.FindAbility(_BeforeIdx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
        List<int> BeforestrListOptIdx = TableManagerCS.instance.EquipItemTable.FindAbility(_BeforeIdx).GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
        

        // Each tooltip line has the form "label■value". The label goes to ItemToolTips and the
        // value to ItemToolTipsValue at the same index, starting at 0 for the before item.
        for (int i = 0; i < BeforestrList.Count; i++)
        {
            if (i == 0)
            {
                string[] _SplitList = BeforestrList[i].Split('■');
                ItemToolTips[i].gameObject.SetActive(true);
                ItemToolTips[i].text = _SplitList[0];

                ItemToolTipsValue[i].gameObject.SetActive(true);
                ItemToolTipsValue[i].text = _SplitList[1];
            }
            else
            {
                string[] _SplitList = BeforestrList[i].Split('■');
                ItemToolTips[i].gameObject.SetActive(true);
                ItemToolTips[i].text = _SplitList[0];

                ItemToolTipsValue[i].gameObject.SetActive(true);
                ItemToolTipsValue[i].text = _SplitList[1];

            }
        }
        #region 주옵션 설명
        // Slot 4 holds the before item's main option, so at most four non-prime lines fit before
        // it.
        string PrimeOption = TableManagerCS.instance.EquipItemTable.FindAbility(_BeforeIdx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
        string[] _PrimeOptList = PrimeOption.Split('■');
        ItemToolTips[4].gameObject.SetActive(true);
        ItemToolTips[4].text = _PrimeOptList[0];

        ItemToolTipsValue[4].gameObject.SetActive(true);
        ItemToolTipsValue[4].text = _PrimeOptList[1];
        #endregion
        
        SubText[0].text = TableManagerCS.instance.EquipItemTable.FindAbility(_BeforeIdx).names;
        SetItemPos[0].GetComponent<IconManage>().SetEquipIcon(_BeforeIdx, 0);

        int BeforeOptionidx = TableManagerCS.instance.EquipItemTable.FindAbility(_BeforeIdx).awOptidx;
        // An awOptidx of 0 means the item has no awakening option, so its option panel is hidden.
        // Otherwise the name comes from the explain row and the detail from GetExplains.
        if (BeforeOptionidx == 0)
        {
            MakeMaterialRes[0].SetActive(false);
        }
        else
        {
            MakeMaterialRes[0].transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find(row => row.awOptidx == BeforeOptionidx).name;
            MakeMaterialRes[0].transform.FindChild("detail").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains(BeforeOptionidx);
        }

        List<string> strList = TableManagerCS.instance.EquipItemTable.FindAbility(_AfterIdx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
        List<int> strListOptIdx = TableManagerCS.instance.EquipItemTable.FindAbility(_AfterIdx).GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
        // The after item uses the second half of the tooltip arrays. With 10 slots, its lines
        // start at index 5 and its main option goes in the last slot, 9.
        int Count = ItemToolTips.Length / 2;
        for (int i = 0; i < strList.Count; i++)
        {
            int index = i + Count;
            string[] _SplitList = strList[i].Split('■');
            ItemToolTips[index].gameObject.SetActive(true);
            ItemToolTips[index].text = _SplitList[0];

            ItemToolTipsValue[index].gameObject.SetActive(true);
            ItemToolTipsValue[index].text = _SplitList[1];

        }
        #region 주옵션 설명
        string AfterPrimeOption = TableManagerCS.instance.EquipItemTable.FindAbility(_AfterIdx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
        string[] _AfterPrimeOptList = AfterPrimeOption.Split('■');
        int index2 = ItemToolTips.Length - 1;
        ItemToolTips[index2].gameObject.SetActive(true);
        ItemToolTips[index2].text = _AfterPrimeOptList[0];

        ItemToolTipsValue[index2].gameObject.SetActive(true);
        ItemToolTipsValue[index2].text = _AfterPrimeOptList[1];
        #endregion

        SubText[1].text = TableManagerCS.instance.EquipItemTable.FindAbility(_AfterIdx).names;
        SetItemPos[1].GetComponent<IconManage>().SetEquipIcon(_AfterIdx, 0);

        int AfterOptionidx = TableManagerCS.instance.EquipItemTable.FindAbility(_AfterIdx).awOptidx;
        if (AfterOptionidx == 0)
        {
            MakeMaterialRes[1].SetActive(false);
        }
        else
        {
            MakeMaterialRes[1].transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find(row => row.awOptidx == AfterOptionidx).name;
            MakeMaterialRes[1].transform.FindChild("detail").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains(AfterOptionidx);
        }

        // Data starts with the item's manidx; each button adds the index the player chose before
        // sending the confirm request.
        List<object> Data = new List<object>();
        Data.Add(EquipItemManIdx);

        UIController _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        EquipEXUI _EquipExUI = _uiController.CurStateObject.GetComponent<EquipEXUI>();

        // The first button keeps the current item; the second, at 390, keeps the rerolled one.
        // Both send the same confirm packet to EquipItemOptionConfirmDlg.
        EventDelegate.Set(ItemBtnGroup1.GetComponent<UIButton>().onClick, () =>
            {
                ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
                Data.Add(_BeforeIdx);

                NetworkCS.instance.Connect(PacketType.AwakeningEquip_ChangeEffectConfirmRequestParameter, Data, _EquipExUI.EquipItemOptionConfirmDlg);

            });

        EventDelegate.Set(ItemBtnGroup2.GetComponent<UIButton>().onClick, () =>
        {
            ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));
            Data.Add(_AfterIdx);
            NetworkCS.instance.Connect(PacketType.AwakeningEquip_ChangeEffectConfirmRequestParameter, Data, _EquipExUI.EquipItemOptionConfirmDlg);

        });

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.BeforePopupHoldSortCamera();
    }
    
    #endregion

    /// <summary>
    /// Ascending comparer on idx: x.idx 3 against y.idx 5 returns -1, equal idx returns 0.
    /// </summary>
    static int _cmpHeroDungonClrRewardidx(HeroDungonClrReward x, HeroDungonClrReward y)
    {
        if (x.idx == y.idx)
            return 0;
        else if (x.idx > y.idx)
            return 1;
        else
            return -1;
    }


}
