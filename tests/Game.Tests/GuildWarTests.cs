using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The guild war: its lobby opened from the guild lobby's button, an attack on an enemy member fought on the
    // scene's guild-war map to its result, and the way back to the war lobby. The engine's part is
    // Data/battle/BattleObjects.txt (the first scene, the lobby scene, the battle map) and
    // Data/guildwar/GuildWarObjects.txt (the screens' prefabs); the server's part the stand-in with Data/battle/replies
    // (a war going on against one enemy member, two rounds won).
    public class GuildWarTests
    {
        static void Click(Transform button)
        {
            button.SendMessage("OnClick");
        }

        // The guild lobby, entered from the lobby (GetMyGuildInfo), with the guild screens' prefabs where the engine holds them.
        internal static GuildUILobby GuildLobby(BattleTests.BattleSession session)
        {
            SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "guildwar", "GuildWarObjects.txt"));
            session.EnterLobby().ChangeUI2(UIState.GuildLobby);
            session.RunUntil(() => Object.FindObjectOfType<GuildUILobby>() != null);
            return Object.FindObjectOfType<GuildUILobby>();
        }

        [Fact]
        public void TheWarButtonOpensTheWarLobbyWhereAnAttackIsFoughtToItsResultAndBack()
        {
            using (BattleTests.BattleSession session = new BattleTests.BattleSession())
            {
                // the device keeps no war lobby state for the account (the login's server, the reply's account 0)
                string saved = "_GuildWarLobby_" + ApplicationData.loginIndex + "_0";
                PlayerPrefs.DeleteKey(saved);
                GuildLobby(session).SelectGuildWarBtn();
                session.RunUntil(() => Object.FindObjectOfType<GuildWarLobby>() != null);
                FrameLoop.RunFrames(3);
                Assert.Empty(FrameLoop.Exceptions);
                Assert.Contains("WGW_EnterGuildWarLobbyRequestParameter", session.Requests);
                Transform war = Object.FindObjectOfType<GuildWarLobby>().transform;
                // the war's state: the enemy guild, the map's scroll kept as the engine's vector's x, y, z
                Assert.Equal("Rivals", war.FindChild("MainPanel/top/other/name").GetComponent<UILabel>().text);
                Assert.Contains("\"ScreenPos\":{\"x\":0.0,\"y\":0.0,\"z\":0.0}", PlayerPrefs.GetString(saved));

                // the war's matching, shown on the first visit; the enemy member's castle, its defence, the attack
                Click(war.FindChild("New_Matching(Clone)/close"));
                Click(war.FindChild("Map/Panel/type1/1").GetChild(0));
                session.RunUntil(() => war.FindChild("New_Formation(Clone)") != null);
                Click(war.FindChild("New_Formation(Clone)/btn2"));
                Transform attack = war.FindChild("New_SetAttacker(Clone)");
                FrameLoop.RunFrames(1);
                // a hero for each round's team
                Click(attack.FindChild("bottom/heroScrollView/Grid/11"));
                Click(attack.FindChild("top/second"));
                Click(attack.FindChild("bottom/heroScrollView/Grid/12"));
                Click(attack.FindChild("bottom/Enter"));
                session.RunUntil(() => GameObject.Find("PVPManager") != null);
                Assert.Contains("WGW_StartCombatInGuildWarRequestParameter {\"guildIdx\":10,\"enemy_srvid\":0,\"enemy_guildidx\":20,\"enemy_accidx\":77", session.Requests);
                Assert.Equal("Arena_Colosseum", Application.loadedLevelName);

                // both rounds are won, the end goes to the server and the result shows the two stars taken
                PvpManager battle = GameObject.Find("PVPManager").GetComponent<PvpManager>();
                session.RunUntil(() => battle.ResultPanel.activeSelf);
                Assert.Contains("WGW_EndCombatInGuildWarRequestParameter {\"warmanidx\":9001,\"guildIdx\":10,\"enemy_srvid\":0,\"enemy_guildidx\":20,\"enemy_accidx\":77,\"rouds\":[{\"rn\":1,\"rt\":1,", session.Requests);
                Assert.Contains("{\"rn\":2,\"rt\":1,", session.Requests);
                Transform won = battle.ResultPanel.transform.FindChild("Win");
                Assert.True(won.gameObject.activeSelf && won.FindChild("star2").gameObject.activeSelf);
                Assert.False(won.FindChild("star3").gameObject.activeSelf);

                // the result's guild war button: the lobby scene, whose entry goes on to the war lobby again
                battle.SelectGuildWarBtn();
                session.RunUntil(() => Application.loadedLevelName == "Lobby" && Object.FindObjectOfType<GuildWarLobby>() != null);
                FrameLoop.RunFrames(3);
                Assert.Empty(FrameLoop.Exceptions);
                string back = session.Requests.Substring(session.Requests.IndexOf("EnterLobbyRequestParameter {\"bFirst\":false"));
                Assert.Contains("WGW_EnterGuildWarLobbyRequestParameter {", back);
                war = Object.FindObjectOfType<GuildWarLobby>().transform;
                // the same war: its castle on the map, its matching not shown again
                Assert.NotNull(war.FindChild("Map/Panel/type1/1").GetChild(0).GetComponent<GuildWarCastle>());
                Assert.Null(war.FindChild("New_Matching(Clone)"));
            }
        }
    }
}
