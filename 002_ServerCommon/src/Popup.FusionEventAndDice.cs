using System;


using UnityEngine;


using System.Collections.Generic;


using ServerCommon;

using ServerCommon.DataTables;

using static NetworkCS;
using LuckyDice = ServerCommon.LuckyDice;



public partial class Popup : MonoBehaviour {

	#region function

		//원정대 참여 확인 팝업

		public void SetExploreArmesJoinPopup () {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.EXPLOREARMESJOIN;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}

		//원정대 출발 확인 팝업

		public void SetExploreArmesStartPopup () {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.EXPLOREARMESSTART;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}

		//원정대 보상 확인 (보상시 절대 창을 닫지 않는 경우 사용 : 보상 시 강제 접속 종료 방지)

		public void SetExploreArmesRewardInfoPopup () {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.EXPLOREARMESREWARDINFO;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}

		//원정대 보상 확인

		public void SetExploreArmesRewardPopup () {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.EXPLOREARMESREWARD;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}



		//코스튬

		public void SetCostumePopup(PopupType type, delegatePopupMessage clrDlg = null) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

			

			_PType = type;

			

			Btn1Dlg = null;

			Btn2Dlg = clrDlg;

			

			if(_PType == PopupType.EQUIPCOSTUME) {

				Btn3Dlg = delegate {

					var uctl = GameObject.Find("UIObject").GetComponent<UIController>();

					if(uctl.bCharactorDetailToCostume == true) {

						uctl.bCharactorDetailToCostume = false;



						RemovePop();

					}

				};

			}



			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}

		//퓨전이벤트

		public void SetFusionEventPopup(FusionEvent_GetInfoResultParameter res) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.FUSIONEVENT;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			UILabel[] tooltip = ItemToolTips;

			GameObject[] itempos = SetItemPos;



			ItemToolTips[0].gameObject.SetActive(false);



			SmallPop.SetActive(false);





			List<int> iGridIndex = new List<int>();



			switch(res.heroes.Count) {

			case 1:

				iGridIndex.Add(0);

				break;

			case 2:

				iGridIndex.Add(0);

				iGridIndex.Add(1);

				break;

			case 3:

				iGridIndex.Add(0);

				iGridIndex.Add(1);

				iGridIndex.Add(2);

				break;

			default:

				Debug.LogError("FusionEvent heroes.Count is 0");

				return;

			}



			List<int> iLoopCnt = new List<int>();



			for(int i = 0; i < iGridIndex.Count; i++) {

				for(int a = 6; a > 0; a--) {

					var temp = res.GetHeroes(a);

					if(temp == null || iLoopCnt.Contains(a)) {

						continue;

					}



					iLoopCnt.Add(a);



					// 별 등급 표시.

					tooltip[iGridIndex[i]].text = SSLocalization.Format("mainlobby", 190, a);

				

					tooltip[iGridIndex[i]].gameObject.SetActive(true);

					

					GameObject go = tooltip[iGridIndex[i]].transform.FindChild("Scroll View/Grid").gameObject;



					for(int k = 0; k < temp.Count; k++) {

						UIButton btn;

						HeroCompanion heroData = new HeroCompanion();

						heroData.idx = temp[k].value;

						heroData.lv = 0;

						GameObject tempgo = NGUITools.AddChild(go, ManagerCS.instance.IconHero);

						tempgo.GetComponent<NewIconManage>().SetHero(heroData, 0f, false, false, false, false);

						

						int heroidx = temp[k].value;

						btn = tempgo.GetComponent<UIButton>();

						btn.onClick.Add(new EventDelegate(() => {

							FusionEventHeroInfo(heroidx);

						}));

					}



					if(go.transform.childCount > 4) {

						go.transform.localPosition = new Vector3(48, go.transform.localPosition.y, go.transform.localPosition.z);

						go.GetComponent<UIGrid>().pivot = UIWidget.Pivot.TopLeft;

						go.GetComponent<UIGrid>().Reposition();

					}

					break;

				}

			}



			// 퓨전 이벤트 전체 남은 시간

			int totalCoolTime = (int)(res.endDate - DateTime.Now).TotalSeconds;



			TimeSpan timeSpan = new TimeSpan(0, 0, totalCoolTime);



			if(timeSpan.Days > 0) {

				PopupText.text = SSLocalization.Format("mainlobby", 228, timeSpan.Days, timeSpan.Hours);

			}

			else if(timeSpan.Hours > 0) {

				PopupText.text = SSLocalization.Format("mainlobby", 227, timeSpan.Hours, timeSpan.Minutes);

			}

			else {

				PopupText.text = SSLocalization.Format("mainlobby", 226, timeSpan.Minutes,timeSpan.Seconds);

			}



			UpdateFusionEventTimer ufet = base.gameObject.AddComponent<UpdateFusionEventTimer>();

			ufet.CoolTime = totalCoolTime;

			ufet.TimeLabel = PopupText;

			ufet.mState = res.evtInfo.state;



			// 남은 시간

			int partTime = res.evtInfo.remainTime;



			TimeSpan partTimeSpan = new TimeSpan(0, 0, partTime);



			if(partTimeSpan.Hours > 0) {

				if(res.evtInfo.state == FusionEventState.InEvent) {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 182, partTimeSpan.Hours, partTimeSpan.Minutes);

				}

				else if(res.evtInfo.state == FusionEventState.Ready) {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 181, partTimeSpan.Hours, partTimeSpan.Minutes);

				}

				else {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 188, partTimeSpan.Hours, partTimeSpan.Minutes);

				}

			}

			else {

				if(res.evtInfo.state == FusionEventState.InEvent) {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 183, partTimeSpan.Minutes,partTimeSpan.Seconds);

				}

				else if(res.evtInfo.state == FusionEventState.Ready) {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 184, partTimeSpan.Minutes,partTimeSpan.Seconds);

				}

				else {

					base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 189, partTimeSpan.Minutes,partTimeSpan.Seconds);

				}					

			}



			UpdateFusionEventTimer2 ufet2 = base.gameObject.AddComponent<UpdateFusionEventTimer2>();

			ufet2.CoolTime = partTime;

			ufet2.TimeLabel = base.transform.FindChild("Camera/panel/partTimeLabel").GetComponent<UILabel>();

			ufet2.mState = res.evtInfo.state;

			ufet2.mCallback = delegate {

				RemovePop();



				var lobby = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();

				if (lobby == null) 

				{

					Debug.Log ("Not lobby");

					return;

				}



				lobby.SelectFusionEventBtn();

			};



			if(res.evtInfo.state == FusionEventState.Ready) {

				SetItemPos[1].SetActive(false);

			}

			else {

				SetItemPos[1].SetActive(true);

			}



			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}



		private void FusionEventHeroInfo(int heroidx) {

			var pre = Resmanager.Load("UI/Popup/New_HeroMonthSkillPopup", "prefab") as GameObject;

			for(int j = 0; j < MakeMaterialRes.Count; j++) {

				MakeMaterialRes[j] = GameObject.Instantiate(pre) as GameObject;

				MakeMaterialRes[j].SetActive(false);

			}



			SmallPop.SetActive(true);



			string name = TableManagerCS.instance.HeroTable.GetHeroName(heroidx);

			ServerCommon.DataTables.HeroBases temp = TableManagerCS.instance.HeroTable.FindHeroBase(heroidx);



			SmallPop.transform.FindChild("Panel/Name").GetComponent<UILabel>().text = name;



			SmallPop.transform.FindChild("Panel/TypeSprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(heroidx);

			SmallPop.transform.FindChild("Panel/TypeLabel").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconTypeStr(heroidx);

			SmallPop.transform.FindChild("Panel/Type2Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconMode(heroidx);

			SmallPop.transform.FindChild("Panel/Type2Label").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconModeStr(heroidx);



			ServerCommon.HeroCompanion heroCompanion = new ServerCommon.HeroCompanion();

			heroCompanion.idx = heroidx;

			heroCompanion.lv = temp.maxlevel;

			

			ServerCommon.CombatUnitAbilities abilitites = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(heroCompanion, null, null, null, null, null, null, null, null, null, null, null, null, 

				TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable);



			SmallPop.transform.FindChild("Panel/Data/Att").GetComponent<UILabel>().text = abilitites.atkPW.ToString();

			SmallPop.transform.FindChild("Panel/Data/Def").GetComponent<UILabel>().text = abilitites.defPW.ToString();

			SmallPop.transform.FindChild("Panel/Data/HP").GetComponent<UILabel>().text = abilitites.maxHp.ToString();



			ServerCommon.DataTables.SkillDesc skillT = null;

			ServerCommon.DataTables.SkillOptionDesc skillOptT = null;



			TableManagerCS.instance.SkillPrimaryHeroTable.Find(temp.skillprimary, ref skillT, ref skillOptT);

			Texture2D skilliconPri = skillOptT != null ? Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptT.g_index) : null;

			UITexture TexturePri = SmallPop.transform.FindChild("Panel/Skill/Grid/1").GetComponent<UITexture>();

			TexturePri.mainTexture = skilliconPri;

			TexturePri.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillOpen(heroidx);

			}));

			TexturePri.GetComponent<UIEventTrigger>().onDeselect.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillClose();

			}));



			TableManagerCS.instance.SkillSecondaryHeroTable.Find(temp.skillsecondary, ref skillT, ref skillOptT);

			Texture2D skilliconSec = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptT.g_index);

			UITexture TextureSec = SmallPop.transform.FindChild("Panel/Skill/Grid/2").GetComponent<UITexture>();

			TextureSec.mainTexture = skilliconSec;

			TextureSec.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillOpen(heroidx);

			}));

			TextureSec.GetComponent<UIEventTrigger>().onDeselect.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillClose();

			}));



			ServerCommon.DataTables.SupportPassiveBuff skillMonth = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(heroidx);

			var difficultTex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillMonth.bufficon);

			UITexture TextureMon = SmallPop.transform.FindChild("Panel/Skill/Grid/3").GetComponent<UITexture>();

			TextureMon.mainTexture = difficultTex;

			TextureMon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillOpen(heroidx);

			}));

			TextureMon.GetComponent<UIEventTrigger>().onDeselect.Add(new EventDelegate(() => {

				FusionEventHeroInfoSkillClose();

			}));



			ModelView.DestroyModel();

			ModelView.MakeSimpleModel(heroidx, 0, 0L, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);



			SmallPop.transform.FindChild("Panel/Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {

				CloseFusionEventHeroInfo();

			}));

		}



		#region fusioneventinfo skill



		//fevntheroinfo skill box 끄기

		public void FusionEventHeroInfoSkillClose() {



			fSkillInfoMakeTime = 0f;



			bFusionEventHeroInfoSkill = false;

			for(int j = 0; j < MakeMaterialRes.Count; j++) {

				if(MakeMaterialRes[j] == null) {

					continue;

				}

				MakeMaterialRes[j].SetActive(false);

			}

		}

		

		//fevntheroinfo skill box 켜기 

		private void FusionEventHeroInfoSkillOpen(int curuIdx) {

			// UI 보이기.

			FusionEventHeroInfoSkillClose();



			int slotnum = int.Parse(UIEventTrigger.current.name);

			

			if(TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillprimary == 0 && slotnum == 1) {

				return;

			}

			if(TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillsecondary == 0 && slotnum == 2) {

				return;

			}



			bFusionEventHeroInfoSkill = true;



			if(slotnum == 3) {

				// 보유스킬

				string resultstr = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(curuIdx).explain;

				string skilltitle = SSLocalization.Format("chat", 35);

				string skillcool = " ";



				MakeMaterialRes[slotnum - 1].SetActive(true);

				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x,

				                                                                                               UIEventTrigger.current.transform.position.y, MakeMaterialRes[slotnum - 1].transform.position.z) + new Vector3(-1f, 0.2f, 0f);



				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);

				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);

				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skilltitle;

				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = resultstr;

				MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = skillcool;

				return;

			}



			ServerCommon.DataTables.SkillDesc tempskillT = null;

			ServerCommon.DataTables.SkillOptionDesc tempskillOptT = null;



			if(slotnum == 1) {

				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillprimary, ref tempskillT, ref tempskillOptT);

			}

			else if(slotnum == 2) {

				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillsecondary, ref tempskillT, ref tempskillOptT);

			}



			string resultstr2 = tempskillT.explain;

			string skilltitle2 = tempskillT.skillname;

			string skillcool2 = SSLocalization.Format("chat", 17, TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillcool);



			if(TableManagerCS.instance.HeroTable.FindHeroBase(curuIdx).skillcool == 0) {

				skillcool2 = " ";

			}



			if(slotnum == 2) {

				skillcool2 = " ";

			}



			MakeMaterialRes[slotnum - 1].SetActive(true);

			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x,

			                                                                                               UIEventTrigger.current.transform.position.y, MakeMaterialRes[slotnum - 1].transform.position.z) + new Vector3(-1f, 0.2f, 0f);



			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);

			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);

			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skilltitle2;

			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = resultstr2;

			MakeMaterialRes[slotnum - 1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = skillcool2;

		}

		#endregion





		//fevntheroinfo box 끄기 

		public void CloseFusionEventHeroInfo() {

			FusionEventHeroInfoSkillClose();

			SmallPop.SetActive(false);

			for(int i = MakeMaterialRes.Count; i > 0; i--) {

				if(MakeMaterialRes == null) {

					continue;

				}

				GameObject.Destroy(MakeMaterialRes[i - 1]);

			}

		}



		//럭키다이스

		public void SetLuckyDicePopup(LuckyDice.LuckyDice_GetBoardResultParameter res) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.LUCKYDICE;

			

			Btn1Dlg = null;

			Btn2Dlg = null;



			this.transform.GetComponent<PopupLuckyDice>().InitLuckyDice(res);

			



			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}



		//럭키다이스 보상

		public void SetLuckyDiceRewardPopup(RewardValueDesc reward, bool bShowChat, delegatePopupMessage dlg) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.LUCKYDICERESULT;



			Btn3Dlg = dlg;



			string itemName = string.Empty;



			itemName = TableManagerCS.instance.FindIconName(reward, false);



			if(reward.type == RewardType.RandomCoupon) {

				itemName = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == reward.v1).g_index;

			}



			SetItemPos[0].GetComponent<UISprite>().spriteName = itemName;

			SetItemPos[0].GetComponent<UISprite>().MakePixelPerfect();



			if(reward.type == RewardType.RandomCoupon) {

				SetItemPos[1].GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == reward.v1).names;



				if(bShowChat == true) {

#if !NOUSE_NETWORK

					ChatServer.BroadCastGetCouponByLuckyDice(reward.v1);

#endif

				}

			}

			else if(reward.type == RewardType.Gold) {

				SetItemPos[1].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 230, reward.v1);

			}

			else {

				SetItemPos[1].GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 18, reward.v1);

			}



			Material mat = this.transform.FindChild("Camera/Anchor/ItemPopup/result/item").GetComponent<UISprite>().material;



			mat.renderQueue = 3200;



			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}

		//이벤트 캐쉬 상품 팝업

		public void SetEventCashProductPopup () {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.EVENTCASHPRODUCT;

			

			Btn1Dlg = null;

			Btn2Dlg = null;

			

			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}



		public void SetRefina_HelpPopup(string text) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.REFINA_HELP;

			

			Btn1Dlg = null;

			Btn2Dlg = null;



			Explain.text = text;



			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();



			gameObject.SetActive(false);

			gameObject.SetActive(true);

		}







		//팝업 셋팅

		public void SetSelectHero (long manidx, delegatePopupMessage dlg) {

			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);



			_PType = PopupType.SELECTHERO;





			var _uiController = GameObject.Find("UIObject").GetComponent<UIController>();



			//영웅 변경 버튼

			Btn1Dlg = delegate {

				_uiController.bDetailEntryEquip = false;



				_uiController.CurrentSelectUIdx = selectedmanidx;



				_uiController.CurStateObject.SetActive(true);

				_uiController.CurStateObject.GetComponent<EquipEXUI>().SelectHero(selectedmanidx);

				_uiController.CurStateObject.GetComponent<EquipEXUI>().ModelView.DestroyModel();



				HeroCompanion heroData = _uiController.GetHeroList.heroes.Find(row => row.manidx == selectedmanidx);



				_uiController.CurStateObject.GetComponent<EquipEXUI>().ModelView.MakeSimpleModel(heroData.idx, heroData.costidx, heroData.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);



				_uiController.CurStateObject.GetComponent<EquipEXUI>().SetHeroAbility();



				dlg();

			};



			Btn2Dlg = delegate {

				dlg();

				_uiController.CurStateObject.SetActive(true);

			};



			List<long> heroRepo = new List<long>();



			for(int i = 0; i < _uiController.GetHeroList.teams.Count; i++) {

				for(int k = 0; k < _uiController.GetHeroList.teams[i].herolist.Count; k++) {

					heroRepo.Add(_uiController.GetHeroList.teams[i].herolist[k].hsidx);

				}

			}



			UIReuseGrid grid = SetItemPos[0].GetComponent<UIReuseGrid>();



			List<long> heroaddlist = new List<long>();

			grid.ClearItem(false);

			_uiController.SortHero();

			for(int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++) {



				if(heroaddlist.Contains(_uiController.GetEnterLobby.heroes[i].manidx) == false) {

					ItemCellData tempData = new ItemCellData();

					tempData.heroCompanionData = _uiController.GetEnterLobby.heroes[i];

					tempData.Index = i;

					grid.AddItem(tempData,false);

				}

			}



			grid.UpdateAllCellData();



			UIButton[] btns = grid.GetComponentsInChildren<UIButton>();



			for(int j = 0; j < btns.Length; j++) {

				btns[j].transform.localScale = new Vector3(0.9f, 0.9f, 1);

				EventDelegate.Set(btns[j].onClick, () => {

							SetEquipInHero(null, -1);

				});

			}



			var pre = Resmanager.Load("UI/Icon/IconE", "prefab") as GameObject;



			for(int i = 1; i <= 3; i++) {

				MakeMaterialRes.Add(NGUITools.AddChild(SetItemPos[2].transform.FindChild("equip/" + i).gameObject, pre));

			}



			for(int i = 1; i <= 3; i++) {

				MakeMaterialRes.Add(NGUITools.AddChild(SetItemPos[2].transform.FindChild("rune/" + i).gameObject, pre));

			}



			SetEquipInHero(this.GetComponent<Popup>(), manidx);



			PopupManager.instance.RemoveSmallPops();

			//팝업리스트에 넣기

			PopupManager.CurrentPops.Add(this);

			//카메라 정렬

			PopupManager.instance.SortCamera();

		}



		#endregion

}
