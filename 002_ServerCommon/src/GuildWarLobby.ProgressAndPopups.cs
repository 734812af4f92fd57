/*
 * Drives the guild-war lobby screen while a war is running, and manages its stack of popups.
 * UpdateGuildWarProgress sorts the enemy castles, places them in a grid of 30 slots split into
 * three groups, and fills the capture gauge, the attack markers and two countdowns. SetGuildWarMap
 * chooses how many of those groups are visible for a league. MakePopup and ClosePopup keep
 * PopupList as a last-in, first-out stack. The flags bOpenPopup and bDoNotOpenPopup are shared
 * between them. OpenDefenseMemberPopup builds the member checklist, and its toggle handlers add
 * and remove entries in guildWarMemberList, capped by leagueInfo.joinMaxCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.DataTables;
using UnityEngine;

public partial class GuildWarLobby : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the whole top bar and the map from guildWarLobby.warInfo. Each call stops and
	/// restarts both timers, so calling it again does not stack coroutines.
	/// </summary>
	void UpdateGuildWarProgress()
	{
		Transform infoArea = _transform.FindChild("MainPanel/top/user");
		Transform enemyInfoArea = _transform.FindChild("MainPanel/top/other");
		enemyInfoArea.gameObject.SetActive(true);
		Transform gauge = _transform.FindChild("MainPanel/top/gauge");
		gauge.gameObject.SetActive(true);
		Transform serrenderconfirm = _transform.FindChild("MainPanel/bottom/bottomright/victorybtn");
		Transform surrenderbtn = _transform.FindChild("MainPanel/bottom/bottomright/surrenderbtn");
		Transform defencepanel = _transform.FindChild("MainPanel/bottom/bottomright/defencebtn");
		
		enemyInfoArea.FindChild("name").GetComponent<UILabel>().text = guildWarLobby.warInfo.enemy_GuildName;
		
		infoArea.FindChild("point").gameObject.SetActive(true);
		infoArea.FindChild("Sprite").gameObject.SetActive(true);
		enemyInfoArea.FindChild("point").GetComponent<UILabel>().text = guildWarLobby.warInfo.enermyScore.ToString();
		infoArea.FindChild("win").gameObject.SetActive(false);
		enemyInfoArea.FindChild("win").gameObject.SetActive(false);
		serrenderconfirm.gameObject.SetActive(false);
		surrenderbtn.gameObject.SetActive(false);
		defencepanel.gameObject.SetActive(false);
		
		Transform type1 = _transform.FindChild("Map/Panel/type1");
		Transform type2 = _transform.FindChild("Map/Panel/type2");
		Transform type3 = _transform.FindChild("Map/Panel/type3");
		
		int fullCapture = guildWarLobby.warInfo.enermyList.Count * 3;
		int enemyCaptureCnt = 0;
		
		// Grade None comes first, then Elder before Member, and ties are ordered by ascending
		// level. Index 0 after this sort is the castle passed to SetCastleInfo as master.
		guildWarLobby.warInfo.enermyList.Sort((CastleInfo a, CastleInfo b) => {
			if (a.mg == GuildMemberGrade.None)
			{
				return b.mg == GuildMemberGrade.None ? 0 : -1;
			}
			if (b.mg == GuildMemberGrade.None)
			{
				return 1;
			}
			if (a.mg == GuildMemberGrade.Elder && b.mg == GuildMemberGrade.Member)
			{
				return -1;
			}
			if (a.mg == GuildMemberGrade.Member && b.mg == GuildMemberGrade.Elder)
			{
				return 1;
			}

			return a.level.CompareTo(b.level);
		});
		
		// Hides every one of the 30 slots first, so slots left over from a longer previous list do
		// not stay visible. Index i goes to group i/10 and to the slot named i%10+1; for example,
		// i=13 is type2 slot "4".
		for (int i = 0; i < 30; ++i)
		{
			int num = i % 10 + 1;
			Transform type;
			if (i < 10)
			{
				type = type1;
			}
			else if (i < 20)
			{
				type = type2;
			}
			else
			{
				type = type3;
			}
			type.FindChild(num.ToString()).gameObject.SetActive(false);
		}
		
		// The prefab is loaded once, but a copy is instantiated only for slots that do not already
		// hold a castle child from an earlier refresh.
		GameObject castlePrefab = (GameObject)Resmanager.Load("UI/GuildWar/New_Castle", "prefab");
		
		for (int i = 0; i < guildWarLobby.warInfo.enermyList.Count; ++i)
		{
			CastleInfo tmpInfo = guildWarLobby.warInfo.enermyList[i];
			int num = i % 10 + 1;
			Transform type;
			if (i < 10)
			{
				type = type1;
			}
			else if (i < 20)
			{
				type = type2;
			}
			else
			{
				type = type3;
			}
			
			// Adds up the enemy castle points, which are later subtracted from the full capture
			// total.
			enemyCaptureCnt += tmpInfo.point;
			
			// Reuses the castle already parented under the slot rather than creating a duplicate.
			if (type.FindChild(num.ToString()).childCount > 0)
			{
				GameObject castle = type.FindChild(num.ToString()).GetChild(0).gameObject;
				SetCastleInfo(type.FindChild(num.ToString()), tmpInfo, i == 0, castle.GetComponent<GuildWarCastle>());
			}
			else
			{
				GameObject obj = Instantiate(castlePrefab) as GameObject;
				SetCastleInfo(type.FindChild(num.ToString()), tmpInfo, i == 0, obj.GetComponent<GuildWarCastle>());
			}
		}
		
		// Each castle is worth 3, so the gauge shows the share still unclaimed after enemy points
		// and star points. For example, 10 castles give 30; with 12 enemy points and 6 star
		// points, (30-18)/30 = 0.4, shown as 40%.
		float percent = (float)(fullCapture - (enemyCaptureCnt + ManagerCS.instance.GetGuildWarStarPoint)) / fullCapture;
		int letterPitch = (int)Mathf.Round(percent * 100.0f);
		gauge.GetComponent<UIProgressBar>().value = percent;
		gauge.FindChild("per").GetComponent<UILabel>().text = letterPitch + "%";
		// The watch icon is shown only to members who are not attack members.
		gauge.FindChild("watch").gameObject.SetActive(!guildWarLobby.bAttackMember);
		
		// warInfo.remaining is a number of seconds.
		TimeSpan ts = new TimeSpan(0, 0, guildWarLobby.warInfo.remaining);

		// Under one minute only the seconds are shown. Otherwise the label is hours:minutes, so
		// 3725 s shows "01:02". Whole days are not included in the hours field.
		if (ts.TotalMinutes < 1)
		{
			gauge.FindChild("time").GetComponent<UILabel>().text = ts.Seconds.ToString("00");
		}
		else
		{
			gauge.FindChild("time").GetComponent<UILabel>().text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00");
		}
		
		// Stops the previous countdown first, so two coroutines never write the same label.
		if (duringTheWarTimer != null)
		{
			StopCoroutine(duringTheWarTimer);
		}
		// When the countdown ends, the whole war UI is restarted through RestartGuildWarUI.
		duringTheWarTimer = SetCountTimer(gauge.FindChild("time").GetComponent<UILabel>(), guildWarLobby.warInfo.remaining, 3, ()=>{ RestartGuildWarUI(); });
		StartCoroutine(duringTheWarTimer);
		
		// Two sprites show the attacks left: a count of 2 fills both, 1 fills the first, and any
		// other value shows both as empty.
		if (guildWarLobby.atkCount == 2)
		{
			gauge.FindChild("att1").GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
			gauge.FindChild("att2").GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
		}
		else if (guildWarLobby.atkCount == 1)
		{
			gauge.FindChild("att1").GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
			gauge.FindChild("att2").GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
		}
		else
		{
			gauge.FindChild("att1").GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
			gauge.FindChild("att2").GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
		}
		
		if (surrenderTimer != null)
		{
			StopCoroutine(surrenderTimer);
		}
		
		// At 70% or more, both win markers appear. The victory button is shown only to grade None
		// or Elder, and no surrender countdown is started.
		if (letterPitch >= 70)
		{
			infoArea.FindChild("win").gameObject.SetActive(true);
			enemyInfoArea.FindChild("win").gameObject.SetActive(true);
			if (guildWarLobby.memberGrade == GuildMemberGrade.None || guildWarLobby.memberGrade == GuildMemberGrade.Elder)
			{
				serrenderconfirm.gameObject.SetActive(true);
			}
		}
		else
		{
			// Below 70%, a label-less countdown runs over remainGiveUp. When it ends, the
			// remaining time is zeroed and grade None or Elder members get the surrender button.
			surrenderTimer = SetCountTimer(null, guildWarLobby.warInfo.remainGiveUp, 0, ()=> 
			{
				guildWarLobby.warInfo.remainGiveUp = 0;
				if (guildWarLobby.memberGrade == GuildMemberGrade.None || guildWarLobby.memberGrade == GuildMemberGrade.Elder)
				{
					surrenderbtn.gameObject.SetActive(true);
				}
			});
			StartCoroutine(surrenderTimer);
		}
	}
	
	/// <summary>
	/// Activates the slot, moves the castle under it and initialises it. A click then asks the
	/// server to pick that castle's owner as the opponent.
	/// </summary>
	private void SetCastleInfo(Transform obj, CastleInfo info, bool master, GuildWarCastle castle)
	{
		obj.gameObject.SetActive(true);
		
		castle.transform.SetParent(obj);
		castle.Init(info, master);
		
		EventDelegate.Set(castle.ClickButton.onClick, () =>
		{
			// packet is a shared buffer, so it is cleared on every click before the three ids are
			// added in the order my guild, enemy guild, target account.
			packet.Clear();
			packet.Add(guildWarLobby.myGuildInfo.gidx);
			packet.Add(guildWarLobby.enemyGuildInfo.gidx);
			packet.Add(info.accidx);
			
			GuildWarUINetwork(PacketType.WGW_ChooseEnemyInGuildWarRequestParameter, packet);
		});
	}
	
	/// <summary>
	/// Resets the map, restores the saved scroll offset, then turns on one, two or three slot
	/// groups by league. A league other than 10, 20 or 30 leaves every group hidden and movement
	/// disabled.
	/// </summary>
	private void SetGuildWarMap(int league)
	{
		UIScrollView map = _transform.FindChild("Map").GetComponent<UIScrollView>();
		UIPanel panel = _transform.FindChild("Map/Panel").GetComponent<UIPanel>();
		Transform type1 = _transform.FindChild("Map/Panel/type1");
		Transform type2 = _transform.FindChild("Map/Panel/type2");
		Transform type3 = _transform.FindChild("Map/Panel/type3");
		
		type1.gameObject.SetActive(false);
		type2.gameObject.SetActive(false);
		type3.gameObject.SetActive(false);
		
		map.customMovement = Vector2.zero;
		
		// The saved screen position is reused only during a war and only for the same war index.
		// Otherwise the map starts from the origin.
		if (guildWarLobby.bDuringTheWar == false)
		{
			saveData.ScreenPos = Vector3.zero;
		}
		else
		{
			if (saveData.guildWarIdx != guildWarLobby.warInfo.waridx)
			{
				saveData.ScreenPos = Vector3.zero;
			}
		}
		
		// The offset is applied once and then cleared and saved, so it is not applied again on the
		// next call.
		map.MoveRelative(saveData.ScreenPos);
		saveData.ScreenPos = Vector3.zero;
		
		SaveGuildWarData();
		
		switch (league)
		{
		// League 10 uses one row of castles, so scrolling is horizontal only and the clip region
		// is a short strip.
		case 10:
			map.customMovement = new Vector2(2.0f, 0);
			panel.baseClipRegion = new Vector4(0, 566, 2100, 768);
			type1.gameObject.SetActive(true);
			break;
		case 20:
			map.customMovement = Vector2.one * 2;
			panel.baseClipRegion = new Vector4(0, 320, 2100, 1260);
			type1.gameObject.SetActive(true);
			type2.gameObject.SetActive(true);
			break;
		case 30:
			map.customMovement = Vector2.one * 2;
			panel.baseClipRegion = new Vector4(0, 0, 2100, 2100);
			type1.gameObject.SetActive(true);
			type2.gameObject.SetActive(true);
			type3.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Returns the popup's transform, or null when popups are blocked. A popup type that is already
	/// open is returned as is instead of being created a second time.
	/// </summary>
	private Transform MakePopup(ePopup type)
	{
		// A blocking popup (matching, win or lose) or an open visit popup stops any new popup from
		// opening.
		if (bDoNotOpenPopup)
		{
			return null;
		}
		if (bVisitPoupOpen)
		{
			return null;
		}
		
		bOpenPopup = true;
		
		GuildWarPopupDesc tmpPopup = PopupList.Find(row => row.type == type);
		
		if(tmpPopup == null)
		{
			// Popup prefabs are loaded lazily the first time each type is needed, and then cached
			// by enum index.
			if (PopupPrefabs[(int)type] == null)
			{
				LoadPopupPrefabs(type);
			}
			
			tmpPopup = new GuildWarPopupDesc();
			GameObject obj = NGUITools.AddChild(gameObject, PopupPrefabs[(int)type]);
			tmpPopup.popup = obj.transform;
			tmpPopup.popup.gameObject.SetActive(true);
			tmpPopup.type = type;
			
			PopupList.Add(tmpPopup);
		}
		
		// These three types block every later MakePopup call until ClosePopup removes them.
		if (type == ePopup.MATCHING || type == ePopup.WIN || type == ePopup.LOSE)
		{
			bDoNotOpenPopup = true;
		}
		
		return tmpPopup.popup;
	}
	
	/// <summary>
	/// Closes popups from the top of the stack until PopupList is empty.
	/// </summary>
	private void CloseAllPopups()
	{
		while (PopupList.Count != 0)
		{
			ClosePopup();
		}
	}
	
	/// <summary>
	/// Removes and destroys the most recently added popup.
	/// </summary>
	private void ClosePopup()
	{
		// A ranking window created outside PopupList is adopted as a RANKING entry here, so it can
		// be closed through the same path.
		if (PopupList.Count == 0 && 
		    _transform.FindChild("New_Ranking(Clone)") != null)
		{
			GuildWarPopupDesc tmpPopup = null;
			tmpPopup  = new GuildWarPopupDesc();
			GameObject obj = _transform.FindChild("New_Ranking(Clone)").gameObject;
			tmpPopup.popup = obj.transform;
			tmpPopup.popup.gameObject.SetActive(true);
			tmpPopup.type = ePopup.RANKING;
			
			PopupList.Add(tmpPopup);
		}
		
		Transform closePopup = PopupList[PopupList.Count - 1].popup;
		
		// Closing a blocking popup clears bDoNotOpenPopup, so later popups can open again.
		if (PopupList[PopupList.Count - 1].type == ePopup.MATCHING || PopupList[PopupList.Count - 1].type == ePopup.WIN ||
		    PopupList[PopupList.Count - 1].type == ePopup.LOSE)
		{
			bDoNotOpenPopup = false;
		}
		
		PopupList.Remove(PopupList[PopupList.Count - 1]);
		NGUITools.Destroy(closePopup.gameObject);
		
		// bOpenPopup is cleared only when the stack becomes empty.
		if (PopupList.Count == 0)
		{
			bOpenPopup = false;
		}
	}
	
	/// <summary>
	/// Both overloads forward to PopupManager with the same fixed position and timing arguments.
	/// They differ only in the callback.
	/// </summary>
	private void OpenSimplePopup(PopupType type, string msg, delegatePopupMessage d)
	{
		PopupManager.instance.MakePopup(type, msg, d, 
		                                null, Vector3.zero, 3.0f, -1);
	}
	
	private void OpenSimplePopup(PopupType type, string msg)
	{
		PopupManager.instance.MakePopup(type, msg, null, 
		                                null, Vector3.zero, 3.0f, -1);
	}
	
	/// <summary>
	/// Shown at most once per war index. The index is saved and the star points are reset before
	/// MakePopup is called, so a blocked popup is skipped for that war and is not retried.
	/// </summary>
	private void OpenMatchingInfoPopup()
	{
		if (saveData.guildWarIdx == guildWarLobby.warInfo.waridx)
		{
			return;
		}
		
		saveData.guildWarIdx = guildWarLobby.warInfo.waridx;
		ManagerCS.instance.GetGuildWarStarPoint = 0;
		SaveGuildWarData();
		
		Transform matching = MakePopup(ePopup.MATCHING);
		
		if (matching == null)
		{
			return;
		}
		
		matching.FindChild("Left/name").GetComponent<UILabel>().text = guildWarLobby.myGuildInfo.gname;
		matching.FindChild("server1/server_name").GetComponent<UILabel>().text = GetServerInitial(guildWarLobby.myGuildInfo.srvid);
		matching.FindChild("Left/battle").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 65, guildWarLobby.myGuildInfo.rankPoint);
		matching.FindChild("Left/inform").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 66, 
		                                                                                       guildWarLobby.myGuildInfo.wincnt, guildWarLobby.myGuildInfo.losecnt);
		// The left-hand leader model is the hero in the first slot of team 0.
		HeroCompanion tmpHero = _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.GetHeroList.teams[0].herolist[0].hsidx);
		matching.FindChild("Left/Leader").GetComponent<CharModelViewUI>().MakeSimpleModel(tmpHero.idx, tmpHero.costidx, tmpHero.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		
		matching.FindChild("Right/name").GetComponent<UILabel>().text = guildWarLobby.enemyGuildInfo.gname;
		matching.FindChild("server2/server_name").GetComponent<UILabel>().text = GetServerInitial(guildWarLobby.enemyGuildInfo.srvid);
		matching.FindChild("Right/battle").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 65, 
		                                                                                         guildWarLobby.enemyGuildInfo.rankPoint);
		matching.FindChild("Right/inform").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 66, 
		                                                                                        guildWarLobby.enemyGuildInfo.wincnt, guildWarLobby.enemyGuildInfo.losecnt);
		
		// The enemy leader is a random table hero with grade 6 and bShow 1. Random.Range with
		// integers excludes the upper bound, so every index is valid.
		List<HeroBases> tmpList = TableManagerCS.instance.HeroTable.bases.FindAll(row => row.grade == 6 && row.bShow == 1);
		
		matching.FindChild("Right/Leader").GetComponent<CharModelViewUI>().MakeSimpleModel(tmpList[UnityEngine.Random.Range(0, tmpList.Count)].uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		
		UIButton btn = matching.FindChild("close").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, SelectCloseBtn);
	}
	
	/// <summary>
	/// Builds the defender checklist for the selected league, preselects eligible members and wires
	/// the league switcher and the buttons.
	/// </summary>
	private void OpenDefenseMemberPopup()
	{
		Transform defenseMemberSelect = MakePopup(ePopup.MEMBERSELECT);
		
		if (defenseMemberSelect == null)
		{
			return;
		}
		
		GameObject prefab = (GameObject)Resmanager.Load("UI/ListItem/New_GuildWarMemberSelect", "prefab");
		Transform gridTransform = defenseMemberSelect.FindChild("Scroll View/Grid");
		
		defenseMemberSelect.FindChild("icon").GetComponent<UISprite>().spriteName = "guild_emblem" + guildInfo.emblem;
		defenseMemberSelect.FindChild("server/server_name").GetComponent<UILabel>().text = GetServerInitial(guildWarLobby.srvid);
		defenseMemberSelect.FindChild("guild").GetComponent<UILabel>().text = "[b]" + guildInfo.name;
		// The selected count starts at 0 and is updated by each toggle handler as
		// guildWarMemberList changes.
		defenseMemberSelect.FindChild("guild/Label").GetComponent<UILabel>().text = "[b](0/" + leagueInfo.joinMaxCount + ")";
		defenseMemberSelect.FindChild("count").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 3, 
		                                                                                             guildInfo.curmember, guildInfo.maxMembers);
		// The selection list is cleared before the rows are rebuilt, because the toggle handlers
		// below fill it again.
		guildWarMemberList.Clear();
		
		// Grade None comes first, then Elder before Member. Within a grade, restricted members go
		// after the others.
		guildMemberList.Sort((a, b) =>
		                     {
			if (a.memberGrade == GuildMemberGrade.None && b.memberGrade != GuildMemberGrade.None)
			{
				return -1;
			}
			if (b.memberGrade == GuildMemberGrade.None && a.memberGrade != GuildMemberGrade.None)
			{
				return 1;
			}
			if (a.memberGrade == GuildMemberGrade.Elder && b.memberGrade == GuildMemberGrade.Member)
			{
				return -1;
			}
			if (a.memberGrade == GuildMemberGrade.Member && b.memberGrade == GuildMemberGrade.Elder)
			{
				return 1;
			}
			
			// 참전할 수 없는 유저는 데이터 가장 뒤로
			if (underActiveUser.Find(row => row.underActiveUserList.value == a.accidx) != null &&
			    underActiveUser.Find(row => row.underActiveUserList.value == b.accidx) == null)
			{
				return 1;
			}
			if (underActiveUser.Find(row => row.underActiveUserList.value == a.accidx) == null &&
			    underActiveUser.Find(row => row.underActiveUserList.value == b.accidx) != null)
			{
				return -1;
			}
			
			// 방어지역 설정 여부
			if (a.level.CompareTo(b.level) == 0 && a.bDefenceSetup == true && b.bDefenceSetup == false)
			{
				return -1;
			}
			
			return -a.level.CompareTo(b.level);
		});
		
		// Removes the old rows, starting from the last child.
		for (int i = gridTransform.childCount;  i != 0; --i)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}
		
		for (int i = 0; i < guildMemberList.Count; ++i)
		{
			GuildMembershipInfo tmpInfo = guildMemberList[i];
			
			if (tmpInfo == null)
			{
				continue;
			}
			
			GameObject obj = NGUITools.AddChild(gridTransform.gameObject, prefab);
			SetMemberInfoObj(obj, tmpInfo);
			
			// 출전 제한 선택 불가 유저
			if (underActiveUser.Find(row => row.underActiveUserList.value == guildMemberList[i].accidx) != null)
			{
				int remainTime = underActiveUser.Find(row => row.underActiveUserList.value == guildMemberList[i].accidx).underActiveUserRemainTime;
				
				obj.transform.FindChild("black").gameObject.SetActive(true);
				obj.transform.FindChild("banmark").gameObject.SetActive(true);
				
				UIToggle checkBtn = obj.GetComponent<UIToggle>();
				EventDelegate.Set(checkBtn.onChange, delegate()
				                  {
					if (checkBtn.value)
					{
						SelectUnderActiveUser(remainTime);
						checkBtn.value = false;
					}
				});
			}
			else
			{
				obj.transform.FindChild("black").gameObject.SetActive(false);
				obj.transform.FindChild("banmark").gameObject.SetActive(false);
				
				UIToggle checkBtn = obj.GetComponent<UIToggle>();
				EventDelegate.Set(checkBtn.onChange, delegate()
				                  {
					// Only members with a defence setup can be selected. oderid records the list
					// size at the moment the toggle changes.
					if (tmpInfo.bDefenceSetup == true)
					{
						MemberNode tmpNode = new MemberNode();
						tmpNode.accidx = tmpInfo.accidx;
						tmpNode.oderid = guildWarMemberList.Count;
						
						if (checkBtn.value)
						{
							// Checking past joinMaxCount is reverted and shows a message, so the
							// list never holds more than the league limit.
							if (guildWarMemberList.Count >= leagueInfo.joinMaxCount)
							{
								checkBtn.value = false;
								OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 122));
							}
							else
							{
								guildWarMemberList.Add(tmpNode);
							}
						}
						else
						{
							// Unchecking removes this member's entry by accidx.
							MemberNode tmpNode2 = guildWarMemberList.Find( row => row.accidx == tmpInfo.accidx);
							guildWarMemberList.Remove(tmpNode2);
						}
						defenseMemberSelect.FindChild("guild/Label").GetComponent<UILabel>().text = "[b](" + guildWarMemberList.Count + "/" + leagueInfo.joinMaxCount + ")";
					}
					else if (checkBtn.value)
					{
						checkBtn.value = false;
						OpenSimplePopup(PopupType.OK, SSLocalization.Format("GuildPvp", 11));
					}
				});
				
				UIButton infoBtn = obj.transform.FindChild("button").GetComponent<UIButton>();
				// The info button asks the server for this member's defence team.
				EventDelegate.Set(infoBtn.onClick, delegate()
				                  {
					packet.Clear();
					packet.Add(tmpInfo.accidx);
					GuildWarUINetwork(PacketType.WGW_GetGuildWarDefenceTeamRequestParameter, packet);
				});
			}
		}
		// The grid is repositioned before auto-selection. Auto-selection walks the rows in
		// transform order, which is the sorted member order.
		gridTransform.GetComponent<UIGrid>().Reposition();
		
		// Setting a toggle's value runs its onChange handler. Unchecking every row therefore first
		// empties guildWarMemberList, then the first eligible rows, up to joinMaxCount, are
		// checked again and re-added.
		VoidDelegate AutoSelectDefender = delegate()
		{
			for (int i = 0; i < gridTransform.childCount; ++i)
			{
				Transform child = gridTransform.GetChild(i);
				child.GetComponent<UIToggle>().value = false;
			}

			int availableCount = 0;
			for (int i = 0; i < gridTransform.childCount; ++i)
			{
				var obj = gridTransform.GetChild(i);
				// Each row's name is parsed as the member's accidx to find the matching entry in
				// guildMemberList.
				GuildMembershipInfo info = guildMemberList.Find(row => row.accidx == Int32.Parse(obj.name));
				
				if (underActiveUser.Find(row => row.underActiveUserList.value == info.accidx) != null)
				{
					continue;
				}
				if (info.bDefenceSetup == true && availableCount < leagueInfo.joinMaxCount)
				{
					++availableCount;
					obj.GetComponent<UIToggle>().value = true;
				}
			}
		};
		AutoSelectDefender();
		
		// Label colour is indexed by leaguetype/10-1, so league 10, 20 and 30 map to entries 0, 1
		// and 2.
		Color32[] color = { new Color32(250, 153, 0, 255), new Color32(238, 93, 0, 255), new Color32(199, 18, 18, 255) };
		
		defenseMemberSelect.FindChild("leagueselect/league/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 17,
		                                                                                                                leagueInfo.joinMaxCount);
		defenseMemberSelect.FindChild("leagueselect/league/Label").GetComponent<UILabel>().color = color[(leagueInfo.leaguetype / 10) - 1];
		
		Transform listObj = defenseMemberSelect.FindChild("leagueselect/league/list");
		// The dropdown starts closed with every entry hidden. Only leagues listed in
		// leagueCateList are turned back on.
		listObj.gameObject.SetActive(false);
		for (int i = 0; i < listObj.childCount; ++i)
		{
			listObj.GetChild(i).gameObject.SetActive(false);
		}
		
		// The dropdown arrow and the list are wired only when there is more than one league
		// category to choose from.
		if (guildWarLobby.leagueCateList.Count > 1)
		{
			defenseMemberSelect.FindChild("leagueselect/league/Sprite").gameObject.SetActive(true);
			defenseMemberSelect.FindChild("leagueselect/league/Sprite/arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
			
			for (int i = 0; i < guildWarLobby.leagueCateList.Count; ++i)
			{
				ServerCommon.DataTables.GuildWarTable.LeagueInfo tmpInfo = TableManagerCS.instance.GuildWarTable.leaguelist.Find(row => row.leaguetype == guildWarLobby.leagueCateList[i].leagueCate);
				
				// An entry is shown only if the list has a child named after the leaguetype.
				Transform tmpLeagueBtn = listObj.FindChild(tmpInfo.leaguetype.ToString());
				
				if (tmpLeagueBtn != null)
				{
					tmpLeagueBtn.gameObject.SetActive(true);
					tmpLeagueBtn.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 17,
					                                                                                     tmpInfo.joinMaxCount);
					
					// Picking a league calls SetLeagueState, updates the label and colour, toggles
					// the list and reruns AutoSelectDefender against the current leagueInfo.
					EventDelegate.Set(tmpLeagueBtn.GetComponent<UIButton>().onClick, delegate()
					                  {
						SetLeagueState(tmpInfo.leaguetype);
						defenseMemberSelect.FindChild("leagueselect/league/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 17, tmpInfo.joinMaxCount);
						defenseMemberSelect.FindChild("leagueselect/league/Label").GetComponent<UILabel>().color = color[(tmpInfo.leaguetype / 10) - 1];
						listObj.gameObject.SetActive(!listObj.gameObject.activeSelf);
						if (listObj.gameObject.activeSelf)
						{
							// The arrow is flipped vertically while the list is open and shown
							// unflipped when it is closed.
							defenseMemberSelect.FindChild("leagueselect/league/Sprite/arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
						}
						else
						{
							defenseMemberSelect.FindChild("leagueselect/league/Sprite/arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
						}
						AutoSelectDefender();
					});
				}
			}
			
			UIButton leagueListBtn = defenseMemberSelect.FindChild("leagueselect/league").GetComponent<UIButton>();
			// The header button only opens and closes the list, without changing the league.
			EventDelegate.Set(leagueListBtn.onClick, delegate()
			                  {
				listObj.gameObject.SetActive(!listObj.gameObject.activeSelf);
				if (listObj.gameObject.activeSelf)
				{
					defenseMemberSelect.FindChild("leagueselect/league/Sprite/arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
				}
				else
				{
					defenseMemberSelect.FindChild("leagueselect/league/Sprite/arrow").GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
				}
			});
		}
		else
		{
			defenseMemberSelect.FindChild("leagueselect/league/Sprite").gameObject.SetActive(false);
		}
		
		defenseMemberSelect.FindChild("btn1").gameObject.SetActive(true);
		defenseMemberSelect.FindChild("btn2").gameObject.SetActive(false);
		
		UIButton startBtn = defenseMemberSelect.FindChild("btn1").GetComponent<UIButton>();
		EventDelegate.Set(startBtn.onClick, SelectGuildWarJoinBtn);
		
		UIButton closeButton = defenseMemberSelect.FindChild("close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, SelectCloseBtn);
		// During any tutorial, the close button's key binding is disabled so the shortcut key
		// cannot dismiss the popup.
		if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
		{
			closeButton.GetComponent<UIKeyBinding>().enabled = false;
		}
	}
	
	/// <summary>
	/// Picks a message by the remaining restriction time in seconds and shows it next to the toggle
	/// that fired. It relies on UIToggle.current, so it must be called from a toggle's onChange
	/// handler.
	/// </summary>
	private void SelectUnderActiveUser(int remainTime)
	{
		TimeSpan ts = new TimeSpan(0, 0, remainTime);
		
		string confirmMsg = SSLocalization.Format("GuildPvp", 131);
		
		// For example, 5400 s (1 h 30 m) uses message 137 with 1 and 30. 90000 s (1 day 1 h)
		// matches none of the branches and keeps the default message 131.
		if (ts.Days < 1 && ts.Hours >= 1)
		{
			confirmMsg = SSLocalization.Format("GuildPvp", 137, ts.Hours, ts.Minutes);
		}
		else if (ts.Hours < 1 && ts.Minutes >= 1)
		{
			confirmMsg = SSLocalization.Format("GuildPvp", 138, ts.Minutes, ts.Seconds);
		}
		else if (ts.TotalSeconds < 60 && ts.TotalSeconds > 0)
		{
			confirmMsg = SSLocalization.Format("GuildPvp", 139, ts.Seconds);
		}
		
		PopupManager.instance.MakeBasicSmallPopup(PopupType.SMALLPOP, confirmMsg, transform.position, UIToggle.current.transform.position + new Vector3(0.1f, 0, 0), 1.0f);
	}
}
