/*
 * Sets up one Popup object as a guild, guild tower, treasure hunter, special dungeon, equipment
 * decomposition, growth room, package shop or arena dialog. Each Set...Popup method works in three
 * steps. It pushes the popup's z depth from the number of popups already open and picks a
 * PopupType and button delegates. It then fills labels and sprites itself or passes its arguments
 * to a matching component on the same GameObject. Every method except SetGrowthBoostCost ends by
 * calling RemoveSmallPops, adding itself to the static PopupManager.CurrentPops list and calling
 * SortCamera. That list and the manager instance are the state the methods share.
 * SetGrowthBoostCost only rewrites message and price widgets, so it depends on an earlier setup
 * for depth and registration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using Guild = ServerCommon.Guild;
using GuildConquest = ServerCommon.GuildConquest;
using SpecialDungeon = ServerCommon.SpecialDungeon;

public partial class Popup : MonoBehaviour
{
    /// <summary>
    /// Passes the guild finance data and coin shop product list to the PopupGuildShopCharge
    /// component on this object, together with this popup. The popup itself stores neither.
    /// </summary>
    public void SetGuildShopChargePopup(Guild.GuildFinance _finance, List<Guild.GuildCoinShopDesc> _productList)
    {
        // Depth comes from the count of popups open before this one is added. With two open, (2 +
        // 1) * -5 gives -15, which is 5 units further along negative z than a popup set up while
        // one was open. The count is read before RemoveSmallPops runs.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        // Both delegates are cleared so a callback stored by an earlier setup of this same Popup
        // object is not kept.
        _PType = PopupType.GuildShopCharge;
        Btn1Dlg = null;
        Btn2Dlg = null;

        // If the prefab has no PopupGuildShopCharge, GetComponent returns null and the Init call
        // throws before the popup is registered. The same holds for each component lookup below.
        PopupGuildShopCharge _popup = transform.GetComponent<PopupGuildShopCharge>();
        {
            _popup.Init(this, _finance, _productList);
        }

        // Order matters here. RemoveSmallPops runs first, then this popup joins CurrentPops, and
        // SortCamera runs last, so it works on a list that already holds the new popup.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Builds an OK/clear confirmation for finding a treasure hunter dungeon. The caller's delegate
    /// is stored as Btn1Dlg, and the cost icon and price come from GameConstraints rather than from
    /// arguments.
    /// </summary>
    public void SetGuildTreasureHunterFindDungeonCheckPopup(delegatePopupMessage _okdel)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OKCLR;
        Btn1Dlg = _okdel;
        Btn2Dlg = null;

        // Every lookup below is a path under Camera/Anchor/Panel, so the prefab needs text,
        // free_btn and buy_btn (with icon and price children) there. A missing child makes
        // FindChild return null, and the next call on it throws.
        Transform _trans = transform.FindChild("Camera/Anchor/Panel");
        {
            _trans.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Get("GuildUI", 301);
            // Finding always costs something in this method, so the free button is hidden and the
            // paid one shown.
            _trans.FindChild("free_btn").gameObject.SetActive(false);
            _trans.FindChild("buy_btn").gameObject.SetActive(true);
            // The cost-type constant is cast to RewardType to choose the currency sprite.
            // MakePixelPerfect then resizes the sprite to the native size of whichever icon was
            // assigned.
            _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)GameConstraints.GuildTreasureHunter_FindCostType);
            _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().MakePixelPerfect();
            _trans.FindChild("buy_btn/price").GetComponent<UILabel>().text = GameConstraints.GuildTreasureHunter_FindCostV1.ToString();
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Uses the same layout as the find check. _bIsFreeRequest chooses between a free registration
    /// message with only free_btn visible and a paid one with buy_btn showing the registration
    /// cost. _tidx selects the dungeon whose name goes into the message.
    /// </summary>
    public void SetGuildTreasureHunterRegDungeonCheckPopup(delegatePopupMessage _okdel, bool _bIsFreeRequest, int _tidx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OKCLR;
        Btn1Dlg = _okdel;
        Btn2Dlg = null;

        Transform _trans = transform.FindChild("Camera/Anchor/Panel");
        GuildTreasureHunterTable _table = TableManagerCS.instance.GuildTreasureHunterTable;
        GuildTreasureHunterTable.DungeonInfo _info = _table.GetDungeonInfo(_tidx);
        // Both branches format _info.name into the text, so the dungeon lookup is needed whichever
        // button ends up visible.
        if (_bIsFreeRequest)
        {
            _trans.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 302, _info.name);
            _trans.FindChild("free_btn").gameObject.SetActive(true);
            _trans.FindChild("buy_btn").gameObject.SetActive(false);
        }
        else
        {
            _trans.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 303, _info.name);
            _trans.FindChild("free_btn").gameObject.SetActive(false);
            _trans.FindChild("buy_btn").gameObject.SetActive(true);
            // The paid branch is the only one that sets the icon and price, taken from the
            // registration cost constants rather than the find cost ones.
            _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)GameConstraints.GuildTreasureHunter_RegCostType);
            _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().MakePixelPerfect();
            _trans.FindChild("buy_btn/price").GetComponent<UILabel>().text = GameConstraints.GuildTreasureHunter_RegCostV1.ToString();
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Fills a scroll list with one row per reward entry of group _groupidx. The row prefab is
    /// loaded once before the loop.
    /// </summary>
    public void SetGuildTreasureHunterRewardPopup(int _groupidx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTreasureHunterReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        GameObject _prefabTemp = Resmanager.Load("UI/ListItem/New_GuildTreasureHunterRewardList", "prefab") as GameObject;
        Transform _boardTrans = transform.FindChild("Camera/Anchor/Panel/board");
        List<GuildTreasureHunterTable.RewardInfo> _list = TableManagerCS.instance.GuildTreasureHunterTable.GetRewardInfoList(_groupidx);
        // An empty group leaves the grid with no rows. Each entry's type and three values become a
        // RewardValueDesc, which drives both the row icon and its explanation text.
        for (int i = 0; i < _list.Count; i++)
        {
            GameObject _child = NGUITools.AddChild(_boardTrans.FindChild("Scroll View/Grid").gameObject, _prefabTemp);
            RewardValueDesc _rewardInfo = new RewardValueDesc(_list[i].rewardtype, _list[i].v1, _list[i].v2, _list[i].v3);

            _child.transform.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_rewardInfo);
            _child.transform.FindChild("Label").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain(_rewardInfo);
        }

        // Scroll reset and grid reposition run after every row is added. Rows added after
        // Reposition would not be placed by it.
        _boardTrans.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
        _boardTrans.FindChild("Scroll View/Grid").GetComponent<UIGrid>().Reposition();

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Shows a single reward entry for _groupidx in board/icon and its Label, not a list. It shares
    /// PopupType GuildTreasureHunterReward with the list version, so _PType alone does not tell the
    /// two apart.
    /// </summary>
    public void SetGuildTreasureHunterHelperRewardPopup(int _groupidx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTreasureHunterReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        Transform _boardTrans = transform.FindChild("Camera/Anchor/Panel/board");
        GuildTreasureHunterTable.RewardInfo _info = TableManagerCS.instance.GuildTreasureHunterTable.GetRewardInfo(_groupidx);
        RewardValueDesc _rewardInfo = new RewardValueDesc(_info.rewardtype, _info.v1, _info.v2, _info.v3);
        _boardTrans.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_rewardInfo);
        _boardTrans.FindChild("icon/Label").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain(_rewardInfo);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The caller's filter callback and the current filter type go straight to the filter
    /// component. The callback is passed as _del instead of being stored in Btn1Dlg or Btn2Dlg,
    /// which stay null.
    /// </summary>
    public void SetGuildTreasureHunterFilterPopup(PopupGuildTreasureHunterFilter.SetFilterDelegate _del, GuildTreasureHunterUI.FilterType _type)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTreasureHunterFilter;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTreasureHunterFilter _popup = GetComponent<PopupGuildTreasureHunterFilter>();
        {
            _popup.Init(_del, _type);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Passes the tower category and this popup to the material info component. No widgets are set
    /// here.
    /// </summary>
    public void SetTowerMaterialInfoPopup(TowerCategory _category)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.TowerMaterialInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupTowerMaterialInfo _popup = transform.GetComponent<PopupTowerMaterialInfo>();
        {
            _popup.Init(this, _category);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Unlike the other methods, this also lowers the popup 200 units from its current y. The z
    /// rule is unchanged, and linksummonboss goes to the detail component as given.
    /// </summary>
    public void SetTowerBossCharacterDetailPopup(int linksummonboss)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - 200f, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.TowerBossCharacterDetail;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupTowerBossCharacterDetail _popup = transform.GetComponent<PopupTowerBossCharacterDetail>();
        {
            _popup.Init(this, linksummonboss);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The summoned hero companion is handed over unchanged for the tower summon result display.
    /// </summary>
    public void SetTowerResultSummonBossPopup(HeroCompanion _heroCompanion)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.TowerResultSummonBoss;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupTowerResultSummonBoss _popup = transform.GetComponent<PopupTowerResultSummonBoss>();
        {
            _popup.Init(this, _heroCompanion);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The dungeon type alone selects what the accumulated-reward component shows.
    /// </summary>
    public void SetSpecialDungeonAccureRewardPopup(SpecialDungeonLobbyUI.eDungeonType _type)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.SpecialDungeonAccureReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupSpecialDungeonAccureReward _popup = transform.GetComponent<PopupSpecialDungeonAccureReward>();
        {
            _popup.Init(this, _type);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Adds the dungeon index _didx to the dungeon type, so the clear-reward component can show one
    /// dungeon's rewards.
    /// </summary>
    public void SetSpecialDungeonClearRewardPopup(SpecialDungeonLobbyUI.eDungeonType _type, int _didx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.SpecialDungeonClearReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupSpecialDungeonClearReward _popup = transform.GetComponent<PopupSpecialDungeonClearReward>();
        {
            _popup.Init(this, _type, _didx);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The reward list is passed as is. Any handling of an empty list is left to
    /// PopupSpecialDungeonAccureRewardOk.
    /// </summary>
    public void SetSpecialDungeonAccureRewardOkPopup(List<RewardValueDesc> _list)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.SpecialDungeonAccureRewardOk;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupSpecialDungeonAccureRewardOk _popup = transform.GetComponent<PopupSpecialDungeonAccureRewardOk>();
        {
            _popup.Init(this, _list);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Takes a single reward info object from the SpecialDungeon namespace rather than a list and
    /// hands it to the exit reward component.
    /// </summary>
    public void SetSpecialDungeonExitReCountRewardPopup(SpecialDungeon.AwakeningDungonClrRewardInfo _rewardInfo)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.SpecialDungeonExitReCountReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupSpecialDungeonExitReCountReward _popup = transform.GetComponent<PopupSpecialDungeonExitReCountReward>();
        {
            _popup.Init(this, _rewardInfo);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Passes the guild visible-info result received from the server to PopupGuildInfo with this
    /// popup.
    /// </summary>
    public void SetGuildInfoPopup(Guild.GetGuildVisibleInfoResultParameter _res)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildInfo _popup = transform.GetComponent<PopupGuildInfo>();
        {
            _popup.Init(this, _res);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Besides the notice board result, the viewer's guild grade and own guild index are passed, so
    /// the notice component can act on who is looking.
    /// </summary>
    public void SetGuildTowerNoticePopup(GuildConquest.GetGuildNoticeBoardResultParameter _res, Guild.GuildMemberGrade _guildGrade, int _nMyGuildIdx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerNotice;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerNotice _popup = transform.GetComponent<PopupGuildTowerNotice>();
        {
            _popup.Init(this, _res, _guildGrade, _nMyGuildIdx);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Passes the raid reward result with the difficulty and own guild index to the reward
    /// component.
    /// </summary>
    public void SetGuildTowerRewardPopup(GuildConquest.GetGuildRaidRewardInfoResultParameter _res, int _nDifficult, int _nMyGuildIdx)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerReward;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerReward _popup = transform.GetComponent<PopupGuildTowerReward>();
        {
            _popup.Init(this, _res, _nDifficult, _nMyGuildIdx);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Needs no server result: the reward grade and difficulty are enough for the reward list
    /// component.
    /// </summary>
    public void SetGuildTowerRewardListPopup(GuildTowerRewardGrade _type, int _nDifficult)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerRewardList;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerRewardList _popup = transform.GetComponent<PopupGuildTowerRewardList>();
        {
            _popup.Init(this, _type, _nDifficult);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The roulette component receives the take-reward result and difficulty.
    /// </summary>
    public void SetGuildTowerRewardRoulettePopup(GuildConquest.TakeGuildRaidRewardResultParameter _res, int _difficult)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerRewardRoulette;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerRewardRoulette _popup = transform.GetComponent<PopupGuildTowerRewardRoulette>();
        {
            _popup.Init(this, _res, _difficult);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Takes the same take-reward result type as the roulette popup but no difficulty.
    /// </summary>
    public void SetGuildTowerRewardRouletteOkPopup(GuildConquest.TakeGuildRaidRewardResultParameter _res)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerRewardRouletteOk;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerRewardRouletteOk _popup = transform.GetComponent<PopupGuildTowerRewardRouletteOk>();
        {
            _popup.Init(this, _res);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Takes no data; the help component receives only this popup.
    /// </summary>
    public void SetGuildTowerHelpPopup()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerHelp;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerHelp _popup = transform.GetComponent<PopupGuildTowerHelp>();
        {
            _popup.Init(this);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The raid member list for a floor goes to the floor info component unchanged.
    /// </summary>
    public void SetGuildTowerFloorInfoPopup(List<GuildConquest.GuildRaidMemberInfo> _memberList)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerFloorInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerFloorInfo _popup = transform.GetComponent<PopupGuildTowerFloorInfo>();
        {
            _popup.Init(this, _memberList);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Only the currently active boss buff is passed, not the whole buff table.
    /// </summary>
    public void SetGuildTowerBossBuffInfoPopup(GuildRaidTable.GuildRaidBuff _activeBuff)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildTowerBossBuffInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildTowerBossBuffInfo _popup = transform.GetComponent<PopupGuildTowerBossBuffInfo>();
        {
            _popup.Init(this, _activeBuff);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// This dialog is registered under PopupType BUYPOPUPDICTIONARY. The dictionary type argument
    /// picks which awaken materials the component lists.
    /// </summary>
    public void SetAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType _type)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y,(PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.BUYPOPUPDICTIONARY;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupAwakenMaterialDictionary _popup = transform.GetComponent<PopupAwakenMaterialDictionary>();
        {
            _popup.Init(this, _type);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    
    /// <summary>
    /// An OK/clear confirmation whose confirm delegate is stored as Btn1Dlg. The selected equipment
    /// slots go to the component through SetData, which, unlike the Init calls elsewhere, is not
    /// given this popup.
    /// </summary>
    public void SetEquipDecompositionConfirmPopup(EquipItemContext[] DecompositionSlotList, delegatePopupMessage onConfirm)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OKCLR;
        Btn1Dlg = onConfirm;
        Btn2Dlg = null;

        EquipItemDecompositionConfirmUI _popup = transform.GetComponent<EquipItemDecompositionConfirmUI>();
        {
            _popup.SetData(DecompositionSlotList);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Shows the shard counts that came back from decomposition. Each of three fixed item indices
    /// is tied to a fixed label slot, 0, 1 or 2, in ItemToolTipsValue.
    /// </summary>
    public void SetEquipDecompositionResultPopup(List<ItemArticle> shardList)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OK;
        Btn1Dlg = null;
        Btn2Dlg = null;

        // List.Find returns the first matching entry or null. If two entries share an index, only
        // the first one's count is shown, and a null shardList throws here.
        ItemArticle Article = shardList.Find(row => row.idx.Equals(5000301));

        if (null == Article)
            NGUITools.Destroy(ItemToolTipsValue[0].transform.parent.gameObject);
        else
        {
            // "d3" pads the count to at least three digits: 7 shows as "007", 45 as "045", and
            // 1234 stays "1234".
            string str = Article.cnt.ToString("d3");
            ItemToolTipsValue[0].text = str;
        }

        Article = shardList.Find(row => row.idx.Equals(5000302));

        if (null == Article)
            NGUITools.Destroy(ItemToolTipsValue[1].transform.parent.gameObject);
        else
        {
            string str = Article.cnt.ToString("d3");
            ItemToolTipsValue[1].text = str;
        }

        Article = shardList.Find(row => row.idx.Equals(5000303));

        if (null == Article)
            NGUITools.Destroy(ItemToolTipsValue[2].transform.parent.gameObject);
        else
        {
            string str = Article.cnt.ToString("d3");
            ItemToolTipsValue[2].text = str;
        }

        // The effect sound plays once per call, after the labels are filled and before the popup
        // is registered.
        SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE, 0.0f);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The room index, currently selected id and selection delegate go to the hero select
    /// component. The delegate is not stored as Btn1Dlg.
    /// </summary>
    public void SetGrowthRoomEnterPopup(int _roomidx, long _selectidx, delegatePopupMessage _selectdlg)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GrowthRoomSelectHero;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGrowthRoomHeroSelect _popup = transform.GetComponent<PopupGrowthRoomHeroSelect>();
        _popup.SetGrowthRoomHeroSelectPopup(_roomidx, _selectidx, _selectdlg);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// _okbtn becomes Btn1Dlg. The message, the cost icon chosen by _type and the price _value fill
    /// the board widgets.
    /// </summary>
    public void SetGrowthStartPopup(string _msg, int _ticket, RewardType _type, int _value, delegatePopupMessage _okbtn)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GrowthRoomGrowthStart;
        Btn1Dlg = _okbtn;
        Btn2Dlg = null;

        Transform _boardTrans = transform.FindChild("Camera/Anchor/Panel/board");
        _boardTrans.FindChild("text").GetComponent<UILabel>().text = _msg;
        _boardTrans.FindChild("cost").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_type);
        _boardTrans.FindChild("cost").GetComponent<UISprite>().MakePixelPerfect();
        _boardTrans.FindChild("cost/price").GetComponent<UILabel>().text = _value.ToString();

        // The null check covers a limit object that has no UILabel, where GetComponent returns
        // null.
        UILabel _limit = transform.FindChild("Camera/Anchor/Panel/limit").GetComponent<UILabel>();
        if (_limit != null)
        {
            // Looks up the daily limit for the growth room request packet. With a context, cur and
            // max are formatted into the label, so cur 2 and max 5 both go into the localized
            // text. With none, the label is hidden so text from an earlier use of this object does
            // not show.
            ProtocolDailyActiveLimitContext _ctx = ManagerCS.instance.GetActiveLimitInfo(PacketType.GrowthRoom_SetRequestParameter);
            if (_ctx != null)
            {
                _limit.gameObject.SetActive(true);
                _limit.text = SSLocalization.Format("mainlobby", 638, _ctx.cur, _ctx.max);
            }
            else
                _limit.gameObject.SetActive(false);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Shares PopupType GrowthRoomGrowthInfo and the component with SetGrowthCompletePopup. The
    /// hero and both growth states pass through unchanged, and only the component method called
    /// differs.
    /// </summary>
    public void SetGrowthInfoPopup(HeroCompanion _herodata, HeroGrowth _before, HeroGrowth _after)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GrowthRoomGrowthInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGrowthRoom_GrowthInfo _popup = transform.GetComponent<PopupGrowthRoom_GrowthInfo>();
        _popup.SetGrowthInfoPopup(_herodata, _before, _after);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Same arguments, type and component as SetGrowthInfoPopup, but it calls SetCompletePopup
    /// instead.
    /// </summary>
    public void SetGrowthCompletePopup(HeroCompanion _herodata, HeroGrowth _before, HeroGrowth _after)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GrowthRoomGrowthInfo;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGrowthRoom_GrowthInfo _popup = transform.GetComponent<PopupGrowthRoom_GrowthInfo>();
        _popup.SetCompletePopup(_herodata, _before, _after);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Changes only the message and price widgets and leaves depth, PopupType, delegates and
    /// registration as they were. It therefore expects a popup already set up whose layout has
    /// free_btn and buy_btn under Camera/Anchor/Panel.
    /// </summary>
    public void SetGrowthBoostCost(string _msg, RewardType _priceType, long _priceValue)
    {
        // When PopupText is null, the previous message stays.
        if (PopupText != null)
            PopupText.text = _msg;

        Transform _trans = transform.FindChild("Camera/Anchor/Panel");
        _trans.FindChild("free_btn").gameObject.SetActive(false);
        _trans.FindChild("buy_btn").gameObject.SetActive(true);
        _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_priceType);
        _trans.FindChild("buy_btn/icon").GetComponent<UISprite>().MakePixelPerfect();
        // The long price is printed with plain ToString, with no digit grouping.
        _trans.FindChild("buy_btn/price").GetComponent<UILabel>().text = _priceValue.ToString();
    }

    /// <summary>
    /// The dungeon type and synastry value go to the hero list component through SetPopup rather
    /// than Init.
    /// </summary>
    public void SetSpecialDungeonSynastryHeroListPopup(SpecialDungeonLobbyUI.eDungeonType _type,int _synastry)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.SpecialDungeonSynastryHeroList;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupSpecialDungeonHero _popup = GetComponent<PopupSpecialDungeonHero>();
        {
            _popup.SetPopup(_type, _synastry);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The only method here that sets Btn3Dlg. It stores the caller's callback there and clears
    /// Btn1Dlg and Btn2Dlg, then passes _bRecommended to Initialize.
    /// </summary>
    public void SetPackageShopPopup(bool _bRecommended, delegatePopupMessage _setCallBackDlg)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.PackageShop;
        Btn1Dlg = null;
        Btn2Dlg = null;
        Btn3Dlg = _setCallBackDlg;

        PopupPackageShop _popup = GetComponent<PopupPackageShop>();
        {
            _popup.Initialize(_bRecommended);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Rank up and rank down share the PopupArenaRankChange component. They differ only in
    /// PopupType and in which component method receives the two league values.
    /// </summary>
    public void SetArenaRankUpPopup(int _beforeLeague, int _currentLeague)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ArenaRankUp;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupArenaRankChange _popup = GetComponent<PopupArenaRankChange>();
        _popup.SetArenaRankUpPopup(_beforeLeague, _currentLeague);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// The mirror of SetArenaRankUpPopup: the same league arguments go to SetArenaRankDownPopup
    /// under PopupType ArenaRankDown.
    /// </summary>
    public void SetArenaRankDownPopup(int _beforeLeague, int _currentLeague)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ArenaRankDown;
        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupArenaRankChange _popup = GetComponent<PopupArenaRankChange>();
        _popup.SetArenaRankDownPopup(_beforeLeague, _currentLeague);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
}
