/*
 * Drives several in-battle features on BattleManager that share state through ManagerCS.instance.
 * These are the store-review prompt after a first clear, the guild-tower boss switch to its
 * stronger ex form, and the leader's eye-catching and gravity-area passives applied to monsters in
 * EnemyList. It also covers the swap between normal and super-awaken skill buttons and the setup
 * for the MO boss-raid mode. The guild-tower path runs in order: UpdateGuildTowerBossExMode
 * detects the score threshold, startGuildTowerBossChangeExMode freezes the party, and
 * SetGuildTowerBossExMode and setGuildTowerBossExModeAfterBossCamera then apply the new boss and
 * resume play.
 */
using UnityEngine;
using Soccer;
using System;
using System.Collections.Generic;
using ServerCommon.DataTables;
using Newtonsoft.Json;
using ServerCommon.RoomContents.BossRaid.DataClass;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Returns true only when it actually opens the review popup. The conditions are: main game
    /// type, a dungeon result that is a first clear of dungeon DefineClass.ReviewStartIdx, and no
    /// earlier prompt in this manager's lifetime.
    /// </summary>
    private bool SetReviewPopup()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.MAIN_GAME_TYPE) return false;
        if (this.ResultObject == null) return false;

        if (this.ResultObject.EndDungeonResult == null) return false;
        if (this.ResultObject.EndDungeonResult.bFirstClear == false) return false;
        if (this.ResultObject.EndDungeonResult.clearinfo.didx != DefineClass.ReviewStartIdx) return false;
        if (this.IsReviewOpen == true) return false;

        // The flag is set before the loginIndex check, so a session with that login index also
        // uses up its one chance and never gets the popup later.
        this.IsReviewOpen = true;

        if (ApplicationData.loginIndex == 4)    return false;

        // Both buttons route to handlers that clear bGoLobby, so either choice keeps the game from
        // going to the lobby.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("managerCS", 6),
                                    this.ReviewDlg, this.ReviewCancel, new Vector3(), 3.0f, -1);

        return true;
    }

    private void ReviewDlg()
    {
        // Opens the review page in the external browser through Unity; the battle scene stays as
        // it is.
        Application.OpenURL("https://m.gamestudio.example/b?i=8582&g=8583");
        this.bGoLobby = false;
    }

    private void ReviewCancel()
    {
        this.bGoLobby = false;
    }

    /// <summary>
    /// Debug path used only when TestBossRaidSkill is on. It copies the boss-raid skill data at
    /// TestBossRaidSkillNumber from the MonsterAction on the leader object into the LeaderAction on
    /// the same object, so that skill can be tried as the leader's. An empty slot only logs an
    /// error and leaves SKILL_DATA unchanged.
    /// </summary>
    private void SetTestBossRaidSkillData()
    {
        if ( TestBossRaidSkill )
        {
            LeaderAction LeaderAct = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
            MonsterAction DevilMonster = ManagerCS.instance.LeaderObject.GetComponent<MonsterAction>();

            if ( DevilMonster.BOSS_RAID_SKILL_LIST[TestBossRaidSkillNumber] != null )
            {
                LeaderAct.SKILL_DATA = DevilMonster.BOSS_RAID_SKILL_LIST[TestBossRaidSkillNumber].BOSS_RAID_SKILL_DATA;
            }
            else
            {
                Debug.LogError("-- 테스트 보스 레이드 스킬 데이터 없음 ---  TestBossRaidSkillNumber:"+TestBossRaidSkillNumber);
            }
        }
    }

	/// <summary>
	/// Finds the "score" child label once and caches it in GuildTowerBossScoreLabel, so later calls
	/// skip the hierarchy search.
	/// </summary>
	public UILabel GetGuildTowerScoreLabel()
	{
		if(null == this.GuildTowerBossScoreLabel)
		{
			this.GuildTowerBossScoreLabel = this.GuildTowerBossInfo_UI.FindChild("score").GetComponent<UILabel>();
		}
		return GuildTowerBossScoreLabel;
	}
	/// <summary>
	/// The score field is truncated toward zero by the int cast, for example 1234.9 becomes 1234.
	/// </summary>
	public int GetGuildTowerBossScore()
	{
		return (int)nGuildTowerBossScore;
	}
	/// <summary>
	/// Reads the damage dealt from the end data. It uses slot 1 of bossEngaList only when the
	/// current scene is a boss scene and the boss has already switched to its ex form (bossSeqID
	/// 1). Otherwise it uses slot 0.
	/// </summary>
	private int GetGuildTowerBossDamageHP()
	{
		if( this.IsDevilMonsterBossMode() && ManagerCS.instance.GuildTowerRushEndData.bossSeqID==1 )
		{
			return ManagerCS.instance.GuildTowerRushEndData.bossEngaList[ManagerCS.instance.GuildTowerRushEndData.bossSeqID].damageHP;
		}
		return ManagerCS.instance.GuildTowerRushEndData.bossEngaList[0].damageHP;
	}
	/// <summary>
	/// Checked each update in a guild-tower boss scene. Once the boss score reaches the first
	/// awaken entry's duration, it starts the ex-form change. A duration of 0 means no awakening is
	/// configured, so nothing happens.
	/// </summary>
	private void UpdateGuildTowerBossExMode()
	{
		if(this.TestMode)	return;
		if(ManagerCS.instance.GameType!=GAME_TYPE.GUILDTOWER_GAME_TYPE )	return;
		if(!ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss)	return;
		if(ManagerCS.instance.GuildTowerRushStartData.bossAwakenIDSeqs[0].duration==0)			return;

		if( ManagerCS.instance.GuildTowerRushStartData.bossAwakenIDSeqs[0].duration <= (int)this.nGuildTowerBossScore )
		{
			// bossSeqID 1 marks the switch as already done, so the change starts only once even
			// though the score stays above the threshold.
			if(ManagerCS.instance.GuildTowerRushEndData.bossSeqID==1 )	return;
			this.TurnGuildTowerBossEx = true;
			this.bGuildTowerBossExChange = true;
			// Setting bossSeqID here also shifts the boss category that getGuildTowerCateId
			// reports, and the damage slot that GetGuildTowerBossDamageHP reads.
			ManagerCS.instance.GuildTowerRushEndData.bossSeqID = 1;
			this.startGuildTowerBossChangeExMode();
		}
	}
	/// <summary>
	/// Freezes the leader and supporters first, then plays the boss's ex-change animation. If no
	/// devil monster is alive, only the freeze happens.
	/// </summary>
	private void startGuildTowerBossChangeExMode()
	{
		stopAllActionsInGuildTowerBoss();
		if(null!=getDevilMonsterAction())
		{
			this.getDevilMonsterAction().ExBossChangeAnimation();
		}
	}
	/// <summary>
	/// Assumes LeaderList[0] is the leader. Every supporter is stopped whether active or not, and
	/// restartAllActionsInGuildTowerBoss undoes this.
	/// </summary>
	private void stopAllActionsInGuildTowerBoss()
	{
		LeaderList[(int)(0)].GetComponent<LeaderAction>().SetStop();
		SupporterAction tempSupportAction;
		for (int i = 0; i < SupportList.Count; i++)
		{
			tempSupportAction = SupportList[i].GetComponent<SupporterAction>();
			tempSupportAction.SetStop();
		}
	}
	/// <summary>
	/// Puts the devil boss back at its start point and the leader at its start position facing the
	/// boss. Active supporters are then placed in a V behind the leader: two slots 3 units back and
	/// to the sides, two slots 6 units back.
	/// </summary>
	private void setPosAllActionsInGuildTowerBoss()
	{
		if(null==getDevilMonsterAction())	return;
		this.getDevilMonsterAction().SetStartPos();
		Vector3 vPos = this.getDevilMonsterAction().transform.position;

		LeaderAction ActScript = LeaderList[(int)(0)].GetComponent<LeaderAction>();
		LeaderList[0].GetComponent<LeaderAction>().TutorialSetLeader( ActScript.StartPosition , vPos );
		this.getDevilMonsterAction().SetMonsterDirection(LeaderList[0].transform.position,0f);

		Vector3[] vList = new Vector3[]{
			LeaderList[(int)(0)].transform.position+new Vector3(-3.0f,0f,-3f),
			LeaderList[(int)(0)].transform.position+new Vector3(3.0f,0f,-3f),
			LeaderList[(int)(0)].transform.position+new Vector3(-6.0f,0f,-6f),
			LeaderList[(int)(0)].transform.position+new Vector3(6.0f,0f,-6f),
		};
		// idx counts only active supporters, so inactive ones take no slot and the next active one
		// gets the next free position.
		int idx = 0;
		SupporterAction tempSupportAction;
		for (int i = 0; i < SupportList.Count; i++)
		{
			tempSupportAction = SupportList[i].GetComponent<SupporterAction>();
			if(!tempSupportAction.GetActive())	continue;
			tempSupportAction.SetPos(vList[idx]);
			tempSupportAction.SetSupporterDirection(vPos);
			idx++;
		}
	}
	/// <summary>
	/// Refreshes the boss HP-bar sprite with the ex-form category, clears the pending-change flag
	/// that UpdateGuildTowerBossExMode set, and re-evaluates event mode.
	/// </summary>
	public void SetGuildTowerBossExMode()
	{
		this.setDevilBossImage(GAME_TYPE.GUILDTOWER_GAME_TYPE);
		this.TurnGuildTowerBossEx = false;
		this.GetIsEventMode();
		this.SetEventMode();
	}
	/// <summary>
	/// Resumes the party frozen by startGuildTowerBossChangeExMode. It then has ManagerCS apply the
	/// ex-boss data from the start data, and spawns only the replacement boss.
	/// </summary>
	public void setGuildTowerBossExModeAfterBossCamera()
	{
		this.restartAllActionsInGuildTowerBoss();
		ManagerCS.instance.SetGuildTowerBossExMode(ManagerCS.instance.GuildTowerRushStartData);
		this.pMobPatternManager.CreateExBoss();//일반 몬스터 생성하지 않고 보스만 체인지
	}
	/// <summary>
	/// Counterpart of stopAllActionsInGuildTowerBoss: releases the leader hold and cancels each
	/// supporter's stop.
	/// </summary>
	private void restartAllActionsInGuildTowerBoss()
	{
		LeaderList[(int)(0)].GetComponent<LeaderAction>().SetLeaderHold_Off();
		SupporterAction tempSupportAction;
		for (int i = 0; i < SupportList.Count; i++)
		{
			tempSupportAction = SupportList[i].GetComponent<SupporterAction>();
			tempSupportAction.SetStopCancel();
		}
	}
	/// <summary>
	/// Linear scan that returns the first enemy whose MonsterAction is of DEVIL_MONSTER_TYPE,
	/// skipping null entries and objects without MonsterAction. It returns null when there is none.
	/// Callers call it repeatedly, so each call repeats the scan.
	/// </summary>
	private MonsterAction getDevilMonsterAction()
	{
		MonsterAction DevilMonster = null;
		for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
		{
			if(null==ManagerCS.instance.EnemyList[i])	continue;
			DevilMonster = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
			if(null!=DevilMonster)
			{
				if(DevilMonster.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
				{
					return DevilMonster;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Before the ex switch (bossSeqID 0) the category is the tower type itself. After it, towers
	/// below DefineClass.DifferentRule_TowerIdx shift by 4 and the rest by 1. Example: towertype 2
	/// with bossSeqID 1 gives 6.
	/// </summary>
	private int getGuildTowerCateId()
	{
		int id = ManagerCS.instance.GuildTowerRushEndData.towertype;
		if (ManagerCS.instance.GuildTowerRushEndData.bossSeqID > 0)
		{
			if (ManagerCS.instance.GuildTowerRushEndData.towertype < DefineClass.DifferentRule_TowerIdx)
			{
				id = ManagerCS.instance.GuildTowerRushEndData.towertype + 4;
			}
			else
			{
				id = ManagerCS.instance.GuildTowerRushEndData.towertype + 1;
			}
		}
		return id;
	}

	/// <summary>
	/// Chooses the HP-bar sprite "babel_hp" plus a category number. Tower rush uses the raw tower
	/// type; guild tower and twist dungeon pass theirs through Correct_For_TowerRush_Idx. Only the
	/// tower-rush and twist cases call MakePixelPerfect, and any other game type leaves the sprite
	/// unchanged.
	/// </summary>
	private void setDevilBossImage(GAME_TYPE _type)
	{
		UISprite DevilBossCategory = null;
		switch(_type)
		{
			case GAME_TYPE.TOWERRUSH_GAME_TYPE:
				DevilBossCategory = this.TowerBossInfo_UI.GetComponent<UISprite>();
				DevilBossCategory.spriteName = string.Format("babel_hp{0}", ManagerCS.instance.TowerRushEndData.towertype);
				DevilBossCategory.MakePixelPerfect();
				break;
			case GAME_TYPE.GUILDTOWER_GAME_TYPE:
				DevilBossCategory = this.GuildTowerBossInfo_UI.GetComponent<UISprite>();				
				DevilBossCategory.spriteName = string.Format("babel_hp{0}", Correct_For_TowerRush_Idx(this.getGuildTowerCateId()));
				break;
			case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
				DevilBossCategory = this.TowerBossInfo_UI.GetComponent<UISprite>();				
				DevilBossCategory.spriteName = string.Format("babel_hp{0}", 
					Correct_For_TowerRush_Idx(ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bossmap.towertype));
				DevilBossCategory.MakePixelPerfect();
				break;
		}
	}

	/// <summary>
	/// Maps a tower type to a sprite number: 100 plus the category for the normal kind, 1000 plus
	/// the category for the hero kind. Below DifferentRule_TowerIdx, types above 4 are hero and
	/// fold back with (Type % 5) + 1. Examples: Type 3 gives 103, Type 6 gives (6 % 5) + 1 = 2 and
	/// so 1002, Type 9 gives 1005.
	/// </summary>
	private int Correct_For_TowerRush_Idx(int Type)
	{
		bool IsHero = false;
		bool IsDifferentRule = Type >= DefineClass.DifferentRule_TowerIdx;

		int returnType = 0;

		int cat_Idx = 0;

		if(IsDifferentRule)
		{
			IsHero = ((Type - DefineClass.DifferentRule_TowerIdx+1) % 2 == 0) ? true : false; // 1 3 5 7 = 용, 2, 4, 6, 8 = 영웅

			// In the different-rule range the category is Type / 2 rounded up, so two neighbouring
			// types share one category. An odd Type such as 11 gives CeilToInt(5.5) = 6.
			float temp = Type / 2.0f;

			cat_Idx = Mathf.CeilToInt(temp);
		}
		else
		{
			IsHero = (Type > 4) ? true : false;

			if(IsHero)
			{
				cat_Idx = (Type % 5) + 1;
			}
			else
			{
				cat_Idx = Type;
			}
		}

		if(IsHero)
		{
			returnType = 1000+cat_Idx;
		}
		else
		{
			returnType = 100+cat_Idx;
		}

		return returnType;
	}
	/// <summary>
	/// True when the current scene's tower-rush data marks it as a boss scene.
	/// </summary>
	private bool IsDevilMonsterBossMode()
	{
		return ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss;
	}
	/// <summary>
	/// Sets bDestroyMonster first, which makes the passive checks and CheckGravityEnemy return at
	/// once from then on. Ordinary monsters are left to die through HP 0, while spawn-type monsters
	/// and goblins have their navigation ended and their objects destroyed. Destroyed entries stay
	/// in EnemyList and compare equal to null afterwards, which the null skips elsewhere rely on.
	/// </summary>
	private void DeathAllMonster()
	{
		this.bDestroyMonster = true;
		MonsterAction ActScript = null;
		for (int i = 0; i < ManagerCS.instance.EnemyList.Count; i++)
		{
			if(null==ManagerCS.instance.EnemyList[i])	continue;
			ActScript = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>();
			if( null!=ActScript)
			{
				if(false==ActScript.IsSpawnType)
				{
					ActScript.MonsterHP=(Inzaghi)0;
				}
				else
				{
					if (ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>() != null)
						ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>().EndNavMesh();


					UnityEngine.Object.Destroy(ManagerCS.instance.EnemyList[i]);
				}
			}
			else
			{
				GoblinAction GoblinActScript = ManagerCS.instance.EnemyList[i].GetComponent<GoblinAction>();
				if(null!=GoblinActScript)
				{
					GoblinActScript.EndNavMesh();
					UnityEngine.Object.Destroy(ManagerCS.instance.EnemyList[i]);	
				}
			}
		}
	}



	/// <summary>
	/// Test hook with the same guards as UpdateGuildTowerBossExMode. It writes slot 0's damageHP as
	/// (awaken duration minus GuildRaid_Boss_TryBonusScore) times GuildRaid_NomBossScoreDivide,
	/// truncated to int.
	/// </summary>
	public void TestChangeExMode()
	{
		if(this.TestMode)	return;
		if(ManagerCS.instance.GameType!=GAME_TYPE.GUILDTOWER_GAME_TYPE )	return;
		if(!ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].TowerRushData.bBoss)	return;
		if(ManagerCS.instance.GuildTowerRushStartData.bossAwakenIDSeqs[0].duration==0)			return;

		ManagerCS.instance.GuildTowerRushEndData.bossEngaList[0].damageHP
				=(int)((ManagerCS.instance.GuildTowerRushStartData.bossAwakenIDSeqs[0].duration-ServerCommon.GameConstraints.GuildRaid_Boss_TryBonusScore)
				*ServerCommon.GameConstraints.GuildRaid_NomBossScoreDivide );
	}

    /// <summary>
    /// Turns an area and stage into one running stage number: stage + 72 + 10 * (area - 1).
    /// Example: area 2, stage 3 gives 3 + 72 + 10 = 85.
    /// </summary>
    private int CalcContinentWorldDimensionStageNumber(int area, int stage)
    {
        stage += 72;
        area--;
        stage += 10 * area;

        return stage;
    }

    /// <summary>
    /// Applies the leader's eye-catching passive to every monster whose animation object is active.
    /// Monsters without an animation object are skipped.
    /// </summary>
    public void Passive_EyeCatchingCheck()
    {
        if (this.bDestroyMonster == true) return;

        List<GameObject> EnemyList = ManagerCS.instance.EnemyList;
        GameObject LeaderObject = ManagerCS.instance.LeaderObject;
        LeaderAction LeaderActScript = null;

        if (LeaderObject != null)
        {
            LeaderActScript = LeaderObject.GetComponent<LeaderAction>();
            // Without an active eye-catching passive there is nothing to apply this frame.
            if (LeaderActScript.GetBEyeCatchingActive() == false) return;
        }

        // 2. Leader EyeCatchingInfo 정보 있는경우
        if (LeaderObject != null)
        {
            for (int k = 0; k < EnemyList.Count; k++)
            {
                if (EnemyList[k] == null) continue;

                MonsterAction MA = EnemyList[k].GetComponent<MonsterAction>();
                if (MA != null)
                {
                    if (MA.AnimationObject != null)
                    {
                        if (MA.AnimationObject.activeSelf == false) continue;
                    }
                    else
                    {
                        continue;
                    }
                    // EnemyList의 모든 몬스터에게 도발 활성화
                    if (LeaderActScript != null && LeaderActScript.GetBPassiveEffectStart() == true)
                    {
                        MA.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, false, LeaderActScript);
                    }
                }
            }

            if (LeaderActScript != null)
            {
                // Clearing the start flag makes the effect creation a one-shot: later calls find
                // GetBPassiveEffectStart false and skip every monster until the leader sets it
                // again.
                LeaderActScript.SetBPassiveEffect(false);
            }
        }
    }

    /// <summary>
    /// Keeps the leader's gravity-area debuff on at most four monsters inside the zone's radius.
    /// GravityAreaTarget holds monster IDs and is shared with CheckGravityEnemy. When the leader
    /// has died, the debuff is lifted from every tracked target and the list is emptied.
    /// </summary>
    public void Passive_GravityAreaCheck()
    {
        if (this.bDestroyMonster == true) return;

        // Cap on debuffed monsters. The branches below compare against it and against one more
        // than it, so the two cases are "at most 4 in range" and "5 or more in range".
        int GRAVITY_AREA_MAX_TARGET_COUNT = 4;

        List<GameObject> EnemyList = ManagerCS.instance.EnemyList;
        GameObject LeaderObject = ManagerCS.instance.LeaderObject;
        LeaderAction LeaderActScript = null;

        if (LeaderObject != null)
        {
            LeaderActScript = LeaderObject.GetComponent<LeaderAction>();

            if (LeaderActScript != null && LeaderActScript.IsHeroDeath == true)
            {
                if (LeaderActScript.GravityAreaTarget.Count == 0) return;

                if (EnemyList != null)
                {
                    for (int k = 0; k < EnemyList.Count; k++)
                    {
                        if (EnemyList[k] == null) continue;

                        MonsterAction MA = EnemyList[k].GetComponent<MonsterAction>();
                        if (MA != null && LeaderActScript.GravityAreaTarget.Contains(MA.getMonsterID()) == true)
                        {
                            int IDX;
                            if (LeaderActScript.IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out IDX) == true)
                            {
                                MA.StopEffectCoroutine();
                                MA.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, LeaderActScript.pLeaderData.PassiveSkillList[IDX]);
                            }
                        }
                    }
                    LeaderActScript.GravityAreaTarget.Clear();
                }
            }

            // Past the death cleanup, the function continues only while the gravity-area passive
            // is active.
            if (LeaderActScript.GetBGravityAreaActive() == false) return;
        }

        // GravityArea 넓이 정보 얻기
        float GravityAreaRange = 0.0f;
        // The range is the SphereCollider radius of the passive's "e_gravity_zone" effect object.
        // If several gravity passives match, the last one found sets the range, and a range of 0
        // stops the whole check.
        if (LeaderObject != null)
        {
            for (int i = 0; i < LeaderActScript.pLeaderData.PassiveSkillList.Count; i++)
            {
                if (LeaderActScript.pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
                {
                    if (LeaderActScript.pLeaderData.PassiveSkillList[i].PassiveEffectObjectList != null)
                    {
                        if (LeaderActScript.pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Find(
                            x => x.name.Contains("e_gravity_zone")) != null)
                        {
                            GameObject GravityEffect = LeaderActScript.pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Find(
                            x => x.name.Contains("e_gravity_zone"));
                            SphereCollider sphere = GravityEffect.GetComponent<SphereCollider>();

                            if (sphere != null)
                            {
                                GravityAreaRange = sphere.radius;
                            }
                        }
                    }
                }
            }

            if (GravityAreaRange == 0.0f) return;

            // Holds EnemyList indices, not monster IDs, so later lookups go back through
            // EnemyList.
            List<int> GravityValidMonsterList = new List<int>();
            for (int k = 0; k < EnemyList.Count; k++)
            {
                if (EnemyList[k] == null) continue;

                MonsterAction MA = EnemyList[k].GetComponent<MonsterAction>();
                if (MA != null)
                {
                    if (MA.AnimationObject != null)
                    {
                        if (MA.AnimationObject.activeSelf == false) continue;
                    }
                    else
                    {
                        continue;
                    }
                    // Distance 구하기
                    float MonLeaderDistance = Vector3.Distance(LeaderActScript.transform.position, MA.transform.position);
                    // 범주 안에 있는 몬스터 GravityValidMonsterList에 추가하기
                    if (MonLeaderDistance < GravityAreaRange)
                    {
                        // A monster exactly at the radius is neither added here nor counted as
                        // leaving below; only a distance strictly above the range releases a
                        // target.
                        GravityValidMonsterList.Add(k);
                    }

                    // Dead monsters are dropped from the candidates even when in range, so they
                    // never receive a new debuff.
                    if (MA.GetMonsterDeath() == true)
                    {
                        GravityValidMonsterList.Remove(k);
                    }

                    // 이미 효과에 걸려있는 몬스터가 범주 바깥으로 벗어나는 경우
                    for (int j = 0; j < LeaderActScript.GravityAreaTarget.Count; j++)
                    {
                        int IDX;
                        // Releases a target once it has moved beyond the range, removing both the
                        // tracked ID and its debuff. The release happens only while the leader
                        // still has the matching gravity passive.
                        if (LeaderActScript.GravityAreaTarget[j] == MA.getMonsterID() && MonLeaderDistance > GravityAreaRange && LeaderActScript.IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out IDX) == true)
                        {
                            LeaderActScript.GravityAreaTarget.Remove(MA.getMonsterID());
                            MA.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, LeaderActScript.pLeaderData.PassiveSkillList[IDX]);
                            MA.StopEffectCoroutine();
                        }
                    }
                }
            } // GravityValidMonsterList 설정끝


            // 몬스터 중에서 효과가 해제된 몬스터에게 컨택 있는지 확인하면서 체크되어있는 개수인거 확인하고 일치 안하는 경우 채우기
            if (GravityValidMonsterList.Count < GRAVITY_AREA_MAX_TARGET_COUNT + 1)
            {
                // With at most four candidates, every candidate not already targeted is added in
                // list order until the list is exhausted. Example: targets {A}, candidates A, B, C
                // leaves targets A, B, C.
                int GravityTargetCount = LeaderActScript.GravityAreaTarget.Count;
                if (GravityTargetCount >= GRAVITY_AREA_MAX_TARGET_COUNT) return;

                for (int p = 0; p < GravityValidMonsterList.Count; p++)
                {
                    if (EnemyList[GravityValidMonsterList[p]] == null) continue;

                    MonsterAction MA = EnemyList[GravityValidMonsterList[p]].GetComponent<MonsterAction>();

                    if (MA != null)
                    {
                        if (LeaderActScript.GravityAreaTarget.Contains(MA.getMonsterID())) continue;
                        // Registering the ID first lets the Contains check skip this monster on
                        // later calls, so the debuff and effect are applied once per entry into
                        // the zone.
                        LeaderActScript.GravityAreaTarget.Add(MA.getMonsterID());
                        //몬스터에게 디버프 주기
                        MA.SetSkillThirdBuffData(LeaderActScript.pLeaderData);
                        //이펙트 생성
                        MA.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, false, LeaderActScript);
                    }
                } // EnemyList에 있는 몬스터정보와 GravityValidMonsterList를 참고해서 GravityAreaTarget를 채우는 과정
                GravityTargetCount = LeaderActScript.GravityAreaTarget.Count;

                if (GravityTargetCount >= GRAVITY_AREA_MAX_TARGET_COUNT) return;
            }
            // 무조건 체크되는 몬스터에서 타겟수 채우는 경우
            else if (GravityValidMonsterList.Count >= GRAVITY_AREA_MAX_TARGET_COUNT + 1)
            {
                // With five or more candidates, random ones are picked until four are targeted;
                // picks already in the list are skipped and drawn again. Example: six in range and
                // one already targeted means three more random, distinct picks.
                int GravityTargetCount = LeaderActScript.GravityAreaTarget.Count;
                if (GravityTargetCount >= GRAVITY_AREA_MAX_TARGET_COUNT) return;

                int temp = 0;
                while (GravityTargetCount < GRAVITY_AREA_MAX_TARGET_COUNT)
                {
                    temp = GravityValidMonsterList[UnityEngine.Random.Range(0, GravityValidMonsterList.Count)];
                    if (EnemyList[temp] == null) continue;

                    MonsterAction MA = EnemyList[temp].GetComponent<MonsterAction>();
                    if (MA != null)
                    {
                        if (LeaderActScript.GravityAreaTarget.Contains(MA.getMonsterID())) continue;
                        LeaderActScript.GravityAreaTarget.Add(MA.getMonsterID());
                        //몬스터에게 디버프 주기
                        MA.SetSkillThirdBuffData(LeaderActScript.pLeaderData);
                        //이펙트 생성
                        MA.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, false, LeaderActScript);
                    }
                    // The loop condition uses the fresh count, so the loop ends as soon as the
                    // fourth target is registered.
                    GravityTargetCount = LeaderActScript.GravityAreaTarget.Count;
                }
            }
        }
    }

    /// <summary>
    /// Counterpart of Passive_EyeCatchingCheck. When the leader signals that eye-catching has
    /// ended, it clears passive effects and provocation from every monster, then resets the end
    /// flag so this runs once per end.
    /// </summary>
    public void UpdateEyeCatchingSkillEnd()
    {
        if (this.bDestroyMonster == true) return;

        List<GameObject> EnemyList = ManagerCS.instance.EnemyList;
        GameObject LeaderObject = ManagerCS.instance.LeaderObject;
        LeaderAction LeaderActScript = null;

        if (LeaderObject != null)
        {
            LeaderActScript = LeaderObject.GetComponent<LeaderAction>();
        }

        if (LeaderActScript == null) return;
        if (LeaderActScript.GetBEyeCatchingActiveEnd() == false) return;

        // 2. Leader EyeCatchingInfo 정보 있는경우
        if (LeaderActScript.GetBEyeCatchingActiveEnd() == true)
        {
            for (int k = 0; k < EnemyList.Count; k++)
            {
                if (EnemyList[k] == null) continue;
                // EnemyList의 모든 몬스터에게 도발 비 활성화
                MonsterAction MA = EnemyList[k].GetComponent<MonsterAction>();
                if (MA != null)
                {
                    MA.RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.NONE_TYPE);
                    MA.ProvocationObject(false, null);
                }
            }
            LeaderActScript.SetBEyeCatchingActiveEnd(false);
        }
    }

    /// <summary>
    /// Drops a monster from the gravity targets so its slot can be refilled by the next
    /// Passive_GravityAreaCheck. With the default MonsterId of -1, the monster is looked up through
    /// EnemyList[idx]; otherwise the given ID is removed directly. The debuff itself is not touched
    /// here.
    /// </summary>
    public void CheckGravityEnemy(int idx, int MonsterId = -1)
    {
        if (this.bDestroyMonster == true) return;

        GameObject LeaderObject = ManagerCS.instance.LeaderObject;
        LeaderAction LeaderActScript = null;

        if (LeaderObject != null)
        {
            LeaderActScript = LeaderObject.GetComponent<LeaderAction>();
            if (LeaderActScript.GetBGravityAreaActive() == false)
            {
                return;
            }
        }
        if (LeaderActScript == null) return;

        if (MonsterId <= -1)
        {
            if (LeaderActScript.GravityAreaTarget.Count > 0)
            {
                if (LeaderActScript.GravityAreaTarget != null)
                {
                    if (ManagerCS.instance.EnemyList[idx] == null) return;
                    MonsterAction MA = ManagerCS.instance.EnemyList[idx].GetComponent<MonsterAction>();
                    if (MA != null && LeaderActScript.GravityAreaTarget.Contains(MA.getMonsterID()) == true)
                    {
                        LeaderActScript.GravityAreaTarget.Remove(MA.getMonsterID());
                    }

                }
            }
        }
        else
        {
            if (LeaderActScript.GravityAreaTarget.Contains(MonsterId) == true)
            {
                LeaderActScript.GravityAreaTarget.Remove(MonsterId);
            }
        }
    }

    /// <summary>
    /// Toggles the skill bar between normal skill icons and super-awaken icons, and flips the
    /// shared bSwapAwakenSkill flag that UpdateSwapBtnColor reads. Slots are matched by index, so
    /// the arrays must be at least as long as the loop bounds.
    /// </summary>
    public void AwakenSkillSwapBtn()
    {
        if (ManagerCS.instance.bSwapAwakenSkill == true)
        {
            for (int i = 0; i < this.SkillIcon.Length; i++)
            {
                this.AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
                this.SkillPrimary2TimerImage[i].gameObject.SetActive(false);

                this.SkillIcon[i].transform.FindChild("icon").gameObject.SetActive(true);
                this.SkillTimerImage[i].gameObject.SetActive(true);
            }

            ManagerCS.instance.bSwapAwakenSkill = false;
        }
        else
        {
			int MaxSlot = this.AwakenPrimarySkillIcon.Length;
			// The MO dungeon shows only three awaken slots whatever the array length.
			if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE){ MaxSlot = 3; }

            for (int i = 0; i < MaxSlot; i++)
            {
                this.SkillIcon[i].transform.FindChild("icon").gameObject.SetActive(false);
                this.SkillTimerImage[i].gameObject.SetActive(false);

                this.AwakenPrimarySkillIcon[i].gameObject.SetActive(true);
                this.SkillPrimary2TimerImage[i].gameObject.SetActive(true);
            }

            // Only slot 0's timer fills are reset when switching to the awaken view.
            this.SkillTimerImage[0].fillAmount = 0.0f;
            this.SkillPrimary2TimerImage[0].fillAmount = 0.0f;

            ManagerCS.instance.bSwapAwakenSkill = true;
        }
    }

    /// <summary>
    /// True as soon as the leader or any non-null supporter can use its super-awaken skill; false
    /// when none can.
    /// </summary>
    public bool EvenOneAwakenSkillPossible()
    {
        if (ManagerCS.instance.LeaderObject != null)
        {
            LeaderAction LeaderActScript = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();

            if (LeaderActScript.GetPrimary2SkillActivePossible() == true)
            {
                return true;
            }
        }

        for (int k = 0; k < this.SupportList.Count; k++)
        {
            if (this.SupportList[k] == null) continue;

            SupporterAction SupporterActScript = this.SupportList[k].GetComponent<SupporterAction>();

            if (SupporterActScript.GetPrimary2SkillActivePossible() == true)
            {
                return true;
            }
        }

        return false;
    }

    private void SuperAwakenPrimary2SkillAllOff()
    {
        for (int i = 0; i < this.AwakenPrimarySkillIcon.Length; i++)
        {
            this.AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// In auto mode, each awaken icon is shown only while its character can use the skill. Slot 0
    /// is the leader and slot k + 1 is supporter k.
    /// </summary>
    private void CheckAutoModePrimary2SkillActive()
    {

        if (this.IsAutoMode() == true)
        {
            if (ManagerCS.instance.LeaderObject != null)
            {
                LeaderAction LeaderActScript = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();

                if (LeaderActScript.GetPrimary2SkillActivePossible() == true)
                {
                    this.AwakenPrimarySkillIcon[0].gameObject.SetActive(true);
                }
                else
                {
                    this.AwakenPrimarySkillIcon[0].gameObject.SetActive(false);
                }
            }

            for (int k = 0; k < this.SupportList.Count; k++)
            {
                if (this.SupportList[k] == null) continue;

                SupporterAction SupporterActScript = this.SupportList[k].GetComponent<SupporterAction>();

                if (SupporterActScript.GetPrimary2SkillActivePossible() == true)
                {
                    this.AwakenPrimarySkillIcon[k + 1].gameObject.SetActive(true);
                }
                else
                {
                    this.AwakenPrimarySkillIcon[k + 1].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The MO dungeon keeps its own auto-move flag; every other game type uses the shared one.
    /// </summary>
    public bool IsAutoMode()
    {
        bool ruleAutoMode = false;

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            ruleAutoMode = ManagerCS.instance.IsMO_AutoMoveMode;
        }
        else
        {
            ruleAutoMode = ManagerCS.instance.IsAutoMoveMode;
        }

        return ruleAutoMode;
    }

    /// <summary>
    /// Charges the party's super-awaken battle points each tick. It does nothing in the twist
    /// dungeon while the AnchorCD panel is hidden, and in the MO dungeon before MOIsStart.
    /// </summary>
    private void CheckNaturalRecoveryChargeBP()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE &&
            InGameUI.transform.FindChild("AnchorCD").gameObject.activeSelf == false)
        {
            return;
        }

        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            if (this.MOIsStart == false) return;
        }

        if (ManagerCS.instance.LeaderObject != null)
        {
            LeaderAction LeaderActScript = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();

            // When the leader is dead, all battle points are reset and every button effect is
            // turned off instead of charging, using the same slot mapping as the icons: leader 0,
            // supporter k at k + 1.
            if (LeaderActScript.IsHeroDeath == true)
            {
                LeaderActScript.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
                this.DeActiveAwakenPrimary2SkillBtnEff(0);

                for (int k = 0; k < this.SupportList.Count; k++)
                {
                    if (this.SupportList[k] == null) continue;

                    SupporterAction SupporterActScript = this.SupportList[k].GetComponent<SupporterAction>();

                    SupporterActScript.pSupporterData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
                    this.DeActiveAwakenPrimary2SkillBtnEff(k + 1);
                }

                return;
            }

            LeaderActScript.UpdateNaturalRecoveryChargeBP();

            for (int k = 0; k < this.SupportList.Count; k++)
            {
                if (this.SupportList[k] == null) continue;

                SupporterAction SupporterActScript = this.SupportList[k].GetComponent<SupporterAction>();

                SupporterActScript.UpdateNaturalRecoveryChargeBP();
            }
        }
    }

    /// <summary>
    /// Only while the swap button is shown: orange marks the awaken view and brown the normal view,
    /// applied to the sprite and to both button states so hovering does not undo it.
    /// </summary>
    private void UpdateSwapBtnColor()
    {
        if (this.AwakenSkillSwapBtnObj != null && this.AwakenSkillSwapBtnObj.activeSelf == true)
        {
            if (ManagerCS.instance.bSwapAwakenSkill == true)
            {
                this.AwakenSkillSwapBtnObj.GetComponent<UISprite>().color = this.ColorOrange;
                this.AwakenSkillSwapBtnObj.GetComponent<UIButton>().defaultColor = this.ColorOrange;
                this.AwakenSkillSwapBtnObj.GetComponent<UIButton>().hover = this.ColorOrange;
            }
            else
            {
                this.AwakenSkillSwapBtnObj.GetComponent<UISprite>().color = this.ColorBrown;
                this.AwakenSkillSwapBtnObj.GetComponent<UIButton>().defaultColor = this.ColorBrown;
                this.AwakenSkillSwapBtnObj.GetComponent<UIButton>().hover = this.ColorBrown;
            }
        }
    }

    /// <summary>
    /// Builds one MoBossEffect per boss-raid table row, loading its target, main and dying effects
    /// from Resources under "Re_Effect/". The value "none" leaves that field null. Entries are
    /// appended, so calling this twice duplicates the list.
    /// </summary>
    private void LoadMoBossEffectResources()
    {
        List<BossRaidStatusTable.BossEffectInfo> temp = TableManagerCS.instance.BossRaidStatusTable.bosseffectinfo;

        for (int i = 0; i < temp.Count; i++)
        {
            MoBossEffect skill = new MoBossEffect();

            skill.skillno = temp[i].skillno;

            if (!temp[i].targetEffect.Equals("none"))
            {
                skill.targetEffectObj = UnityEngine.Resources.Load("Re_Effect/" + temp[i].targetEffect) as GameObject;
            }

            if (!temp[i].mainEffect.Equals("none"))
            {
                skill.mainEffectObj = UnityEngine.Resources.Load("Re_Effect/" + temp[i].mainEffect) as GameObject;
            }

            if (!temp[i].dyingEffect.Equals("none"))
            {
                skill.dyingEffectObj = UnityEngine.Resources.Load("Re_Effect/" + temp[i].dyingEffect) as GameObject;
            }

            this.MoBossEffectList.Add(skill);
        }

        this.MoObjectUnitResource = ManagerCS.instance.GetMonsterPrefab("ObjectUnit");
    }

    /// <summary>
    /// Prepares a MO boss-raid battle. It hides every skill icon but the first, reads the character
    /// list from the start-combat notification JSON, resets the per-battle lists and loads the
    /// characters. It then switches off all three auto modes and every awaken button effect.
    /// </summary>
    private void InitMoData()
    {
        for (int i = 1; i < this.SkillIcon.Length; i++)
        {
            this.SkillIcon[i].gameObject.SetActive(false);
        }

        StartCombatNotificationData startCombatNotification = JsonConvert.DeserializeObject<StartCombatNotificationData>(NetworkCS.MOStorage.Values.StartCombatNotification.gameDatasJSON);
        this.MoDataList = startCombatNotification.characterList;

        // The lists are replaced with new empty ones, so data from an earlier battle does not
        // carry over.
        this.MoUserDataList = new List<MoUserData>();
        this.MoSaveDataList = new List<MoSaveData>();
        this.MoEffectObjectList = new List<MoEffectData>();

        this.MoLeaderDataList = new List<MoSaveData>();
        this.MoCombatUnitDataList = new List<CombatUnitData>();

        this.Accidx = NetworkCS.UserAccount.pid;

        SetCharactorLoad(startCombatNotification.characterList);

        this.bBossRaidLoad = true;

        // Clears the popup manager's current-popup list.
        PopupManager.CurrentPops.Clear();

        MOConnection.instance.bRevKeepAlive = true;

        ManagerCS.instance.IsAutoMoveMode = false;
        ManagerCS.instance.IsAutoSkillMode = false;
        ManagerCS.instance.IsAutoGoblinMode = false;

        for (int i = 0; i < this.AwakenPrimary2SkillBtnEff.Length; i++)
        {
            this.DeActiveAwakenPrimary2SkillBtnEff(i);
        }
    }
}
