/*
 * Runs an arena tournament PVP match inside PvpManager. It fills both players' headers, and for
 * each round it builds heroes and pets from the squad whose idx equals CurrentRoundCnt. It scores
 * each finished round, then either rebuilds the next round or sends the collected results to the
 * server and shows a result panel. CurrentRoundCnt, MaxRound, the point totals, the per-round
 * result lists and the team arrays are shared across these methods. The network reply only raises
 * a flag, and UpdateCheckEndArenaTournamentRound turns that flag into the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Soccer;

public partial class PvpManager : MonoBehaviour {

	void InitArenaTournamentResource()
	{
		// MaxRound is the number of my squad entries; with 3 entries, rounds 1 and 2 go on to the
		// next round and round 3 ends the match.
		MaxRound = ManagerCS.instance.ArenaTournamentStartInfo.mySquadinfo.list.Count;
		// The round counter is raised here so the first InitArenaTournamentPvp looks up the squad
		// for the next round number.
		CurrentRoundCnt++;
		
		GameObject MyTeamInfo = InGamePanel.transform.FindChild("anchor/MyTeam").gameObject;
		MyTeamInfo.transform.FindChild("name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaTournamentInGameMyInfo.nickName;
		string HeroIconMy = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaTournamentInGameMyInfo.idx, ManagerCS.instance.ArenaTournamentInGameMyInfo.cosIdx, 0);
		MyTeamInfo.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconMy);
		// The flag texture is filled by a coroutine, so it can appear after the name and photo,
		// which are set at once.
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaTournamentInGameMyInfo.country, MyTeamInfo.transform.FindChild("flag").GetComponent<UITexture>()));

		GameObject EnemyTeamInfo = InGamePanel.transform.FindChild("anchor/MatchTeam").gameObject;
		EnemyTeamInfo.transform.FindChild("name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.nickName;
		string HeroIconEne = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaTournamentInGameEnemyInfo.idx, ManagerCS.instance.ArenaTournamentInGameEnemyInfo.cosIdx, 0);
		EnemyTeamInfo.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIconEne);
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaTournamentInGameEnemyInfo.country, EnemyTeamInfo.transform.FindChild("flag").GetComponent<UITexture>()));
	}

	/// <summary>
	/// Resets the round timer and the round label, then builds both sides. Each pet is built after
	/// its own team because SetPetEtcSkill is handed that team's array.
	/// </summary>
	void InitArenaTournamentPvp()
	{
		IsStart = false;

		PvpPlayTime = ServerCommon.GameConstraints.TournamentPVP;
		// Both times start equal, so the judge's PvpPlayTime - PvpStartTime is zero unless one of
		// them changes during the round.
		PvpStartTime = PvpPlayTime;

		SetTimerText();
		InGamePanel.transform.FindChild("anchor/Round").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 17, CurrentRoundCnt);

		InitArenaTournamentMyTeam(CurrentRoundCnt);
		InitArenaTournamentMyPet(CurrentRoundCnt);
		InitArenaTournamentEnemyTeam(CurrentRoundCnt);
		InitArenaTournamentEnemyPet(CurrentRoundCnt);
	}

	/// <summary>
	/// Hides all five status slots and skill buttons, then builds one hero per non-zero idx in this
	/// round's squad. n is the packed index for MyTeam, MyState and LFData. i is the squad position
	/// for Formation, SkillBtns and AwakenPrimarySkillIcon. For heroes idx [10, 0, 12], the second
	/// hero is MyTeam[1] and MyState[1] but stands at Formation[2] with SkillBtns[2].
	/// </summary>
	void InitArenaTournamentMyTeam(int round)
	{
		// The five slots are hard-coded, so MyState, SkillBtns and SkillNonBtns need at least five
		// entries.
		for(int i = 0; i < 5 ; i++)
		{
			MyState[i].SetActive(false);
		}
		
		for(int i = 0; i < 5 ; i++)
		{
			SkillBtns[i].SetActive(false);
			SkillNonBtns[i].SetActive(true);
		}

		Vector3[] Formation = GetPvpFormation(5);
		ServerCommon.GuildConquest.GuildWar.RoundSquad squadinfo = ManagerCS.instance.ArenaTournamentStartInfo.mySquadinfo.list.Find((row) => row.idx == round);

		int heroCnt = 0;
		// Counting first sizes MyTeam exactly to the heroes that will be built; empty (idx 0)
		// entries get no object.
		for( int i = 0; i < squadinfo.heroes.Count; i++)
		{
			if( squadinfo.heroes[i].idx != 0 )
			{
				heroCnt++;
			}
		}

		PvpAction mp = null;
	
		MyTeam = new GameObject[heroCnt];
		MyTeam_Hp = 0;
		int n = 0;

		string Costume_Icon = null;
		string SkillPrimary_Icon = null;

		for( int i = 0; i < squadinfo.heroes.Count; i++)
		{
			if( squadinfo.heroes[i].idx != 0 )
			{
				ServerCommon.GuildConquest.GuildWar.HeroCombatInfo HeroInfo = squadinfo.heroes[i];
				// SetPvpData is given slot n, and the prefab and leader data are then read back
				// from ManagerCS.instance.LFData[n].
				SetPvpData(HeroInfo, n, false, true);
				MyTeam[n] = Instantiate(ManagerCS.instance.LFData[n].PrefabData) as GameObject;
				// My side is offset by posGuildSpace on x. The enemy builder negates the same sum
				// to mirror the formation.
				Formation[i].x = posGuildSpace + Formation[i].x;
				MyTeam[n].transform.position = Formation[i];
				// My heroes turn -90 degrees about Y and enemies +90, so the two sides face
				// opposite ways.
				MyTeam[n].transform.rotation = Quaternion.Euler(new Vector3(0,-90,0));
				mp = MyTeam[n].AddComponent<PvpAction>();
				mp.InitPvpMode(true, CREATURE_TYPE.PVP_MYTEAM);
				// My units get ids from 1000 + n; the enemy side uses 2000 + n.
				mp.InitLeaderAction(ManagerCS.instance.LFData[n], (1000+n), true, NavRadius,
				                    ManagerCS.instance.LFData[n].ResourceData, ManagerCS.instance.LFData[n].CostumeData);
				mp.CostumeIdx = squadinfo.heroes[i].cosidx;

				MyState[n].SetActive(true);
				MyState[n].transform.FindChild("hide").gameObject.SetActive(false);

				Costume_Icon = ManagerCS.instance.GetHeroCostumeIcon(squadinfo.heroes[i].idx, squadinfo.heroes[i].cosidx, squadinfo.heroes[i].cosmanidx);
				MyState[n].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, Costume_Icon);
				// Sums each hero's HP right after setup; the total becomes MyTeam_MaxHp below.
				MyTeam_Hp += mp.pLeaderData.CurrentHP;

				SkillBtns[i].SetActive(true);
				SkillNonBtns[i].SetActive(false);
				
				ServerCommon.DataTables.SkillDesc skillInfo = null;
				ServerCommon.DataTables.SkillOptionDesc skillOption = null;
				
				// The primary skill id comes from the hero base table, and the button icon uses
				// the skill option's g_index.
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(squadinfo.heroes[i].idx).skillprimary, out skillInfo, out skillOption);
				SkillBtns[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption.g_index);

				SkillPrimary_Icon = ManagerCS.instance.GetHeroCostumeIcon(squadinfo.heroes[i].idx, squadinfo.heroes[i].cosidx, squadinfo.heroes[i].cosmanidx);
				SkillBtns[i].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, SkillPrimary_Icon);
				
				ServerCommon.DataTables.HeroBases heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(squadinfo.heroes[i].idx);
				if (heroInfo != null)
				{
					// Heroes above grade 7 get their second primary skill from
					// abilities.skillprimary2 through the second table. The icon is loaded but
					// left hidden with its lock off. Lower grades show the lock instead.
					if (heroInfo.grade > 7)
					{
						skillInfo = null;
						skillOption = null;						
						int skillid = 0;
						
						skillid = squadinfo.heroes[i].abilities.skillprimary2;
						
						TableManagerCS.instance.SkillPrimaryHeroTable2.Find(skillid, out skillInfo, out skillOption);
						
						AwakenPrimarySkillIcon[i].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOption.g_index);
						AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
						AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(false);
					}
					else
					{
						AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(true);
					}
				}

				n++;
			}
		}
		
		MyTeam_MaxHp = MyTeam_Hp;
		// The first built hero becomes the leader, so a squad with no non-zero hero leaves MyTeam
		// empty here.
		LeaderObject = MyTeam[0];
	}

	/// <summary>
	/// Builds my pets for the round the same way as heroes, counting non-zero idx entries first.
	/// Every pet is placed at Formation[5], the sixth point, so GetPvpFormation(5) must return at
	/// least six points.
	/// </summary>
	void InitArenaTournamentMyPet(int round)
	{
		Vector3[] Formation = GetPvpFormation(5);
		ServerCommon.GuildConquest.GuildWar.RoundSquad squadinfo = ManagerCS.instance.ArenaTournamentStartInfo.mySquadinfo.list.Find((row) => row.idx == round);
		
		int petCnt = 0;
		for( int i = 0; i < squadinfo.petList.Count; i++)
		{
			if( squadinfo.petList[i].idx != 0 )
			{
				petCnt++;
			}
		}
		
		PvpAction mp = null;
		
		MyPet = new GameObject[petCnt];
		int n = 0;
		for( int i = 0; i < squadinfo.petList.Count; i++)
		{
			if( squadinfo.petList[i].idx != 0 )
			{
				ServerCommon.GuildConquest.GuildWar.HeroCombatInfo PetInfo = squadinfo.petList[i];
				// My pets use PetData slots from 0; enemy pets start at slot 1.
				SetGuildPvpPetData(PetInfo, n, false);
				MyPet[n] = Instantiate(ManagerCS.instance.PetData[n].PrefabData) as GameObject;

				int f = 5;
				Formation[f].x = posGuildSpace + Formation[f].x;
				MyPet[n].transform.position = Formation[f];
				MyPet[n].transform.rotation = Quaternion.Euler(new Vector3(0,-90,0));
				mp = MyPet[n].AddComponent<PvpAction>();
				mp.InitPvpMode(true, CREATURE_TYPE.PVP_MYTEAM);
				mp.InitPetAction2(ManagerCS.instance.PetData[n], (1000 + n), true, NavRadius, ManagerCS.instance.PetData[n].ResourceData, ManagerCS.instance.PetData[n].CostumeData);
				
				// Applies the pet's extra skill against MyTeam, which must already be built for
				// this round.
				SetPetEtcSkill(MyTeam, ManagerCS.instance.PetData[n]);
				
				n++;
			}
		}
	}

	/// <summary>
	/// Mirrors the my-team builder for the opponent. It uses LFData slots n + 5, ids 2000 + n and a
	/// negated x, and it sets no skill buttons.
	/// </summary>
	void InitArenaTournamentEnemyTeam(int round)
	{
		for(int i = 0; i < 5 ; i++)
		{
			EnemyState[i].SetActive(false);
		}

		Vector3[] Formation = GetPvpFormation(5);
		ServerCommon.GuildConquest.GuildWar.RoundSquad squadinfo = ManagerCS.instance.ArenaTournamentStartInfo.enemySquadinfo.list.Find((row) => row.idx == round);
		
		int heroCnt = 0;
		for( int i = 0; i < squadinfo.heroes.Count; i++)
		{
			if( squadinfo.heroes[i].idx != 0 )
			{
				heroCnt++;
			}
		}
		
		PvpAction mp = null;
		
		EnemyTeam = new GameObject[heroCnt];
		EnemyTeam_Hp = 0;
		int n = 0;

		// The enemy squad's costume list is handed to ManagerCS before any enemy hero data is set.
		ManagerCS.instance.SetFriendCostumeArticle(squadinfo.costumeList);

		string Costume_Icon = null;

		for( int i = 0; i < squadinfo.heroes.Count; i++)
		{
			if( squadinfo.heroes[i].idx != 0 )
			{
				ServerCommon.GuildConquest.GuildWar.HeroCombatInfo HeroInfo = squadinfo.heroes[i];
				SetPvpData(HeroInfo, (n+5), true, false);
				EnemyTeam[n] = Instantiate(ManagerCS.instance.LFData[(n+5)].PrefabData) as GameObject;
				// With formation x 2 and posGuildSpace 10, my hero stands at x 12 and the enemy in
				// the same position at x -12.
				Formation[i].x = -(posGuildSpace + Formation[i].x);
				EnemyTeam[n].transform.position = Formation[i];
				EnemyTeam[n].transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
				mp = EnemyTeam[n].AddComponent<PvpAction>();
				mp.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
				mp.InitLeaderAction(ManagerCS.instance.LFData[(n+5)], (2000+n), true, NavRadius, 
				                    ManagerCS.instance.LFData[(n+5)].ResourceData, ManagerCS.instance.LFData[(n+5)].CostumeData);
				mp.CostumeIdx = squadinfo.heroes[i].cosidx;

				EnemyState[n].SetActive(true);
				EnemyState[n].transform.FindChild("hide").gameObject.SetActive(false);

				Costume_Icon = ManagerCS.instance.GetHeroCostumeIcon(squadinfo.heroes[i].idx, squadinfo.heroes[i].cosidx, squadinfo.heroes[i].cosmanidx);
				EnemyState[n].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, Costume_Icon);
				EnemyTeam_Hp += mp.pLeaderData.CurrentHP;
				
				n++;
			}
		}
		
		// Enemy max HP, like mine, is the sum of HP at build time.
		EnemyTeam_MaxHp = EnemyTeam_Hp;
	}

	void InitArenaTournamentEnemyPet(int round)
	{
		Vector3[] Formation = GetPvpFormation(5);
		ServerCommon.GuildConquest.GuildWar.RoundSquad squadinfo = ManagerCS.instance.ArenaTournamentStartInfo.enemySquadinfo.list.Find((row) => row.idx == round);
		
		int petCnt = 0;
		for( int i = 0; i < squadinfo.petList.Count; i++)
		{
			if( squadinfo.petList[i].idx != 0 )
			{
				petCnt++;
			}
		}
		
		PvpAction mp = null;
		
		EnemyPet = new GameObject[petCnt];
		int n = 0;
		for( int i = 0; i < squadinfo.petList.Count; i++)
		{
			if( squadinfo.petList[i].idx != 0 )
			{
				ServerCommon.GuildConquest.GuildWar.HeroCombatInfo PetInfo = squadinfo.petList[i];
				// Enemy pets use PetData slot n + 1 and are positioned at the mirrored
				// Formation[5].
				SetGuildPvpPetData(PetInfo, (n+1), true);
				EnemyPet[n] = Instantiate(ManagerCS.instance.PetData[(n+1)].PrefabData) as GameObject;

				int f = 5;
				Formation[f].x = -(posGuildSpace + Formation[f].x);
				EnemyPet[n].transform.position = Formation[f];
				EnemyPet[n].transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
				mp = EnemyPet[n].AddComponent<PvpAction>();
				mp.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
				mp.InitPetAction2(ManagerCS.instance.PetData[(n+1)], (2000+n), true, NavRadius, ManagerCS.instance.PetData[(n+1)].ResourceData, ManagerCS.instance.PetData[(n+1)].CostumeData);
				
				SetPetEtcSkill(EnemyTeam, ManagerCS.instance.PetData[(n+1)]);
				
				n++;
			}
		}
	}

	/// <summary>
	/// Scores a finished round: win gives 5 to 1, lose 1 to 5, draw 2 to 2. It then stores one
	/// TournamentRoundResult per side and starts either the final submission or the next round.
	/// </summary>
	void ArenaTournamentPvpRoundJudgeCheck(ServerCommon.GuildConquest.GuildWar.MemberCombatResult _result)
	{
		float remainTime = PvpPlayTime - PvpStartTime;

		int addmyPoint = 0;
		int addenemyPoint = 0;
		ServerCommon.ArenaTournament.ArenaTournamentCombatResult addmyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.None;
		ServerCommon.ArenaTournament.ArenaTournamentCombatResult addenemyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.None;
		
		// Any other result value adds no points and records None for both sides.
		switch(_result)
		{
			case ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Win:
				addmyPoint = 5;
				addenemyPoint = 1;
				addmyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Win;
				addenemyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Lose;
				break;
			case ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Lose:
				addmyPoint = 1;
				addenemyPoint = 5;
				addmyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Lose;
				addenemyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Win;
				break;
			case ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Draw:
				addmyPoint = 2;
				addenemyPoint = 2;
				addmyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Draw;
				addenemyResult = ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Draw;
				break;
		}
		// Points add up across all rounds and are sent as winPoint when the match ends.
		MyTeamPoint = MyTeamPoint + addmyPoint;
		EnemyTeamPoint = EnemyTeamPoint + addenemyPoint;

		ServerCommon.ArenaTournament.TournamentRoundResult MyRoundResult = new ServerCommon.ArenaTournament.TournamentRoundResult();


		int myalivehero = 0;
		int myDeadHero = 0;
		// Each hero's costume, index, max HP and remaining HP are recorded. Heroes without a
		// PvpAction are skipped and counted neither dead nor alive.
		for(int i = 0 ; i < MyTeam.Length; ++i)
		{
			var usedHeroItem = new ServerCommon.ArenaTournament.UsedRoundCombatHero();

			var heroLogic = MyTeam[i].GetComponent<PvpAction>();
			if( heroLogic == null )
				continue;
			
			usedHeroItem.costidx = heroLogic.CostumeIdx;
			usedHeroItem.heroidx = heroLogic.pLeaderData.Index;
			usedHeroItem.maxHP = (int)heroLogic.pLeaderData.Datas.maxHp;
			usedHeroItem.remainHP = (int)heroLogic.pLeaderData.CurrentHP;
			MyRoundResult.usedheros.Add(usedHeroItem);

			if( heroLogic.IsHeroDeath )
				myDeadHero++;
			else
				myalivehero++;
		}

		MyRoundResult.kdh = myDeadHero;
		MyRoundResult.svh = myalivehero;
		MyRoundResult.remainTime = (int)remainTime;
		MyRoundResult.rn = CurrentRoundCnt;
		MyRoundResult.rt = addmyResult;
		// tmh is the build-time team total and tch is MyTeam_Hp as it stands when the judge runs.
		MyRoundResult.tmh = (long)MyTeam_MaxHp;
		MyRoundResult.tch = (long)MyTeam_Hp;
		MyTournamentResultInfo.Add(MyRoundResult);
		
		ServerCommon.ArenaTournament.TournamentRoundResult EnemyRoundResult = new ServerCommon.ArenaTournament.TournamentRoundResult();

		
		// The same counters are reused for the enemy tally.
		myalivehero = 0;
		myDeadHero = 0;
		for(int i = 0 ; i < EnemyTeam.Length; ++i)
		{
			var usedHeroItem = new ServerCommon.ArenaTournament.UsedRoundCombatHero();

			var heroLogic = EnemyTeam[i].GetComponent<PvpAction>();
			if( heroLogic == null )
				continue;
			
			usedHeroItem.costidx = heroLogic.CostumeIdx;
			usedHeroItem.heroidx = heroLogic.pLeaderData.Index;
			usedHeroItem.maxHP = (int)heroLogic.pLeaderData.Datas.maxHp;
			usedHeroItem.remainHP = (int)heroLogic.pLeaderData.CurrentHP;
			EnemyRoundResult.usedheros.Add(usedHeroItem);

			if( heroLogic.IsHeroDeath )
				myDeadHero++;
			else
				myalivehero++;
		}

		EnemyRoundResult.kdh = myDeadHero;
		EnemyRoundResult.svh = myalivehero;
		EnemyRoundResult.remainTime = (int)remainTime;
		EnemyRoundResult.rn = CurrentRoundCnt;
		EnemyRoundResult.rt = addenemyResult;
		EnemyRoundResult.tmh = (long)EnemyTeam_MaxHp;
		EnemyRoundResult.tch = (long)EnemyTeam_Hp;
		EnemyTournamentResultInfo.Add(EnemyRoundResult);
		

		// CurrentRoundCnt is raised only in GoArenaTournamentNextRound, so with MaxRound 3 the
		// third judgement ends the match.
		if( CurrentRoundCnt >= MaxRound )
		{
			StartCoroutine(ArenaTournamentFinishPVP());
			
		}
		else
		{
			StartCoroutine(GoArenaTournamentNextRound());
		}
	}

	/// <summary>
	/// Runs the round transition while bGoNextRound is true. It waits 2 s, sets ReturnMove, waits
	/// 0.5 s, rebuilds the event camera and plays its animation in reverse, then waits 3 s. It then
	/// tears down the old teams and builds the next round.
	/// </summary>
	IEnumerator GoArenaTournamentNextRound()
	{
		bGoNextRound = true;

		yield return new WaitForSeconds((float)2);

		ReturnMove = true;

		yield return new WaitForSeconds((float)0.5);
		if(EventCameraObject != null)
		{
			Destroy(EventCameraObject);
		}
		
		InitCameraObject();

		EventCameraObject.GetComponentInChildren<Animation>()["GuildPVP_Camera"].speed = -1.5f;
		// Setting time to the clip length makes the negative-speed playback start at the end and
		// run backwards.
		EventCameraObject.GetComponentInChildren<Animation>()["GuildPVP_Camera"].time = EventCameraObject.GetComponentInChildren<Animation>()["GuildPVP_Camera"].length;
		EventCameraObject.GetComponentInChildren<Animation>().Play("GuildPVP_Camera");
		
		yield return new WaitForSeconds((float)3);

		// The counter must rise before InitArenaTournamentPvp, since every builder finds its squad
		// by CurrentRoundCnt.
		CurrentRoundCnt++;
		ReturnMove = false;
		DestroyAllTeams();
		ManagerCS.instance.ResetHeroAssetData();
		// Unity destroys objects at the end of the frame, so waiting one frame lets the old teams
		// go before the new ones are made.
		yield return null;
		
		// Speed 2 from time 0 sets the camera clip up for forward playback.
		EventCameraObject.GetComponentInChildren<Animation>()["GuildPVP_Camera"].speed = 2f;
		EventCameraObject.GetComponentInChildren<Animation>()["GuildPVP_Camera"].time = 0;

		InitArenaTournamentPvp();
		SetGameReady();
		
		yield return null;
		StartCoroutine(CorutineEffect("Prefab/Etc/GuildWarRound", 0));
		StartCoroutine(CorutineGameReady());

		// The flag drops once the ready coroutines are started, not when they finish.
		bGoNextRound = false;
	}

	/// <summary>
	/// Ends the match: marks it finished, readies the teams, stops the music and waits 2 s. It then
	/// sends both sides' summaries with all round results to the server, and
	/// CheckEndArenaTournamentRound receives the reply.
	/// </summary>
	IEnumerator ArenaTournamentFinishPVP()
	{
		bEndGuildPvp = true;

		SetPvpTeamReady();
		
		SoundBGM.instance.Stop();
		
		yield return new WaitForSeconds((float)2);

		// When both the round and the season number are -1, nothing is sent, so no result panel
		// follows.
		if( ManagerCS.instance.ArenaTournamentRound == -1 && ManagerCS.instance.ArenaTournamentSeasonNum == -1)
			yield break;

		ServerCommon.ArenaTournament.ArenaTournamentCombat_Result MyInfo = new ServerCommon.ArenaTournament.ArenaTournamentCombat_Result();
		MyInfo.accidx = ManagerCS.instance.ArenaTournamentInGameMyInfo.accidx;
		MyInfo.userlv = (int)ManagerCS.instance.ArenaTournamentInGameMyInfo.level;
		MyInfo.srvid = ManagerCS.instance.ArenaTournamentInGameMyInfo.ServerIdx;
		MyInfo.winPoint = MyTeamPoint;
		MyInfo.nickname = ManagerCS.instance.ArenaTournamentInGameMyInfo.nickName;
		MyInfo.contrycode = ManagerCS.instance.ArenaTournamentInGameMyInfo.country;
		// The accumulated round list itself is attached, one entry per judged round.
		MyInfo.combatRound = MyTournamentResultInfo;

		ServerCommon.ArenaTournament.ArenaTournamentCombat_Result EnemyInfo = new ServerCommon.ArenaTournament.ArenaTournamentCombat_Result();
		EnemyInfo.accidx = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.accidx;
		EnemyInfo.userlv = (int)ManagerCS.instance.ArenaTournamentInGameEnemyInfo.level;
		EnemyInfo.srvid = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.ServerIdx;
		EnemyInfo.winPoint = EnemyTeamPoint;
		EnemyInfo.nickname = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.nickName;
		EnemyInfo.contrycode = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.country;
		EnemyInfo.combatRound = EnemyTournamentResultInfo;

		// The packet order is season, round, group, my result, enemy result.
		packet.Clear();
		packet.Add(ManagerCS.instance.ArenaTournamentSeasonNum);
		packet.Add(ManagerCS.instance.ArenaTournamentRound);
		packet.Add(ManagerCS.instance.ArenaTournamentInGameMyInfo.groupIdx);
		packet.Add(MyInfo);
		packet.Add(EnemyInfo);

		NetworkCS.instance.Connect(ServerCommon.PacketType.ArenaTournamentEndCombatRequestParameter, packet, CheckEndArenaTournamentRound, false);

	}

	/// <summary>
	/// Runs as the network reply handler; it only parses the JSON and raises a flag, and the panel
	/// opens in UpdateCheckEndArenaTournamentRound.
	/// </summary>
	void CheckEndArenaTournamentRound(ref string p)
	{
		ArenaTournamentEndParm = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.ArenaTournament.ArenaTournamentEndCombatResultParameter>(p);
		bArenaTournamentRoundEnd = true;
	}

	/// <summary>
	/// Consumes the flag once per reply. The panel opens only when CheckNetworkError(null) returns
	/// true and a parsed reply exists.
	/// </summary>
	void UpdateCheckEndArenaTournamentRound()
	{
		if(bArenaTournamentRoundEnd)
		{
			bArenaTournamentRoundEnd = false;

			if (NetworkCS.CheckNetworkError(null)  )
			{
				if(ArenaTournamentEndParm != null)
				{
					OpenArenaTournamentResultPanel(ArenaTournamentEndParm);
				}
			}
		}
	}

	/// <summary>
	/// Fills the Win view, with the local player on the left and the opponent on the right, the
	/// right frame showing its lose marker. It then lists each round's result and my total points.
	/// </summary>
	void OpenArenaTournamentResultPanel(ServerCommon.ArenaTournament.ArenaTournamentEndCombatResultParameter res)
	{

		GameObject ResultView = null;

		Texture2D pIcon ;

		ResultView = ResultPanel.transform.FindChild("Win").gameObject;
		ResultView.transform.FindChild("Left/frame/lose").gameObject.SetActive(false);
		ResultView.transform.FindChild("Right/frame/lose").gameObject.SetActive(true);
		
		string heroicon = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaTournamentInGameMyInfo.idx, ManagerCS.instance.ArenaTournamentInGameMyInfo.cosIdx, 0);
		
		pIcon = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroicon);
		ResultView.transform.FindChild("Left/frame/photo").GetComponent<UITexture>().mainTexture = pIcon;
		ResultView.transform.FindChild("Left/frame/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(ManagerCS.instance.ArenaTournamentInGameMyInfo.idx));
		ResultView.transform.FindChild("Left/level").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 18, ManagerCS.instance.ArenaTournamentInGameMyInfo.level);
		ResultView.transform.FindChild("Left/name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaTournamentInGameMyInfo.nickName;
		
		string heroicon2 = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaTournamentInGameEnemyInfo.idx, ManagerCS.instance.ArenaTournamentInGameEnemyInfo.cosIdx, 0);
		pIcon = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroicon2);
		ResultView.transform.FindChild("Right/frame/photo").GetComponent<UITexture>().mainTexture = pIcon;
		ResultView.transform.FindChild("Right/frame/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(ManagerCS.instance.ArenaTournamentInGameEnemyInfo.idx));
		ResultView.transform.FindChild("Right/level").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 18, ManagerCS.instance.ArenaTournamentInGameEnemyInfo.level);
		ResultView.transform.FindChild("Right/name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaTournamentInGameEnemyInfo.nickName;

		// For i = 0 the nodes are under "judge/1round/". Win and lose are hidden first, then the
		// node matching the result is shown; None shows none.
		for(int i = 0; i < MyTournamentResultInfo.Count; i++)
		{
			System.String path;
			path = "judge/"+(i+1)+"round/";
			ResultView.transform.FindChild(path+"win").gameObject.SetActive(false);
			ResultView.transform.FindChild(path+"lose").gameObject.SetActive(false);

			if(MyTournamentResultInfo[i].rt == ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Win)
				ResultView.transform.FindChild(path+"win").gameObject.SetActive(true);
			else if(MyTournamentResultInfo[i].rt == ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Lose)
				ResultView.transform.FindChild(path+"lose").gameObject.SetActive(true);
			else if(MyTournamentResultInfo[i].rt == ServerCommon.ArenaTournament.ArenaTournamentCombatResult.Draw)
				ResultView.transform.FindChild(path+"draw").gameObject.SetActive(true);
		}

		// Shows the point total summed over all rounds by the judge.
		ResultView.transform.FindChild("reward/point/Label").GetComponent<UILabel>().text = MyTeamPoint.ToString();

		ResultView.SetActive(true);
		ResultPanel.SetActive(true);

		StartCoroutine(CoroutineResetHeroAssetData());
	}



	/// <summary>
	/// Leaves the match from the result screen: guards against multi-touch, flags the lobby UI for
	/// arena tournament, destroys the teams and loads the Lobby scene.
	/// </summary>
	public void SelectArenaTournamentEndBtn()
	{		
		
		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(null, UIEventTrigger.current));
		
		ManagerCS.instance.bChangeArenaTournamentUI = true;
		
		DestroyAllTeams();
		
		IsManagerStart = false;
		// A stored "True" restores the system sleep setting; any other value keeps the screen
		// awake.
		Screen.sleepTimeout = (PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep);
		StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
	}

	/// <summary>
	/// Hides every awaken skill icon, whatever its lock state.
	/// </summary>
	void SuperAwakenPrimarySkillIconAllOff()
	{
		for(int i = 0; i < AwakenPrimarySkillIcon.Length; i++)
		{
			AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the two passive skill slots from their ids and appends both to PassiveSkillList. An id
	/// of 0 resets the slot. A found id resets the slot and copies the skill description when one
	/// is returned. An id missing from the table leaves the slot as it was.
	/// </summary>
	private void SetPassive1AndPassive2Data(ServerCommon.CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
	{
		ServerCommon.DataTables.SkillThirdDesc skillInfo = null;
		ServerCommon.DataTables.SkillThirdExplainDesc skillExplain = null;

		if( _Abilities.PassiveSkillID == 0 )
		{
			_PlayersData.PassiveSkillData.Init();
		}
		else
		{
			bool isData = TableManagerCS.instance.SkillThirdTable.Find(_Abilities.PassiveSkillID, out skillInfo, out skillExplain);
			if( false != isData )
			{
				_PlayersData.PassiveSkillData.Init();
				
				if( null != skillInfo )
				{
					_PlayersData.PassiveSkillData.SetSkillThirdDesc(skillInfo);
				}
			}
		}

		// Clears the out values so the second lookup cannot reuse the first skill's data.
		skillInfo = null;
		skillExplain = null;
		
		if( _Abilities.PassiveSkillID2 == 0 )
		{
			_PlayersData.PassiveSkillData2.Init();
		}
		else
		{
			bool isData = TableManagerCS.instance.SkillThirdTable.Find(_Abilities.PassiveSkillID2, out skillInfo, out skillExplain);
			if( false != isData )
			{
				_PlayersData.PassiveSkillData2.Init();
				
				if( null != skillInfo )
				{
					_PlayersData.PassiveSkillData2.SetSkillThirdDesc(skillInfo);
				}
			}
		}

		// The list is created only when absent; an existing list is appended to, so each call adds
		// up to two more entries.
		if( null == _PlayersData.PassiveSkillList )
		{
			_PlayersData.PassiveSkillList = new List<PassiveData>();
		}

		if( null != _PlayersData.PassiveSkillData )
		{
			_PlayersData.PassiveSkillList.Add(_PlayersData.PassiveSkillData);
		}

		if( null != _PlayersData.PassiveSkillData2 )
		{
			_PlayersData.PassiveSkillList.Add(_PlayersData.PassiveSkillData2);
		}
	}
}
