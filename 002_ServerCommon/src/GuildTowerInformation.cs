/*
 * Drives the guild tower information panel from the season and world-difficulty data held by
 * UIController: it fills five tower slots with hall-of-fame guilds, shows the season's remaining
 * time, and lets masters and elders pick next season's difficulty from a button list built on
 * first use. Network callbacks only store the deserialized result and raise a flag, so Update must
 * run every frame to consume those flags, check for network errors and open the matching popups.
 * Init must run before most other calls, because they dereference the two components it looks up.
 * The browsed difficulty is kept in nDifficult and copied into GuildTowerUIMoveData so it is
 * restored when the panel is shown again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Guild;
using ServerCommon.Adventure;
using ServerCommon.GuildConquest;
public class GuildTowerInformation
{
		#region Variable
		private GuildTowerUI _GuildTowerUI;
		private UIController _uiController;
	
		private GameObject tGuildTowerDifficultBtnList;
		
		private ServerCommon.GuildConquest.GuildRaidWorldDifficulty TowerDifficultInfo = new ServerCommon.GuildConquest.GuildRaidWorldDifficulty();
		private List<Transform> SelectDifficultTrans = new List<Transform>();
		
		private int nDifficult = 0;
		
		private bool bDifficultListActive = false;
		
		private ServerCommon.GuildConquest.SetGuildRaidDifficultyResultParameter SetGuildRaidDifficultyResult = null;
		private bool bSetGuildRaidDifficultyResult = false;
		
		private ServerCommon.GuildConquest.GetGuildRaidRewardInfoResultParameter GetGuildRaidRewardInfoResult = null;
		private bool bGetGuildRaidRewardInfoResult = false;
		#endregion
		
		#region Init
		public GuildTowerInformation()
		{
		}
		
		/// <summary>
		/// Negates the name comparison so the grid lists items in descending name order, e.g.
		/// "1","2","3" become 3,2,1; the comparison is textual, so "10" ends up below "9".
		/// </summary>
		private int sortByDesc(Transform a, Transform b)
		{
			return (string.Compare(a.name, b.name)*-1);
		}
		
		public void Init()
		{
			// GameObject.Find matches by exact name, so the panel must already be instantiated
			// under the "(Clone)" name; if it is not found, GetComponent on null throws.
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
			
			_GuildTowerUI = GameObject.Find("New_GuildTowerUI(Clone)").GetComponent<GuildTowerUI>();
		}
		
		public void Update()
		{
			#region 길드 타워 난이도 설정
			// Results are handled here rather than in the callbacks, so a popup appears on the
			// first Update after the response arrives.
			SetGuildRaidDifficultyUpdate();
			#endregion
			#region 보상 정보 받아오기
			GetGuildRaidRewardInfoUpdate();
			#endregion
		}
		#endregion
	
		#region button
		#region 난이도 설정 버튼
		/// <summary>
		/// Wraps from the lowest difficulty to the highest: with a maximum of 5, going left from 1
		/// gives 0, which becomes 5. A never-set value of 0 also wraps to the maximum.
		/// </summary>
		public void SetDifficultLeftBtn()
		{
			nDifficult--;
			
			if(nDifficult <= 0)
			{
				nDifficult = _GuildTowerUI.nTowerMaxDifficult;
			}
			
			setUI(nDifficult);
		}
		
		/// <summary>
		/// Wraps past the maximum back to 1: with a maximum of 5, going right from 5 gives 6, which
		/// becomes 1.
		/// </summary>
		public void SetDifficultRightBtn()
		{
			nDifficult++;
			
			if(nDifficult > _GuildTowerUI.nTowerMaxDifficult)
			{
				nDifficult = 1;
			}
			
			setUI(nDifficult);
		}
		public void SetActiveDifficultListBtn()
		{
			// Only masters and elders may open the list; other members get a refusal popup
			// instead.
			if(_GuildTowerUI.MyGuildGrade == GuildMemberGrade.Master || _GuildTowerUI.MyGuildGrade == ServerCommon.Guild.GuildMemberGrade.Elder)
			{
				setVisibleDifficultList(!bDifficultListActive);
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 155));
			}
		}
		public void SetDeActiveDifficultListBtn()
		{
			setVisibleDifficultList(false);
		}
		
		public void SetRewardInfoBtn()
		{
			List<System.Object> param = new List<object>();
			//길드 필요한 인덱스는 내 길드 인덱스
			param.Add(_GuildTowerUI.nMyGuildIdx);
			
			// The response is stored by GetGuildRaidRewardInfoDlg and shown from
			// GetGuildRaidRewardInfoUpdate on a later Update.
			NetworkCS.instance.Connect(PacketType.GetGuildRaidRewardInfoRequestParameter, param, GetGuildRaidRewardInfoDlg);
		}
		#endregion
		#region 다음 UI로 이동하는 버튼
		public void SetTowerBattleUIBtn()
		{
			// Battle entry needs season time left; the move data is reset before switching, so the
			// battle UI starts from fresh values.
			if(_uiController.EnterGuildRaidWorldResult.seasonInfo.remainTimes > 0)
			{
				_uiController.GuildTowerUIMoveData.Init();
				
				_uiController.ChangeUI2(UIState.GuildTowerBattle, false);
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104), null, null);
			}
		}
		#endregion
		#endregion
		
		#region UI
		public void SetUIInformation()
		{
			// A stored value of 0, meaning nothing has been saved yet, makes setUI fall back to
			// the server's current difficulty.
			setUI(_uiController.GuildTowerUIMoveData.nTowerDifficultGuildTowerUI);
		}
		
		private void setUI(int _difficult)
		{
			// Non-positive input falls back to the difficulty reported when entering the raid
			// world.
			if(_difficult <= 0)
			{
				_difficult = _uiController.EnterGuildRaidWorldResult.difficulty;
			}

			ServerCommon.GuildConquest.GuildRaidWorldDifficulty tempWorldDifficulty = new ServerCommon.GuildConquest.GuildRaidWorldDifficulty();
			// If the lookup fails, TowerDifficultInfo keeps its previous value, so the panels
			// still show the last difficulty found while nDifficult moves on.
			if(_uiController.EnterGuildRaidWorldResult.grWorldDiffList.TryGetValue(_difficult, out tempWorldDifficulty))
				TowerDifficultInfo = tempWorldDifficulty;
			
			nDifficult = _difficult;
			
			setLeftUI(TowerDifficultInfo);
			setRightUI(TowerDifficultInfo);
						
			string desc = string.Empty;
			// The button label always uses the server's current difficulty, not the browsed one.
			ServerCommon.DataTables.GuildRaidTable.GuildRaidDifficult temp = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == _uiController.EnterGuildRaidWorldResult.difficulty);
			if(temp != null)
			{
				desc = SSLocalization.Format("GuildRaidUI", temp.desc_csv);
			}
			_GuildTowerUI.TowerDifficultBtnLabel.text = SSLocalization.Format("GuildRaidUI", 152, desc);
			
			// 저장
			_uiController.GuildTowerUIMoveData.nTowerDifficultGuildTowerUI = nDifficult;
		}
		private void setLeftUI(ServerCommon.GuildConquest.GuildRaidWorldDifficulty _info)
		{
			if(_info == null)
			{
				return;
			}
			
			ServerCommon.GuildConquest.GuildRaidHallOfFameDesc temp = null;
			
			// Tower types run from 1 to 5; slot i shows tower type i+1.
			int nTowerType = ManagerCS.instance.Correct_GuildTowerType(_uiController.EnterGuildRaidWorldResult.seasonInfo.towerType);
			
			for(int i=0; i<5; i++)
			{
				temp = _info.hallOfFameList.Find(row => row.towerType == (i+1));
				
				// 현재 선택하고 있는 경기일 경우
				if((i+1) == nTowerType)
				{
					// The active tower's slot shows the time label and selection marker instead of
					// an emblem. TimeLabel is repointed here, and setRightUI writes to it, so
					// setLeftUI must run first.
					_GuildTowerUI.TowerGuildEmblemImgs[i].gameObject.SetActive(false);
					
					_GuildTowerUI.TimeLabel = _GuildTowerUI.TowerGuildEmblemImgs[i].transform.parent.FindChild("time/Label").GetComponent<UILabel>();
					_GuildTowerUI.TimeLabel.transform.parent.gameObject.SetActive(true);
					
					_GuildTowerUI.SelectObj = _GuildTowerUI.TowerGuildEmblemImgs[i].transform.parent.FindChild("select").gameObject;
					_GuildTowerUI.SelectObj.SetActive(true);
				}
				else
				{
					// 정보가 없을 경우
					if(temp == null)
					{
						// A slot with no hall-of-fame entry shows placeholder text and a blank
						// guild name.
						_GuildTowerUI.TowerGuildEmblemImgs[i].gameObject.SetActive(false);
						
						UILabel timeLabel = _GuildTowerUI.TowerGuildEmblemImgs[i].transform.parent.FindChild("time/Label").GetComponent<UILabel>();
						timeLabel.transform.parent.gameObject.SetActive(true);
						timeLabel.text = SSLocalization.Get("GuildRaidUI",179);
						_GuildTowerUI.TowerGuildNameLabels[i].text = string.Empty;
					}
					else
					{
						// The sprite name is built from the emblem number, e.g. emblem 7 gives
						// "guild_emblem7".
						_GuildTowerUI.TowerGuildEmblemImgs[i].spriteName = "guild_emblem"+temp.guild_emblemNo;
						_GuildTowerUI.TowerGuildEmblemImgs[i].gameObject.SetActive(true);
						_GuildTowerUI.TowerGuildNameLabels[i].text = temp.guild_name;
						_GuildTowerUI.TowerGuildEmblemImgs[i].transform.parent.FindChild("time").gameObject.SetActive(false);
					}
				}
			}
		}
		private void setRightUI(ServerCommon.GuildConquest.GuildRaidWorldDifficulty _info)
		{
			if(_info == null)
			{
				return;
			}
			
			// Builds the difficulty button list on the first call only.
			setDifficultList();
						
			string desc = string.Empty;
			ServerCommon.DataTables.GuildRaidTable.GuildRaidDifficult temp = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == nDifficult);
			if(temp != null)
			{
				desc = SSLocalization.Format("GuildRaidUI", temp.desc_csv);
			}

			// remainTimes is read as seconds: 90061 s gives 1 day, 1 hour and 1 minute. Zero or a
			// negative value shows the ended text instead.
			System.TimeSpan ts = new System.TimeSpan(0, 0, _uiController.EnterGuildRaidWorldResult.seasonInfo.remainTimes);
			
			if(ts.TotalSeconds > 0)
			{
				_GuildTowerUI.TimeLabel.text = SSLocalization.Format("GuildRaidUI", 7, ts.Days, ts.Hours, ts.Minutes);
			}
			else
			{
				_GuildTowerUI.TimeLabel.text = SSLocalization.Format("GuildRaidUI", 123);
			}
		}
		#endregion
		#region 상세설정 UI
		private void setVisibleDifficultList(bool _bActive)
		{
			bDifficultListActive = _bActive;
			
			if(bDifficultListActive)
			{
				_GuildTowerUI.TowerDifficultBtnObj.SetActive(true);
				for(int i=0; i<SelectDifficultTrans.Count; ++i)
				{
					// Marks the entry whose name equals the stored choice, e.g. nTowerDifficult 3
					// marks the item named "3".
					if(SelectDifficultTrans[i].name == _GuildTowerUI.nTowerDifficult.ToString())
					{	SelectDifficultTrans[i].transform.Find("un").gameObject.SetActive(true);}
					else{SelectDifficultTrans[i].transform.Find("un").gameObject.SetActive(false);}
				}
			}
			else
			{
				_GuildTowerUI.TowerDifficultBtnObj.SetActive(false);
			}
		}
		private void setDifficultList()
		{
			// The list is built only while the grid has no children, so it is created once per
			// grid. The prefab is loaded once and then kept in the field.
			if(_GuildTowerUI.TowerDifficultBtnGrid.transform.childCount <= 0)
			{
				if(tGuildTowerDifficultBtnList == null)
					{tGuildTowerDifficultBtnList = Resmanager.Load("UI/ListItem/GuildTowerDifficultBtnList", "prefab") as GameObject;}
				
				SelectDifficultTrans.Clear();
				
				Transform trans = null;
				// One item is made per difficulty, reading the table by position, so the table
				// needs at least nTowerMaxDifficult rows.
				for(int i=0; i<_GuildTowerUI.nTowerMaxDifficult; ++i)
				{
					trans = NGUITools.AddChild(_GuildTowerUI.TowerDifficultBtnGrid.gameObject, tGuildTowerDifficultBtnList).transform;
				
					// The item name is the difficulty number; sortByDesc orders by it and
					// selectTowerInfoDifficultBtn parses it back.
					trans.name = string.Format("{0}", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].difficult);
					
					trans.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 152, SSLocalization.Get("GuildRaidUI", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].desc_csv));
					
					trans.GetComponent<UIEventTrigger>().onClick.Clear();
					EventDelegate.Set(trans.GetComponent<UIEventTrigger>().onClick, selectTowerInfoDifficultBtn);
					SelectDifficultTrans.Add(trans);
				}
				
				_GuildTowerUI.TowerDifficultBtnGrid.sorting = UIGrid.Sorting.Custom;
				_GuildTowerUI.TowerDifficultBtnGrid.onCustomSort = sortByDesc;
				_GuildTowerUI.TowerDifficultBtnGrid.Reposition();
				
				// The list starts hidden.
				setVisibleDifficultList(false);
			}
		}
	
		private void selectTowerInfoDifficultBtn()
		{
			Transform trans = UIEventTrigger.current.transform;
			if(trans == null)
			{
				return;
			}
			setVisibleDifficultList(false);
			SoundPlay.instance.BtnSoundPlay();
			
			// Item names come from setDifficultList, so they parse as difficulty numbers.
			int nTowerDifficult = int.Parse(trans.name);
			
			ServerCommon.DataTables.GuildRaidTable.GuildRaidDifficult desc = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == nTowerDifficult);
			if(desc == null)
			{
				return;
			}
			
			// Nothing changes until the player confirms. The confirm delegate updates the
			// next-season label, stores the choice and sends it to the server.
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildRaidUI", 153, SSLocalization.Get("GuildRaidUI", desc.desc_csv)),
				delegate{
					_GuildTowerUI.NextSeasonDifficult.text = SSLocalization.Format("GuildRaidUI", 166, SSLocalization.Format("GuildRaidUI", desc.desc_csv));
			
					_GuildTowerUI.nTowerDifficult = nTowerDifficult;
					
					saveTowerDifficult(_GuildTowerUI.nTowerDifficult);
				}, null);
		}
		
		private void saveTowerDifficult(int _difficult)
		{
			// Request parameters are sent in this order: own guild index, then difficulty.
			List<System.Object> param = new List<object>();
			//길드 필요한 인덱스는 내 길드 인덱스
			param.Add(_GuildTowerUI.nMyGuildIdx);
			
			//난이도
			param.Add(_difficult);

			NetworkCS.instance.Connect(PacketType.SetGuildRaidDifficultyRequestParameter, param, SetGuildRaidDifficultyDlg);
		}
		
		// 길드 타워 난이도 설정
		private void SetGuildRaidDifficultyDlg(ref string obj)
		{
			// Runs as the network callback, so it only stores the result and sets the flag;
			// SetGuildRaidDifficultyUpdate consumes it.
			SetGuildRaidDifficultyResult = JsonConvert.DeserializeObject <ServerCommon.GuildConquest.SetGuildRaidDifficultyResultParameter> ( obj );
			
			bSetGuildRaidDifficultyResult = true;
		}
		private void SetGuildRaidDifficultyUpdate()
		{
			if(bSetGuildRaidDifficultyResult)
			{
				// The flag is cleared first, so each response produces at most one popup.
				bSetGuildRaidDifficultyResult = false;
				
				if(NetworkCS.CheckNetworkError(null))
				{
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 154));
				}
			}
		}
		#endregion
		
		#region 보상 정보 받아오기
		private void GetGuildRaidRewardInfoDlg(ref string obj)
		{
			GetGuildRaidRewardInfoResult = JsonConvert.DeserializeObject <ServerCommon.GuildConquest.GetGuildRaidRewardInfoResultParameter> ( obj );
			
			bGetGuildRaidRewardInfoResult = true;
		}
		
		private void GetGuildRaidRewardInfoUpdate()
		{
			if(bGetGuildRaidRewardInfoResult)
			{
				bGetGuildRaidRewardInfoResult = false;
				
				if(NetworkCS.CheckNetworkError(null))
				{
					// Passes nDifficult as it is when the response is handled, that is, the
					// difficulty being browsed then.
					PopupManager.instance.MakeGuildTowerRewardPopup(GetGuildRaidRewardInfoResult, nDifficult, _GuildTowerUI.nMyGuildIdx);
				}
			}
		}
		#endregion
}
