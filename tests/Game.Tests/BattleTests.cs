using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public partial class BattleTests
    {
        static void RunSeconds(SkillThird6 skill, float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                FrameLoop.RunFrames(1);
                skill.Update();
            }
        }

        // The A6 awakening passive (surprise): a hero left unhit for StandardTime seconds gains
        // SkillPower of speed, then SkillPower more each second up to RateMax; a hit drops it to 0
        // and the count starts again.
        [Fact]
        public void A6PassiveBuildsSpeedWhileUnhitAndAHitResetsIt()
        {
            FrameLoop.Reset();
            try
            {
                PlayersData hero = new PlayersData();
                PassiveData a6 = new PassiveData();
                a6.PassiveType = AWAKENING_SKILL_TYPE.A6_TYPE;
                a6.SkillPower = 2;
                a6.StandardTime = 5;
                a6.RateMax = 6;
                hero.PassiveSkillList = new List<PassiveData> { a6 };

                SkillThird6 skill = new SkillThird6();
                skill.SetSkillType(AWAKENING_SKILL_TYPE.A6_TYPE);
                skill.InitTargetData(hero, new GameObject("hero"));
                skill.Init();

                RunSeconds(skill, 4.5f);
                Assert.Equal(0f, skill.GetSkillThird6Speed());
                Assert.False(skill.IsShowEffect());

                RunSeconds(skill, 0.7f);
                Assert.Equal(2f, skill.GetSkillThird6Speed());
                Assert.True(skill.IsShowEffect());

                RunSeconds(skill, 1.1f);
                Assert.Equal(4f, skill.GetSkillThird6Speed());

                RunSeconds(skill, 5f);
                Assert.Equal(6f, skill.GetSkillThird6Speed());

                skill.Hited();
                Assert.Equal(0f, skill.GetSkillThird6Speed());
                Assert.False(skill.IsShowEffect());

                RunSeconds(skill, 4.5f);
                Assert.Equal(0f, skill.GetSkillThird6Speed());
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // A timed battle effect (a buff's or passive's lasting effect) is put away after the time
        // it is given: still shown before, inactive after.
        [Fact]
        public void TimedEffectIsPutAwayAfterItsTime()
        {
            FrameLoop.Reset();
            try
            {
                GameObject effect = new GameObject("e_buff");
                EffectDestroy2 timer = effect.AddComponent<EffectDestroy2>();
                timer.SetDestroyTime(3f);

                while (Time.time < 2.5f)
                    FrameLoop.RunFrames(1);
                Assert.True(effect.activeSelf);

                while (Time.time < 3.5f)
                    FrameLoop.RunFrames(1);
                Assert.False(effect.activeSelf);
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // ---- a monster as BattleManager.AddMonster makes it, and a hero's attack ----

        // The battle's BattleManager. Its Awake loads the map, the team and the in-game UI of the
        // battle scene, which do not exist here, so it stays unwoken (its object inactive) and
        // holds only the in-game resources LoadInGameResources would give it.
        static BattleManager MakeBattle()
        {
            GameObject holder = new GameObject("BattleManager");
            holder.SetActive(false);
            BattleManager battle = holder.AddComponent<BattleManager>();

            GameObject billboard = new GameObject("UI_Billboard");
            GameObject gauge = new GameObject("E_HP_Gauge");
            gauge.transform.parent = billboard.transform;
            gauge.AddComponent<UIProgressBar>();
            new GameObject("L_HP_Gauge").transform.parent = billboard.transform;
            battle.BillboardResource = billboard;

            GameObject number = new GameObject("NumberText");
            number.AddComponent<UILabel>();
            number.AddComponent<TweenPosition>();
            battle.DamageNumberResource = number;

            battle.NormalDamageResource = new GameObject("e_damage_n_01");
            battle.CriticalDamageResource = new GameObject("e_damage_c_01");
            battle.NormalDamagePetAwakenWeaponChangelingResource = new GameObject("e_damage_n_changeling");
            battle.CriticalDamagePetAwakenWeaponChangelingResource = new GameObject("e_damage_c_changeling");
            battle.CriticalTextResource = new GameObject("Critical_text");
            battle.CriticalTextResource.AddComponent<UILabel>();

            GameObject camera = new GameObject("Main Camera");
            battle.pMainCamera = camera.AddComponent<Camera>();
            camera.AddComponent<CameraAction>();
            camera.AddComponent<ShakeCamera>();
            return battle;
        }

        // The monster prefab's parts MonsterAction reads (its CharacterController and its
        // AI_DATA/AI_MONSTER child), then the two calls BattleManager.AddMonster makes.
        static MonsterAction SpawnMonster(BattleManager battle, int stageNo, int posIndex, ServerCommon.CombatUnitAbilities stat)
        {
            GameObject monster = new GameObject("2001_orc");
            monster.AddComponent<CharacterController>();
            MonsterAction action = monster.AddComponent<MonsterAction>();
            GameObject aiData = new GameObject("AI_DATA");
            aiData.transform.parent = monster.transform;
            GameObject ai = new GameObject("AI_MONSTER");
            ai.transform.parent = aiData.transform;
            ai.AddComponent<AI_Monster>();

            // initMonsterAction finds the scene's BattleManager by name; this one is not awake.
            typeof(MonsterAction).GetField("pBattleManager", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(action, battle);

            GameObject motions = new GameObject("Motion");
            motions.transform.parent = monster.transform;
            // the prefab's battle-idle, hit and stun motions and the model's clips of those names
            action.BATTLE_IDLE_DATA = motions.AddComponent<AnimationData>();
            action.BATTLE_IDLE_DATA.Animation_Name = "battle_idle";
            action.BATTLE_IDLE_DATA.Animation_Wrap = WrapMode.Loop;
            action.HIT_DATA = motions.AddComponent<AnimationData>();
            action.HIT_DATA.Animation_Name = "hit";
            action.HIT_DATA.Animation_Wrap = WrapMode.Once;
            action.STUN_DATA = motions.AddComponent<AnimationData>();
            action.STUN_DATA.Animation_Name = "stun";
            action.STUN_DATA.Animation_Wrap = WrapMode.Loop;
            GameObject model = new GameObject("2001_orc_ani");
            Animation clips = model.AddComponent<Animation>();
            foreach (string name in new[] { "battle_idle", "hit", "stun" })
            {
                AnimationClip clip = new AnimationClip();
                clip.length = name == "hit" ? 0.3f : 1f;
                clips.AddClip(clip, name);
            }
            action.initMonsterAction(1001, stageNo, posIndex, false, 0f, model, null);
            action.InitMonsterStat(MONSTER_TYPE.NORMAL_MONSTER_TYPE, 0, 0, 100, stat, 0);
            ManagerCS.instance.EnemyList.Add(monster);
            return action;
        }

        static ServerCommon.CombatUnitAbilities MonsterStat(int hp, int def, int resMelee)
        {
            ServerCommon.CombatUnitAbilities stat = new ServerCommon.CombatUnitAbilities();
            stat.curHp = hp;
            stat.maxHp = hp;
            stat.defPW = def;
            stat.resMelee = resMelee;
            return stat;
        }

        // A melee hero's first normal hit, as ObjectActionManager.SetAttackData fills it.
        static CombatData HeroHit(int atk, int criC, int criD, int ignoreArmor)
        {
            CombatUnitAbilities_InGame hero = new CombatUnitAbilities_InGame();
            hero.atkType = ServerCommon.HeroAttackType.melee;
            SkillData attack = new SkillData();
            attack.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
            SkillDataPrimary2 attack2 = new SkillDataPrimary2();
            attack2.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;

            CombatData hit = new CombatData();
            hit.SetAttackData(101, ATTACK_KIND.NORMAL, CREATURE_TYPE.LEADER_TYPE, SYNASTRY_HERO.NONE_TYPE,
                SYNASTRY_KIND.NONE_TYPE, COLLISION_AFTER_SPECIAL_SKILL.NONE, atk, 0, criC, criD, criD, 0, 0,
                ignoreArmor, 0, 100, 100, 100, 1, hero, attack, attack2, new BuffData(), new PassiveData(),
                new PassiveData(), new List<AwakenPetSkillData>(), new List<PetBuffData>());
            return hit;
        }

        static int Hit(MonsterAction monster, CombatData hit)
        {
            GameObject hero = new GameObject("hero");
            hero.tag = "LEADER";
            int before = (int)monster.MonsterHP;
            bool firstHit = false;
            monster.setHit(new AttackData(), hero.transform, hit, CREATURE_TYPE.LEADER_TYPE, ref firstHit);
            return before - (int)monster.MonsterHP;
        }

        static void StartBattle()
        {
            FrameLoop.Reset();
            ManagerCS.instance.GameType = GAME_TYPE.STAGE_GAME_TYPE;
            ManagerCS.instance.EnemyList.Clear();
            ManagerCS.instance.DieMonster_List.Clear();
            // The downloaded table bundle (a hit reads the matchup table).
            ManagerCS.instance.Asset_Datas = new AssetBundle[200];
            ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + BattleData("tables")).assetBundle;
            TableManagerCS.instance.DestroyInstance();
            // The program's own switch for damage without the random spread (SceneStarter).
            SceneStarter.bInGameNotRandomDamage = true;
        }

        static void EndBattle()
        {
            SceneStarter.bInGameNotRandomDamage = false;
            ManagerCS.instance.LeaderObject = null;
            ManagerCS.instance.EnemyList.Clear();
            ManagerCS.instance.DieMonster_List.Clear();
            FrameLoop.Reset();
        }

        // A hero's normal hit: attack less the monster's defence, less its melee resistance
        // percent, times the first hit's revision (100%). 1000 attack on 200 defence and 10%
        // resistance takes 720 HP, and the number shown over the monster is 720.
        [Fact]
        public void HeroHitLowersMonsterHpByTheComputedDamage()
        {
            StartBattle();
            try
            {
                BattleManager battle = MakeBattle();
                MonsterAction monster = SpawnMonster(battle, 3, 7, MonsterStat(5000, 200, 10));

                Assert.Equal(720, Hit(monster, HeroHit(1000, 0, 0, 0)));
                Assert.Equal(4280, (int)monster.MonsterHP);
                Assert.Contains(monster.GetComponentsInChildren<UILabel>(true), l => l.text == "720");
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                EndBattle();
            }
        }

        // Critical and armour piercing, each a roll against the hero's chance: a critical hit
        // multiplies the damage after defence by the critical damage percent (200% doubles 800
        // to 1600); a piercing hit ignores the defence (1000).
        [Fact]
        public void CriticalDoublesDamageAfterDefenceAndPiercingIgnoresDefence()
        {
            StartBattle();
            try
            {
                BattleManager battle = MakeBattle();
                MonsterAction monster = SpawnMonster(battle, 3, 7, MonsterStat(50000, 200, 0));

                Assert.Equal(800, Hit(monster, HeroHit(1000, 0, 0, 0)));
                Assert.Equal(1000, Hit(monster, HeroHit(1000, 0, 0, 100)));
                Assert.Equal(1600, Hit(monster, HeroHit(1000, 100, 200, 0)));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                EndBattle();
            }
        }
    
        static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
                FrameLoop.RunFrames(1);
        }

        // A monster's own defence buff (DEF_POWER_UP) raises the defence a hero's hit is measured
        // against by its percent, for its time: 200 defence +50% leaves 700 of 1000; once its
        // 2 seconds are over the same hit takes 800 again.
        [Fact]
        public void MonsterDefenceBuffHoldsForItsTimeThenExpires()
        {
            StartBattle();
            try
            {
                BattleManager battle = MakeBattle();
                MonsterAction monster = SpawnMonster(battle, 3, 7, MonsterStat(50000, 200, 0));
                // a monster's frame runs its buffs only while it has a target: the leader, out of its sight (over 100
                // away), so the monster stands and does not go for it
                ManagerCS.instance.LeaderObject = new GameObject("leader");
                ManagerCS.instance.LeaderObject.transform.position = new Vector3(0f, 0f, 200f);

                BuffData buff = new BuffData();
                buff.BuffIndex = BUFF_TYPE.DEF_POWER_UP_TYPE;
                buff.BuffType1 = BUFF_TYPE.DEF_POWER_UP_TYPE;
                buff.BuffSkillPower1 = 50;
                buff.BuffSkillTime = 2;
                buff.BuffSkillChance = 100;
                monster.SetBuffData(buff);

                Assert.Equal(700, Hit(monster, HeroHit(1000, 0, 0, 0)));
                RunFor(1.5f);
                Assert.Equal(700, Hit(monster, HeroHit(1000, 0, 0, 0)));
                RunFor(1f);
                Assert.Equal(800, Hit(monster, HeroHit(1000, 0, 0, 0)));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                EndBattle();
            }
        }

        // A hit whose second skill stuns (chance 100): the monster plays its hit reaction, then
        // stands in its stun motion (its frames do nothing else) until the stun's 2 seconds are
        // over, then it is back in battle idle.
        [Fact]
        public void StunningHitHoldsTheMonsterInStunForItsTime()
        {
            StartBattle();
            try
            {
                BattleManager battle = MakeBattle();
                MonsterAction monster = SpawnMonster(battle, 3, 7, MonsterStat(50000, 200, 0));
                ManagerCS.instance.LeaderObject = new GameObject("leader");
                ManagerCS.instance.LeaderObject.transform.position = new Vector3(0f, 0f, 200f);
                Assert.Equal(ActionState.BATTLE_IDLE, monster.CurrentActionState);

                CombatData hit = HeroHit(1000, 0, 0, 0);
                hit.SecondSkillData.BuffIndex = BUFF_TYPE.STUN_TYPE;
                hit.SecondSkillData.BuffType1 = BUFF_TYPE.STUN_TYPE;
                hit.SecondSkillData.BuffSkillChance = 100;
                hit.SecondSkillData.BuffSkillTime = 2;
                Hit(monster, hit);
                Assert.Equal(ActionState.HIT, monster.CurrentActionState);

                RunFor(1f);
                Assert.Equal(ActionState.STUN, monster.CurrentActionState);
                RunFor(0.5f);
                Assert.Equal(ActionState.STUN, monster.CurrentActionState);
                RunFor(1f);
                Assert.Equal(ActionState.BATTLE_IDLE, monster.CurrentActionState);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                EndBattle();
            }
        }
    
        // Effect texts (evade, critical, ignore-defence) over the monsters are capped by kind:
        // BattleManager refuses a sixth live copy of one text, still allows another kind, and
        // allows the text again once a copy is gone.
        [Fact]
        public void EffectTextsOfOneKindAreCappedAtFiveLiveCopies()
        {
            FrameLoop.Reset();
            try
            {
                BattleManager battle = MakeBattle();
                const string evade = "Re_Effect/re_condition/new_text/Evade_text";
                GameObject prefab = new GameObject("Evade_text");
                List<GameObject> shown = new List<GameObject>();
                for (int i = 0; i < 5; i++)
                {
                    Assert.True(battle.BoolEffectTextList(evade));
                    shown.Add((GameObject)Object.Instantiate(prefab));
                    battle.SetEffectTextList(shown[i]);
                }
                Assert.False(battle.BoolEffectTextList(evade));
                Assert.True(battle.BoolEffectTextList("Re_Effect/re_condition/new_text/Critical_text"));

                Object.Destroy(shown[0]);
                FrameLoop.RunFrames(1);
                Assert.True(battle.BoolEffectTextList(evade));
            }
            finally
            {
                FrameLoop.Reset();
            }
        }
    
        // ---- whole battles: the engine's part is Data/battle/BattleObjects.txt (the scenes, and the prefabs put where
        // the engine holds them), the server's part the game-server stand-in answering with Data/battle/replies ----

        internal static string BattleData(string name) { return System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "battle", name); }

        internal sealed class BattleSession : System.IDisposable
        {
            readonly System.IO.StringWriter log = new System.IO.StringWriter();
            public readonly GameServer.StandInServer server;
            readonly System.Action<string> onLoaded = name => SceneFile.LoadScene(BattleData("BattleObjects.txt"), name);
            readonly bool firstLobbyEntry = NetworkCS.bEnterLobby;

            // The first scene's ManagerCS, the downloaded table bundle and icons (as Title leaves them), the prefabs,
            // and the stand-in the program is pointed at (its reply files those of the folder replies); a scene the
            // program loads is built from the scene file.
            public BattleSession(string replies = "replies")
            {
                FrameLoop.Reset();
                PlayerPrefs.DeleteKey("AutoCombatList");
                PlayerPrefs.DeleteKey("AutoSkillList");
                SceneFile.LoadScene(BattleData("BattleObjects.txt"), "Title");
                Object.DontDestroyOnLoad(ManagerCS.instance.gameObject);
                ManagerCS.instance.Asset_Datas = new AssetBundle[200];
                for (int i = 0; i < ManagerCS.instance.Asset_Datas.Length; i++)
                    ManagerCS.instance.Asset_Datas[i] = new AssetBundle();
                ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + BattleData("tables")).assetBundle;
                ApplicationData.bBinaryTableLoad = false;
                TableManagerCS.instance.DestroyInstance();
                SceneFile.PutAssets(BattleData("BattleObjects.txt"));
                ManagerCS.instance.LoadIconObject();
                Loopback.UseTestGlobalKey();
                server = new GameServer.StandInServer(0) { RepliesFolder = BattleData(replies), Log = log };
                server.Start();
                NetworkCS.instance.serverip = "127.0.0.1";
                NetworkCS.instance.severport = server.Port;
                FrameLoop.SceneLoaded += onLoaded;
            }

            public string Requests { get { lock (log) return log.ToString(); } }

            // The chat and room stand-ins beside the game server, named in its replies from now on.
            public void StartBeside() { server.StartBeside(); }

            // Frames until done or an exception (a reply comes in real time, from the server's thread).
            public void RunUntil(System.Func<bool> done)
            {
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (!done() && FrameLoop.Exceptions.Count == 0 && clock.Elapsed.TotalSeconds < 30)
                {
                    FrameLoop.RunFrame();
                    System.Threading.Thread.Sleep(1);
                }
                Assert.Empty(FrameLoop.Exceptions);
            }

            // The session's first lobby entry (the player logged in at the title): the lobby scene's UIController
            // asks the stand-in for the lobby, whose reply sets it up and opens the main lobby.
            public UIController EnterLobby()
            {
                NetworkCS.bEnterLobby = true;
                ManagerCS.instance.eLoginState = Login_State.Login;
                SceneFile.LoadScene(BattleData("BattleObjects.txt"), "Lobby");
                return LobbySetUp();
            }

            // Frames until the lobby scene's UIController has the lobby set up (its main lobby open).
            public UIController LobbySetUp()
            {
                UIController lobby = null;
                RunUntil(() => (lobby = Object.FindObjectOfType<UIController>()) != null && lobby.MainLobbyObj != null);
                return lobby;
            }

            // The lobby entered, stage 1 of the scenario opened from it directly: it enters the adventure mode
            // and the helper list with the stand-in, and opens the stage screen.
            public AdventureUI OpenStageScreen()
            {
                EnterLobby().GoScenarioAdventureDirectUI(1);
                RunUntil(() => Object.FindObjectOfType<AdventureUI>() != null);
                FrameLoop.RunFrames(2);
                return Object.FindObjectOfType<AdventureUI>();
            }

            public void Dispose()
            {
                FrameLoop.SceneLoaded -= onLoaded;
                server.Stop();
                ManagerCS.instance.MacroStop();
                // the lobby entry flag as before the session (a session enters the lobby first)
                NetworkCS.bEnterLobby = firstLobbyEntry;
                FrameLoop.Reset();
            }
        }

        // A stage started from the stage screen runs to its end by itself once the player turns auto combat
        // on: the hero walks into the spawn point, the boss of the start reply appears there, hits the hero and
        // falls to the hero's attacks, the end request reports the kill with the start's ticket, the result screen
        // shows it, and its lobby button loads the lobby.
        [Fact]
        public void PveBattleRunsFromItsStartToTheLobby()
        {
            using (BattleSession session = new BattleSession())
            {
                session.OpenStageScreen().AdventureStart();
                session.RunUntil(() => GameObject.Find("BattleManager") != null);
                Assert.Equal("Stage_Forest_01", Application.loadedLevelName);
                FrameLoop.RunFrames(30);
                GameObject.Find("BattleManager").GetComponent<BattleManager>().SetAIButton();

                GameObject result = null;
                session.RunUntil(() => (result = GameObject.Find("UI Root (2D)/New_ResultUI(Clone)")) != null
                    && result.transform.FindChild("RewardPopup/Popup/touch").gameObject.activeInHierarchy);
                Assert.Contains("EndDungeonRequestParameter {\"dticket\":77,\"bclear\":true,\"clrcode\":\"clr-1\"", session.Requests);
                Assert.Contains("\"slaymonsterlist\":[{\"stageno\":1,\"posindex\":1}]", session.Requests);
                PlayersData leader = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData;
                Assert.True((int)leader.CurrentHP < (int)leader.Datas.maxHp);
                result.transform.FindChild("RewardPopup/Back").SendMessage("OnClick");
                session.RunUntil(() => result.transform.FindChild("Btns/lobby").gameObject.activeSelf);
                result.transform.FindChild("Btns/lobby").SendMessage("OnClick");
                UIController lobby = session.LobbySetUp();
                Assert.Equal("Lobby", Application.loadedLevelName);
                // the new lobby's entry goes on from the first's lists, the rest from its own reply
                Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(session.Requests, "EnterLobbyRequestParameter \\{").Count);
                Assert.Equal(new[] { 11L, 12L }, lobby.GetHeroList.heroes.ConvertAll(h => h.manidx));
                Assert.Equal(50, lobby.GetHeroList.heroMaxCapacity);
                Assert.Same(lobby.GetEnterLobby, lobby.MainLobbyObj.GetComponent<LobbyUI>().GetEnterLobby);
            }
        }

        // The macro (auto retry) started from the stage screen's macro button: after its ready time the stage
        // starts on a macro ticket and is fought in auto combat; its result goes back through the battle's again
        // route to the lobby, which reopens the stage screen, and that starts the stage again after the ready time.
        [Fact]
        public void MacroRunStartsTheStageAgainAfterItsFirstBattle()
        {
            using (BattleSession session = new BattleSession())
            {
                session.OpenStageScreen().SelectMacroBtn();
                float started = Time.time;
                session.RunUntil(() => session.Requests.Contains("StartDungeonRequestParameter"));
                Assert.True(Time.time >= started + 3f);
                Assert.Contains("StartDungeonRequestParameter {\"didx\":1,\"retry\":0,\"reqno\":0,\"friendlyrefidx\":0,\"bUseScenarioMacroTicket\":true", session.Requests);

                session.RunUntil(() => System.Text.RegularExpressions.Regex.Matches(session.Requests, "StartDungeonRequestParameter \\{").Count == 2);
                string requests = session.Requests;
                string afterEnd = requests.Substring(requests.IndexOf("EndDungeonRequestParameter {\"dticket\":77,\"bclear\":true"));
                Assert.Contains("StartDungeonRequestParameter {\"didx\":1,\"retry\":0,\"reqno\":0,\"friendlyrefidx\":0,\"bUseScenarioMacroTicket\":true", afterEnd);
                Assert.Equal(2, ManagerCS.instance.MacroSystem.MacroStartCount);
                // the second battle's result counts its card steps (its card countdown) from none again
                Assert.Equal(0, ManagerCS.instance.MacroSystem.CardSelectCount);
            }
        }

        // A new player's first game (Title leaves the basic-play tutorial not done): the tutorial's
        // dungeon is built from the tutorial table (its stage, the lent hero, the devil boss with its
        // stats) and its battle scene loads.
        [Fact]
        public void FirstGameTutorialLoadsItsBattleScene()
        {
            using (BattleSession session = new BattleSession())
            {
                TutorialManager.instance.tutoriallist = new List<ServerCommon.Tutorials.TutorialStatusDesc>
                    { new ServerCommon.Tutorials.TutorialStatusDesc { idx = (int)ServerCommon.Tutorials.TutorialID.InGameBasicPlay } };

                TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.InGameBasicPlay);
                session.RunUntil(() => Application.loadedLevelName == "Tutorial_Forest");

                Assert.Equal("Tutorial_Forest", Application.loadedLevelName);
                Assert.Equal(1002, ManagerCS.instance.LFData[0].Index);
                MonsterSpawnInfo boss = Assert.Single(ManagerCS.instance.SceneInfo_List[0].MobSpawnInfo_List);
                Assert.Equal(30000, boss.MonsterStatData.maxHp);
                Assert.Equal(0L, ManagerCS.instance.dticket);
            }
        }

        // A world-arena challenge from the arena menu (the lobby logged in): the menu's entry reply lists the opponent
        // and keeps the player's attack team (two heroes), the opponent's challenge button opens the ready screen with
        // that team, the server's start reply gives both teams (two heroes a side), the battle is fought on the scene's
        // arena map until the enemy team falls to the heroes' attacks, before the time runs out, its end goes to the
        // server and the result's lobby button loads the lobby.
        [Fact]
        public void ArenaChallengeRunsFromTheArenaMenuToItsResult()
        {
            using (BattleSession session = new BattleSession())
            {
                UIController lobby = session.EnterLobby();
                SceneFile.PutAssets(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "lobby", "LobbyObjects.txt"));
                ArenaMenuUI menu = LobbyTests.Open<ArenaMenuUI>(lobby, UIState.ArenaMenu);
                menu.MatchListGrid.transform.FindChild("1/challengebutton").SendMessage("OnClick");
                session.RunUntil(() => Object.FindObjectOfType<ArenaReadyUI>() != null);
                FrameLoop.RunFrames(2);
                Assert.Empty(FrameLoop.Exceptions);

                // a team of two heroes of five: the player confirms
                Object.FindObjectOfType<ArenaReadyUI>().SelectGameStartBtn();
                Assert.Single(PopupManager.CurrentPops).LeftBtn.SendMessage("OnClick");
                session.RunUntil(() => GameObject.Find("PVPManager") != null);
                // the opponent picked in the menu, the attack team the menu's entry reply keeps
                Assert.Matches("WorldArena_StartChallengeRequestParameter \\{\"target_manidx\":99,.*\"herolist\":\\[\\{\"slotidx\":1,\"hsidx\":11\\},\\{\"slotidx\":2,\"hsidx\":12\\}\\]", session.Requests);
                Assert.Equal("Arena_Colosseum", Application.loadedLevelName);

                PvpManager arena = GameObject.Find("PVPManager").GetComponent<PvpManager>();
                session.RunUntil(() => arena.ResultPanel.activeSelf);
                Assert.Contains("WorldArena_EndChallengeRequestParameter {\"wincode\":\"win-7\",\"target_manidx\":99,\"bWin\":true", session.Requests);
                // the enemy team fell to the heroes' hits before the match's time ran out
                Assert.All(arena.GetPvpObject(false), enemy => Assert.True((int)enemy.GetComponent<PvpAction>().pLeaderData.CurrentHP <= 0));
                string played = System.Text.RegularExpressions.Regex.Match(session.Requests, "\"playtimesec\":(\\d+)").Groups[1].Value;
                Assert.True(int.Parse(played) < ServerCommon.GameConstraints.NormalPVP);
                arena.SelectLobbyBtn();
                session.RunUntil(() => Application.loadedLevelName == "Lobby");
                Assert.Equal("Lobby", Application.loadedLevelName);
            }
        }

        // A guide quest claimed on a battle's result (its banner's claim button; the lobby's reply has it at full
        // progress): the claim's reply gives the list with it done and the next quest; the lobby after the battle goes
        // on from that list, so the lobby's go (the guide quest popup's, LobbyUI.SelectGuideQuestNavigationBtn) leads
        // to the next quest's screen, the scenario's world map, not to the claimed arena quest's level popup.
        [Fact]
        public void AGuideQuestClaimedAtABattlesResultIsDoneInTheLobbyAfterIt()
        {
            string replies = GuideQuestReplies();
            try
            {
                using (BattleSession session = new BattleSession(replies))
                {
                    GameObject result;
                    GameObject quest = GuideQuestOnTheResult(session, out result);
                    quest.transform.FindChild("go_btn").SendMessage("OnClick");
                    // the banner goes on to the next quest
                    session.RunUntil(() => quest.transform.FindChild("progress").GetComponent<UILabel>().text == "1 / 3");
                    Assert.Contains("NewGuideQuest_TakeRewardRequestParameter {\"midx\":500", session.Requests);
                    session.RunUntil(() => result.transform.FindChild("Btns/lobby").gameObject.activeSelf);
                    result.transform.FindChild("Btns/lobby").SendMessage("OnClick");
                    UIController lobby = session.LobbySetUp();

                    Assert.Equal(1, ManagerCS.instance.guideQuestList.Find(q => q.midx == 500).bDone);
                    lobby.MainLobbyObj.GetComponent<LobbyUI>().SelectGuideQuestNavigationBtn(501);
                    session.RunUntil(() => lobby.State == UIState.WorldMap);
                    Assert.Equal(UIState.WorldMap, lobby.State);
                    Assert.Empty(PopupManager.CurrentPops);
                }
            }
            finally
            {
                System.IO.Directory.Delete(replies, true);
            }
        }

        // A copy of the battle's reply files whose lobby reply has guide quest 500 at full progress and whose claim
        // reply gives it done and the next quest, 501, at 1 / 3.
        static string GuideQuestReplies()
        {
            string replies = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t-guide-" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(replies);
            foreach (string file in System.IO.Directory.GetFiles(BattleData("replies")))
                System.IO.File.Copy(file, System.IO.Path.Combine(replies, System.IO.Path.GetFileName(file)));
            string lobbyReply = System.IO.Path.Combine(replies, "EnterLobbyRequestParameter.json");
            Newtonsoft.Json.Linq.JObject lobbyJson = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(lobbyReply));
            lobbyJson["guideQuestList"] = Newtonsoft.Json.Linq.JArray.Parse("[{\"midx\":500,\"prgMax\":1,\"prgCur\":1}]");
            System.IO.File.WriteAllText(lobbyReply, lobbyJson.ToString());
            System.IO.File.WriteAllText(System.IO.Path.Combine(replies, "NewGuideQuest_TakeRewardRequestParameter.json"),
                "{\"guideQuestList\":[{\"midx\":500,\"prgMax\":1,\"prgCur\":1,\"bDone\":1},{\"midx\":501,\"prgMax\":3,\"prgCur\":1}]}");
            return replies;
        }

        // A stage won in auto combat; its reward popup closed, the result shows the guide quest's banner, whose row
        // this gives.
        static GameObject GuideQuestOnTheResult(BattleSession session, out GameObject result)
        {
            Scene.PutPrefab("UI/Lobby/New_WorldMap", p => { });
            session.OpenStageScreen().AdventureStart();
            session.RunUntil(() => GameObject.Find("BattleManager") != null);
            FrameLoop.RunFrames(30);
            GameObject.Find("BattleManager").GetComponent<BattleManager>().SetAIButton();
            GameObject shown = null;
            session.RunUntil(() => (shown = GameObject.Find("UI Root (2D)/New_ResultUI(Clone)")) != null
                && shown.transform.FindChild("RewardPopup/Popup/touch").gameObject.activeInHierarchy);
            result = shown;
            result.transform.FindChild("RewardPopup/Back").SendMessage("OnClick");
            GameObject quest = null;
            session.RunUntil(() => (quest = GameObject.Find("GuideQuestUpdated(Clone)/Panel/LT/Grid/GuideQuestUpdatedPopupList(Clone)")) != null);
            return quest;
        }
    }
}
