/*
 * Runs a Unity screen that lists the player's equipment items eligible for decomposition, lets the
 * player place up to eight of them into slots, and shows the expected minimum and maximum shards
 * for the selection. Clicking an icon goes through SelectEquipItem to AddEmptySlot or RemoveSlot,
 * and both recompute the shard labels through UpdateGatheringableShard. Confirming sends the
 * slotted manidx values to the server. The response callback only stores the result and raises a
 * flag, which Update polls to start the DecompositionAni coroutine. That coroutine syncs the
 * inventory, plays the slot effects, clears the slots and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.DataTables;

public class EquipItemDecompositionUI : MonoBehaviour
{
	UIController _uiController;
	UIFinaceController _uiFinance;
	/// <summary>
	/// Holds the expected shard totals for one shard type, summed over every slotted item. Start
	/// creates one instance for each of the three shard types.
	/// </summary>
	public class cGatheringAbleShard
	{
		public ItemTable.eFragmentIndex shardtype;
		public int	totalMin;
		public int totalMax;
		public cGatheringAbleShard()
		{
		}
		/// <summary>
		/// 값 리셋
		/// </summary>
		public void ResetValue()
		{
			totalMin = 0;
			totalMax = 0;
		}
	}
	/// <summary>
	/// The integer values act as multipliers in OnEquipItemSort. With Down (1), the higher grade or
	/// rarity comes first; Up (-1) reverses only those comparisons, never the category grouping.
	/// </summary>
	private enum eSortOrder : int
	{
		Up = -1,
		Down = 1,
	}

	private enum eSortType
	{
		Weapon,
		Armor,
		Accessary,
		Grade,
	}
	
	public UIButton[]	DecompositionSlotBtnList;
	public UILabel		DimensionShardLabel;
	public UILabel		TimeShardLabel;
	public UILabel		FissureShardLabel;
	public UIButton		DecompositionBtn;

	public UIGrid		EquipItemGrid;
	public UILabel		SortTypeLabel;
	public UISprite		SortOrderSprite;
	public GameObject	SortTypeListObj;
	
	private eSortOrder  SortOrder = eSortOrder.Down;
	/// <summary>
	/// Starts as Weapon, the first member of eSortType, so the first sort groups weapons first.
	/// </summary>
	private eSortType	SortType;
	
	/// <summary>
	/// Read only once, during InitEquipItemList, and cleared after it matches, so it must be set
	/// before Start runs to have any effect.
	/// </summary>
	private EquipItemContext FirstSelectItem;
	/// <summary>
	/// A null entry is an empty slot. Index i must match DecompositionSlotBtnList[i], and the slot
	/// button's name is parsed as this index in SelectDecompositionSlot.
	/// </summary>
	private EquipItemContext[] DecompositionSlotList = new EquipItemContext[8];
	private List<EquipItemContext>	EquipItemList = new List<EquipItemContext>();

	private List<cGatheringAbleShard> GatheringAbleShardList = new List<cGatheringAbleShard>();

	/// <summary>
	/// Filled by the network callback and read later by DecompositionAni.
	/// </summary>
	private Equip_DecompositionSwitchResultParameter resultData;
	/// <summary>
	/// Set by the network callback and consumed by Update on the next frame.
	/// </summary>
	private bool bOpenResultPopup;
	/// <summary>
	/// True while the decomposition animation runs, so SelectBackBtn ignores the back button.
	/// </summary>
	private bool bPlayAni;
	public GameObject ScreenBlocker;
	
	// Use this for initialization
	void Start()
	{
		// The shard list and onCustomSort must be set before InitEquipItemList. A preselected item
		// reaches UpdateGatheringableShard through AddEmptySlot, and EquipItemSort calls
		// Reposition, which uses the sort callback.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		TopUI topui = transform.GetComponent<TopUI>();
		topui.SetEquipItemDecompositionUI(); 
		_uiFinance = topui.TopUIObj.GetComponent<UIFinaceController>();
		_uiFinance.SetFragmentFinance();

		// Only these three shard types get an accumulator, and each has its own label in
		// UpdateGatheringableShard.
		GatheringAbleShardList.Add(new cGatheringAbleShard(){shardtype = ItemTable.eFragmentIndex.DimensionShard});
		GatheringAbleShardList.Add(new cGatheringAbleShard(){shardtype = ItemTable.eFragmentIndex.TimeShard});
		GatheringAbleShardList.Add(new cGatheringAbleShard(){shardtype = ItemTable.eFragmentIndex.FissureShard});

		EquipItemGrid.onCustomSort = OnEquipItemSort;
		
		InitDecompositionSlot();
		InitEquipItemList();
		StartCoroutine(SetBackBtn());
	}
	
	// Update is called once per frame
	void Update()
	{
		// Polled each frame so the result handling starts from this component's frame loop rather
		// than from inside the network callback.
		OpenDecompositionResultPopup();
	}

	/// <summary>
	/// 바로가기로 들어왔을 경우 선택되어있어야 하는 아이템정보
	/// </summary>
	/// <param name="item">Item.</param>	
	public void SetSelectEquipItem(EquipItemContext item)
	{
		FirstSelectItem = item;
	}
	
	/// <summary>
	/// 장비아이템 목록 초기화
	/// </summary>
	private void InitEquipItemList()
	{
		// The list is rebuilt from scratch each time, both at start and after every decomposition.
		NGUITools.DestroyChildren(EquipItemGrid.transform);
		EquipItemList.Clear();
		
		List<EquipItemContext> items = _uiController.GetEnterLobby.items;
		bool Lock = false;
		for(int i=0;i<items.Count;i++)
		{
			// An item whose tlock is 1 is left out, as is any item below the decomposition grade
			// limit.
			Lock = items[i].tlock.Equals((short)1);
			EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(items[i].idx);
			if(ability.grade >= GameConstraints.Equip_DecompositionLimitGrade &&
			   !Lock)
			{
				EquipItemList.Add(items[i]);
			}
		}
		
		for(int i=0;i<EquipItemList.Count;i++)
		{
			// Icons are created in list order; the grid's Reposition later reorders them through
			// OnEquipItemSort.
			GameObject obj = NGUITools.AddChild(EquipItemGrid.gameObject, ManagerCS.instance.IconItem);
			IconManage item = obj.transform.GetComponent<IconManage>();
			item.SetEquipIcon(EquipItemList[i]);
			
			UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
			EventDelegate.Set(trigger.onClick, SelectEquipItem);

			// When the screen is opened for a specific item, that item is slotted and highlighted
			// as soon as its icon exists.
			if(FirstSelectItem != null &&
			   FirstSelectItem.manidx.Equals(EquipItemList[i].manidx))
			{
				AddEmptySlot(item);
				FirstSelectItem = null;
			}
		}
		
		EquipItemSort();
	}
	
	/// <summary>
	/// 장비아이템 정렬
	/// </summary>
	private void EquipItemSort()
	{
		// Closes the sort type dropdown whenever a sort is applied.
		SortTypeListObj.SetActive(false);
		
		switch(SortType)
		{
		case eSortType.Grade:
			SortTypeLabel.text = SSLocalization.Get("heroEquip", 10);
			break;
		case eSortType.Weapon:
			SortTypeLabel.text = SSLocalization.Get("heroEquip", 186);
			break;
		case eSortType.Armor:
			SortTypeLabel.text = SSLocalization.Get("heroEquip", 187);
			break;
		case eSortType.Accessary:
			SortTypeLabel.text = SSLocalization.Get("heroEquip", 188);
			break;
		}
		// The arrow is unflipped for Down and flipped vertically for Up.
		SortOrderSprite.flip = (SortOrder.Equals(eSortOrder.Down) ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically);
		
		// Reposition makes the grid sort its children with OnEquipItemSort, and the resulting
		// order follows the current SortType and SortOrder.
		EquipItemGrid.Reposition();
	}
	
	/// <summary>
	/// A negative result puts tA first. For example, under Weapon sort a grade 3 weapon precedes a
	/// grade 9 armor with -1 whatever the order. Two weapons of grade 5 and 3 give -1 × 1 = -1
	/// under Down, so grade 5 comes first, while Up gives 1.
	/// </summary>
	private int OnEquipItemSort(Transform tA, Transform tB)
	{
		IconManage a = tA.GetComponent<IconManage>();
		IconManage b = tB.GetComponent<IconManage>();
		int order = (int)SortOrder;
		
		switch(SortType)
		{
		case eSortType.Weapon: // 무기는 같으면 목록에서 무기다음에 Idx순
			if(a.GetEquipCategory () != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary) 
			{return -1;}
			else if(a.grade > b.grade){ return -1 * order;}
			else if(a.grade < b.grade){ return 1 * order;}
			else if(a.rarity > b.rarity){ return -1 * order;}
			else if(a.rarity < b.rarity){ return 1 * order;}
			else return a.idx.CompareTo(b.idx) * order;
		// Same ladder as Weapon, but armor comes first, then weapons, then accessories.
		case eSortType.Armor: // 방어구는 같으면 목록에서 방어구다음 Idx순
			if(a.GetEquipCategory () != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary) 
			{return -1;}
			else if(a.grade > b.grade){ return -1 * order;}
			else if(a.grade < b.grade){ return 1 * order;}
			else if(a.rarity > b.rarity){ return -1 * order;}
			else if(a.rarity < b.rarity){ return 1 * order;}
			else return a.idx.CompareTo(b.idx) * order;
		// Accessories come first, then weapons, then armor, before the grade, rarity and idx
		// tie-breaks.
		case eSortType.Accessary: // 악세는 같으면 목록에서 악세다음 Idx순
			if(a.GetEquipCategory () != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor) 
			{return -1;}
			else if(a.grade > b.grade){ return -1 * order;}
			else if(a.grade < b.grade){ return 1 * order;}
			else if(a.rarity > b.rarity){ return -1 * order;}
			else if(a.rarity < b.rarity){ return 1 * order;}
			else return a.idx.CompareTo(b.idx) * order;
		// Grade is compared before category here, so within each grade items still group as
		// weapon, armor, then accessory, followed by rarity and idx.
		case eSortType.Grade: // 등급은 같으면 목록에서 기본 무기,방어구,악세순
			if(a.grade > b.grade){ return -1 * order;}
			else if(a.grade < b.grade){ return 1 * order;}
			else if(a.GetEquipCategory () != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor) 
			{return -1;}
			else if(a.GetEquipCategory () != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary) 
			{return 1;}
			else if(a.GetEquipCategory () == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary) 
			{return -1;}
			else if(a.rarity > b.rarity){ return -1 * order;}
			else if(a.rarity < b.rarity){ return 1 * order;}
			else return a.idx.CompareTo(b.idx) * order;
		}
		// Reached only if SortType falls outside the four cases.
		return 1;
	}
	
	//-------------------------------------------------------------------
	//--------------------------Button Click-----------------------------
	/// <summary>
	/// 정렬목록 열기/닫기
	/// </summary>
	public void SelectSortListBtn()
	{
		SortTypeListObj.SetActive(!SortTypeListObj.activeSelf);
	}

	/// <summary>
	/// 등급순 정렬
	/// </summary>
	public void SelectSortByGradeBtn()
	{
		// Each sort button only changes SortType and reapplies the sort; the order direction is
		// kept.
		SortType = eSortType.Grade;
		EquipItemSort();
	}

	/// <summary>
	/// 무기순 정렬
	/// </summary>
	public void SelectSortByWeaponBtn()
	{
		SortType = eSortType.Weapon;
		EquipItemSort();
	}

	/// <summary>
	/// 방어구순 정렬
	/// </summary>
	public void SelectSortByArmorBtn()
	{
		SortType = eSortType.Armor;
		EquipItemSort();
	}

	/// <summary>
	/// 악세순 정렬
	/// </summary>
	public void SelectSortByAccessaryBtn()
	{
		SortType = eSortType.Accessary;
		EquipItemSort();
	}

	/// <summary>
	/// 정렬순서 변경
	/// </summary>
	public void SelectSortByOrderBtn()
	{
		// Toggles between Down and Up and re-sorts with the current SortType.
		SortOrder = (SortOrder.Equals(eSortOrder.Down) ? eSortOrder.Up : eSortOrder.Down);
		EquipItemSort();
	}

	/// <summary>
	/// 분해슬롯 초기화
	/// </summary>
	private void InitDecompositionSlot()
	{
		// Goes through RemoveSlot for each filled slot, so the list highlight, the slot visuals
		// and the shard labels reset along with the array.
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			EquipItemContext item = DecompositionSlotList[i];
			if(item != null)
			{
				RemoveSlot(i);
			}
		}
	}

	/// <summary>
	/// 선택한 아이템이 슬롯에 있으면 빼주고, 없으면 빈슬롯에 넣어준다
	/// </summary>
	private void SelectEquipItem()
	{
		// UIEventTrigger.current is the list icon that raised the click.
		Transform equipitem = UIEventTrigger.current.transform;
		IconManage equipItemIcon = equipitem.GetComponent<IconManage>();
		
		long slotItemKey = equipItemIcon.EquipItemContext.manidx;		

		//선택한곳이 슬롯에있다면, 슬롯정보 초기화
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			EquipItemContext item = DecompositionSlotList[i];
			if(item != null && 
			   item.manidx.Equals(slotItemKey))
			{
				RemoveSlot(i);
				return;
			}
		}
		// When all eight slots are full, AddEmptySlot does nothing and the click has no effect.
		AddEmptySlot(equipItemIcon);
	}

	/// <summary>
	/// 슬롯 제거
	/// </summary>
	/// <param name="slotIdx">Slot index.</param>
	private void RemoveSlot(int slotIdx)
	{
		if(DecompositionSlotList[slotIdx] == null)
			return;

		// Finds the list icon with the same manidx to clear its selection mark; the loop stops at
		// the first match.
		for(int i=0;i<EquipItemGrid.transform.childCount;i++)
		{
			Transform equipitem = EquipItemGrid.transform.GetChild(i);
			IconManage equipItemIcon = equipitem.GetComponent<IconManage>();
			if(equipItemIcon.EquipItemContext.manidx.Equals(DecompositionSlotList[slotIdx].manidx))
			{
				equipItemIcon.SetSelectIcon(false);
				break;
			}
		}
		
		// Each slot button is expected to have children named no_slot and Icon, toggled opposite
		// to each other.
		Transform slot = DecompositionSlotBtnList[slotIdx].transform;
		slot.FindChild("no_slot").gameObject.SetActive(true);
		Transform itemicon = slot.FindChild("Icon");
		itemicon.gameObject.SetActive(false);
		// The slot is cleared only after the icon lookup above, because that lookup reads the
		// slot's manidx.
		DecompositionSlotList[slotIdx] = null;
		//분해예상목록 갱신
		UpdateGatheringableShard();
	}

	/// <summary>
	/// 빈슬롯 탐색
	/// </summary>
	/// <returns>The empty slot index.</returns>
	private int FindEmptySlotIdx()
	{
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			if(DecompositionSlotList[i] == null )
			{
				return i;
			}
		}
		// int.MaxValue is the sentinel for "no free slot" that AddEmptySlot checks.
		return int.MaxValue;
	}


	/// <summary>
	/// 슬롯에 아이템을 넣어준다
	/// </summary>
	/// <param name="equipItemIcon">Equip item icon.</param>
	private void AddEmptySlot(IconManage equipItemIcon)
	{
		int slotIdx = FindEmptySlotIdx();
		if(!slotIdx.Equals(int.MaxValue))
		{
			// The lowest free index is used, so slots fill from index 0 upward.
			DecompositionSlotList[slotIdx] = equipItemIcon.EquipItemContext;
			
			Transform slot = DecompositionSlotBtnList[slotIdx].transform;
			slot.FindChild("no_slot").gameObject.SetActive(false);
			Transform itemicon = slot.FindChild("Icon");
			itemicon.gameObject.SetActive(true);
			IconManage item = itemicon.GetComponent<IconManage>();
			item.SetEquipIcon(DecompositionSlotList[slotIdx]);
			
			equipItemIcon.SetSelectIcon(true);
			
			//분해예상목록 갱신
			UpdateGatheringableShard();
		}
	}
	
	/// <summary>
	/// 슬롯을 선택한후 장비목록에서 지워지는 효과가 나타난다.
	/// </summary>
	public void SelectDecompositionSlot()
	{
		// A slot button name that does not parse as an integer is ignored.
		int parseIdx = 0;
		//슬롯에 있는 아이템을 선택시 장비목록에 다시넣어준다.
		if(int.TryParse(UIButton.current.name, out parseIdx))
		{
			RemoveSlot(parseIdx);
		}
	}

	/// <summary>
	/// 획득예상 파편 수정
	/// </summary>
	private void UpdateGatheringableShard()
	{
		// Totals are recomputed from zero on every change rather than adjusted incrementally.
		for(int i=0;i<GatheringAbleShardList.Count;i++)
		{
			GatheringAbleShardList[i].ResetValue();
		}
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			if(DecompositionSlotList[i] != null)
			{
				//장비데이터
						
				EquipItemContext item = DecompositionSlotList[i];
				EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(item.idx);
				int equipType = (int)ability.equiptype;
				int grade = ability.grade;
				int rarity = ability.rarity;
						
				//장비획득재화
				ItemTable.eFragmentIndex shardtype = ItemTable.eFragmentIndex.DimensionShard;
				int gatherMin = 0;
				int gatherMax = 0;
						
				List<EquipDecomposition.Reward> rewardList = 
					TableManagerCS.instance.EquipDecompositionTable.GetRewardsList(equipType, grade, rarity);
						
				if(rewardList == null || rewardList.Count == 0)
				{
					return;
				}
						
				// Min and max are taken over the v2 values of all reward rows. For example, v2
				// values 3, 7 and 5 give min 3 and max 7. shardtype ends up as the v1 of the last
				// row.
				gatherMin = int.MaxValue;
				gatherMax = int.MinValue;
						
				for(int rewardIdx=0;rewardIdx<rewardList.Count;rewardIdx++)
				{
					EquipDecomposition.Reward reward = rewardList[rewardIdx];
					shardtype = (ItemTable.eFragmentIndex)reward.v1;// v1 파편 Type
					if(gatherMin > reward.v2) 
						gatherMin = reward.v2;
					if(gatherMax < reward.v2) 
						gatherMax = reward.v2;
				}
							
				//최종 재화 누적
				cGatheringAbleShard shard = 
					GatheringAbleShardList.Find(delegate(cGatheringAbleShard row)
				                            {
													return row.shardtype.Equals(shardtype);
				                            });
				// Adds this item's range to the running totals for its shard type.
				shard.totalMin += gatherMin;
				shard.totalMax += gatherMax;
			}
		}

		//획득예상 파편 표시
		for(int i=0;i<GatheringAbleShardList.Count;i++)
		{
			cGatheringAbleShard shard = GatheringAbleShardList[i];
			switch(shard.shardtype)
			{
			case ItemTable.eFragmentIndex.DimensionShard:
				// d3 pads the totals to three digits, so totals of 7 and 12 show as "007~012".
				DimensionShardLabel.text = string.Format("{0:d3}~{1:d3}", shard.totalMin, shard.totalMax);
				break;
			case ItemTable.eFragmentIndex.TimeShard :
				TimeShardLabel.text = string.Format("{0:d3}~{1:d3}", shard.totalMin, shard.totalMax);
				break;
			case ItemTable.eFragmentIndex.FissureShard :
				FissureShardLabel.text = string.Format("{0:d3}~{1:d3}", shard.totalMin, shard.totalMax);
				break;
			}
		}
	}

	/// <summary>
	/// 분해하기 버튼 선택시 팝업띄우기
	/// </summary>
	public void SelectDecompositionBtn()
	{
		// The popup gets the whole slot array, including empty entries, and calls
		// OnSelectConfirmBtn on confirm.
		PopupManager.instance.MakeEquipDecompositionConfirmPopup(DecompositionSlotList,
		                                                         OnSelectConfirmBtn);
	}

	/// <summary>
	/// 분해하기 팝업 확인 버튼.
	/// </summary>
	private void OnSelectConfirmBtn()
	{
		List<object> list = new List<object>();

		// Only filled slots are sent, each manidx wrapped in Numeric64, and the whole list goes in
		// as the request's single parameter.
		List<Numeric64> sendManidxList = new List<Numeric64>();
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			if(DecompositionSlotList[i] != null)
			{
				sendManidxList.Add(new Numeric64(DecompositionSlotList[i].manidx));
			}
		}
		
		list.Add(sendManidxList);
		
		NetworkCS.instance.Connect(PacketType.Equip_DecompositionSwitchRequestParameter, list, Equip_DecompositionSwitchResult);
	}

	/// <summary>
	/// Equip_s the decomposition switch result.
	/// </summary>
	/// <param name="p">P.</param>
	private void Equip_DecompositionSwitchResult(ref string p)
	{
		// The callback only parses the JSON and sets the flag; OpenDecompositionResultPopup does
		// the rest on a later Update.
		resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<Equip_DecompositionSwitchResultParameter>(p);
		bOpenResultPopup = true;
	}
	
	/// <summary>
	/// 획득재화정보 갱신후 획득한 재화 팝업 띄우기
	/// </summary>
	private void OpenDecompositionResultPopup()
	{
		if(bOpenResultPopup)
		{
			// The flag is cleared before the error check, so a failed response is handled once and
			// not retried.
			bOpenResultPopup = false;
			if(NetworkCS.CheckNetworkError())
			{
				SoundPlay.instance.Play(2058, SOUND_TYPE.EFFECT_TYPE);
				StartCoroutine(DecompositionAni());
			}
		}
	}
	
	private IEnumerator DecompositionAni()
	{
		// The blocker and bPlayAni together stop input and the back button until the coroutine
		// finishes.
		bPlayAni = true;
		ScreenBlocker.SetActive(true);
		//분해된 장비 아이템 삭제후 새롭게 등록.
		for(int i=0;i<resultData.eraseditems.Count;i++)
		{
			_uiController.RemoveEquipItem(resultData.eraseditems[i].manidx);
		}
		//분해후위해서 획득한 여러 아이템상자 재료들 갱신
		List<ItemArticle> consumesResult = new List<ItemArticle>();
		for(int i=0;i<resultData.sync_Consums.Count;i++)
		{
			ItemArticle tmp = new ItemArticle();
			tmp.manidx = resultData.sync_Consums[i].manidx;
			tmp.idx = resultData.sync_Consums[i].idx;
			
			ItemArticle ia = _uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate(ItemArticle row) 
			{
				return row.manidx.Equals(tmp.manidx);
			});
			
			if(ia == null)
			{
				tmp.cnt = resultData.sync_Consums[i].cnt;
			}
			else
			{
				tmp.cnt = (resultData.sync_Consums[i].cnt - ia.cnt);
			}
			consumesResult.Add (tmp);
		}
		_uiController.GetConsumableItem(resultData.sync_Consums);

		// Slots still hold the decomposed items here, so each filled slot plays the effect for its
		// equipment category.
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			if(DecompositionSlotList[i] != null)
			{
				EquipItemContext item = DecompositionSlotList[i];
				EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(item.idx);
				EquipCategory equiptype = ability.equiptype;
				switch(equiptype)
				{
				case EquipCategory.Weapon:
					Transform wp_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Weapon");
					wp_effect.gameObject.SetActive(true);
					break;
				case EquipCategory.Armor:
					Transform ar_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Armor");
					ar_effect.gameObject.SetActive(true);
					break;
				case EquipCategory.Accessary:
					Transform ac_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Accessory");
					ac_effect.gameObject.SetActive(true);
					break;
				}
			}
		}
	
		// Waits 1.6 seconds, then clears the slots while the old grid icons still exist for
		// RemoveSlot to unhighlight, then waits 0.7 seconds more.
		yield return new WaitForSeconds(1.6f);
		InitDecompositionSlot();
		yield return new WaitForSeconds(0.7f);
		// Every slot's three effect objects are turned off, whether or not the slot held an item.
		for(int i=0;i<DecompositionSlotList.Length;i++)
		{
			Transform wp_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Weapon");
			wp_effect.gameObject.SetActive(false);
			Transform ar_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Armor");
			ar_effect.gameObject.SetActive(false);
			Transform ac_effect = DecompositionSlotBtnList[i].transform.FindChild("e_Divide_Accessory");
			ac_effect.gameObject.SetActive(false);
		}
		// The list is rebuilt from the lobby items, which no longer include the erased ones, then
		// shard balances are refreshed and the gains popup is shown.
		InitEquipItemList();
		_uiFinance.SetFragmentFinance();
		PopupManager.instance.MakeEquipDecompositionResultPopup(consumesResult);

		bPlayAni = false;
		ScreenBlocker.SetActive(false);
	}

	/// <summary>
	/// 뒤로가기 FinaceController onClick이슈로 한프레임 딜레이
	/// </summary>
	/// <returns>The back button.</returns>
	private IEnumerator SetBackBtn()
	{
		// Waits one frame before replacing the shared back button's click handlers with
		// SelectBackBtn.
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
		
	}
	/// <summary>
	/// Selects the back button.
	/// </summary>
	public void SelectBackBtn()
	{
		// Leaving is ignored while the decomposition animation is running.
		if(bPlayAni) return;
		_uiController.PopUI();
	}
}
