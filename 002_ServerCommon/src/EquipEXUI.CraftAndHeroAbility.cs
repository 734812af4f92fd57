/*
 * Handles part of an inventory screen: batch selling of equipment, runes and jewels, selling craft
 * materials, applying a finished craft, the hero stat panel, the capacity counter and jewel icon
 * clicks. Each network callback (the NetDlg methods) only deserializes the reply into a field and
 * raises a flag. A matching Receive method later consumes that flag and does the UI work. Crafting
 * runs in order: ItemMakeReceive starts the effect, and MakeSuccess applies the result two seconds
 * later. A jewel click stores the icon in InventoryIcon, which the upgrade and evolution handlers
 * read afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Runes;

public partial class EquipEXUI : MonoBehaviour {

  /// <summary>
  /// Sends one sell request for everything in SelectedItem, choosing the packet and the reply
  /// handler by SelectedTab. Each selected uidx is matched against the lobby list for that tab.
  /// Misses are logged and skipped. If every lookup misses, the request still goes out with an
  /// empty list. Nothing is sent when the selection is empty or the tab is not one of the three
  /// cases.
  /// </summary>
  void BatchSellDlg()
  {
    if (SelectedItem.Count <= 0) return;
    // Ids are boxed into a list of objects because Connect takes its body as a List<object>.
    List<object> bodys = new List<object>();
    switch (SelectedTab)
    {
      case EquipMenu.EQUIP:
        EquipItemContext ItemTmp = null;
        for (int i=0; i<SelectedItem.Count; i++)
        {
          ItemTmp = _uiController.GetEnterLobby.items.Find(row => row.manidx == this.SelectedItem[i].uidx);
          if (ItemTmp == null) { Debug.LogWarning("is null :: " + this.SelectedItem[i].uidx + " :: " + i); continue; }
          bodys.Add(ItemTmp.manidx);
        }
        NetworkCS.instance.Connect(PacketType.SellItemRequestParameter, bodys, SellItemNetDlg);
        break;
      case EquipMenu.RUNE:
          ServerCommon.Runes.RuneArticle RuneTmp = null;
          for (int i = 0; i < SelectedItem.Count; i++)
          {
              RuneTmp = _uiController.GetEnterLobby.runes.Find(row => row.MANIDX == this.SelectedItem[i].uidx);
              if (RuneTmp == null) { Debug.LogWarning("is null :: " + this.SelectedItem[i].uidx + " :: " + i); continue; }
              bodys.Add(RuneTmp.MANIDX);
          }
          NetworkCS.instance.Connect(PacketType.SellRuneRequestParameter, bodys, SellRuneNetDlg);
          break;
      case EquipMenu.JEWEL:
          ServerCommon.Jewels.JewelPrime JewelTmp = null;
          for (int i = 0; i < SelectedItem.Count; i++)
          {
              JewelTmp = _uiController.GetEnterLobby.jewellist.Find(row => row.manidx == this.SelectedItem[i].uidx);
              if (JewelTmp == null) { Debug.LogWarning("is null :: " + this.SelectedItem[i].uidx + " :: " + i); continue; }
              // Adds the selected uidx, which equals JewelTmp.manidx because the Find above
              // matched on it.
              bodys.Add(SelectedItem[i].uidx);
          }
          NetworkCS.instance.Connect(PacketType.Jewel_SellRequestParameter, bodys, SellJewelDlg);
          break;
    }
  }

  /// <summary>
  /// The body order is material id first, then quantity. Both values are read from PopupManager's
  /// static state, which the material popup sets before this button is pressed.
  /// </summary>
  public void SellMaterialBtn()
  {
    List<object> bodys = new List<object>();
    bodys.Add(PopupManager.lastSelectedItem);
    bodys.Add(PopupManager.SellCount);
    NetworkCS.instance.Connect(PacketType.SellMaterialItemRequestParameter, bodys, SellMaterialNetDlg);
  }

  /// <summary>
  /// Only parses the reply and sets the flag; the UI is touched later in SellMaterialReceive.
  /// </summary>
  void SellMaterialNetDlg(ref string obj)
  {
    SellMaterialItemResult = Newtonsoft.Json.JsonConvert.DeserializeObject<SellMaterialItemResultParameter>(obj);
    bMaterialSellReceive = true;
  }
  /// <summary>
  /// Consumes one material-sell reply. If the server reports a remaining count of 0, the material
  /// is dropped from CraftMaterialList and its icon is destroyed. Otherwise the icon label, the
  /// stored count and the sell panel show the new count. For example, selling 3 of 10 returns cnt
  /// 7: the icon label becomes "7" and the sell amount resets to 1.
  /// </summary>
  void SellMaterialReceive()
  {
    if(bMaterialSellReceive)
    {
      // The flag is cleared before the error check so that a failed reply is not handled a second
      // time.
      bMaterialSellReceive = false;
      if(!NetworkCS.CheckNetworkError(null)) return;

      Popup pop = null;
      // Takes the first open popup of type MAKEITEM2. In that popup, SetItemPos[3] holds the
      // material icons and SetItemPos[1] holds the sell panel.
      for(int i=0; i<PopupManager.CurrentPops.Count; i++)
      {
        if(PopupManager.CurrentPops[i]._PType == PopupType.MAKEITEM2)
        {
          pop = PopupManager.CurrentPops[i];
          break;
        }
      }
      if (SellMaterialItemResult.updated.cnt == 0)
      {
        // Remove with the Find result does nothing if no entry matches, because Find then returns
        // null.
        _uiController.GetEnterLobby.CraftMaterialList.Remove(_uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx == PopupManager.lastSelectedItem));
        for (int i = 0; i < pop.SetItemPos[3].transform.childCount; i++)
        {
          if (pop.SetItemPos[3].transform.GetChild(i).GetComponent<IconManage>().uidx == PopupManager.lastSelectedItem)
          {
            NGUITools.Destroy(pop.SetItemPos[3].transform.GetChild(i).gameObject);
            break;
          }
        }
        pop.SetMakeItemRightPop();
        // Clears the popup selection, since the sold-out material no longer exists.
        PopupManager.lastSelectedItem = 0;
        PopupManager.SellCount = 0;
      }
      else
      {
        for (int i = 0; i < pop.SetItemPos[3].transform.childCount; i++)
        {
          if (pop.SetItemPos[3].transform.GetChild(i).GetComponent<IconManage>().uidx == PopupManager.lastSelectedItem)
          {
            pop.SetItemPos[3].transform.GetChild(i).FindChild("Sprite (backframe)/CharIcon/value").GetComponent<UILabel>().text = SellMaterialItemResult.updated.cnt.ToString();
            break;
          }
        }
        _uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx == PopupManager.lastSelectedItem).cnt = SellMaterialItemResult.updated.cnt;
        // Fills a localized format string with the new remaining count.
        pop.SetItemPos[1].transform.FindChild("sell/item_info/value").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 25, SellMaterialItemResult.updated.cnt);
        // Resets the quantity to 1 in both the shared state and the amount label, keeping the two
        // in sync.
        PopupManager.SellCount = 1;
        pop.SetItemPos[1].transform.FindChild("sell/amount/text").GetComponent<UILabel>().text = "1";
      }
      // The grid is re-laid out in both branches, after an icon is removed or relabelled.
      pop.SetItemPos[3].GetComponent<UIGrid>().repositionNow = true;
    }
  }

  /// <summary>
  /// Closes every popup and spawns the two forge effect prefabs from Resources. They are kept in
  /// fields so that MakeSuccess can destroy them.
  /// </summary>
  public void MakeBlackSmith()
  {
    PopupManager.instance.RemoveAllPops();
    BlackSmithEffectBack = Instantiate(Resources.Load<GameObject>("RE_effect/event/BlacksmithBack")) as GameObject;
    BlackSmithEffect = Instantiate(Resources.Load<GameObject>("RE_effect/event/Blacksmith")) as GameObject;
  }

  /// <summary>
  /// Public because it is handed to the crafting request as its reply callback. It stores the
  /// result and sets the flag read by ItemMakeReceive.
  /// </summary>
  public void MakeItemNetDlg(ref string obj)
  {
    CommitEquipCraftingResult = Newtonsoft.Json.JsonConvert.DeserializeObject<CommitEquipCraftingResultParameter>(obj);
    bItemMakeReceive = true;
  }
  /// <summary>
  /// Consumes one crafting reply. It stops on a network error, or when IsDiscountEventSync returns
  /// false for the equipment discount data in the reply. Otherwise it starts the forge effect and
  /// schedules MakeSuccess.
  /// </summary>
  void ItemMakeReceive()
  {
    if(bItemMakeReceive)
    {
      bItemMakeReceive = false;
      if(!NetworkCS.CheckNetworkError(null)) return;
      if(!ManagerCS.instance.IsDiscountEventSync(DiscountCategory.EQUIP, PacketType.CommitEquipCraftingRequestParameter, CommitEquipCraftingResult.bSync, CommitEquipCraftingResult.dfInfo)) return;
      
      MakeBlackSmith();
      // Waits 2 seconds, so the effect plays before the crafted item is applied.
      StartCoroutine(MakeSuccess(2.0f));
      ManagerCS.instance.RenewalGuideQuestUpdate();
    }
  }

  /// <summary>
  /// Defers SetActive by one frame through a coroutine.
  /// </summary>
  void SetObjectActive(GameObject obj, bool tf)
  {
    StartCoroutine(CoroutineObjectActive(obj, tf));
  }

  IEnumerator CoroutineObjectActive(GameObject obj, bool tf)
  {
    // yield return null resumes on the next frame, so the state change happens one frame later.
    yield return null;
    obj.SetActive(tf);
  }

  /// <summary>
  /// Applies a finished craft. It replaces the lobby equipment list with the server's list, prunes
  /// grid icons for items no longer in it and adds an icon for the new item. It then switches to
  /// the equipment tab, syncs the material list and shows the success popup.
  /// </summary>
  IEnumerator MakeSuccess(float sec)
  {
    yield return new WaitForSeconds(sec);
    Destroy(BlackSmithEffect);
    Destroy(BlackSmithEffectBack);
    _uiController.GetEnterLobby.items = CommitEquipCraftingResult.updateEquipList;

    List<Transform> ChildList = EquipGrid[0].GetChildList();
    bool bIsHave = false;
    // An icon survives only if its uidx equals some manidx in updateEquipList. This is a nested
    // scan, so the cost is icons times list length.
    for (int i = ChildList.Count - 1; i >= 0; i--)
    {
      bIsHave = false;
      for (int j = 0; j < CommitEquipCraftingResult.updateEquipList.Count; j++)
      {
        if (ChildList[i].GetComponent<IconManage>().uidx == CommitEquipCraftingResult.updateEquipList[j].manidx)
        {
          bIsHave = true;
          break;
        }
      }
      if (!bIsHave)
      {
        // DestroyImmediate removes the object at once instead of at the end of the frame.
        NGUITools.DestroyImmediate(ChildList[i].gameObject);
      }
    }
    // 인벤토리 리스트에 제작된 장비 추가

    GameObject obj = NGUITools.AddChild(this.EquipGrid[0].gameObject, ManagerCS.instance.IconItem);
    // The new icon joins InvenIconList, gets the selected hero and the crafted item's manidx, and
    // uses SelectEquipIcon as its click handler, like the other equipment icons.
    this.InvenIconList.Add(obj.GetComponent<IconManage>());
    obj.GetComponent<IconManage>().SelectHerouidx = SelectedHero;
    obj.GetComponent<IconManage>().uidx = CommitEquipCraftingResult.resultEquip.manidx;
    obj.GetComponent<IconManage>().uidxstring = CommitEquipCraftingResult.resultEquip.manidx.ToString();
    obj.GetComponent<IconManage>().SetEquipIcon(CommitEquipCraftingResult.resultEquip, 0.55f);
    obj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this.SelectEquipIcon));

    // Turns on toggle 0 and sets SelectedTab before SelectTabBtn, so the refresh shows the
    // equipment tab.
    this.TabToggleBtn[0].value = true;
    this.SelectedTab = EquipMenu.EQUIP;
    this.SelectTabBtn();
    // Each returned material is removed and then re-added only if its count is nonzero. For
    // example, cnt 0 removes it and cnt 4 replaces it with the four-count entry.
    for (int i = 0; i < CommitEquipCraftingResult.updateMaterialList.Count; i++)
    {
        _uiController.RemoveCraftMaterial(CommitEquipCraftingResult.updateMaterialList[i].manidx);
        if (CommitEquipCraftingResult.updateMaterialList[i].cnt != 0)
            _uiController.GetCraftMaterial(CommitEquipCraftingResult.updateMaterialList[i]);
    }

    RightBackHandle(true);
    // Grade comes from the equipment table for the crafted idx. Grade 7 or higher uses the
    // awaken-style popup; lower grades use the normal item popup. Both close through
    // CloseRightPop.
    if(TableManagerCS.instance.EquipItemTable.FindAbility(CommitEquipCraftingResult.resultEquip.idx).grade >= 7)
    {
      PopupManager.instance.MakeItemAwakenPopup(PopupType.MAKEITEMSUCCESS, string.Empty, obj.GetComponent<IconManage>(), 
        CommitEquipCraftingResult.resultEquip, null, CloseRightPop, CloseRightPop, null, PopupJewelEquip.EquipItemState.Equiped);
    }
    else
    {
      PopupManager.instance.MakeItemPopup(PopupType.MAKEITEMSUCCESS, string.Empty, obj.GetComponent<IconManage>(), 
        null, CloseRightPop, CloseRightPop, CommitEquipCraftingResult.resultEquip, PopupItemSubType.NORMAL);
    }

    // 제작성공시 월드 브로드캐스팅
    NetworkCS.ChatServer.BroadCastGetEquipByCrafting(CommitEquipCraftingResult.resultEquip.idx);
    ManagerCS.instance.MissionNoticePopup();
  }

  /// <summary>
  /// Builds the stat panel for HeroData. One running sum per stat collects bonuses from the
  /// featured-hero event, guild buffs matching the hero's role, the team theme buff, GetAbilityEx
  /// outputs and costume stats. A sum's sign only picks the label's colour tag. The numbers shown
  /// come from AllPower and AllPower2 as "value(+extra)".
  /// </summary>
  public void SetHeroAbility()
  {
    int HeroIDX = HeroData.idx;
    ServerCommon.CombatUnitAbilities AllPower = new ServerCommon.CombatUnitAbilities();
    ServerCommon.CombatUnitAbilities AllPower2 = new ServerCommon.CombatUnitAbilities();
    int SelectedTeam = _uiController.GetEnterLobby.usingTeamIdx;
    bool bIsTheme = false;
    // Checks the five slots of the team in use. If SelectedHero sits in one, bIsTheme becomes true
    // when HeroData.idx matches a uidx in list_CurTeamHeroBases. The team's herolist must hold at
    // least five entries.
    for (int i = 0; i < 5; i++)//현재 선택중인 팀 정보 속에 
    {//영웅 idx를 이용, 현재 선택중인 영웅이 속한 팀의 고유번호를 찾음
      if (SelectedHero == _uiController.GetHeroList.teams.Find(row => row.teamidx == SelectedTeam).herolist[i].hsidx)
      {//현재 정보창에 보여지는 영웅이 팀에 속한 영웅이라면, 테마 정보를 얻어옴
        //현재 선택중인 영웅이 속한 팀에 착용중인 테마정보 얻어오기 ( 팀별 테마 착용 조건 확인용 )
        for (int j = 0; j < list_CurTeamHeroBases.Count; j++)
        {
          if (HeroIDX == list_CurTeamHeroBases[j].uidx) { bIsTheme = true; }
        }
      }
    }
    bool bIsEvent = false;
    // A hero counts as featured if its idx appears in monthOfHeroInfo.heroIdList. A null list
    // means no hero is featured.
    if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
      for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
      {
        if (HeroData.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
        {
          bIsEvent = true; break;
        }
      }
    // Fresh instances are used when the hero is not featured or the event data is null, so later
    // field reads never hit null.
    ServerCommon.CombatUnitAbilityMods eventMod = new ServerCommon.CombatUnitAbilityMods();
    ServerCommon.CombatUnitAbilities eventCua = new ServerCommon.CombatUnitAbilities();
    if (bIsEvent)
    {
      if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
        eventMod = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
      if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
        eventCua = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
    }

    ServerCommon.CombatUnitAbilities tmpAbilitiesCos = new ServerCommon.CombatUnitAbilities();
    ServerCommon.CombatUnitAbilityMods tmpModCos = new ServerCommon.CombatUnitAbilityMods();
    HeroCombatRoleType heroCombatRole = TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).HEROTYPE;
    GuildBuffProcessor proc = null;
    // Defaults to 6 when the hero is not in the team in use. Otherwise slotidx is turned into a
    // zero-based index, so slotidx 3 gives heroPos 2.
    int heroPos = 6;
    TeamSquadParameter.TeamNode node = _uiController.GetEnterLobby.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.hsidx == this.HeroData.manidx);
    if (node != null) { heroPos = node.slotidx - 1; }
    // Each active guild buff is looked up by buffidx and bufflv. Only processors whose IsMatch
    // accepts the hero's combat role add their abilities and mods to the Cos totals.
    for (int i = 0; i < _uiController.GetEnterLobby.activatedguildbuffList.Count; i++)
    {
      proc = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_uiController.GetEnterLobby.activatedguildbuffList[i].buffidx, _uiController.GetEnterLobby.activatedguildbuffList[i].bufflv).processor;
      if (proc != null && proc.IsMatch(heroCombatRole))
      {
        if (proc.cua != null) tmpAbilitiesCos.Add(proc.cua);
        if (proc.mod != null) tmpModCos.Add(proc.mod);
      }
    }
    ServerCommon.CombatUnitAbilities tmpAbilities = new ServerCommon.CombatUnitAbilities();
    ServerCommon.CombatUnitAbilityMods tmpMod = new ServerCommon.CombatUnitAbilityMods();
    ServerCommon.CombatUnitAbilities tmpAbilitiesEx = new ServerCommon.CombatUnitAbilities();
    var SupportPassiveBuff = new ServerCommon.DataTables.SupportPassiveBuff();
    ServerCommon.CombatUnitAbilities tmpAbilitiesGuildWar = new ServerCommon.CombatUnitAbilities();
    // These sums mix rate fields with flat fields and serve only as sign indicators for label
    // colouring. For example, an event atkPWRate of 0.1 with every other term 0 makes powAtkRate
    // positive.
    float powAtkRate = (eventMod.atkPWRate + eventCua.atkPW + tmpModCos.atkPWRate + tmpAbilitiesCos.atkPW);
    float powDefRate = (eventMod.defPWRate + eventCua.defPW + tmpModCos.defPWRate + tmpAbilitiesCos.defPW);
    float powMaxHpRate = (eventMod.maxHPRate + eventCua.maxHp + tmpModCos.maxHPRate + tmpAbilitiesCos.maxHp);
    int atkSPD = (eventCua.atkSPD + tmpAbilitiesCos.atkSPD);
    int movSPD = (eventCua.movSPD + tmpAbilitiesCos.movSPD);
    int criC = (eventCua.criC + tmpAbilitiesCos.criC);
    int dodgeC = (eventCua.dodgeC + tmpAbilitiesCos.dodgeC);
    int CCRes = (eventCua.ccres + tmpAbilitiesCos.ccres);
    int resFD = (eventCua.resFD + tmpAbilitiesCos.resFD);
    int resID = (eventCua.resID + tmpAbilitiesCos.resID);
    int resED = (eventCua.resED + tmpAbilitiesCos.resED);
    int resPD = (eventCua.resPD + tmpAbilitiesCos.resPD);

    // With a theme, the team buff is copied from cCurHeroBuffInfo, added to every sum and passed
    // to GetAbilityEx. Otherwise a new buff with uidx -1 is passed. Either buff is then stored in
    // CharacterDetailsToHeroTeamBuff.
    if (bIsTheme)
    {
      TeamBuffInfo SelectHeroTeamBuff = new TeamBuffInfo();
      TableManagerCS.instance.TeamBuffTable.CopyFrom(SelectHeroTeamBuff, cCurHeroBuffInfo);
      powAtkRate += (SelectHeroTeamBuff.IncRateAtkPow + SelectHeroTeamBuff.AddAtkPow);
      powDefRate += (SelectHeroTeamBuff.IncRateDefPow + SelectHeroTeamBuff.AddDefPow);
      powMaxHpRate += (SelectHeroTeamBuff.IncRateMaxHP + SelectHeroTeamBuff.AddMaxLife);
      atkSPD += (SelectHeroTeamBuff.AddAtkSpd);
      movSPD += (SelectHeroTeamBuff.AddMovSpd);
      criC += (SelectHeroTeamBuff.AddCriChance);
      dodgeC += (SelectHeroTeamBuff.AddDodge);
      CCRes += (SelectHeroTeamBuff.AddCCRes);
      resFD += (SelectHeroTeamBuff.AddResFD);
      resID += (SelectHeroTeamBuff.AddResID);
      resED += (SelectHeroTeamBuff.AddResED);
      resPD += (SelectHeroTeamBuff.AddResPD);

      // The objects created above are passed in and read after this call: AllPower and AllPower2
      // supply the displayed numbers, and tmpAbilities, tmpMod and tmpAbilitiesEx feed the sums
      // below.
      TableManagerCS.instance.HeroTable.GetAbilityEx(HeroData, AllPower, AllPower2, SelectHeroTeamBuff, eventMod, eventCua, tmpAbilitiesCos, tmpModCos, tmpAbilities, tmpMod, tmpAbilitiesEx,
          TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes, tmpAbilitiesGuildWar, SupportPassiveBuff, _uiController.GetEnterLobby.costumeList ,null, null, null, null, heroPos);
      _uiController.CharacterDetailsToHeroTeamBuff = SelectHeroTeamBuff;
    }
    else
    {
      TeamBuffInfo tmpBuff = new TeamBuffInfo();
      tmpBuff.uidx = -1;
      TableManagerCS.instance.HeroTable.GetAbilityEx(HeroData, AllPower, AllPower2, tmpBuff, eventMod, eventCua, tmpAbilitiesCos, tmpModCos, tmpAbilities, tmpMod, tmpAbilitiesEx,
          TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes, tmpAbilitiesGuildWar, SupportPassiveBuff, _uiController.GetEnterLobby.costumeList, null, null, null, null, heroPos);
      _uiController.CharacterDetailsToHeroTeamBuff = tmpBuff;
    }

    CostumeStatDesc tmpCostumeAbilities = TableManagerCS.instance.HeroTable.GetCostumeAbility(HeroData, _uiController.GetEnterLobby.costumeList);

    // Adds the results from GetAbilityEx and the costume to the sums. movSPD, criC and dodgeC also
    // add tmpAbilities.g1, g2 and g3.
    powAtkRate += tmpAbilitiesEx.atkPW + tmpCostumeAbilities.atkRate + tmpAbilities.atkPW + tmpMod.atkPWRate;
    powDefRate += tmpAbilitiesEx.defPW + tmpCostumeAbilities.defRate + tmpAbilities.defPW + tmpMod.defPWRate;
    powMaxHpRate += tmpAbilitiesEx.maxHp + tmpCostumeAbilities.hpRate + tmpAbilities.maxHp + tmpMod.maxHPRate;
    atkSPD += tmpAbilitiesEx.atkSPD + tmpCostumeAbilities.atkSPD;
    movSPD += tmpAbilitiesEx.movSPD + tmpCostumeAbilities.movSPD + tmpAbilities.movSPD + tmpAbilities.g1;
    criC += tmpAbilitiesEx.criC + tmpAbilities.criC + tmpAbilities.g2;
    dodgeC += tmpAbilitiesEx.dodgeC + tmpAbilities.dodgeC + tmpAbilities.g3;
    CCRes += tmpAbilitiesEx.ccres;
    resFD += tmpAbilitiesEx.resFD;
    resID += tmpAbilitiesEx.resID;
    resED += tmpAbilitiesEx.resED;
    resPD += tmpAbilitiesEx.resPD;
    // Labels are found by child name under AbilityTarget, so renaming a child object breaks its
    // lookup.
    UILabel StatAtk = AbilityTarget.transform.FindChild("att").GetComponent<UILabel>();
    UILabel StatDef = AbilityTarget.transform.FindChild("def").GetComponent<UILabel>();
    UILabel StatMaxHp = AbilityTarget.transform.FindChild("hp").GetComponent<UILabel>();
    UILabel StatAtkSpeed = AbilityTarget.transform.FindChild("atts").GetComponent<UILabel>();
    UILabel StatMovSpeed = AbilityTarget.transform.FindChild("mov").GetComponent<UILabel>();
    UILabel StatCritical = AbilityTarget.transform.FindChild("cri").GetComponent<UILabel>();
    UILabel StatDodge = AbilityTarget.transform.FindChild("Dodge Chance").GetComponent<UILabel>();
    UILabel StatCcRes = AbilityTarget.transform.FindChild("Crowd Control Resistance").GetComponent<UILabel>();
    UILabel StatFdRes = AbilityTarget.transform.FindChild("FireResistance").GetComponent<UILabel>();
    UILabel StatIdRes = AbilityTarget.transform.FindChild("IceResistance").GetComponent<UILabel>();
    UILabel StatEdRes = AbilityTarget.transform.FindChild("ElectricShockResistance").GetComponent<UILabel>();
    UILabel StatPdRes = AbilityTarget.transform.FindChild("AddictionResistance").GetComponent<UILabel>();

    // A positive sum wraps the value in one NGUI colour tag, a negative sum in another, and [-]
    // closes the tag. A zero sum leaves the text plain.
    if (powAtkRate > 0) { StatAtk.text = "[A0FF30]" + AllPower.atkPW + "[-](+" + AllPower2.atkPW + ")"; }
    else if (powAtkRate < 0) { StatAtk.text = "[BF1915]" + AllPower.atkPW + "[-](+" + AllPower2.atkPW + ")"; }
    else { StatAtk.text = AllPower.atkPW + "(+" + AllPower2.atkPW + ")"; }

    if (powDefRate > 0) { StatDef.text = "[A0FF30]" + AllPower.defPW + "[-](+" + AllPower2.defPW + ")"; }
    else if (powDefRate < 0) { StatDef.text = "[BF1915]" + AllPower.defPW + "[-](+" + AllPower2.defPW + ")"; }
    else { StatDef.text = AllPower.defPW + "(+" + AllPower2.defPW + ")"; }

    if (powMaxHpRate > 0) { StatMaxHp.text = "[A0FF30]" + AllPower.maxHp + "[-](+" + AllPower2.maxHp + ")"; }
    else if (powMaxHpRate < 0) { StatMaxHp.text = "[BF1915]" + AllPower.maxHp + "[-](+" + AllPower2.maxHp + ")"; }
    else { StatMaxHp.text = AllPower.maxHp + "(+" + AllPower2.maxHp + ")"; }

    if (atkSPD > 0) { StatAtkSpeed.text = "[A0FF30]" + AllPower.atkSPD + "[-](+" + AllPower2.atkSPD + ")"; }
    else if (atkSPD < 0) { StatAtkSpeed.text = "[BF1915]" + AllPower.atkSPD + "[-](+" + AllPower2.atkSPD + ")"; }
    else { StatAtkSpeed.text = AllPower.atkSPD + "(+" + AllPower2.atkSPD + ")"; }

    if (movSPD > 0) { StatMovSpeed.text = "[A0FF30]" + AllPower.movSPD + "[-](+" + AllPower2.movSPD + ")"; }
    else if (movSPD < 0) { StatMovSpeed.text = "[BF1915]" + AllPower.movSPD + "[-](+" + AllPower2.movSPD + ")"; }
    else { StatMovSpeed.text = AllPower.movSPD + "(+" + AllPower2.movSPD + ")"; }

    // For these percentage stats, the positive and zero branches append "%" after the bracket and
    // the negative branch does not.
    if (criC > 0) { StatCritical.text = "[A0FF30]" + AllPower.criC + "[-](+" + AllPower2.criC + ")%"; }
    else if (criC < 0) { StatCritical.text = "[BF1915]" + AllPower.criC + "[-](+" + AllPower2.criC + ")"; }
    else { StatCritical.text = AllPower.criC + "(+" + AllPower2.criC + ")%"; }

    if (dodgeC > 0) { StatDodge.text = "[A0FF30]" + AllPower.dodgeC + "[-](+" + AllPower2.dodgeC + ")%"; }
    else if (dodgeC < 0) { StatDodge.text = "[BF1915]" + AllPower.dodgeC + "[-](+" + AllPower2.dodgeC + ")"; }
    else { StatDodge.text = AllPower.dodgeC + "(+" + AllPower2.dodgeC + ")%"; }

    if (CCRes > 0) { StatCcRes.text = "[A0FF30]" + AllPower.ccres + "[-](+" + AllPower2.ccres + ")%"; }
    else if (CCRes < 0) { StatCcRes.text = "[BF1915]" + AllPower.ccres + "[-](+" + AllPower2.ccres + ")"; }
    else { StatCcRes.text = AllPower.ccres + "(+" + AllPower2.ccres + ")%"; }

    if (resFD > 0) { StatFdRes.text = "[A0FF30]" + AllPower.resFD + "[-](+" + AllPower2.resFD + ")%"; }
    else if (resFD < 0) { StatFdRes.text = "[BF1915]" + AllPower.resFD + "[-](+" + AllPower2.resFD + ")"; }
    else { StatFdRes.text = AllPower.resFD + "(+" + AllPower2.resFD + ")%"; }

    if (resID > 0) { StatIdRes.text = "[A0FF30]" + AllPower.resID + "[-](+" + AllPower2.resID + ")%"; }
    else if (resID < 0) { StatIdRes.text = "[BF1915]" + AllPower.resID + "[-](+" + AllPower2.resID + ")"; }
    else { StatIdRes.text = AllPower.resID + "(+" + AllPower2.resID + ")%"; }

    if (resED > 0) { StatEdRes.text = "[A0FF30]" + AllPower.resED + "[-](+" + AllPower2.resED + ")%"; }
    else if (resED < 0) { StatEdRes.text = "[BF1915]" + AllPower.resED + "[-](+" + AllPower2.resED + ")"; }
    else { StatEdRes.text = AllPower.resED + "(+" + AllPower2.resED + ")%"; }

    if (resPD > 0) { StatPdRes.text = "[A0FF30]" + AllPower.resPD + "[-](+" + AllPower2.resPD + ")%"; }
    else if (resPD < 0) { StatPdRes.text = "[BF1915]" + AllPower.resPD + "[-](+" + AllPower2.resPD + ")"; }
    else { StatPdRes.text = AllPower.resPD + "(+" + AllPower2.resPD + ")%"; }

    // The computed base attack, defence and max HP are kept in fields after display.
    BaseAtkPow = AllPower.atkPW;
    BaseDefPow = AllPower.defPW;
    BaseMaxHp = AllPower.maxHp;
  }

  /// <summary>
  /// Shows "count/capacity" for the current tab. Rune count comes from ManagerCS; the other tabs
  /// use list sizes. For example, 45 items with capacity 100 shows "[b]45/100". Any other tab shows
  /// 0/0.
  /// </summary>
  public void SetSquadListCount()
  {
    int Cur = 0;
    int Max = 0;

    switch (SelectedTab)
    {
      case EquipMenu.EQUIP:
        Cur = _uiController.GetEnterLobby.items.Count;
        Max = _uiController.GetEnterLobby.itemMaxCapacity;
        break;
      case EquipMenu.RUNE:
        Cur = ManagerCS.instance.GetRuneInventoryCount();
        Max = _uiController.GetEnterLobby.runeMaxCapacity;
        break;
      case EquipMenu.JEWEL:
        Cur = _uiController.GetEnterLobby.jewellist.Count;
        Max = _uiController.GetEnterLobby.jewelMaxCapacity;
        break;
    }
    EquipListLabel.text = string.Format("[b]{0}/{1}", Cur, Max);
  }

  #region LeftList
  /// <summary>
  /// Deactivates only the sort-list objects that are currently active.
  /// </summary>
  void SortListHide()
  {
    for (int i = 0; i < SortListObj.Count; i++)
    {
      if (SortListObj[i].gameObject.activeSelf) { SortListObj[i].gameObject.SetActive(false); }
    }
  }

  public void HideMoreInfo()
  {
    SortListHide();
  }
  /// <summary>
  /// Hides the sort list when it is flagged active and the chat main module is active in the
  /// hierarchy. Each missing piece on the way returns early.
  /// </summary>
  public void CheckChatMode()
  {
    if (!bSortListActiveNow)
    { return; }
    if (_uiController == null)
    { return; }
    var chatUI = _uiController.ChatModule.GetComponent<ChatUI>();
    if (chatUI == null)
    { return; }
    if (chatUI.MainModule.activeInHierarchy)
    { SortListHide(); }
  }
  #endregion
  /// <summary>
  /// The tab enum value is used directly as the index into EquipGrid. GetComponentsInChildren
  /// without includeInactive skips inactive icons. The returned list keeps hierarchy order, with no
  /// sorting.
  /// </summary>
  List<IconManage> GetIconList(EquipMenu _tabType)
  {
    IconManage[] IconList = EquipGrid[(int)_tabType].GetComponentsInChildren<IconManage>();
    List<IconManage> SortedIconList = new List<IconManage>();
    IconManage icon = null;
    for (int i=0; i < IconList.Length; i++)
    {
      icon = IconList[i];
      SortedIconList.Add(icon);
    }
    return SortedIconList;
  }

  /// <summary>
  /// Collapses the detail tween if it last played forward. In batch mode, a click toggles the
  /// icon's selection, but missing or locked jewels (tlock 1) are ignored. Otherwise the click
  /// opens the right-hand jewel popup for that jewel.
  /// </summary>
  void SelectJewelIcon()
  {
    if (DetailBtn.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Forward)
      DetailBtn.GetComponent<UIPlayTween>().Play(false);

    Transform Icon = UIEventTrigger.current.gameObject.transform;
    var icon = Icon.GetComponent<IconManage>();

    if (BatchMode)
    {
      ServerCommon.Jewels.JewelPrime Jewel = _uiController.GetEnterLobby.jewellist.Find(row => row.manidx == icon.uidx);
      if (Jewel == null || Jewel.tlock.Equals((short)1))
      { return; }
      // Deselecting shows the Deselect frame under "back" and removes the icon from SelectedItem.
      // Selecting does the reverse, and only if the icon is not already in SelectedItem, so
      // duplicates never enter the list.
      if (Icon.GetComponent<IconManage>().GetIsSelect())
      {
        Transform BackIcon = Icon.Find("back");
        BackIcon.Find("Select").gameObject.SetActive(false);
        BackIcon.Find("Deselect").gameObject.SetActive(true);
        icon.SetIsSelect(false);
        if (SelectedItem.Contains(icon)) { SelectedItem.Remove(icon); }
      }
      else
      {
        if (!SelectedItem.Contains(Icon.GetComponent<IconManage>()))
        {
          Transform BackIcon = Icon.Find("back");
          BackIcon.Find("Select").gameObject.SetActive(true);
          BackIcon.Find("Deselect").gameObject.SetActive(false);
          icon.SetIsSelect(true);
          SelectedItem.Add(icon);
        }
      }
    }
    else
    {
      CloseLeftPop();
      // Opened before the lookup so that InventoryIcon is recorded. It is closed again if the
      // jewel is gone.
      OpenRightJewelPop();
      var JewelInfo = _uiController.GetEnterLobby.jewellist.Find(row => row.manidx == icon.uidx);
      if (JewelInfo == null)
      {
        CloseRightJewelPop();
        return;
      }
      // The last callback closes the right pane and every popup together.
      PopupManager.instance.MakeJewelPopup(icon, JewelInfo, SelectJewelEnchant, SelectJewelUpgrade, SelectJewelEvolutionBtn, SelectJewelSellPopup, () => { CloseRightJewelPop(); PopupManager.instance.RemoveAllPops(); });
    }
  }

  /// <summary>
  /// Remembers the clicked icon in InventoryIcon, which SelectJewelUpgrade and
  /// SelectJewelEvolutionBtn later read. It then shows the right pane and turns on every IconBlock
  /// object.
  /// </summary>
  void OpenRightJewelPop()
  {
    if (UIEventTrigger.current != null)
      InventoryIcon = UIEventTrigger.current.gameObject;
    RightBackHandle(true);
    for (int i = 0; i < IconBlock.Count; i++)
      IconBlock[i].gameObject.SetActive(true);
  }

  /// <summary>
  /// Reverses OpenRightJewelPop and also hides the sort list. InventoryIcon is left unchanged.
  /// </summary>
  void CloseRightJewelPop()
  {
    SortListHide();
    RightBackHandle(false);
    for (int i = 0; i < IconBlock.Count; i++)
      IconBlock[i].gameObject.SetActive(false);
  }

  /// <summary>
  /// Opens the jewel enchant screen on its Enchant tab with no preset jewel.
  /// </summary>
  void SelectJewelEnchant()
  {
    CloseRightJewelPop();
    _uiController.SelectedJewel = null;
    _uiController.JewelEnchantTabType = JewelEnchantUI.eTabType.Enchant;
    _uiController.ChangeUI(UIState.JewelEnchant);
  }

  /// <summary>
  /// Presets the jewel from the icon stored by OpenRightJewelPop, then opens the enchant screen on
  /// the Composition tab. The value is null if that jewel is no longer in the list.
  /// </summary>
  void SelectJewelUpgrade()
  {
    CloseRightJewelPop();
    var JewelInfo = _uiController.GetEnterLobby.jewellist.Find(row => row.manidx == InventoryIcon.GetComponent<IconManage>().uidx);
    _uiController.SelectedJewel = JewelInfo;
    _uiController.JewelEnchantTabType = JewelEnchantUI.eTabType.Composition;
    _uiController.ChangeUI(UIState.JewelEnchant);
  }

  /// <summary>
  /// Same as SelectJewelUpgrade but opens the Evolution tab.
  /// </summary>
  void SelectJewelEvolutionBtn()
  {
    CloseRightJewelPop();
    var JewelInfo = _uiController.GetEnterLobby.jewellist.Find(row => row.manidx == InventoryIcon.GetComponent<IconManage>().uidx);
    _uiController.SelectedJewel = JewelInfo;
    _uiController.JewelEnchantTabType = JewelEnchantUI.eTabType.Evolution;
    _uiController.ChangeUI(UIState.JewelEnchant);
  }
}
