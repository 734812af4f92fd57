/*
 * Drives the guild tower ranking panel: for a chosen difficulty it lists ranked guilds from
 * GuildTowerUIMoveData.grRankList, seeded from the enter-world result, and shows the player's own
 * guild summary from the world-difficulty data. Rank rows are created once, up to
 * GuildTowerRankMaxList, and reused. Each refresh renames them "rank_guildIdx", so alphabetical
 * grid sorting orders them by rank and the visit button can recover the guild index from the row
 * name. Visiting a guild either reuses cached visible info or requests it, and the response is
 * shown from Update through a flag. Init must run before the other calls. The chosen difficulty
 * and a pending guild popup persist in the move data.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.GuildConquest;
public class GuildTowerRank
{
		/// <summary>
		/// Positions within a row name split on "_": part 0 is the rank, part 1 is the guild index.
		/// </summary>
		private enum RankListNameRule
		{
			RankNum = 0,
			GuildIdx,
		}
		
		#region Variable
		/// <summary>
		/// Ranks are zero-padded to three digits so text order matches numeric order: rank 12 of
		/// guild 345 gives "012_345". Hidden rows are named "0_0".
		/// </summary>
		private const string strRankListNameFormat = "{0}_{1}";
	
		private GuildTowerUI _GuildTowerUI;
		private UIController _uiController;
		
		private GameObject tGuildTowerRankGuildInfoList;
		private GameObject tGuildTowerRankDifficultList;
		
		private ServerCommon.GuildConquest.GuildRaidRankingDifficulty RankDifficultInfo = new ServerCommon.GuildConquest.GuildRaidRankingDifficulty();
		
		private int nDifficult = 0;
		
		private bool bDifficultListActive = false;
		
		private bool bGetGuildVisibleInfoResult = false;
		#endregion
		
		#region Init
		public GuildTowerRank()
		{
		}
		
		private string[] getRankListName(string _name)
		{
			return Regex.Split(_name, "_");
		}
		
		private int sortByDesc(Transform a, Transform b)
		{
			return (string.Compare(a.name, b.name)*-1);
		}
		
		public void Init()
		{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
			
			_GuildTowerUI = GameObject.Find("New_GuildTowerUI(Clone)").GetComponent<GuildTowerUI>();
		}
		
		public void Update()
		{
			#region 길드 정보 가져오기
			GetGuildVisibleInfoUpdate();
			#endregion
		}
		#endregion
	
		#region button
		public void SetActiveDifficultListBtn()
		{
			// With one difficulty or fewer there is nothing to choose, so the list never opens.
			if(_GuildTowerUI.nTowerMaxDifficult <= 1)
			{
				return;
			}
			
			setVisibleDifficultList(!bDifficultListActive);
		}
		
		public void SetDeActiveDifficultListBtn()
		{
			setVisibleDifficultList(false);
		}
		#endregion
	
		#region UI
		public void SetUIRank()
		{
			// Seeds the rank data only when it is still null, so data already in the move data is
			// kept.
			if(_uiController.GuildTowerUIMoveData.grRankList == null)
			{
				_uiController.GuildTowerUIMoveData.grRankList = _uiController.EnterGuildRaidWorldResult.grRankList;
			}
			
			setUI(_uiController.GuildTowerUIMoveData.nRankDifficultGuildTowerUI);
		}
		
		private void setUI(int _difficult)
		{
			// Clamps the input: 0 or less becomes the server's current difficulty, and anything
			// above the maximum is capped, e.g. 6 with a maximum of 4 gives 4.
			if(_difficult <= 0)
			{
				_difficult = _uiController.EnterGuildRaidWorldResult.difficulty;
			}
			if(_difficult > _GuildTowerUI.nTowerMaxDifficult)
			{
				_difficult = _GuildTowerUI.nTowerMaxDifficult;
			}
			ServerCommon.GuildConquest.GuildRaidRankingDifficulty tempRankDifficulty = new ServerCommon.GuildConquest.GuildRaidRankingDifficulty();
			// A failed lookup leaves the previous RankDifficultInfo in place.
			if(_uiController.GuildTowerUIMoveData.grRankList.TryGetValue(_difficult, out tempRankDifficulty))
				RankDifficultInfo = tempRankDifficulty;
			
			if(RankDifficultInfo == null)
			{
				return;
			}
			
			nDifficult = _difficult;
			
			setLeftUI(RankDifficultInfo);
			// The own-guild panel is refreshed only when world data exists for this difficulty.
			if(_uiController.EnterGuildRaidWorldResult.grWorldDiffList.ContainsKey(_difficult)) {
				ServerCommon.GuildConquest.GuildRaidWorldDifficulty tempworldDifficulty = _uiController.EnterGuildRaidWorldResult.grWorldDiffList[_difficult];
				setRightUI(tempworldDifficulty, nDifficult);
			}
			
			ServerCommon.DataTables.GuildRaidTable.GuildRaidDifficult temp = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == nDifficult);
			if(temp != null)
			{
				_GuildTowerUI.CurrRankDifficultLabel.text = "[b]"+SSLocalization.Format("GuildRaidUI", temp.desc_csv);
			}
			
			// 길드 멤버 정보 오픈
			if(_uiController.GuildTowerUIMoveData.bOpenRankGuildMemberHomeInGuildTowerUI)
			{
				// The pending-popup flag is cleared before opening, so the guild popup is restored
				// only once after returning to this panel.
				_uiController.GuildTowerUIMoveData.bOpenRankGuildMemberHomeInGuildTowerUI = false;
				
				openGuildInfoPopup(_uiController.GuildTowerUIMoveData.nOpenRankGuildIdxInGuildTowerUI);
			}
			
			// 저장
			_uiController.GuildTowerUIMoveData.nRankDifficultGuildTowerUI = nDifficult;
		}
		#endregion
		#region 상세설정 UI
		private void setVisibleDifficultList(bool _bActive)
		{
			bDifficultListActive = _bActive;
			
			if(bDifficultListActive)
			{
				_GuildTowerUI.RankDifficultObj.SetActive(true);
			}
			else
			{
				_GuildTowerUI.RankDifficultObj.SetActive(false);
			}
		}
		
		private void setLeftUI(ServerCommon.GuildConquest.GuildRaidRankingDifficulty _info)
		{
			if(_info == null)
			{
				return;
			}
			
			setLeftUIDifficultList();
			
			setLeftUIGuildList(_info);
		}
		
		private void setRightUI(ServerCommon.GuildConquest.GuildRaidWorldDifficulty _info, int _difficult)
		{
			if(_info == null)
			{
				return;
			}
			
			// The rate shows one decimal (12.345 gives "12.3"), and scores use thousands
			// separators (1234567 gives "1,234,567").
			_GuildTowerUI.RankGuildEmblemImg.spriteName = string.Format("guild_emblem{0}", _info.myGuildInfo.emblemNo);
			_GuildTowerUI.RankGuildLevelLabel.text = SSLocalization.Format("GuildRaidUI", 33, _info.myGuildInfo.lv);
			_GuildTowerUI.RankGuildNameLabel.text = _info.myGuildInfo.name;
			_GuildTowerUI.RankGuildMasterNameLabel.text = SSLocalization.Format("GuildRaidUI", 180, _info.myGuildInfo.mastername);
			
			string desc = string.Empty;
			ServerCommon.DataTables.GuildRaidTable.GuildRaidDifficult temp = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row => row.difficult == _difficult);
			if(temp != null)
			{
				desc = SSLocalization.Format("GuildRaidUI", temp.desc_csv);
			}
			_GuildTowerUI.RankGuildCurrRankLabel.text = SSLocalization.Format("GuildRaidUI", 8, _info.myGuildInfo.rankNo, _info.myGuildInfo.rate.ToString("0.0"));
			_GuildTowerUI.RankGuildScoreLabel.text = SSLocalization.Format("GuildRaidUI", 5, _info.myGuildInfo.scores.ToString("#,##0"));
			_GuildTowerUI.RankGuildJoinPeopleLabel.text = SSLocalization.Format("GuildRaidUI", 6, _info.myGuildInfo.joinMembers);
			_GuildTowerUI.RankMyScoreLabel.text = SSLocalization.Format("GuildRaidUI", 5, _info.myScores.ToString("#,##0"));
		}
		private void setLeftUIDifficultList()
		{
			// Built only while the grid is empty. Items are named by difficulty number and sorted
			// alphabetically, so "10" would come before "2".
			if(_GuildTowerUI.RankDifficultGrid.transform.childCount <= 0)
			{
				if(tGuildTowerRankDifficultList == null)
					{tGuildTowerRankDifficultList = Resmanager.Load("UI/ListItem/GuildTowerRankDifficultList", "prefab") as GameObject;}
				
				Transform trans = null;
				for(int i=0; i<_GuildTowerUI.nTowerMaxDifficult; ++i)
				{
					trans = NGUITools.AddChild(_GuildTowerUI.RankDifficultGrid.gameObject, tGuildTowerRankDifficultList).transform;
				
					trans.name = string.Format("{0}", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].difficult);
					
					trans.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].desc_csv);
					
					trans.GetComponent<UIEventTrigger>().onClick.Clear();
					EventDelegate.Set(trans.GetComponent<UIEventTrigger>().onClick, selectDifficultBtn);
				}
			
				_GuildTowerUI.RankDifficultGrid.sorting = UIGrid.Sorting.Alphabetic;
				_GuildTowerUI.RankDifficultGrid.Reposition();
				
				setVisibleDifficultList(false);
			}
		}
		
		private void selectDifficultBtn()
		{
			Transform trans = UIEventTrigger.current.transform;
			if(trans == null)
			{
				return;
			}
			SoundPlay.instance.BtnSoundPlay();
			
			// This local shadows the field; setUI assigns the field after clamping.
			int nDifficult = int.Parse(trans.name);
			
			setUI(nDifficult);
			setVisibleDifficultList(false);
		}
		
		private void setLeftUIGuildList(ServerCommon.GuildConquest.GuildRaidRankingDifficulty _info)
		{
			// Rows are created once, all inactive, and later calls only refill them.
			if(_GuildTowerUI.RankGrid.transform.childCount <= 0)
			{
				if(tGuildTowerRankGuildInfoList == null)
					{tGuildTowerRankGuildInfoList = Resmanager.Load("UI/ListItem/GuildTowerRankGuildInfoList", "prefab") as GameObject;}
				
				GameObject tempObj = null;
				for(int i=0; i<GameConstraints.GuildTowerRankMaxList; ++i)
				{
					tempObj = NGUITools.AddChild(_GuildTowerUI.RankGrid.gameObject, tGuildTowerRankGuildInfoList);
					tempObj.name = string.Format("{0}", i+1);
					
					tempObj.gameObject.SetActive(false);
				}
			}
				
			Transform trans = null;
			for(int i=0; i<_GuildTowerUI.RankGrid.transform.childCount; ++i)
			{
				trans = _GuildTowerUI.RankGrid.transform.GetChild(i);
				if(trans == null)
				{
					continue;
				}
				
				// Rows beyond the ranking count are hidden and renamed "0_0", which keeps them out
				// of the way when sorted.
				if(i >= _info.rankList.Count)
				{
					trans.name = string.Format(strRankListNameFormat, 0, 0);
				
					trans.gameObject.SetActive(false);
				}
				else
				{				
					trans.name = string.Format(strRankListNameFormat, _info.rankList[i].rankNo.ToString("000"), _info.rankList[i].idx);
									
					trans.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 33, _info.rankList[i].lv);
					
					trans.FindChild("name").GetComponent<UILabel>().text = _info.rankList[i].name;
					
					trans.FindChild("score").GetComponent<UILabel>().text = _info.rankList[i].scores.ToString("#,##0");
					
					UISprite sprite = trans.FindChild("rankimg").GetComponent<UISprite>();
					UILabel txt = trans.FindChild("ranknum").GetComponent<UILabel>();
					
					if(_info.rankList[i].rankNo <= 3)
					{
						// The top three ranks get medal sprites and hide the number label; other
						// ranks show the number on a generic sprite.
						switch ((int)_info.rankList[i].rankNo)
						{
						case 1:
							sprite.spriteName = "1st_i";
							break;
						case 2:
							sprite.spriteName = "2nd_i";
							break;
						case 3:
							sprite.spriteName = "3rd_i";
							break;
						}
						txt.gameObject.SetActive(false);
					}
					else
					{
						sprite.spriteName = "etc_i";
						txt.text = string.Format("{0}", _info.rankList[i].rankNo);
						txt.gameObject.SetActive(true);
					}
					
					// Resizes the sprite to its native size, because the medal and generic sprites
					// differ in size.
					sprite.MakePixelPerfect();

					// 내 길드의 경우
					if(_GuildTowerUI.nMyGuildIdx == _info.rankList[i].idx)
					{
						// Your own guild's row has no visit button.
						trans.FindChild("visitbtn").gameObject.SetActive(false);
					}
					else
					{
						trans.FindChild("visitbtn").gameObject.SetActive(true);
					
						trans.FindChild("visitbtn").GetComponent<UIButton>().onClick.Clear();
						EventDelegate.Set(trans.FindChild("visitbtn").GetComponent<UIButton>().onClick, selectGuildInfoBtn);
					}
				
					trans.gameObject.SetActive(true);
				}
			}
			
			// Sorting by the renamed rows puts them in rank order; the scroll view is then reset
			// to the top.
			_GuildTowerUI.RankGrid.sorting = UIGrid.Sorting.Alphabetic;
			_GuildTowerUI.RankGrid.Reposition();
			_GuildTowerUI.RankScrollView.ResetPosition();
		}
		
		private void selectGuildInfoBtn()
		{
			// The visit button sits directly under the row, so the row name gives the guild index,
			// e.g. "012_345" gives 345.
			Transform tempObj = UIButton.current.transform.parent;
			if(tempObj == null)
			{
				return;
			}
			
			string[] rank = getRankListName(tempObj.name);
			int nIdx = int.Parse(rank[(int)RankListNameRule.GuildIdx]);
			
			openGuildInfoPopup(nIdx);
		}
		
		private void openGuildInfoPopup(int _guildIdx)
		{
			bool bSameIdx = false;
			// The flag is set, and a request sent, when the index differs from the stored one or
			// nothing is cached. Otherwise the cached result is shown at once.
			if(_uiController.GuildTowerUIMoveData.nOpenRankGuildIdxInGuildTowerUI != _guildIdx)
			{
				bSameIdx = true;
			}
			
			if(_uiController.GuildTowerUIMoveData.GetGuildVisibleInfoResult == null)
			{
				bSameIdx = true;
			}
			
			if(bSameIdx)
			{
				List<System.Object> param = new List<object>();
				param.Add(_guildIdx);
				NetworkCS.instance.Connect(ServerCommon.PacketType.GetGuildVisibleInfoRequestParameter, param, GetGuildVisibleInfoDlg);
			}
			else
			{
				PopupManager.instance.MakeGuildInfoPopup(_uiController.GuildTowerUIMoveData.GetGuildVisibleInfoResult);
			}
		}
		
		private void GetGuildVisibleInfoDlg(ref string obj)
		{
			// The result goes into the move data so it can be reused for the next popup of the
			// same guild.
			_uiController.GuildTowerUIMoveData.GetGuildVisibleInfoResult = JsonConvert.DeserializeObject <ServerCommon.Guild.GetGuildVisibleInfoResultParameter> ( obj );
							
			bGetGuildVisibleInfoResult = true;
		}
		private void GetGuildVisibleInfoUpdate()
		{
			if(bGetGuildVisibleInfoResult)
			{
				// The flag is cleared first, so each response opens at most one popup.
				bGetGuildVisibleInfoResult = false;
				
				if(NetworkCS.CheckNetworkError(null))
				{
					PopupManager.instance.MakeGuildInfoPopup(_uiController.GuildTowerUIMoveData.GetGuildVisibleInfoResult);
				}
			}
		}
		#endregion
}
