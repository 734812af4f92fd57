/*
 * Drives the guild lobby for a player in no guild through the shared lobby session, using queued
 * server replies and checks on the request log and the rows' widgets. OpenGuildLobbyWithNoGuild
 * sets the two entry replies and the guild prefabs before opening the screen, so every test starts
 * from the same three rows built by Guild. Shown reads a row's button by path. ReopenedGuildLobby
 * waits for the screen to be rebuilt after a join or a founding makes the player a member. Each
 * test ends in Leave inside a finally block, which runs even when an assertion fails.
 */
using System;
using System.IO;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The guild lobby of a player in no guild (LobbyTests' session; GetMyGuildInfo answers subcode 1): the guilds asked
    // already and those GetRecommenderGuild recommends, a row's join and cancel, the search, founding a guild through
    // GuildCreate. The engine's part: Data/guild/GuildJoinObjects.txt.
    public partial class LobbyTests
    {
        static string Guild(int idx, string name, string master, int level, int members)
        {
            // Builds one row's JSON with maxmember fixed at 30, so Guild(11, "Dawn", "Ada", 3, 12)
            // becomes the row whose member label reads 12/30.
            return "{\"guildidx\":" + idx + ",\"guildname\":\"" + name + "\",\"guildmastername\":\"" + master + "\",\"guildlv\":" + level +
                ",\"curmember\":" + members + ",\"maxmember\":30}";
        }

        // The guild lobby button's screen (ChangeUI2) with no guild: one guild asked already, two recommended.
        GuildUILobby OpenGuildLobbyWithNoGuild(UIController controller)
        {
            // Both replies are queued before Open calls ChangeUI2, so the requests the screen
            // sends on opening find them.
            Reply(PacketType.GetMyGuildInfoRequestParameter, "{\"subcode\":1}");
            // The join requests come before the recommendations in the grid, so the rows read 13,
            // 11, 12, and guild 13 shows cancel instead of join.
            Reply(PacketType.GetRecommenderGuildRequestParameter, "{\"joinrequestList\":[" + Guild(13, "Asked", "Cy", 2, 5) + "]," +
                "\"recommList\":[" + Guild(11, "Dawn", "Ada", 3, 12) + "," + Guild(12, "Dusk", "Bo", 5, 20) + "]}");
            // The prefabs must be in place before Open builds the screen and its rows.
            SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "guild", "GuildJoinObjects.txt"));
            GuildUILobby lobby = Open<GuildUILobby>(controller, UIState.GuildLobby);
            // One frame past the state change, before the tests read the rows.
            FrameLoop.RunFrames(1);
            return lobby;
        }

        // The guild lobby opened again after the player is in a guild (its entry request answered as a member's).
        static GuildUILobby ReopenedGuildLobby(UIController controller, GuildUILobby before)
        {
            // The state stays GuildLobby across the reopening, so the wait compares the component
            // instance with the old one, not the state; a different instance means the lobby was
            // rebuilt.
            Loopback.RunFramesUntil(() => controller.CurStateObject.GetComponent<GuildUILobby>() != before);
            FrameLoop.RunFrames(1);
            return controller.CurStateObject.GetComponent<GuildUILobby>();
        }

        static bool Shown(GuildUILobby lobby, string path)
        {
            // FindChild returns null for a missing path, so an absent row or button throws here
            // rather than counting as hidden; activeSelf ignores whether the parents are active.
            return lobby.GuildGrid.transform.FindChild(path).gameObject.activeSelf;
        }

        [Fact]
        public void WithNoGuildTheGuildLobbyListsTheGuildsAndARecommendedOneJoinedOpensTheMembersGuildLobby()
        {
            // asked, not accepted yet
            Reply(PacketType.JoinGuildRequestParameter, "{}");
            try
            {
                UIController controller = EnterLobby();
                GuildUILobby lobby = OpenGuildLobbyWithNoGuild(controller);
                Assert.True(lobby.NoGuildObj.activeSelf);
                // Rows reads names in grid order: the asked guild first, then the recommendations
                // in reply order.
                Assert.Equal(new[] { "13", "11", "12" }, Rows(lobby.GuildGrid));
                Transform dawn = lobby.GuildGrid.transform.FindChild("11");
                Assert.Equal(new[] { "Dawn", "Ada", "Lv3", "12/30" }, Array.ConvertAll(new[] { "name", "master", "level", "member" }, l => dawn.FindChild(l).GetComponent<UILabel>().text));
                Assert.True(Shown(lobby, "13/cancel") && !Shown(lobby, "13/join"));
                Assert.True(Shown(lobby, "11/join") && !Shown(lobby, "11/cancel"));

                // the asked guild's cancel; a recommended guild asked
                lobby.GuildGrid.transform.FindChild("13/cancel").SendMessage("OnClick");
                // The wait ends when row 13 is back to a join button, and the log check then
                // confirms which guild index was sent.
                Loopback.RunFramesUntil(() => Shown(lobby, "13/join"));
                Assert.Contains("CancelJoinGuildRequestRequestParameter {\"guildidx\":13,", Scene.Text(log));
                lobby.GuildGrid.transform.FindChild("12/join").SendMessage("OnClick");
                // The first JoinGuild reply, with no bNowAccepted, only flips row 12 to cancel and
                // keeps this lobby.
                Loopback.RunFramesUntil(() => Shown(lobby, "12/cancel"));
                Assert.False(Shown(lobby, "12/join"));

                // a guild that accepts at once: the player is its member from now on
                Reply(PacketType.JoinGuildRequestParameter, "{\"bNowAccepted\":true}");
                Reply(PacketType.GetMyGuildInfoRequestParameter, "{\"guildPrimeInfo\":{\"guildIdx\":11,\"name\":\"Dawn\"}}");
                dawn.FindChild("join").SendMessage("OnClick");
                GuildUILobby member = ReopenedGuildLobby(controller, lobby);

                Assert.Contains("JoinGuildRequestParameter {\"guildidx\":11,", Scene.Text(log));
                // Membership is checked both in the lobby's entry data and in the network state.
                Assert.True(controller.GetEnterLobby.bJoinGuild && NetworkCS.bGuildJoin);
                Assert.Equal(11, NetworkCS.iGuildIdx);
                Assert.Equal("Dawn", controller.GetEnterLobby.guildInfo.name);
                Assert.False(member.NoGuildObj.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void WithNoGuildTheCreatePanelChecksTheNameAndFoundsAGuildForGoldAndTheMembersGuildLobbyOpens()
        {
            // The final gold check expects this reply's 10000, not the 60000 the entry gives.
            Reply(PacketType.CreateGuildRequestParameter, "{\"guildinfo\":{\"guildIdx\":501,\"name\":\"Founders\"},\"finance\":{\"gold\":10000}}");
            try
            {
                UIController controller = EnterLobby(",\"finance\":{\"gold\":60000}");
                // the common popup the name check answers in
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "battle", "BattleObjects.txt"));
                GuildUILobby lobby = OpenGuildLobbyWithNoGuild(controller);
                lobby.SelectGuildCreateBtn();
                GuildCreate create = lobby.GuildCreateObj.GetComponent<GuildCreate>();
                Assert.True(create.gameObject.activeInHierarchy);
                create.GuildName.text = "Founders";
                create.GuildIntroduce.text = "All welcome";

                create.CheckDuplecate();
                // The name check answers in a popup, so the wait ends when exactly one is up, and
                // then its text is read.
                Loopback.RunFramesUntil(() => PopupManager.CurrentPops.Count == 1);
                Assert.Contains("CheckGuildNameRequestParameter {\"guildname\":\"Founders\",", Scene.Text(log));
                Assert.Equal("사용가능", PopupManager.CurrentPops[0].PopupText.text);
                // Clears the check's popup before MakeGuildBtn.
                PopupManager.instance.RemoveAllPops();

                // the server founds it: the player's guild from now on
                Reply(PacketType.GetMyGuildInfoRequestParameter, "{\"guildPrimeInfo\":{\"guildIdx\":501,\"name\":\"Founders\"}}");
                create.MakeGuildBtn();
                GuildUILobby member = ReopenedGuildLobby(controller, lobby);

                Assert.Contains("CreateGuildRequestParameter {", Scene.Text(log));
                Assert.Contains("\"guildname\":\"Founders\"", Scene.Text(log));
                Assert.Equal(10000L, NetworkCS.FinaceData.gold);
                Assert.True(controller.GetEnterLobby.bJoinGuild && NetworkCS.bGuildJoin);
                Assert.Equal(501, NetworkCS.iGuildIdx);
                Assert.False(member.NoGuildObj.activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                // Popups are cleared here too, so a failed run leaves none for the next test.
                PopupManager.CurrentPops.Clear();
                Leave();
            }
        }

        [Fact]
        public void WithNoGuildTheSearchListsTheGuildsFoundAndAnEmptyNameAsksNothing()
        {
            // Guild 13 is both in this result and in the lobby's earlier join requests, so its row
            // keeps the cancel button.
            Reply(PacketType.SearchGuildRequestParameter, "{\"searchList\":[" + Guild(21, "Duskfall", "Di", 4, 9) + "," + Guild(13, "Asked", "Cy", 2, 5) + "]}");
            try
            {
                GuildUILobby lobby = OpenGuildLobbyWithNoGuild(EnterLobby());
                lobby.SelectSearchBtn();
                // Nothing should happen for an empty name, so five fixed frames pass instead of a
                // wait, and then the log must lack the search request.
                FrameLoop.RunFrames(5);
                Assert.DoesNotContain("SearchGuildRequestParameter", Scene.Text(log));

                lobby.SearchInput.value = "Dusk";
                lobby.SelectSearchBtn();
                // The no-guild list had three rows; the wait needs two rows including 21, so it
                // ends only once the search result has replaced the list.
                Loopback.RunFramesUntil(() => lobby.GuildGrid.transform.childCount == 2 && lobby.GuildGrid.transform.FindChild("21") != null);
                Assert.Contains("SearchGuildRequestParameter {\"guildName\":\"Dusk\",", Scene.Text(log));
                Assert.Equal(new[] { "21", "13" }, Rows(lobby.GuildGrid));
                // the guild asked already keeps its cancel
                Assert.True(Shown(lobby, "21/join") && Shown(lobby, "13/cancel"));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }
    }
}
