/*
 * Drives the exploration popup: it takes the server's list of exploration progress entries and
 * lays each one onto a panel slot chosen by its map order, then wires that slot's buttons
 * according to the entry's state. An idle slot opens a join popup, where up to five eligible
 * heroes are picked into slots and the expected duration is recomputed on every change; the join
 * button sends the team to the server. A slot waiting for return checks bag capacity and then
 * sends a return request. Both requests hand their reply to RevDelegate, which stores it in
 * revParam; the NetworkRev coroutine polls that field each frame, swaps the updated entry into the
 * shared list and rebuilds the panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Exploration;
using Newtonsoft.Json;

public class ExplorationArmes : MonoBehaviour
{
	/// <summary>
	/// Found lazily by name in Start or SetExplorationArmesData, whichever runs first, so either
	/// entry point can be called first.
	/// </summary>
	UIController _uiController;
	/// <summary>
	/// After SetExplorationArmesData this is the same list object held by the lobby data and
	/// ManagerCS, so sorting and Remove/Add here change what they see too.
	/// </summary>
	List<ExplorationProgress> explorations;
	/// <summary>
	/// Reply text written by RevDelegate and read by NetworkRev; null means no reply yet, and
	/// NetworkRev sets it back to null once it has used it.
	/// </summary>
	string revParam;

	private void Awake()
	{
	}

	void Start ()
	{

		//매니저 셋팅 => 그냥 스타트에서 실행
		if(_uiController == null){
			_uiController = GameObject.Find ("UIObject").GetComponent<UIController> ();
		}

		// The tutorial is started only when CheckTutorial returns false; the idle-slot click
		// handler below acts only when it returns true.
		if(!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.Exploration)){
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.Exploration, null);
		}

	}
	private void Update(){
	}

	public void SetExplorationArmesData(List<ExplorationProgress> data){
		if(_uiController == null){
			_uiController = GameObject.Find ("UIObject").GetComponent<UIController> ();
		}
		// The chained assignment stores one list reference in three places, so there is no copy;
		// the status refresh and the rebuild that follow both work on this data.
		explorations = _uiController.GetEnterLobby.explorations = ManagerCS.instance.ArmesExplorations = data;
		ManagerCS.instance.SetExplorationArmesStatus();
		UpdateExplorationArmesPopupData();
	}
	//서버에서 받아온 데이터를 팝업
	private void UpdateExplorationArmesPopupData(){
		// Sorts by the map table's order value, so the loops below visit maps in panel order
		// regardless of the order in which the server sent them.
		explorations.Sort((ExplorationProgress a, ExplorationProgress b)=>{
			ExplorationTable.ExplorationMap mapA = TableManagerCS.instance.ExplorationTable.GetExplorationMap(a.idx);
			ExplorationTable.ExplorationMap mapB = TableManagerCS.instance.ExplorationTable.GetExplorationMap(b.idx);

			return mapA.order.CompareTo(mapB.order);
		});

		Transform panel = transform.FindChild("Camera/panel");
		UIButton helpBtn = panel.FindChild("help").GetComponent<UIButton>();
		// EventDelegate.Set replaces the handler list rather than adding to it, so repeated
		// rebuilds do not stack extra click handlers.
		EventDelegate.Set(helpBtn.onClick, delegate {
			PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("mainlobby",215));
		});

		//파견상태 or 파견중인 용병 리스트
		List<ServerCommon.Numeric64> takenOutHeroes = new List<ServerCommon.Numeric64>();
		// Gathers the hero ids listed in every entry, whatever its state, so that any hero already
		// assigned anywhere is excluded from the idle check below.
		for(int i=0; i<explorations.Count; i++){
			ExplorationProgress exploration = explorations[i];

			for(int j=0; j<exploration.heromanidxlist.Count; j++){
				takenOutHeroes.Add(exploration.heromanidxlist[j]);
			}
		}

		for(int i=0; i<explorations.Count; i++){
			ExplorationProgress progress = explorations[i];

			// The map row supplies both the slot name (order) and the title, and the rule list
			// names which hero types may join this map.
			ExplorationTable.ExplorationMap map = TableManagerCS.instance.ExplorationTable.GetExplorationMap(progress.idx);

			//파견조건
			List<ExplorationTable.ExplorationRule> rule = TableManagerCS.instance.ExplorationTable.GetExplorationRuleList(progress.idx);

			// Only maps with order 4 or less have a matching child under the panel, because
			// children are looked up by the order number as a name; entries with a higher order
			// are not shown.
			if(map.order > 4){
				continue;
			}

			string order = map.order.ToString();

			//------------
			// Top Area
			//------------

			//파견지 Order
			panel.FindChild (order+"/nameback/title").GetComponent<UILabel> ().text = "[b]"+map.mapname;

			//파견조건
			GameObject firtText = panel.FindChild(order+"/text1").gameObject;
			// All four status texts and the timer are hidden first because the same widgets are
			// reused on each rebuild; the state switch below then turns on only the one it needs.
			firtText.SetActive(false);
			GameObject secondText = panel.FindChild(order+"/text2").gameObject;
			secondText.SetActive(false);
			GameObject thirdText = panel.FindChild(order+"/text3").gameObject;
			thirdText.SetActive(false);
			GameObject fourthText = panel.FindChild(order+"/text4").gameObject;
			fourthText.SetActive(false);

			//파견중 시간
			UILabel timerLabel = panel.FindChild (order + "/time").GetComponent<UILabel> ();
			timerLabel.gameObject.SetActive(false);


			//----------
			// Step 1
			//----------
			List<ServerCommon.HeroCompanion> usableHero = new List<ServerCommon.HeroCompanion>();

			// Step 1 chooses which status text to show. Idle shows text1 if at least one hero can
			// go and text4 if none can, InExploration shows text2 with a countdown, and WaitReturn
			// shows text3.
			switch(progress.state){
			case ExplorationProgressState.Idle:
				//사용할 수 있는 용병이 있는지
				for(int j=0; j<_uiController.GetEnterLobby.heroes.Count; j++){
					ServerCommon.HeroCompanion hc = _uiController.GetEnterLobby.heroes[j];
					// A hero counts as usable when its manidx is not in any exploration's list and
					// its hero type (idx) has a rule row for this map.
					bool already = takenOutHeroes.Find(row=>row.value == hc.manidx) != null;
					bool able = rule.Find(row=>row.heroidx == hc.idx) != null;

					if(!already && able){
						usableHero.Add(hc);
					}
				}

				if(usableHero.Count > 0){
					firtText.SetActive(true);
				}else{
					fourthText.SetActive(true);
				}
				break;

			case ExplorationProgressState.InExploration:
				secondText.SetActive(true);
				timerLabel.gameObject.SetActive(true);

				// remainTimes is a count of seconds. Days are folded into hours so that long waits
				// still show as a single hour figure: 93784 s becomes 1 day 2 h 3 m 4 s, shown as
				// 26, "03", "04".
				TimeSpan remainTime = new TimeSpan(0, 0, progress.remainTimes);
				
				int totalHour = remainTime.Days*24 + remainTime.Hours;
				timerLabel.text = SSLocalization.Format("mainlobby",164,totalHour,remainTime.Minutes.ToString("00"),remainTime.Seconds.ToString("00"));
				break;

			case ExplorationProgressState.WaitReturn:
				thirdText.SetActive(true);
				timerLabel.gameObject.SetActive(true);
				timerLabel.text = SSLocalization.Format("mainlobby",168);
				break;
		
			}

			//----------
			// Step 2
			//----------
			UIButton btn = panel.FindChild(order).GetComponent<UIButton>();

			// Step 2 wires the slot's main button. Because progress and usableHero are declared
			// inside the loop body, each handler captures its own entry and hero list.
			switch(progress.state){
			case ExplorationProgressState.Idle:
				// With no usable hero, the message key is 215 plus the map idx, so each map can
				// have its own text.
				EventDelegate.Set(btn.onClick, delegate {
					if(TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.Exploration)){
						if(usableHero.Count > 0){
							//출동 창 보여주기
							OpenJoinPopup(progress.idx, usableHero);
						}else{
							//출동할수 있는 용병이 없는 경우
							PopupManager.instance.MakePopup(PopupType.NOTHIDEOK, SSLocalization.Format("mainlobby", 215+progress.idx));
						}
					}
				});
				break;

			case ExplorationProgressState.InExploration:
				// Clears any handler left over from an earlier state, since the same button object
				// is reused across rebuilds.
				btn.onClick.Clear();
				break;

			case ExplorationProgressState.WaitReturn:
				EventDelegate.Set(btn.onClick, delegate {

					//보상 종류별 가방 용량이 부족하면 중단
					List<ExplorationTable.ExplorationReward> exReward = TableManagerCS.instance.ExplorationTable.GetExplorationRewardList(progress.idx);
					// Goes through every reward type that the table lists for this map and stops
					// at the first one whose bag check fails, so no request is sent when any
					// matching bag is full; other reward types are not checked.
					for(int j=0; j<exReward.Count; j++){
						if(exReward[j].rewardtype == RewardType.Hero){
							//용병 가방 용량 체크
							if(!_uiController._FinaceObject.IsHeroCapacity()){
								return;
							}
						}else if(exReward[j].rewardtype == RewardType.Equip){
							//장비 가방 용량 체크
							if(!_uiController._FinaceObject.IsItemCapacity()){
								return;
							}
						}else if(exReward[j].rewardtype == RewardType.Rune){
							//룬 가방 용량 체크
							if(!_uiController._FinaceObject.IsRuneCapacity()){
								return;
							}
						}else if(exReward[j].rewardtype == RewardType.Pet){
							if(!_uiController._FinaceObject.IsPetCapacity()){
								return;
							}
						}
					}

					List<object> param = new List<object>();
					param.Add (progress.idx);

					// The reply is delivered through RevDelegate into revParam, and the coroutine
					// started next waits for it and handles it by packet type.
					NetworkCS.instance.Connect(ServerCommon.PacketType.Exploration_ReturnExplTeamRequestParameter, param, RevDelegate);
					StartCoroutine(NetworkRev(ServerCommon.PacketType.Exploration_ReturnExplTeamRequestParameter));
				});
				break;
			}

			UIButton rewardBtn = panel.FindChild(order+"/rewardbox").GetComponent<UIButton>();
			// The reward preview reads only the table for this map idx, so it is available in
			// every state.
			EventDelegate.Set(rewardBtn.onClick, delegate {
				OpenRewardInfoPopup(progress.idx);
			});
		}
	}

	/// <summary>
	/// Called with one entry at a time. While that entry is still in exploration, only its timer
	/// label is rewritten; any other state triggers a full rebuild, so the slot's texts and buttons
	/// follow the new state.
	/// </summary>
	public void UpdateExplorationTimer(ExplorationProgress exploration){
		ExplorationTable.ExplorationMap map = TableManagerCS.instance.ExplorationTable.GetExplorationMap(exploration.idx);
		// Uses the same order-4 limit as the panel build, because higher orders have no slot to
		// update.
		if(map.order > 4){
			return;
		}

		string order = map.order.ToString();

		Transform panel = transform.FindChild("Camera/panel");
		UILabel label = panel.FindChild(order+"/time").GetComponent<UILabel>();

		if(exploration.state == ExplorationProgressState.InExploration){
			// Uses the same seconds-to-hours formatting as the panel build, for example 3661 s
			// shows as 1, "01", "01".
			TimeSpan remainTime = new TimeSpan(0, 0, exploration.remainTimes);

			int totalHour = remainTime.Days*24 + remainTime.Hours;
			label.text = SSLocalization.Format("mainlobby",164,totalHour,remainTime.Minutes.ToString("00"),remainTime.Seconds.ToString("00"));
		}else{
			UpdateExplorationArmesPopupData();
		}
	}

	//파견 출동 팝업
	private void OpenJoinPopup(int idx, List<ServerCommon.HeroCompanion> usableHero){
		// Local state shared by the handlers below: HeroSlot holds up to five picks, indexed the
		// same way as the up_back children 1 to 5, and every handler reads and writes it through
		// closures.
		GameObject popup = PopupManager.instance.MakeExploreArmesJoinPopup();
		Transform trans = popup.transform.FindChild("Camera/Panel");

		//정원 선택 슬롯 => 총 5명
		ServerCommon.HeroCompanion[] HeroSlot = new ServerCommon.HeroCompanion[5];

		//파견 정보
		trans.FindChild("info").GetComponent<UILabel>().text = TableManagerCS.instance.ExplorationTable.GetExplorationMap(idx).limit;

		GameObject iconPrefab = Resmanager.Load("UI/Icon/New_PopupGuildWarIcon", "prefab") as GameObject;

		//예상 파견 시간
		GameObject expectTime = trans.FindChild("time").gameObject;
		// Called once with empty slots so the popup opens with the "no time" text already shown.
		SetExpectTime(idx, expectTime, HeroSlot);

		// Orders candidates by grade, highest first, and breaks ties by manidx, lowest first; for
		// example grades 3, 5 and 5 with manidx 9 and 2 on the fives sort as 5(2), 5(9), 3. The
		// recommend button depends on this order.
		usableHero.Sort((ServerCommon.HeroCompanion a, ServerCommon.HeroCompanion b)=>{
			int aGrade = TableManagerCS.instance.HeroTable.bases.Find(row=> row.uidx == a.idx).grade;
			int bGrade = TableManagerCS.instance.HeroTable.bases.Find(row=> row.uidx == b.idx).grade;

			if(aGrade.Equals(bGrade)){
				return a.manidx.CompareTo(b.manidx);
			}else{
				return -aGrade.CompareTo(bGrade);
			}
		});

		//파견 보낼 수 있는 가용 용병 리스트
		Transform grid = trans.FindChild("Scroll View/Grid");		
		for(int i=0; i<usableHero.Count; i++){
			ServerCommon.HeroCompanion hc = usableHero[i];

			//icon
			GameObject obj = NGUITools.AddChild(grid.gameObject, iconPrefab);
			// This also renames the icon to the hero's manidx, and the release, recommend and slot
			// handlers all find grid icons by that name.
			SetExploreArmesHeroIcon(obj, hc);

			//click action
			UIButton btn = obj.GetComponent<UIButton>();
			EventDelegate.Set(btn.onClick, delegate {
				
				// The Check child marks a selected hero. Clicking a selected icon finds the slot
				// that holds this manidx and runs that slot's own click handler, so release logic
				// lives in one place.
				if(obj.transform.FindChild("Check").gameObject.activeSelf){
					//해제
					for(int j=0; j<HeroSlot.Length; j++){
						if(HeroSlot[j] != null && HeroSlot[j].manidx == long.Parse(obj.name)){
							GameObject slotObj = trans.FindChild("up_back/"+(j+1)).GetChild(0).gameObject;
							EventDelegate.Execute(slotObj.GetComponent<UIButton>().onClick);
							break;
						}
					}
				}else{
					//장착
					for(int j=0; j<HeroSlot.Length; j++){
						if(HeroSlot[j] == null){
							HeroSlot[j] = hc;
							obj.transform.FindChild("Check").gameObject.SetActive(true);

							//slot icon 교체
							GameObject slotObj = trans.FindChild("up_back/"+(j+1)).GetChild(0).gameObject;
							// The slot icon gets the same name (manidx) as the grid icon, which
							// lets the slot's release handler find the grid icon through
							// slotObj.name.
							SetExploreArmesHeroIcon(slotObj, hc);

							// j still holds this slot's index when the handler runs, because the
							// loop breaks right after. Release empties the slot, clears the grid
							// check, shows the slot's off overlay and recomputes the time.
							EventDelegate.Set(slotObj.GetComponent<UIButton>().onClick, delegate {

								HeroSlot[j] = null;
								grid.FindChild(slotObj.name+"/Check").gameObject.SetActive(false);
								slotObj.transform.FindChild("off").gameObject.SetActive(true);
								SetExpectTime(idx, expectTime, HeroSlot);
							});

							break;
						}
					}
				}

				//파견 시간 셋팅
				SetExpectTime(idx, expectTime, HeroSlot);
			});
		}

		//추천
		UIButton recommendBtn = trans.FindChild("RecommendButton").GetComponent<UIButton>();
		EventDelegate.Set(recommendBtn.onClick, delegate {
			//기존 슬롯 초기화
			for(int i=0; i<HeroSlot.Length; i++){
				if(HeroSlot[i] != null){
					UIButton btn = grid.FindChild(HeroSlot[i].manidx.ToString()).GetComponent<UIButton>();
					EventDelegate.Execute(btn.onClick);
				}
			}

			//슬롯 채우기
			for(int i=0; i<(usableHero.Count<5?usableHero.Count:5); i++){
				UIButton btn = grid.FindChild(usableHero[i].manidx.ToString()).GetComponent<UIButton>();
				EventDelegate.Execute(btn.onClick);
			}
		});

		//출동
		UIButton joinBtn = trans.FindChild("JoinExplore").GetComponent<UIButton>();
		EventDelegate.Set(joinBtn.onClick, delegate {
			List<object> param = new List<object>();
			param.Add(idx);

			// Only filled slots are sent, so gaps left by released slots are dropped; for example,
			// picks in slots 1 and 4 produce a two-id list.
			List<ServerCommon.Numeric64> manidxlist = new List<ServerCommon.Numeric64>();
			for(int i=0; i<HeroSlot.Length; i++){
				if(HeroSlot[i] != null){
					manidxlist.Add(new ServerCommon.Numeric64(HeroSlot[i].manidx));
				}
			}
			param.Add (manidxlist);

			// Nothing is sent and the popup stays open when no hero is picked; when at least one
			// is picked, the popup is removed before the request goes out.
			if(manidxlist.Count <= 0){
				return;
			}

			popup.GetComponent<Popup>().RemovePop();

			NetworkCS.instance.Connect(ServerCommon.PacketType.Exploration_SentExplTeamRequestParameter, param, RevDelegate);
			StartCoroutine(NetworkRev(ServerCommon.PacketType.Exploration_SentExplTeamRequestParameter));
		});
	}

	/// <summary>
	/// Starts from the map's base time and subtracts the reducetime of each slotted hero's rule.
	/// For example, base 7200 with picks of 600 and 900 gives 5700 s, which is 1 h 35 m and so uses
	/// the hours-and-minutes format.
	/// </summary>
	private void SetExpectTime(int idx, GameObject timeObj, ServerCommon.HeroCompanion[] HeroSlot){
		//추천 파견 조건과 맞는 용병을 각 파견조건 기본보상시간에서 마이너스 해주기
		int count = 0;
		int expectTime = TableManagerCS.instance.ExplorationTable.GetExplorationMap(idx).basetime;

		UILabel time = timeObj.transform.FindChild("time").GetComponent<UILabel>();
		UILabel notime = timeObj.transform.FindChild("notime").GetComponent<UILabel>();

		for(int i=0; i<HeroSlot.Length; i++){
			if(HeroSlot[i] != null){
				List<ExplorationTable.ExplorationRule> rule = TableManagerCS.instance.ExplorationTable.GetExplorationRuleList(idx);
				// A rule is always found here because only heroes with a rule for this map are
				// offered as candidates.
				expectTime -= rule.Find(row=> row.heroidx == HeroSlot[i].idx).reducetime;
				count++;
			}
		}

		// count is zero only when every slot is empty; then the notime label replaces the
		// duration.
		if(count == 0){
			time.gameObject.SetActive(false);
			notime.gameObject.SetActive(true);
			notime.text = SSLocalization.Format("mainlobby",225);
		}else{
			notime.gameObject.SetActive(false);
			time.gameObject.SetActive(true);
			TimeSpan reduceTime = new TimeSpan(0, 0, expectTime);
			// The largest non-zero unit picks the format: days with hours, else hours with
			// minutes, else minutes alone.
			if(reduceTime.Days > 0){
				time.text = SSLocalization.Format("mainlobby",212,reduceTime.Days,reduceTime.Hours);
			}else if(reduceTime.Hours > 0){
				time.text = SSLocalization.Format("mainlobby",213,reduceTime.Hours,reduceTime.Minutes);
			}else{
				time.text = SSLocalization.Format("mainlobby",214,reduceTime.Minutes);
			}
		}
	}

	private void SetExploreArmesHeroIcon(GameObject obj, ServerCommon.HeroCompanion info){
		Transform iconObj = obj.transform;


		// Setting the name to manidx is what ties grid icons and slot icons to one hero for the
		// FindChild lookups in OpenJoinPopup.
		iconObj.name = info.manidx.ToString();

		// Hides the off overlay, which the slot release handler shows again when the slot is
		// emptied.
		iconObj.FindChild("off").gameObject.SetActive(false);
			
		string iconName = ManagerCS.instance.GetHeroCostumeIcon(info.idx, 0, info.cosmanidx);
		iconObj.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);

		int grade = TableManagerCS.instance.HeroTable.GetGrade(info.idx);
		UISprite star = iconObj.FindChild("star/Star").GetComponent<UISprite>();
		star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero,info.maxlv,grade);
		star.MakePixelPerfect();

		iconObj.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);

		iconObj.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo",1,info.lv);
		
		// A hero with a special step shows the sum of both steps as a plain number, for example
		// entStep 3 and specialStep 2 show "5"; otherwise a nonzero entStep shows as "+3".
		if(info.specialStep > 0){
			iconObj.FindChild("Strong").gameObject.SetActive(false);
			iconObj.FindChild("specialpowerLv").gameObject.SetActive(true);
			iconObj.FindChild("specialpowerLv").GetComponent<UILabel>().text = (info.entStep + info.specialStep).ToString();
		}else{
			iconObj.FindChild("specialpowerLv").gameObject.SetActive(false);
			if(info.entStep != 0){
				iconObj.FindChild("Strong").gameObject.SetActive(true);
				iconObj.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", info.entStep);
			}else{
				iconObj.FindChild("Strong").gameObject.SetActive(false);
			}
		}
	}

	//파견 완료 보상 팝업
	private void OpenRewardPopup(List<RewardValueDesc> rewards){
		// Shows the rewards that the return reply actually granted, built from RewardValueDesc,
		// while OpenRewardInfoPopup shows the table's preview for a map.
		GameObject popup = PopupManager.instance.MakeExploreArmesRewardPopup();
		Transform trans = popup.transform.FindChild("Camera/Panel");

		trans.FindChild("board/info").gameObject.SetActive(false);
		trans.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 176);

		// Both reward slots are hidden first so that only the slots filled by this call are
		// visible; Reposition then packs the visible ones.
		for(int i=0; i<2; i++){
			trans.FindChild("Grid/reward"+(i+1)).gameObject.SetActive(false);
		}

		for(int i=0; i<rewards.Count; i++){
			int index = i+1;
			RewardValueDesc rd = rewards[i];

			Transform rewardTrans = trans.FindChild("Grid/reward"+index);
			rewardTrans.gameObject.SetActive(true);
			SetRewardIcon(rewardTrans, rd);
		}
		trans.FindChild("Grid").GetComponent<UIGrid>().Reposition();
	}

	//파견 보상 정보 팝업
	private void OpenRewardInfoPopup(int index){
		GameObject popup = PopupManager.instance.MakeExploreArmesRewardInfoPopup();
		Transform trans = popup.transform.FindChild("Camera/Panel");

		List<ExplorationTable.ExplorationRewardInfo> rewards = TableManagerCS.instance.ExplorationTable.GetExplorationRewardInfoList(index);

		trans.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 175);

		for(int i=0; i<2; i++){
			trans.FindChild("Grid/reward"+(i+1)).gameObject.SetActive(false);
		}

		for(int i=0; i<rewards.Count; i++){
			int count = i+1;
			ExplorationTable.ExplorationRewardInfo reward = rewards[i];

			Transform rewardTrans = trans.FindChild("Grid/reward"+count);
			rewardTrans.gameObject.SetActive(true);
			SetRewardIcon(rewardTrans, reward);
		}
		trans.FindChild("Grid").GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Builds the icon from table preview data. The display text comes straight from
	/// reward.explains, and grade stays 0 except for rune, equip and hero rows.
	/// </summary>
	private void SetRewardIcon(Transform icon, ExplorationTable.ExplorationRewardInfo reward){
		Texture2D img = null;
		int grade = 0;

		switch(reward.rewardtype){
		case RewardType.None:
			//table에서 받아온 이미지로 셋팅
			img = Resmanager.LoadTextureToAsset(reward.asset_type, reward.imgname);

			break;

		case RewardType.PieceItem:
			PieceItemTable.PieceItemDesc pices = TableManagerCS.instance.PieceItemTable.pList.Find(row=>row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, pices.resName);
			
			break;

		case RewardType.Rune:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, "none_"+reward.v1);
			// For runes the v1 value is used both in the texture name and as the grade.
			grade = reward.v1;
			break;

		case RewardType.CraftMaterial:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(reward.v1).g_index);
			
			break;

		case RewardType.RandomCoupon:
			RandomCouponInfo rci = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, rci.g_index);
			break;
			
		case RewardType.Equip:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(reward.v1).g_index);
			grade = TableManagerCS.instance.EquipItemTable.FindAbility(reward.v1).grade;
			break;

		case RewardType.Gems:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
			break;

		case RewardType.Ruby:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "ruby_e_i");
			break;

		case RewardType.Gold:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
			break;
			
		case RewardType.Hero:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(reward.v1));
			grade = TableManagerCS.instance.HeroTable.GetGrade(reward.v1);
			break;

		case RewardType.DPlayPoint:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "key_e_i");
			break;

		case RewardType.ConsumableItem:
			ServerCommon.DataTables.Item citem = TableManagerCS.instance.ItemTable.items.Find(row=> row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, citem.g_index);
			break;

		}

		SetRewardIcon(icon, img, reward.explains, grade, reward.rewardtype);
	}

	/// <summary>
	/// Builds the icon from a granted reward. The label text is composed here from table names and
	/// the amounts in v1 or v2, and grade is set only for rune, equip and hero rewards.
	/// </summary>
	private void SetRewardIcon(Transform icon, RewardValueDesc reward){
		Texture2D img = null;
		string text = string.Empty;
		int grade = 0;

		switch(reward.type){
		case RewardType.PieceItem:
			PieceItemTable.PieceItemDesc pices = TableManagerCS.instance.PieceItemTable.pList.Find(row=>row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, pices.resName);
			text = SSLocalization.Format("mainlobby",221, pices.name, reward.v2);
			break;

		case RewardType.Rune:
			string mCostumeIconResName = TableManagerCS.instance.RuneTable.FindRuneIconByRewardValue (reward);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, mCostumeIconResName);

			string skName = TableManagerCS.instance.RuneTable.FindRuneNameByRewardValue(reward);
			text = skName;

			RuneTable.BasicInfo rtBasicInfo = TableManagerCS.instance.RuneTable.FindBasicInfo (reward.v1);
			grade = rtBasicInfo.runeGrade;
			break;

		case RewardType.CraftMaterial:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(reward.v1).g_index);
			string name = TableManagerCS.instance.ItemTable.Find(reward.v1).itmnames;
			text = SSLocalization.Format("mainlobby", 221, name, reward.v2);
			break;

		case RewardType.RandomCoupon:
			RandomCouponInfo rci = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, rci.g_index);
			text = SSLocalization.Format("mainlobby", 221, rci.names, reward.v2);
			break;

		case RewardType.Equip:
			EquipItemAbility eia = TableManagerCS.instance.EquipItemTable.FindAbility(reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, eia.g_index);
			text = eia.names;
			grade = eia.grade;
			break;

		case RewardType.Gems:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
			text = SSLocalization.Format("Mable",17, reward.v1);
			break;

		case RewardType.Ruby:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "ruby_e_i");
			text = SSLocalization.Format("Mable",21, reward.v1);
			break;

		case RewardType.Gold:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
			text = SSLocalization.Format("mainlobby",230, reward.v1);
			break;

		case RewardType.Hero:
			HeroBases hb = TableManagerCS.instance.HeroTable.FindHeroBase(reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, hb.g_index);
			text = hb.heroname;
			grade = hb.grade;
			break;

		case RewardType.DPlayPoint:
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "key_e_i");
			text = SSLocalization.Format("Mable",19, reward.v1);
			break;

		case RewardType.ConsumableItem:
			ServerCommon.DataTables.Item citem = TableManagerCS.instance.ItemTable.items.Find(row=> row.uidx == reward.v1);
			img = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, citem.g_index);
			text = SSLocalization.Format("mainlobby",221, citem.itmnames, reward.v2);
			break;
		}

		SetRewardIcon(icon, img, text, grade, reward.type);
	}

	/// <summary>
	/// Shared by both overloads. Stars are hidden first so that a reused icon does not keep the
	/// previous reward's stars, and the frame colour is picked by type, with the default colour for
	/// anything other than hero, pet or equip.
	/// </summary>
	private void SetRewardIcon(Transform icon, Texture2D img, string text, int grade, RewardType type){
		//UI Data Set
		UISprite star = icon.FindChild("star").GetComponent<UISprite>();
		UISprite starback = icon.FindChild("starback").GetComponent<UISprite>();

		star.gameObject.SetActive(false);
		starback.gameObject.SetActive(false);

		icon.FindChild("icon").GetComponent<UITexture>().mainTexture = img;
		icon.FindChild("value").GetComponent<UILabel>().text = text;

		UISprite frame = icon.GetComponent<UISprite>();
		if(type == RewardType.Hero){
			frame.color = DefineClass.getHeroBackColor(grade);
		}else if(type == RewardType.Pet){
			frame.color = DefineClass.getPetBackColor(grade);
		}else if(type == RewardType.Equip){
			frame.color = DefineClass.getEquipBackColor(grade);
		}else{
			frame.color = DefineClass.DEFAULT_BGCOLOR;
		}

		//hero grade 1 부터 존재
		if(grade != 0){
			star.gameObject.SetActive(true);

			DefineClass.ProductType productType = DefineClass.ProductType.Hero;
			if(type == RewardType.Hero){
				productType = DefineClass.ProductType.Hero;
			}else if(type == RewardType.Pet){
				productType = DefineClass.ProductType.Pet;
			}else if(type == RewardType.Rune){
				productType = DefineClass.ProductType.Rune;
			}else{
				productType = DefineClass.ProductType.Item;
			}
			star.spriteName = DefineClass.getStarSpriteName(productType, grade);

			star.MakePixelPerfect();
			star.transform.localScale = DefineClass.VECTOR_06;
			
			starback.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Passed as the network callback. It only stores the reply, and NetworkRev does the handling
	/// on a later frame.
	/// </summary>
	private void RevDelegate(ref string param){
		revParam = param;
	}
	/// <summary>
	/// Waits one frame per loop until a reply arrives, then handles it once, clears revParam and
	/// ends. Because revParam is shared, the first coroutine to see a reply consumes it whatever
	/// packet it was waiting for.
	/// </summary>
	IEnumerator NetworkRev(ServerCommon.PacketType pType){
		while (true) {
			yield return null;
			if(revParam != null){
				// The reply is parsed only when CheckNetworkError returns true; in either case
				// revParam is cleared and the coroutine ends.
				if(NetworkCS.CheckNetworkError()){

					if(pType == ServerCommon.PacketType.Exploration_SentExplTeamRequestParameter){
						ServerCommon.Exploration.Exploration_SentExplTeamResultParameter data = JsonConvert.DeserializeObject<ServerCommon.Exploration.Exploration_SentExplTeamResultParameter>(revParam);
						ExplorationProgress exploration = data.exploration;

						//파견 데이터 교체
						explorations.Remove(explorations.Find(row=>row.idx == exploration.idx));
						// Replaces the old entry for this map with the server's copy. The rebuild
						// re-sorts by order, so appending at the end is enough.
						explorations.Add(exploration);

						//파견 갔다는 팝업
						PopupManager.instance.MakeExploreArmesStartPopup();

						//파견정보 업데이트
						UpdateExplorationArmesPopupData();

						//파견을 갈 수 있는 상태인지 업데이트
						ManagerCS.instance.SetExplorationArmesStatus();

					}else if(pType == ServerCommon.PacketType.Exploration_ReturnExplTeamRequestParameter){
						ServerCommon.Exploration.Exploration_ReturnExplTeamResultParameter data = JsonConvert.DeserializeObject<ServerCommon.Exploration.Exploration_ReturnExplTeamResultParameter>(revParam);


						//싱크데이터
						_uiController.GetHero(data.sync_addHeroes);
						_uiController.GetRune(data.sync_addRunes);
						_uiController.GetCraftMaterial(data.sync_Materials);
						_uiController.GetEquipItem(data.sync_Equips);
						_uiController.GetConsumableItem(data.sync_Consums);
						_uiController.GetPieceItem(data.sync_Pieces);

						//파견 조건 데이터 교체
						ExplorationProgress exploration = data.exploration;
						
						explorations.Remove(explorations.Find(row=>row.idx == exploration.idx));
						explorations.Add(exploration);
						
						UpdateExplorationArmesPopupData();
						//파견을 갈 수 있는 상태인지 업데이트
						ManagerCS.instance.SetExplorationArmesStatus();

						//파견 보상
						OpenRewardPopup(data.rewards);

						// Records when finance was last synced and then pushes the new finance
						// values to both the lobby data and the finance display.
						NetworkCS.ReceivedFinaceTimer = DateTime.Now;
						_uiController.GetEnterLobby.finance = data.sync_finance;
						_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace (data.sync_finance,false);
					}
					
				}
				revParam = null;
				yield break;
			}
		}
	}

	//-----------------------
	public void CloseBtn(){
		// Removes the small popups first, then this popup, then looks up the lobby again by name
		// so that it can check for a guide quest completion popup.
		PopupManager.instance.RemoveSmallPops();
		GetComponent<Popup>().RemovePop();
		UIController ui = GameObject.Find("UIObject").GetComponent<UIController>();
		LobbyUI lobbyUI = ui.MainLobbyObj.GetComponent<LobbyUI>();
		lobbyUI.CheckOpenGuideQuestCompletePopup();
	}
}
