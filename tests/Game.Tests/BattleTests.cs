using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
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
                // a monster's frame runs its buffs only while it has a target: the leader
                ManagerCS.instance.LeaderObject = new GameObject("leader");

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

        // A hit that takes the last HP kills the monster on its next frame: its stage and
        // position go onto ManagerCS.DieMonster_List, the defeated monsters BattleManager sends
        // when the stage is cleared (CorutineGameClear), once however many frames it lies dead,
        // and its body leaves the colliding layer.
        [Fact]
        public void LethalHitKillsTheMonsterAndItsDeathIsCountedOnce()
        {
            StartBattle();
            try
            {
                BattleManager battle = MakeBattle();
                MonsterAction monster = SpawnMonster(battle, 3, 7, MonsterStat(500, 200, 0));
                ManagerCS.instance.LeaderObject = new GameObject("leader");

                Hit(monster, HeroHit(1000, 0, 0, 0));
                Assert.True((int)monster.MonsterHP <= 0);
                Assert.Empty(ManagerCS.instance.DieMonster_List);

                RunFor(1f);
                DieMonsterInfo dead = Assert.Single(ManagerCS.instance.DieMonster_List);
                Assert.Equal(3, dead.StageNo);
                Assert.Equal(7, dead.PositionIndex);
                Assert.Equal(LayerMask.NameToLayer("NotCollision_Layer"), monster.gameObject.layer);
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
    
        // ---- a whole battle: the battle scene as the engine loads it ----

        static string BattleData(string name) { return System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "battle", name); }

        static void FeedBattleTables()
        {
            string bundle = System.IO.Path.Combine(Application.persistentDataPath, "battle-tables");
            System.IO.Directory.CreateDirectory(bundle);
            foreach (string f in System.IO.Directory.GetFiles(BattleData("")))
                if (f.Contains("DataTable_")) System.IO.File.Copy(f, System.IO.Path.Combine(bundle, System.IO.Path.GetFileName(f)), true);
            ManagerCS.instance.Asset_Datas = new AssetBundle[200];
            for (int i = 0; i < ManagerCS.instance.Asset_Datas.Length; i++)
                ManagerCS.instance.Asset_Datas[i] = new AssetBundle();
            using (WWW dn = WWW.LoadFromCacheOrDownload(ManagerCS.instance.GetFileAssetDataPathLocation("battle-tables"), 1))
                ManagerCS.instance.Asset_Datas[88] = dn.assetBundle;
            ApplicationData.bBinaryTableLoad = false;
            TableManagerCS.instance.DestroyInstance();
        }

        static string LogText(System.IO.StringWriter log) { lock (log) return log.ToString(); }

        // Frames until done (a reply from the server's thread comes in real time), at most 30 s of waiting.
        static void RunUntil(System.Func<bool> done)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 30)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
        }

        [Fact]
        public void PveBattleRunsFromItsStartToTheLobby()
        {
            FrameLoop.Reset();
            PlayerPrefs.DeleteKey("AutoCombatList");
            PlayerPrefs.DeleteKey("AutoSkillList");
            SceneFile.LoadScene(BattleData("Battle.scene"), "Title");
            Object.DontDestroyOnLoad(ManagerCS.instance.gameObject);
            FeedBattleTables();
            SceneFile.PutAssets(BattleData("Battle.scene"));
            Loopback.UseTestGlobalKey();
            System.IO.StringWriter log = new System.IO.StringWriter();
            GameServer.StandInServer server = new GameServer.StandInServer(0) { RepliesFolder = BattleData(""), Log = log };
            server.Start();
            NetworkCS.instance.serverip = "127.0.0.1";
            NetworkCS.instance.severport = server.Port;
            System.Action<string> onLoaded = name => SceneFile.LoadScene(BattleData("Battle.scene"), name);
            FrameLoop.SceneLoaded += onLoaded;
            try
            {
                ManagerCS.instance.SelectStageIdx = 1;
                ServerCommon.StartDungeonResultParameter start = null;
                NetworkCS.instance.Connect(ServerCommon.PacketType.StartDungeonRequestParameter, new List<object> { 0, 1, 0L, 1, false }, (ref string r) => start = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.StartDungeonResultParameter>(r));
                RunUntil(() => start != null);
                ManagerCS.instance.Recv_DungeonInfo(start);
                ManagerCS.instance.Recv_PlayerDataInfo(start);
                ManagerCS.instance.Recv_RewardDataInfo(start);
                ManagerCS.instance.Recv_PetDataInfo(start);
                ManagerCS.instance.InitInGameSetting(GAME_TYPE.ADVENTURE_GAME_TYPE);
                ManagerCS.instance.StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
                RunUntil(() => GameObject.Find("BattleManager") != null);
                Assert.Equal("Stage_Forest_01", Application.loadedLevelName);
                FrameLoop.RunFrames(30);
                GameObject.Find("BattleManager").GetComponent<BattleManager>().SetAIButton();
                RunUntil(() => LogText(log).Contains("EndDungeonRequestParameter") || FrameLoop.Exceptions.Count > 0);
                GameObject result = null;
                RunUntil(() => (result = GameObject.Find("UI Root (2D)/New_ResultUI(Clone)")) != null && result.transform.FindChild("RewardPopup/Popup/touch").gameObject.activeInHierarchy || FrameLoop.Exceptions.Count > 0);
                if (FrameLoop.Exceptions.Count > 0) throw new System.Exception("first", FrameLoop.Exceptions[0]);
                int ends = 0; foreach (string l in LogText(log).Split('\n')) if (l.Contains("EndDungeon")) { ends++; System.Console.WriteLine("DBG L " + l.Substring(0, System.Math.Min(120, l.Length))); }
                int clones = 0; foreach (Transform t in GameObject.Find("UI Root (2D)").transform) if (t.name.Contains("Result")) clones++;
                System.Console.WriteLine("DBG ends=" + ends + " clones=" + clones);
                System.Console.WriteLine("DBG touch at " + Time.time + " " + result.transform.FindChild("RewardPopup/Popup/touch").gameObject.activeSelf);
                result.transform.FindChild("RewardPopup/Back").SendMessage("OnClick");
                FrameLoop.RunFrames(60);
                System.Console.WriteLine("DBG after back " + result.transform.FindChild("RewardPopup").gameObject.activeSelf + " ex=" + FrameLoop.Exceptions.Count + " state=" + result.GetComponent<ResultUI>().State + " btns=" + result.transform.FindChild("Btns/restart").gameObject.activeSelf);
                RunUntil(() => result.transform.FindChild("Btns/lobby").gameObject.activeSelf || FrameLoop.Exceptions.Count > 0);
                if (FrameLoop.Exceptions.Count > 0) throw new System.Exception("first", FrameLoop.Exceptions[0]);
                System.Console.WriteLine("DBG lobby at " + Time.time + " " + result.transform.FindChild("Btns/lobby").gameObject.activeSelf);
                result.transform.FindChild("Btns/lobby").SendMessage("OnClick");
                RunUntil(() => Application.loadedLevelName == "Lobby" || FrameLoop.Exceptions.Count > 0);
                if (FrameLoop.Exceptions.Count > 0) throw new System.Exception("first", FrameLoop.Exceptions[0]);
                Assert.Equal("Lobby", Application.loadedLevelName);
            }
            finally
            {
                FrameLoop.SceneLoaded -= onLoaded;
                server.Stop();
                FrameLoop.Reset();
            }
        }
    }
}
