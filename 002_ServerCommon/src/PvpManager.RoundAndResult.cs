/*
 * Judges how PVP, guild-war and arena-tournament fights end, advances guild-war rounds, and keeps
 * the timer, HP gauges, result panel and damage/heal statistics up to date. Per-frame methods read
 * the hero objects in MyTeam and EnemyTeam through their PvpAction components. They stop acting
 * once bEndArena, bEndGuildPvp or bGoNextRound is set. Plain PVP ends through SendEndArena. Guild
 * and tournament fights end each round through a judge call: GuildPvpRoundJudgeCheck records the
 * round in list_Rounds and then starts either GoNextRound, which rebuilds the teams, or FinishPVP,
 * which sends every recorded round to the server. The statistics helpers sum per-hero counters for
 * the result panel's tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.WorldArena;
using ServerCommon.GuildConquest;
using Soccer;
using System.Threading;
using GuildWar = ServerCommon.GuildConquest.GuildWar;

public partial class PvpManager : MonoBehaviour 
{
    /// <summary>
    /// Ends a plain PVP match as soon as one side has nobody left standing; guild and tournament
    /// types are skipped here because UpdateCheckGuildResult judges them by round.
    /// </summary>
    private void UpdateCheckResult()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
            return;

		if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
            return;
		
        if (bEndArena == true)
            return;

		// Despite their names, each flag turns true when any member of that side is still alive or
		// has an active RESERVATION_TYPE passive, so true means "this side still has someone
		// standing".
		bool isMyDie = false;
		bool isEnemyDie = false;

		PvpAction action = null;
		for (int i = 0; i < EnemyTeam.Length; i++) 
		{
			if (EnemyTeam[i] == null)
				continue;

			action =  EnemyTeam[i].GetComponent<PvpAction>();

		    int n = -1;
            // IsCorrectPassive returns the passive's position through n, and n is only used to
            // index PassiveSkillList when the call returns true.
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
            {
                if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                {

                }
                else
                {
                    isEnemyDie = true;
                }
            }
			if(action.IsHeroDeath == false)
            {
				isEnemyDie = true;
            }
        }
		
		for (int i = 0; i < MyTeam.Length; i++) 
		{
			if (MyTeam[i] == null)
				continue;

            action =  MyTeam[i].GetComponent<PvpAction>();

            int n = -1;
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
            {
                if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                {
                }
                else
                {
                    isMyDie = true;
                }                
            }
			if(action.IsHeroDeath == false)
            {
				isMyDie = true;
            }
        }


		// Outcomes: my side standing and enemy not gives SendEndArena(true); my side not standing
		// gives SendEndArena(false) whatever the enemy state, so a double knockout counts as a
		// loss; both standing does nothing and the fight goes on. bEndArena then makes later
		// frames return early.
		if(isMyDie == true)
            {
                if(isEnemyDie == false)
                {
                    SetPvpTeamReady();
                    SendEndArena(true);
                    bEndArena = true;
                    SoundBGM.instance.Stop();
                }
            }
		else
            {
                SetPvpTeamReady();
                SendEndArena(false);
                bEndArena = true;
                SoundBGM.instance.Stop();
            }

		

    }

    /// <summary>
    /// Round-end check for guild and tournament fights, using the same standing test as
    /// UpdateCheckResult. It returns while bGoNextRound is set so a finished round is judged only
    /// once while the next one is being built.
    /// </summary>
    void UpdateCheckGuildResult()
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
            return;

        if (bEndGuildPvp == true)
            return;
        
        if (bGoNextRound == true)
            return;

        bool isMyDie = false;
        bool isEnemyDie = false;

        PvpAction action = null;
        for (int i = 0; i < EnemyTeam.Length; i++)
        {
            if (EnemyTeam[i] == null)
                continue;

            action = EnemyTeam[i].GetComponent<PvpAction>();

            

            int n = -1;
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
            {
                if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                {

                }
                else
                {
                    isEnemyDie = true;
                }
            }
            if (action.IsHeroDeath == false)
            {
                isEnemyDie = true;
            }
        }

        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] == null)
                continue;

            action = MyTeam[i].GetComponent<PvpAction>();
            int n = -1;
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
            {
                if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                {
                }
                else
                {
                    isMyDie = true;
                }
            }
		    if(action.IsHeroDeath == false)
            {
                isMyDie = true;
            }
        }

        // Same outcome table as plain PVP, but the result goes to the mode's round judge instead
        // of ending the match; a mutual knockout is passed on as Lose.
        if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
        {
            if (isMyDie == true)
            {
                if (isEnemyDie == false)
                {
                    GuildPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Win);
                }
            }
            else
            {
                GuildPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Lose);
            }
        }
		else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
        {
            if (isMyDie == true)
            {
                if (isEnemyDie == false)
                {	
                    ArenaTournamentPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Win);
                }
            }
            else
            {
                ArenaTournamentPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Lose);
            }
        }
    }

    /// <summary>
    /// Records the finished round and chooses what follows. For example, with MaxRound 3, rounds 1
    /// and 2 start GoNextRound and round 3 starts FinishPVP. Both coroutines set their guard flag
    /// before their first yield, and StartCoroutine runs a coroutine up to that yield at once. The
    /// per-frame checks are therefore blocked before this method returns.
    /// </summary>
    void GuildPvpRoundJudgeCheck(GuildWar.MemberCombatResult _result)
    {
        int svh = 0;
        int kdh = 0;

        // Empty slots count toward neither svh nor kdh; with five heroes of which two are dead,
        // kdh is 2 and svh is 3.
        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] == null)
                continue;

            if (MyTeam[i].GetComponent<PvpAction>().IsHeroDeath == true)
            {
                kdh++;
                continue;
            }
            svh++;
        }

        GuildWar.RoundCombatResultDesc data = new GuildWar.RoundCombatResultDesc();
        data.rn = CurrentRoundCnt;
        data.rt = _result;
        data.svh = svh;
        data.kdh = kdh;
        // The int cast drops any fraction before the value widens to long, so an HP of 1234.9 is
        // stored as 1234.
        data.tmh = (long)(float)(int)MyTeam_MaxHp;
        data.tch = (long)(float)(int)MyTeam_Hp;
        list_Rounds.Add(data);

        // CurrentRoundCnt only grows inside GoNextRound, after a delay, so the entry just added
        // carries the number of the round that ended.
        if (CurrentRoundCnt >= MaxRound)
        {
            StartCoroutine(FinishPVP());
         }
        else
        {
            StartCoroutine(GoNextRound());
        }
    }

    /// <summary>
    /// Logs Index and TestAtkCount for every hero on both sides, then an end marker after the last
    /// enemy.
    /// </summary>
    void DebugTestTargetData()
    {
        for (int j = 0; j < MyTeam.Length; j++)
        {
            Debug.LogError("My Team Index " + MyTeam[j].GetComponent<PvpAction>().pLeaderData.Index + "   " + MyTeam[j].GetComponent<PvpAction>().pLeaderData.TestAtkCount);
        }

        for (int j = 0; j < EnemyTeam.Length; j++)
        {
            Debug.LogError("Enemy Team Index " + EnemyTeam[j].GetComponent<PvpAction>().pLeaderData.Index + "   " + EnemyTeam[j].GetComponent<PvpAction>().pLeaderData.TestAtkCount);
            if (j == EnemyTeam.Length - 1)
            {
                Debug.LogError("--------------------------------End");
            }
        }
    }

    /// <summary>
    /// Moves the guild fight to its next round: about 2.5 seconds of pause, the camera clip played
    /// backwards for 3 seconds, then the teams are torn down and rebuilt for the new round.
    /// </summary>
    IEnumerator GoNextRound()
    {
        bGoNextRound = true;

        yield return new WaitForSeconds(2f);


        // ReturnMove is raised for the 0.5-second wait and the reverse camera clip, and lowered
        // again before the teams are destroyed.
        ReturnMove = true;


        yield return new WaitForSeconds(0.5f);
        if (EventCameraObject != null)
            Destroy(EventCameraObject);
        // The animation lines below read EventCameraObject, so InitCameraObject has to leave it
        // assigned after the old object is destroyed.
        InitCameraObject();

        // A negative speed with time set to the clip length plays GuildPVP_Camera from its end
        // back to its start at 1.5 times normal speed.
        EventCameraObject.GetComponentInChildren<Animation>().animation["GuildPVP_Camera"].speed = -1.5f;
        EventCameraObject.GetComponentInChildren<Animation>().animation["GuildPVP_Camera"].time = EventCameraObject.GetComponentInChildren<Animation>().animation["GuildPVP_Camera"].length;
        EventCameraObject.GetComponentInChildren<Animation>().Play("GuildPVP_Camera");

        yield return new WaitForSeconds(3f);
        CurrentRoundCnt++;
        ReturnMove = false;

        // Teams are destroyed before the hero asset data is reset. The following yield lets a
        // frame pass, so Unity's end-of-frame Destroy has taken effect before InitGuildPvp builds
        // the new teams.
        DestroyAllTeams();

        ManagerCS.instance.ResetHeroAssetData();

        yield return null;

        // Turns the clip back to forward playback from its start at double speed, so the next time
        // it plays it runs normally.
        EventCameraObject.GetComponentInChildren<Animation>().animation["GuildPVP_Camera"].speed = 2f;
        EventCameraObject.GetComponentInChildren<Animation>().animation["GuildPVP_Camera"].time = 0f;

        InitGuildPvp();
        SetGameReady();
        yield return null;


        StartCoroutine(CorutineEffect("Prefab/Etc/GuildWarRound", 0f));
        StartCoroutine(CorutineGameReady());

        // Cleared last, so the result checks, timer and gauges resume only after the new round is
        // fully set up.
        bGoNextRound = false;
    }

    /// <summary>
    /// Ends the guild fight: bEndGuildPvp stops every per-frame check, the teams are set to ready
    /// and music stops, and after 2 seconds the full round list is sent to the server.
    /// </summary>
    IEnumerator FinishPVP()
    {
        bEndGuildPvp = true;

        SetPvpTeamReady();
        SoundBGM.instance.Stop();

        yield return new WaitForSeconds(2f);

        // The shared packet is cleared and then filled in a fixed order: war member index, my
        // guild, enemy guild, enemy account, and last the list of round results.
        packet.Clear();
        packet.Add(ManagerCS.instance.StartCombatInGuildWarResult.warmanidx);
        packet.Add(ManagerCS.instance.GuildWarInGameMyInfo.guildIdx);
        packet.Add(ManagerCS.instance.GuildWarInGameEnemyInfo.guildIdx);
        packet.Add(ManagerCS.instance.GuildWarInGameEnemyInfo.accidx);
        packet.Add(list_Rounds);
        // The reply goes to RevDelegate, and EndArenaRev is started for the same packet type.
        NetworkCS.instance.Connect(PacketType.WGW_EndCombatInGuildWarRequestParameter, packet, RevDelegate);
        StartCoroutine(EndArenaRev(PacketType.WGW_EndCombatInGuildWarRequestParameter));

    }

    /// <summary>
    /// Counts the fight clock down once the fight has started and, when it reaches zero, decides
    /// the match or round by remaining HP.
    /// </summary>
    void UpdatePvpTime()
    {
        if (bEndArena == true)
            return;

        if (bEndGuildPvp == true)
            return;

        if (bGoNextRound == true)
            return;


        // The TimeSpan takes the whole seconds of PvpStartTime as they were before this frame's
        // subtraction, so 9.7 shows as 9 and the label turns red.
        System.TimeSpan ts = new System.TimeSpan(0, 0, (int)(float)PvpStartTime); 
        UILabel Timer = (UILabel)InGamePanel.transform.FindChild("anchor/Timer").GetComponent(typeof(UILabel));

        // Before the start the clock shows the full time in white and does not count down.
        if (IsStart == false)
        {
            Timer.text = ts.TotalSeconds.ToString();
            Timer.color = Color.white;
        }
        else
        {
            PvpStartTime -= (Figo)Time.deltaTime;
            Timer.text = ts.TotalSeconds.ToString();

            if (ts.TotalSeconds < 10)
            {
                Timer.color = Color.red;
            }
            else
            {
                Timer.color = Color.white;
            }

            if (ts.TotalSeconds <= 0)
            {

                // Heroes with an active RESERVATION_TYPE passive are skipped, and dead heroes or
                // those with HP of zero or less add nothing to their side's total.
                int EnemyCntHp = 0;
                int MyCntHp = 0;

                PvpAction action = null;
                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    if (EnemyTeam[i] == null)
                        continue;

                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();

                    int n = -1;
                    if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
                    {
                        if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                        {

                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (action.IsHeroDeath == false)
                    {
                        if ((int)action.pLeaderData.CurrentHP > 0)
                            EnemyCntHp = EnemyCntHp + (int)action.pLeaderData.CurrentHP;
                    }

                }

                for (int i = 0; i < MyTeam.Length; i++)
                {
                    if (MyTeam[i] == null)
                        continue;

                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();

                    int n = -1;
                    if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true)
                    {
                        if (action.pLeaderData.PassiveSkillList[n].IsPassiveActive == false)
                        {

                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (action.IsHeroDeath == false)
                    {
                        if ((int)action.pLeaderData.CurrentHP > 0)
                            MyCntHp = MyCntHp + (int)action.pLeaderData.CurrentHP;
                    }

                }

                // The comparison is strict, so equal totals count as a loss. Only the plain PVP
                // path calls SetPvpTeamReady and sets bEndArena here; the guild and tournament
                // paths rely on their judge calls to stop the next frame from repeating the
                // result.
                if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
                {
                    SetPvpTeamReady();

                    if (MyCntHp > EnemyCntHp)
                    {
                        SendEndArena(true);
                    }
                    else
                    {
                        SendEndArena(false);
                    }
					
                    bEndArena = true;
                    SoundBGM.instance.Stop();
                }
				else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
                {
                    if (MyCntHp > EnemyCntHp)
                    {
                        GuildPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Win);
                    }
                    else
                    {
                        GuildPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Lose);
                    }
                    SoundBGM.instance.Stop();
                }
				else if (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
                {
                    if (MyCntHp > EnemyCntHp)
                    {	
                        ArenaTournamentPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Win);
                    }
                    else
                    {
                        ArenaTournamentPvpRoundJudgeCheck(GuildWar.MemberCombatResult.Lose);
                    }
                    SoundBGM.instance.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Recomputes both team HP totals every frame, clamps dead heroes to zero HP, marks their slots
    /// and updates the two gauges and their text. bEndArena does not stop it.
    /// </summary>
    void UpdateHpGauge()
    {
        if (bGoNextRound == true)
            return;

        if (bEndGuildPvp == true)
            return;

        UIProgressBar MyGauge = (UIProgressBar)InGamePanel.transform.FindChild("anchor/MyTeam/hp").GetComponent(typeof(UIProgressBar));
        UIProgressBar EnemyGauge = (UIProgressBar)InGamePanel.transform.FindChild("anchor/MatchTeam/hp").GetComponent(typeof(UIProgressBar));

        UILabel MyHp = (UILabel)InGamePanel.transform.FindChild("anchor/MyTeam/hp_num").GetComponent(typeof(UILabel));
        UILabel EnemyHp = (UILabel)InGamePanel.transform.FindChild("anchor/MatchTeam/hp_num").GetComponent(typeof(UILabel));

        PvpAction action = null;


        // Both totals restart from zero each frame, so the sum is always rebuilt from the current
        // hero HP.
        MyTeam_Hp = (Inzaghi)0;
        for (int i = 0; i < MyTeam.Length; i++) 
		{
			if (MyTeam[i].GetComponent<PvpAction>() == null)
				continue;

			action = null;

			action = MyTeam[i].GetComponent<PvpAction>();

			// HP at or below zero is written back as zero. The slot's "hide" overlay is shown
			// unless the hero's RESERVATION_TYPE passive is active.
			if ((int)action.pLeaderData.CurrentHP <= 0)
			{
				action.pLeaderData.CurrentHP = (Inzaghi)0;

                
                int n = -1;
                if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true && action.pLeaderData.PassiveSkillList[n].IsPassiveActive == true)
                {

                }
                else
                {
                    // SkillBtns in plain PVP and MyState in the other modes are indexed by the
                    // same i as MyTeam, so those arrays must follow the same slot order.
                    if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
                    {
                        SkillBtns[i].transform.FindChild("hide").gameObject.SetActive(true);
                    }
                    else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
                    {
                        MyState[i].transform.FindChild("hide").gameObject.SetActive(true);
                    }
					else if (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
					{
                        MyState[i].transform.FindChild("hide").gameObject.SetActive(true);
                    }
                }
			}

            int id = -1; 
            // A hero whose RESERVATION_TYPE passive is active adds nothing; a hero that has the
            // passive while it is inactive is counted like any other.
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out id) == false)
            {
                MyTeam_Hp = MyTeam_Hp + action.pLeaderData.CurrentHP;
            }
            else
            {
                if (action.pLeaderData.PassiveSkillList[id].IsPassiveActive == true)
                {

                }
                else
                {
                    MyTeam_Hp = MyTeam_Hp + action.pLeaderData.CurrentHP;
                }
            }

        }

        EnemyTeam_Hp = (Inzaghi)0;
        for (int i = 0; i < EnemyTeam.Length; i++)
        {
            if (EnemyTeam[i].GetComponent<PvpAction>() == null)
                continue;

            action = null;

            action = EnemyTeam[i].GetComponent<PvpAction>();

			if ((int)action.pLeaderData.CurrentHP <= 0)
			{
				action.pLeaderData.CurrentHP = (Inzaghi)0;

                int n = -1;
                if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out n) == true && action.pLeaderData.PassiveSkillList[n].IsPassiveActive == true)
                {

                }
                else
                {
                    EnemyState[i].transform.FindChild("hide").gameObject.SetActive(true);
                }
            }

            int id = -1; 
            if (action.IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out id) == false)
            {
                EnemyTeam_Hp = EnemyTeam_Hp + action.pLeaderData.CurrentHP;
            }
            else
            {
                if (action.pLeaderData.PassiveSkillList[id].IsPassiveActive == true)
                {
                    continue;
                }
                EnemyTeam_Hp = EnemyTeam_Hp + action.pLeaderData.CurrentHP;
            }
        }

        // Clamped so the gauge fraction cannot go negative.
        if ((int)MyTeam_Hp < 0)
		    MyTeam_Hp = (Inzaghi)0;

        if ((int)EnemyTeam_Hp < 0)
            EnemyTeam_Hp = (Inzaghi)0;

        // Integer HP over the maximum gives the fill fraction, for example 1500 of 6000 gives 0.25
        // and the text "1500 / 6000".
        MyGauge.value = (int)MyTeam_Hp / (float)((int)MyTeam_MaxHp);
        EnemyGauge.value = (int)EnemyTeam_Hp / (float)((int)EnemyTeam_MaxHp);

        MyHp.text = MyTeam_Hp.ToString() + " / " + MyTeam_MaxHp.ToString();
        EnemyHp.text = EnemyTeam_Hp.ToString() + " / " + EnemyTeam_MaxHp.ToString();
    }

    /// <summary>
    /// Fills the arena result panel from isWin and EndArenaMatchRes: the win or lose visuals and
    /// sound, damage statistics for both teams, the point change, the win streak, and name, server,
    /// portrait and flag for each player.
    /// </summary>
    void OpenPvpResultPanel()
    {
        ResultPanel.SetActive(true);

        GameObject Tween = ResultPanel.transform.FindChild("Sprite_Tween").gameObject;
        GameObject Lose = ResultPanel.transform.FindChild("Lose").gameObject;
        // Both result visuals are hidden first so exactly one of them is shown, whatever state the
        // panel was left in.
        Tween.SetActive(false);
        Lose.SetActive(false);

        if (isWin == true)
        {
            SoundPlay.instance.Play(2006, SOUND_TYPE.EFFECT_TYPE);
            Tween.SetActive(true);

            ResultPanel.transform.FindChild("e_victory").gameObject.SetActive(true);
            ResultPanel.transform.FindChild("e_success_rain").gameObject.SetActive(true);
        }
        else
        {
            SoundPlay.instance.Play(2022, SOUND_TYPE.EFFECT_TYPE);
            Lose.SetActive(true);
        }

        // The shared StatisticsStateTeamInfo field is set to MyTeam before this call and to
        // EnemyTeam before the second one, so each SetStatistics call follows a different team.
        StatisticsStateTeamInfo = BattleInfoStatisticsStateTeamInfo.MyTeam;
        SetStatistics(BattleInfoStatisticsState.Deliver_Damage);

        UILabel Arena_Point = (UILabel)ResultPanel.transform.FindChild("arena_point/point").GetComponent(typeof(UILabel));

        GameObject Renown_Rank = ResultPanel.transform.FindChild("record").gameObject;
        UILabel Renown_Rank_Number = (UILabel)Renown_Rank.transform.FindChild("number").GetComponent(typeof(UILabel));

        UILabel NameLabel = (UILabel)ArenaResultMyInfoObj.transform.FindChild("name").GetComponent(typeof(UILabel));
        UILabel ServerType_Alphabet = (UILabel)ArenaResultMyInfoObj.transform.FindChild("server/initials").GetComponent(typeof(UILabel));
        UITexture FlagTexture = (UITexture)ArenaResultMyInfoObj.transform.FindChild("flag").GetComponent(typeof(UITexture));

        NameLabel.text = ManagerCS.instance.UserData.nickname;

        // The record block appears only for a win streak of at least 1.
        if (EndArenaMatchRes.recentWinCombo <= 0)
        {
            Renown_Rank.SetActive(false);
        }
        else
        {
            Renown_Rank.SetActive(true);
            Renown_Rank_Number.text = EndArenaMatchRes.recentWinCombo.ToString();
        }

        // The point text uses NGUI colour tags; with 1200 points and a change of 15 on a win it
        // reads "[332d2b]1200[-] [427e00](+15)[-]", and a loss puts the change in the red tag with
        // a minus sign.
        Arena_Point.text = "[332d2b]" + EndArenaMatchRes.myPoint + "[-]";
        if (isWin == true)
        {
            Arena_Point.text = Arena_Point.text + " " + "[427e00](+" + EndArenaMatchRes.myChangePoint + ")[-]";
        }
        else
        {
            Arena_Point.text = Arena_Point.text + " " + "[8a0000](-" + EndArenaMatchRes.myChangePoint + ")[-]";
        }
        ServerType_Alphabet.text = ManagerCS.instance.FindServerType_Alphabet(ManagerCS.instance.ArenaMyData.serverid);
        // Each portrait and its grade-coloured background come from the first entry of that team's
        // armyForces.
        string _HeroCostume = ManagerCS.instance.GetHeroCostumeIcon((int)ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.idx, (int)ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.costidx, (int)ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.cosmanidx);
        ArenaResultMyInfoObj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _HeroCostume);

        ArenaResultMyInfoObj.transform.FindChild("photo/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade((int)ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.idx));


        StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaMyData.countryCode, FlagTexture));


        StatisticsStateTeamInfo = BattleInfoStatisticsStateTeamInfo.EnemyTeam;
        SetStatistics(BattleInfoStatisticsState.Deliver_Damage);

        // The same label and flag variables are reused for the enemy side, looked up again under
        // ArenaResultEnemyInfoObj.
        NameLabel = (UILabel)ArenaResultEnemyInfoObj.transform.FindChild("name").GetComponent(typeof(UILabel));
        ServerType_Alphabet = (UILabel)ArenaResultEnemyInfoObj.transform.FindChild("server/initials").GetComponent(typeof(UILabel));
        NameLabel.text = ManagerCS.instance.ArenaEnemyData.nickname;
        FlagTexture = (UITexture)ArenaResultEnemyInfoObj.transform.FindChild("flag").GetComponent(typeof(UITexture));
        _HeroCostume = ManagerCS.instance.GetHeroCostumeIcon((int)ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.idx, (int)ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.costidx, (int)ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.cosmanidx);
        ArenaResultEnemyInfoObj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _HeroCostume);

        ArenaResultEnemyInfoObj.transform.FindChild("photo/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade((int)ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.idx));


        ServerType_Alphabet.text = ManagerCS.instance.FindServerType_Alphabet(ManagerCS.instance.ArenaEnemyData.serverid);


        StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaEnemyData.countryCode, FlagTexture));


        // Hero asset data is reset in a coroutine after the panel has been filled.
        StartCoroutine(CoroutineResetHeroAssetData());
    }

    /// <summary>
    /// Shows or hides the "Grid" child of the button that raised the click, as given by
    /// UIButton.current.
    /// </summary>
    public void StatisticsInfosOnBtn()
    {
        GameObject Grid = ((UIButton)UIButton.current).transform.FindChild("Grid").gameObject;

        Grid.SetActive(!Grid.activeSelf);
    }

    /// <summary>
    /// Switches the statistics table to the team and category encoded in the clicked button's
    /// names; a button with an active "black" child is ignored.
    /// </summary>
    public void StatisticsSelectBtn()
    {
        if (((UIButton)UIButton.current).transform.FindChild("black").gameObject.activeSelf == true)
            return;

        // The grandparent's name must be the team enum value and the button's name the category
        // value, both as integers, or int.Parse throws. For a button "2" under grandparent "1",
        // the team value is 1, category 2, and the heading uses "InArena" entry 20.
        int ClassIndex = int.Parse(((UIButton)UIButton.current).transform.parent.parent.name);
        StatisticsStateTeamInfo = (BattleInfoStatisticsStateTeamInfo)ClassIndex;
        int _State = int.Parse(((UIButton)UIButton.current).name);
        SetStatistics((BattleInfoStatisticsState)_State);
        
        ((UIButton)UIButton.current).transform.parent.parent.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("InArena", 18 + _State);
    }

    /// <summary>
    /// Total damage the chosen team's heroes took, summed from each hero's _ReceiveDamage; objects
    /// without a PvpAction add nothing.
    /// </summary>
    private float GetAllReceiveDamage(BattleInfoStatisticsStateTeamInfo _Type)
    {
        PvpAction action = null;
        float _ReceiveDamage = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action._ReceiveDamage;
                }

                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:

                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action._ReceiveDamage;
                }

                break;
        }

        return _ReceiveDamage;
    }

    /// <summary>
    /// Damage a team dealt is measured as damage the opposing team received, so MyTeam sums the
    /// enemy heroes' _ReceiveDamage and the reverse for EnemyTeam.
    /// </summary>
    private float GetAllDeliverDamage(BattleInfoStatisticsStateTeamInfo _Type)
    {
        PvpAction action = null;
        float _ReceiveDamage = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:

                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action._ReceiveDamage;
                }

                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action._ReceiveDamage;
                }
                break;
        }

        return _ReceiveDamage;
    }

    /// <summary>
    /// Total healing the chosen team received, summed from GetReceiveHealCount of each hero.
    /// </summary>
    private float GetAllHealData(BattleInfoStatisticsStateTeamInfo _Type)
    {
        PvpAction action = null;
        float _HealCouont = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _HealCouont = _HealCouont + action.GetReceiveHealCount();
                }
                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:
                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _HealCouont = _HealCouont + action.GetReceiveHealCount();
                }
                break;
        }

        return _HealCouont;
    }

    /// <summary>
    /// Damage received by the single hero whose pLeaderData.Index equals Idx. No match returns 0;
    /// if several heroes share the index, the last one in the array wins.
    /// </summary>
    private float GetReceiveDamage(BattleInfoStatisticsStateTeamInfo _Type,int Idx)
    {
        PvpAction action = null;
        float _ReceiveDamage = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                    {
                        if (action.pLeaderData.Index == Idx)
                            _ReceiveDamage = action._ReceiveDamage;
                    }
                }

                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:

                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                    {
                        if (action.pLeaderData.Index == Idx)
                            _ReceiveDamage = action._ReceiveDamage;
                    }
                }

                break;
        }

        return _ReceiveDamage;
    }

    /// <summary>
    /// Damage dealt by hero Idx, found by summing what every opposing hero received from that index
    /// through GetReceiveDamageFromIdx.
    /// </summary>
    private float GetDeliverDamage(BattleInfoStatisticsStateTeamInfo _Type, int Idx)
    {
        PvpAction action = null;
        float _ReceiveDamage = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:
                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action.GetReceiveDamageFromIdx(Idx);
                }

                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _ReceiveDamage = _ReceiveDamage + action.GetReceiveDamageFromIdx(Idx);
                }
                break;
        }

        return _ReceiveDamage;
    }

    /// <summary>
    /// Healing done by hero Idx, found by summing what each hero on the same team received from
    /// that index through GetReceiveHealFromIdx.
    /// </summary>
    private float GetHealData(BattleInfoStatisticsStateTeamInfo _Type, int Idx)
    {
        PvpAction action = null;
        float _HealCouont = 0f;

        switch (_Type)
        {
            case BattleInfoStatisticsStateTeamInfo.MyTeam:
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    action = null;
                    action = MyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _HealCouont = _HealCouont + action.GetReceiveHealFromIdx(Idx);
                }
                break;
            case BattleInfoStatisticsStateTeamInfo.EnemyTeam:
                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    action = null;
                    action = EnemyTeam[i].GetComponent<PvpAction>();
                    if (action != null)
                        _HealCouont = _HealCouont + action.GetReceiveHealFromIdx(Idx);
                }
                break;
        }

        return _HealCouont;
    }

}
