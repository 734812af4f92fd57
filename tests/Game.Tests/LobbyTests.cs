/*
 * Tests how the lobby's UIController enters the lobby and opens its screens, driven frame by frame
 * through a Unity-like loop. A local server answers each request from a JSON reply file in a
 * per-instance temp folder and writes the requests it gets to a log. Each test first writes its
 * replies and then calls EnterLobby, which writes the lobby reply, builds the scene, starts the
 * server, sets the static login state and waits for the main lobby. The test then presses a button
 * or calls the controller, runs frames until a state or condition holds, and checks the logged
 * request text and the client's resulting state. Prefab builders put the child objects each
 * screen's code reads at the paths it looks them up. Leave, run from every test's finally block,
 * stops the server and resets the shared static state so one test's leftovers don't reach the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServer;
using ServerCommon;
using ServerCommon.ArenaTournament;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's screens as the Storage scene's UIController enters the lobby and opens them, on
    // the game-server stand-in, whose reply files give the game data.
    public partial class LobbyTests
    {
        /// <summary>
        /// Runs once, before the first instance of this class is made, so Loopback's test key is
        /// set before any test here runs.
        /// </summary>
        static LobbyTests()
        {
            Loopback.UseTestGlobalKey();
        }

        // The lobby the player enters: one team led by hero 7 (idx 1001), account 4242.
        const string Lobby = "{\"usingTeamIdx\":1,\"teams\":[{\"teamidx\":1,\"herolist\":[{\"hsidx\":7}]}]," +
            "\"heroes\":[{\"m\":7,\"i\":1001}],\"primeInfo\":{\"accidx\":4242,\"nickname\":\"lobbyist\"}";

        /// <summary>
        /// xunit makes a new instance for each test, so each test gets its own folder name. The
        /// fresh GUID in "N" form has 32 hex digits and no hyphens. Reply creates the folder on
        /// first use and Leave deletes it, so tests never read each other's reply files.
        /// </summary>
        readonly string replies = Path.Combine(Path.GetTempPath(), "t-lobby-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter log = new StringWriter();
        /// <summary>
        /// Set only by EnterLobby. It stays null if a test fails before that point, which is why
        /// Leave checks it.
        /// </summary>
        StandInServer server;

        // A reply file of the stand-in: laid over its reply to requests of this type.
        void Reply(PacketType type, string json)
        {
            // CreateDirectory does nothing when the folder already exists, so Reply can be called
            // any number of times, before or after EnterLobby.
            Directory.CreateDirectory(replies);
            // The file is named after the enum member, e.g.
            // "TakeMissionRewardRequestParameter.json". WriteAllText replaces any earlier file, so
            // the last Reply for a type wins. ChampionshipRounds relies on this to overwrite the
            // reply that ModeScreen wrote.
            File.WriteAllText(Path.Combine(replies, type + ".json"), json);
        }

        // The Storage scene entered after the title (the session's first entry, the chat already
        // made): UIController.Start sends the lobby request and its reply opens the main lobby. The
        // engine's part: the scene, the tables, the main lobby's prefab and the top bar's widgets.
        UIController EnterLobby(string lobbyMore = "")
        {
            // Lobby leaves its outer object open so that extra fields can be spliced in. With
            // lobbyMore ",\"newFriends\":2", the reply ends
            // ...\"nickname\":\"lobbyist\"},\"newFriends\":2}. The reply is written before the
            // server starts, so it is there for the first lobby request.
            Reply(PacketType.EnterLobbyRequestParameter, Lobby + lobbyMore + "}");
            UIController controller = Scene.MakeLobby(null);
            server = Scene.StartServer(replies, log);
            // The pid matches the accidx 4242 in the lobby reply. Later asserts check that account
            // in UserData and in the raid user data, and ChampionshipRounds uses it to mark the
            // player's own matches.
            NetworkCS.UserAccount.pid = 4242;
            NetworkCS.bEnterLobby = true;
            ManagerCS.instance.eLoginState = Login_State.Login;
            // The asset bundle read from the test output's Data/lobby folder goes into slot 88 of
            // the manager's asset list.
            ManagerCS.instance.Asset_Datas[88] = new WWW("file://" + Path.Combine(AppContext.BaseDirectory, "Data", "lobby")).assetBundle;
            // Tables are read as text rather than binary. The table manager's instance is then
            // dropped so that it is made again under this setting.
            ApplicationData.bBinaryTableLoad = false;
            TableManagerCS.instance.DestroyInstance();
            controller.ChatModule = new GameObject("Chat");
            // The top bar is the TopUI child of the controller, and its widgets are put in place
            // before any reply can update the finance display.
            UIFinaceController bar = controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>();
            Scene.TopBarWidgets(bar);
            // The main lobby prefab gets a TopUI and a LobbyUI whose FuncBtnIconGrid is a child
            // grid. The mode tests call LobbyUI's button methods on this component.
            Scene.PutPrefab("UI/Lobby/New_MainLobby", p =>
            {
                p.AddComponent<TopUI>();
                p.AddComponent<LobbyUI>().FuncBtnIconGrid = Scene.Child<UIGrid>(p, "FuncBtnIconGrid");
            });

            // Frames run until the lobby reply has opened the main lobby. The assert after the
            // wait fails the test here if the lobby never opened, rather than at a later, less
            // clear step.
            Loopback.RunFramesUntil(() => controller.MainLobbyObj != null);
            Assert.NotNull(controller.MainLobbyObj);
            return controller;
        }

        /// <summary>
        /// Undoes EnterLobby's setup: the server, the frame loop, preloads, manager data, login
        /// state, account pid and tables. It can also run when EnterLobby never ran, because the
        /// server check and the delete's catch cover that case.
        /// </summary>
        void Leave()
        {
            if (server != null)
                server.Stop();
            FrameLoop.Reset();
            NetworkStorageCS.RemoveAllPreLoad();
            ManagerCS.instance.Asset_Datas = null;
            ManagerCS.instance.UserData = null;
            ManagerCS.instance.eLoginState = Login_State.None;
            NetworkCS.bEnterLobby = true;
            NetworkCS.UserAccount.pid = 0;
            TableManagerCS.instance.DestroyInstance();
            // A missing folder throws DirectoryNotFoundException, which is an IOException, so a
            // test that wrote no reply files still cleans up. Any other IO failure is ignored so
            // it can't hide the test's own result.
            try { Directory.Delete(replies, true); } catch (IOException) { }
        }

        [Fact]
        public void ThePostBoxListsTheMessagesATakenOneLeavesWithItsRewardAndTakeAllTakesTheRest()
        {
            // Three gold mails of 1000, 2000 and 3000; the row text asserted below shows that
            // reward type 3 is shown as gold. Both take replies carry the server's gold total
            // (6000, then 11000), and the asserts check that the client adopts those totals.
            Reply(PacketType.GetMessageBoxContentsRequestParameter, "{\"list\":[" +
                "{\"manidx\":501,\"sender\":\"GM\",\"rewardtype\":3,\"rewardv1\":1000}," +
                "{\"manidx\":502,\"sender\":\"GM\",\"rewardtype\":3,\"rewardv1\":2000}," +
                "{\"manidx\":503,\"sender\":\"GM\",\"rewardtype\":3,\"rewardv1\":3000}]}");
            Reply(PacketType.TakeItemFromMessageBoxRequestParameter, "{\"finance\":{\"gold\":6000}}");
            // remmanidxlist names the mails the take-all removed. Both of the remaining rows, 502
            // and 503, are listed, so the grid and the message list end up empty.
            Reply(PacketType.TakeAllItemFromMessageBoxRequestParameter, "{\"finance\":{\"gold\":11000},\"remmanidxlist\":[{\"value\":502},{\"value\":503}]}");
            try
            {
                UIController controller = EnterLobby();
                Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
                controller.GoPostBox();
                // GoPostBox fetches the mailbox contents first, so the state only changes once
                // their reply has been handled.
                Loopback.RunFramesUntil(() => controller.State == UIState.PostBox);
                PostBoxUI postBox = controller.CurStateObject.GetComponent<PostBoxUI>();
                // The rows come back in the grid's child order; rows[0] is mail 501, as its
                // 1000-gold text shows.
                PostBoxListItem[] rows = postBox.Grid.GetComponentsInChildren<PostBoxListItem>();
                Assert.Equal(3, rows.Length);
                Assert.Equal("GM: 1000 gold", rows[0]._SendMessage.text);

                rows[0].ReceiveMessage();
                // Taking one mail removes its row once the take reply arrives, so the wait is for
                // the grid to shrink from 3 children to 2.
                Loopback.RunFramesUntil(() => postBox.Grid.transform.childCount == 2);
                // The asserted text ends in a comma because more fields follow manidx in the
                // logged request body.
                Assert.Contains("TakeItemFromMessageBoxRequestParameter {\"manidx\":501,", Scene.Text(log));
                Assert.Equal(2, postBox.Grid.transform.childCount);
                Assert.Equal(6000L, NetworkCS.FinaceData.gold);

                postBox.SelectTakeAllBtn();
                Loopback.RunFramesUntil(() => postBox.Grid.transform.childCount == 0);
                Assert.Contains("TakeAllItemFromMessageBoxRequestParameter {", Scene.Text(log));
                Assert.Empty(controller.PostBoxMessage.list);
                Assert.Equal(11000L, NetworkCS.FinaceData.gold);
                // FrameLoop.Exceptions collects what the frame handlers threw. An empty list shows
                // that no handler failed, even where the visible state already looks right.
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // A rename coupon's mail: its row opens the nickname popup; the name entered there takes the
        // coupon (MessageBox_TakeRenameCoupon), whose reply drops the mail and gives the new nickname.
        [Fact]
        public void ARenameCouponInThePostBoxTakesTheNicknameEnteredAndTheReplysNewName()
        {
            // One mail of reward type 43. Its row opens the nickname popup instead of taking the
            // mail at once.
            Reply(PacketType.GetMessageBoxContentsRequestParameter, "{\"list\":[{\"manidx\":601,\"sender\":\"GM\",\"rewardtype\":43,\"rewardv1\":1}]}");
            try
            {
                UIController controller = EnterLobby();
                Scene.PutPrefab("UI/Lobby/New_PostBox", Scene.PostBox);
                // The popup's ItemName is a plain child label named "name". The test types the new
                // nickname straight into that label.
                Scene.PutPrefab("UI/Popup/New_PopupNickChange", p => p.AddComponent<Popup>().ItemName = Scene.Child<UILabel>(p, "name"));
                controller.GoPostBox();
                Loopback.RunFramesUntil(() => controller.State == UIState.PostBox);
                PostBoxUI postBox = controller.CurStateObject.GetComponent<PostBoxUI>();

                postBox.Grid.GetComponentInChildren<PostBoxListItem>().ReceiveMessage();
                // Unity names an instantiated copy after its prefab with "(Clone)" added. This is
                // how the popup opened by ReceiveMessage is found.
                Popup nick = GameObject.Find("New_PopupNickChange(Clone)").GetComponent<Popup>();
                nick.ItemName.text = "renamed";
                nick.PressOKBtn();
                Loopback.RunFramesUntil(() => postBox.Grid.transform.childCount == 0);

                Assert.Contains("MessageBox_TakeRenameCouponRequestParameter {\"manidx\":601,\"newnickname\":\"renamed\",", Scene.Text(log));
                Assert.Empty(controller.PostBoxMessage.list);
                // The new name reaches both the network layer's nickname and the lobby's
                // primeInfo. A screen reading either source shows "renamed".
                Assert.Equal("renamed", NetworkCS.UserNickName);
                Assert.Equal("renamed", controller.GetEnterLobby.primeInfo.nickname);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        /// <summary>
        /// Only makes the children that the mission list code looks up by name. The returned
        /// components are not kept, because creating them is all the rows need.
        /// </summary>
        static void MissionRow(GameObject row)
        {
            Scene.Child<UILabel>(row, "title");
            Scene.Child<UILabel>(row, "explain");
            Scene.Child<UISprite>(row, "icon");
            Scene.Child<UIButton>(row, "receive");
            Scene.Child<UILabel>(row, "rate");
            Scene.Child<UIWidget>(row, "trophy");
            Scene.Child<UIProgressBar>(row, "gauge");
        }

        /// <summary>
        /// Builds four tabs. For each index i it makes On i, Off i, New i and List i, with a Grid
        /// under the list, so Grids[i] belongs to tab i. The achievement test reads tab 0 as the
        /// battle tab and tab 1 as the hero tab.
        /// </summary>
        static void MissionAchieve(GameObject screen)
        {
            MissionAchieveUI ui = screen.AddComponent<MissionAchieveUI>();
            ui.OnTabObjs = new GameObject[4];
            ui.OffTabObjs = new GameObject[4];
            ui.NewMarkObjs = new GameObject[4];
            ui.ScrollViews = new UIScrollView[4];
            ui.Grids = new UIGrid[4];
            for (int i = 0; i < 4; i++)
            {
                ui.OnTabObjs[i] = Scene.Child<UIWidget>(screen, "On" + i).gameObject;
                ui.OffTabObjs[i] = Scene.Child<UIWidget>(screen, "Off" + i).gameObject;
                ui.NewMarkObjs[i] = Scene.Child<UIWidget>(screen, "New" + i).gameObject;
                ui.ScrollViews[i] = Scene.Child<UIScrollView>(screen, "List" + i);
                ui.Grids[i] = Scene.Child<UIGrid>(ui.ScrollViews[i].gameObject, "Grid");
            }
        }

        [Fact]
        public void TheAchievementsAreListedByTabAndADoneOnesRewardIsTakenFromItsRow()
        {
            // 301 done, 302 under way (battle tab); 311 done (hero tab)
            Reply(PacketType.GetMissionListByCategoryRequestParameter, "{\"list\":[" +
                "{\"uidx\":301,\"progress\":10,\"bdone\":1},{\"uidx\":302,\"progress\":4},{\"uidx\":311,\"progress\":1,\"bdone\":1}]}");
            // The reply lists 301 as taken, the only mission of the battle tab that is done.
            Reply(PacketType.TakeMissionRewardRequestParameter, "{\"successlisit\":[{\"value\":301}]}");
            try
            {
                UIController controller = EnterLobby();
                Scene.PutPrefab("UI/Lobby/New_MissionAchieve", MissionAchieve);
                Scene.PutPrefab("UI/ListItem/MissionList", MissionRow);
                // The tab is set before ChangeUI2, so the screen opens on the battle tab and
                // fetches that category's list.
                controller.MissionAchieveChangeState = eMissionAchieveTab.Battle;
                controller.ChangeUI2(UIState.MissionAchieve);
                Loopback.RunFramesUntil(() => controller.State == UIState.MissionAchieve);
                MissionAchieveUI ui = controller.CurStateObject.GetComponent<MissionAchieveUI>();
                // Names sorts the row names, so this comparison does not depend on the order of
                // the grid's children. The last field of each name is the mission's uidx, and the
                // first field changes from 0 to 3 once its reward is taken.
                Assert.Equal(new[] { "0_3_001_001_301", "1_3_001_002_302" }, Names(ui.Grids[0].transform));
                Assert.Equal(new[] { "0_3_002_001_311" }, Names(ui.Grids[1].transform));
                // Counts the two done missions not yet taken, 301 and 311. After 301 is taken it
                // drops to 1, and only the hero tab's new mark stays on.
                Assert.Equal(2, controller.GetEnterLobby.newAcheiveReward);
                Assert.True(ui.NewMarkObjs[0].activeSelf);

                Transform row = ui.Grids[0].transform.GetChild(0);
                // SendMessage calls OnClick on the receive button's components, as a click would.
                row.FindChild("receive").SendMessage("OnClick");
                // The row keeps its object but is renamed once the reward reply arrives, so the
                // wait is for its name to start with "3_".
                Loopback.RunFramesUntil(() => row.name.StartsWith("3_"));

                // Category 3 and the single taken mission 301 are sent, not the mission 302 that
                // is still under way.
                Assert.Contains("TakeMissionRewardRequestParameter {\"category\":3,\"midxlist\":[301],", Scene.Text(log));
                Assert.Equal("3_3_001_001_301", row.name);
                Assert.True(row.FindChild("trophy").gameObject.activeSelf);
                Assert.False(row.FindChild("receive").gameObject.activeSelf);
                Assert.Equal(1, controller.GetEnterLobby.newAcheiveReward);
                Assert.False(ui.NewMarkObjs[0].activeSelf);
                Assert.True(ui.NewMarkObjs[1].activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        /// <summary>
        /// Collects the names of the grid's direct children. The ordinal sort makes their order
        /// independent of culture and of how the grid arranged them.
        /// </summary>
        static string[] Names(Transform grid)
        {
            string[] names = new string[grid.childCount];
            for (int i = 0; i < names.Length; i++)
                names[i] = grid.GetChild(i).name;
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        // The attendance board's prefab: the daily board (with its time label), the returning and
        // new players' boards of 7 and 14 days, and the daily board's grids (no reward rows here).
        static void Attendance(GameObject prefab)
        {
            AttendanceUI ui = prefab.AddComponent<AttendanceUI>();
            ui.Attendance = Scene.Child<UIWidget>(prefab, "Daily").gameObject;
            GameObject bg = Scene.Child<UIWidget>(ui.Attendance, "bg").gameObject;
            // The time label under Daily/bg/time is only created, not kept in a field. Code that
            // reads it must find it in the hierarchy.
            Scene.Child<UILabel>(Scene.Child<UIWidget>(bg, "time").gameObject, "Label");
            ui.ComeBackUser = new[] { Scene.Child<UIWidget>(prefab, "ComeBack7").gameObject, Scene.Child<UIWidget>(prefab, "ComeBack14").gameObject };
            ui.NewUser = new[] { Scene.Child<UIWidget>(prefab, "New7").gameObject, Scene.Child<UIWidget>(prefab, "New14").gameObject };
            ui.gridNormal = Scene.Child<UIGrid>(ui.Attendance, "Normal").gameObject;
            ui.gridWeekend = Scene.Child<UIGrid>(ui.Attendance, "Weekend").gameObject;
        }

        [Fact]
        public void TheFirstLobbyEntryAsksForTheDailyRewardAndOpensTheAttendanceBoardWhenOneIsDue()
        {
            // Reports a daily reward due (bOkReward) on the third day of the count, with the
            // remaining time given in seconds.
            Reply(PacketType.CheckDailyConnectRequestParameter, "{\"bCheckDaily\":true,\"DailyInfo\":{\"bOkReward\":true,\"count\":3,\"remainsec\":200000}}");
            try
            {
                EnterLobby();
                // The board's prefab is put after EnterLobby returns. The board itself appears on
                // a later frame, which the wait below covers.
                Scene.PutPrefab("UI/Popup/Attendance", Attendance);
                Loopback.RunFramesUntil(() => GameObject.Find("Attendance") != null);

                Assert.Contains("CheckDailyConnectRequestParameter {", Scene.Text(log));
                AttendanceUI board = GameObject.Find("Attendance").GetComponent<AttendanceUI>();
                // Only the daily board is shown. The 7-day returning-player and new-player boards
                // stay hidden for this reply.
                Assert.True(board.Attendance.activeSelf);
                Assert.False(board.ComeBackUser[0].activeSelf);
                Assert.False(board.NewUser[0].activeSelf);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // The world map opens Armes at the area of the last clear (hard, area 1: stages 73 to 77 cleared, no marker);
        // its right arrow moves to area 2 (85 to 89, none cleared), where every stage with a first-clear reward in the
        // dungeon table shows its marker, and 88, without one, none.
        [Fact]
        public void TheWorldMapsArmesStagesEachShowTheirOwnFirstClearMarkerWhileNotCleared()
        {
            // Linq's Repeat gives 80 copies of a three-star record joined by commas, one for each
            // cleared stage up to maxclearlevel 80.
            Reply(PacketType.EnterAdventureModeRequestParameter, "{\"maxclearlevel\":80,\"canMaxLv\":100,\"advrecords\":[" +
                string.Join(",", System.Linq.Enumerable.Repeat("{\"stargrade\":3}", 80)) + "]}");
            try
            {
                UIController controller = EnterLobby();
                PutScreens(controller);
                // Reads the list of Armes stage assets that the world map's Armes screen loads.
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "lobby", "ArmesStageObjects.txt"));
                WorldMapUI map = Open<WorldMapUI>(controller, UIState.WorldMap);
                // Two frames give the Armes screen time to build its stages before they are read.
                FrameLoop.RunFrames(2);
                Transform armes = map.transform.FindChild("New_ArmesUI(Clone)");
                Transform stages = armes.FindChild("stages");
                // Returns the names of stage slots 1 to 5 whose fcinfo child is active. FindAll
                // keeps the slots in order, so the result compares directly against an ordered
                // array.
                Func<string[]> marked = () => Array.FindAll(new[] { "1", "2", "3", "4", "5" },
                    name => stages.FindChild(name + "/fcinfo").gameObject.activeSelf);
                Assert.Equal("1 - 1", stages.FindChild("1/stage").GetComponent<UILabel>().text);
                Assert.Empty(marked());

                armes.FindChild("right").SendMessage("OnClick");
                // The wait ends once the stage group is active after the move to the next area.
                Loopback.RunFramesUntil(() => stages.gameObject.activeSelf);

                Assert.Equal("2 - 5", stages.FindChild("5/stage").GetComponent<UILabel>().text);
                // Slot 4 holds stage 88, the one without a first-clear reward, so it is the only
                // slot without a marker.
                Assert.Equal(new[] { "1", "2", "3", "5" }, marked());
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void TheLobbysFriendButtonFetchesTheFriendListsBeforeItOpensTheFriendScreen()
        {
            // One game friend, account 77, which the assert reads back from the controller's
            // stored result.
            Reply(PacketType.EnterFriendManagerRequestParameter, "{\"gamefriendlist\":[{\"accidx\":77}]}");
            try
            {
                // Enters with two new friends, so the assert that the count is 0 shows that
                // opening the friend screen clears it.
                UIController controller = EnterLobby(",\"newFriends\":2");
                // An empty builder, because the friend screen needs no children for what this test
                // checks.
                Scene.PutPrefab("UI/Lobby/New_FriendManagement", p => { });

                controller.MainLobbyObj.GetComponent<LobbyUI>().FriendBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.FriendManagement);

                Assert.Contains("EnterFriendManagerRequestParameter {", Scene.Text(log));
                // The friend button sends two requests, the friend lists and the dominion request,
                // before the screen opens.
                Assert.Contains("GetGameFriendDominionRequestParameter {", Scene.Text(log));
                Assert.Equal(77L, controller.EnterFriendManagerResult.gamefriendlist[0].accidx);
                Assert.Equal(0, controller.GetEnterLobby.newFriends);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // The lobby's buttons to the modes ChangeUI2 fetches first: each button's request reaches the stand-in and its
        // reply opens the screen (the screen's prefab from the engine: what its start reads).
        [Theory]
        [InlineData(nameof(LobbyUI.SelectDefenseLobbyBtn), UIState.DefenseLobby, PacketType.EnterDefenseWorldRequestParameter)]
        [InlineData(nameof(LobbyUI.SelectRealTimeArenaBtn), UIState.RealTimeArena, PacketType.RealTimeArena_EnterModeRequestParameter)]
        [InlineData(nameof(LobbyUI.SelectArenaTournamentBtn), UIState.ArenaTournament, PacketType.ArenaTournamentEnterRequestParameter)]
        public void TheLobbysModeButtonsFetchTheModeAndOpenItsScreen(string button, UIState screen, PacketType request)
        {
            try
            {
                UIController controller = EnterLobby();
                Scene.BackButton(controller);
                ModeScreen(screen);

                // Reflection calls the public, parameterless button method named by the test data.
                // nameof in the attributes ties each name to an existing LobbyUI method at compile
                // time.
                typeof(LobbyUI).GetMethod(button).Invoke(controller.MainLobbyObj.GetComponent<LobbyUI>(), null);
                Loopback.RunFramesUntil(() => controller.State == screen);
                // Three more frames let the screen's start and first updates run, so anything they
                // throw reaches FrameLoop.Exceptions.
                FrameLoop.RunFrames(3);

                Assert.Contains(request + " {", Scene.Text(log));
                Assert.Equal(screen, controller.State);
                Assert.True(controller.CurStateObject.activeInHierarchy);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // The screen's prefab where ChangeUI loads it (what its start reads), and the reply it needs.
        void ModeScreen(UIState screen)
        {
            // Only the arena tournament case writes its own reply here. States with no case put
            // nothing.
            switch (screen)
            {
                case UIState.DefenseLobby:
                    Scene.PutPrefab("UI/Lobby/DefenceLobby", p =>
                    {
                        DefenseLobbyUI ui = p.AddComponent<DefenseLobbyUI>();
                        ui.Pvpinfo = Scene.Child(p, "Panel/info");
                        foreach (string label in new[] { "rank", "highrecord", "highscore", "joincnt", "honor", "time" })
                            Scene.Child<UILabel>(ui.Pvpinfo, label);
                        // The "all" scroll is the parent of the grid made at Panel/all/Grid, so
                        // the scroll and its grid come from one path.
                        ui.AllScroll = Scene.Child<UIGrid>(p, "Panel/all/Grid").transform.parent.gameObject;
                        ui.FriendScroll = Scene.Child(p, "Panel/friend");
                        Scene.Child(p, "Panel/alltab/active");
                        Scene.Child(p, "Panel/friendtab/active");
                        // Four popups are made, but only popups 0 and 1 get the grids and tabs
                        // that the lobby's start reads.
                        ui.PvpPopups = new GameObject[4];
                        for (int i = 0; i < ui.PvpPopups.Length; i++)
                            ui.PvpPopups[i] = Scene.Child(p, "Popup" + i);
                        foreach (string tab in new[] { "rank", "join" })
                        {
                            Scene.Child<UIGrid>(ui.PvpPopups[0], tab + "Scroll/Grid");
                            Scene.Child<UISprite>(ui.PvpPopups[0], tab + "tab");
                            Scene.Child<UILabel>(ui.PvpPopups[0], tab + "tab/Label");
                        }
                        Scene.Child<UIGrid>(ui.PvpPopups[1], "Scroll view/Grid");
                    });
                    break;
                case UIState.RealTimeArena:
                    Scene.PutPrefab("UI/Lobby/New_RealTimeArenaUI", p =>
                    {
                        RealTimeArenaUI ui = p.AddComponent<RealTimeArenaUI>();
                        ui.Ranking = Scene.Child<UILabel>(p, "Ranking");
                        ui.RankPoint = Scene.Child<UILabel>(p, "RankPoint");
                        ui.SeasonRecord = Scene.Child<UILabel>(p, "SeasonRecord");
                        ui.DailyRecord = Scene.Child<UILabel>(p, "DailyRecord");
                        ui.JoinCount = Scene.Child<UILabel>(p, "JoinCount");
                        ui.RankListNullLabel = Scene.Child(p, "NoRank");
                    });
                    break;
                case UIState.ArenaTournament:
                    // Season 3 with round category 5 and 600 seconds (ten minutes) left.
                    // ChampionshipRounds replaces this reply with a fuller one.
                    Reply(PacketType.ArenaTournamentEnterRequestParameter, "{\"arenaState\":{\"seasonno\":3,\"round_category\":5,\"remaintimesec\":600}}");
                    Scene.PutPrefab("UI/Lobby/New_ArenaTournament", p =>
                    {
                        ArenaChampionship ui = p.AddComponent<ArenaChampionship>();
                        ui.LocalPushButton = Scene.Child<UIButton>(p, "Camera/Anchor_Top/Panel/alarm");
                        Scene.Child(p, "Camera/Anchor_Top/Panel/alarm/check");
                        Scene.Child<UIButton>(p, "Camera/Anchor_Top/Panel/back_btn");
                        Scene.Child<UIWidget>(p, "Camera/Anchor/BG/Texture");
                        ui.TournamentTimeLabel = Scene.Child<UILabel>(p, "Camera/Anchor/Time");
                        ui.MatchListUI = new List<GameObject>();
                        ui.RoundToggle = new List<UIToggle>();
                        // Makes one match list and one round toggle for each ArenaTournamentRound
                        // value, named by the value's integer. The lists follow GetValues order,
                        // so indexing RoundToggle by (int)round, as the championship test does,
                        // matches only while the values run 0, 1, 2… without gaps.
                        foreach (ArenaTournamentRound round in Enum.GetValues(typeof(ArenaTournamentRound)))
                        {
                            ui.MatchListUI.Add(Scene.Child(p, "Camera/Anchor/Matches/" + (int)round));
                            ui.RoundToggle.Add(Scene.Child<UIToggle>(p, "Camera/Anchor/Rounds/" + (int)round));
                            Scene.Child<UIToggledObjects>(p, "Camera/Anchor/Rounds/" + (int)round);
                        }
                    });
                    break;
            }
        }

        // The championship's round of 16 playing, the player in its match (group 21) after their match of the round of
        // 32 (group 12): the screen opens on the current round, the earlier round toggled after it, and the attack
        // team button asks for the defender of the current round's match.
        [Fact]
        public void TheChampionshipsAttackTeamButtonAsksForTheCurrentRoundsMatchAfterAnEarlierRoundIsToggled()
        {
            try
            {
                UIController controller = EnterLobby();
                Scene.BackButton(controller);
                // Puts the championship prefab and its reply before the button is pressed, so the
                // lobby's request reads the fuller reply.
                ChampionshipRounds();
                controller.MainLobbyObj.GetComponent<LobbyUI>().SelectArenaTournamentBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.ArenaTournament);
                ArenaChampionship screen = controller.CurStateObject.GetComponent<ArenaChampionship>();
                // the toggles' and the button's handlers, serialized in the prefab (the stand-in's copy leaves a prefab's delegates out)
                foreach (UIToggle toggle in screen.RoundToggle)
                    toggle.onChange.Add(new EventDelegate(screen.SelectTournamentRoundToggle));
                screen.AtkTeamSettingBtn.onClick.Add(new EventDelegate(screen.SelectTournmentAttackBtn));
                // Two frames let the screen lay out the current round and its buttons before the
                // first check.
                FrameLoop.RunFrames(2);
                Assert.False(screen.AtkTeamSettingBtn.transform.FindChild("un").gameObject.activeSelf);

                // Toggles to the round of 32 (category 5, group 12) before pressing attack. The
                // request asserted below still names category 4 and group 21, the current round
                // from arenaState, not the round on display.
                screen.RoundToggle[(int)ArenaTournamentRound.Round32].SendMessage("OnClick");
                screen.AtkTeamSettingBtn.SendMessage("OnClick");
                Loopback.RunFramesUntil(() => controller.State == UIState.ArenaTournamentAtkSetting);

                Assert.Contains("ArenaTournamentGetMatchDefenderInfoRequestParameter {\"roundcate\":4,\"groupid\":21,", Scene.Text(log));
                Assert.Equal(UIState.ArenaTournamentAtkSetting, controller.State);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }

        // The championship screen's prefab with its labels, team buttons and bracket blocks, and the reply: the round
        // of 16 (4) playing, one match of the player (the lobby's account on the server logged in to) in each round.
        void ChampionshipRounds()
        {
            // ModeScreen writes its own tournament reply first. The Reply below replaces it,
            // because the last write for a type wins.
            ModeScreen(UIState.ArenaTournament);
            string me = "{\"serverid\":" + ApplicationData.loginIndex + ",\"accidx\":4242}";
            Reply(PacketType.ArenaTournamentEnterRequestParameter, "{\"arenaState\":{\"seasonno\":3,\"round_category\":4,\"round_state\":2,\"remaintimesec\":600}," +
                "\"tournamentlist\":[{\"round_category\":5,\"matchlist\":[{\"groupid\":12,\"matchplayers\":[" + me + ",{\"accidx\":77}]}]}," +
                "{\"round_category\":4,\"matchlist\":[{\"groupid\":21,\"matchplayers\":[" + me + ",{\"accidx\":88}]}]}]}");
            // Loads the prefab that ModeScreen just put and adds children to it in place, so the
            // screen opened later carries them too.
            GameObject p = Resmanager.Load("UI/Lobby/New_ArenaTournament", "prefab") as GameObject;
            ArenaChampionship ui = p.GetComponent<ArenaChampionship>();
            ui.NotCompositionLabel = Scene.Child<UILabel>(p, "Camera/Anchor/NotComposition");
            ui.TournamentMatchLabel = Scene.Child<UILabel>(p, "Camera/Anchor/Match");
            Scene.Child(p, "Camera/Anchor/Match/arrow1");
            Scene.Child(p, "Camera/Anchor/Match/arrow2");
            ui.TournamentExplainLabel = Scene.Child<UILabel>(p, "Camera/Anchor/Explain");
            ui.DefTeamSettingBtn = Scene.Child<UIButton>(p, "Camera/Anchor/DefTeam");
            Scene.Child(p, "Camera/Anchor/DefTeam/un");
            ui.AtkTeamSettingBtn = Scene.Child<UIButton>(p, "Camera/Anchor/AtkTeam");
            Scene.Child(p, "Camera/Anchor/AtkTeam/un");
            // The bracket block has one match slot "1" with its result button and two player
            // entries, user0 and user1. Each entry has the labels, sprites and textures the entry
            // code reads.
            Scene.PutPrefab("UI/Lobby/New_ArenaTournament_Match08", m =>
            {
                Scene.Child<UIButton>(m, "1/result_btn");
                Scene.Child(m, "1/result_btn/un");
                foreach (string user in new[] { "1/user0", "1/user1" })
                {
                    GameObject u = Scene.Child<ArenaChampionshipUserInfo>(m, user).gameObject;
                    foreach (string label in new[] { "nickname", "level", "invalidity", "win/Label" })
                        Scene.Child<UILabel>(u, label);
                    foreach (string sprite in new[] { "icon", "win", "battle_icon", "un" })
                        Scene.Child<UISprite>(u, sprite);
                    foreach (string texture in new[] { "icon/Texture", "flag", "flag/flag" })
                        Scene.Child<UITexture>(u, texture);
                    Scene.Child(u, "frame");
                    Scene.Child(u, "select");
                }
            });
            // The screen that the attack team button opens.
            Scene.PutPrefab("UI/Lobby/New_ArenaTournamentSetAtkTeam", s => s.AddComponent<ArenaTournamentDefSettingUI>());
        }

        // The guild lobby's tower button: the guild's tower season opens the tower, the tower's battle button the floor
        // the guild is on, and that screen's start asks the server to start the floor and loads the map it names.
        [Fact]
        public void TheGuildLobbysTowerButtonLeadsToTheBattleOfTheGuildsFloor()
        {
            // guildIdx 77 from this reply is sent in each later guild raid request, as the logged
            // request bodies show.
            Reply(PacketType.GetMyGuildInfoRequestParameter, "{\"guildPrimeInfo\":{\"guildIdx\":77}}");
            Reply(PacketType.EnterGuildRaidWorldRequestParameter, "{\"difficulty\":1,\"seasonInfo\":{\"remainTimes\":7500,\"towerType\":1}}");
            // The ready reply puts the guild on floor 3 with two tickets and three floor entries,
            // one for each floor up to the current one.
            Reply(PacketType.ReadyGuildRaidCombatRequestParameter, "{\"floor\":3,\"difficulty\":1,\"seasonInfo\":{\"remainTimes\":7500,\"towerType\":1}," +
                "\"grFinance\":{\"curTicket\":2},\"guildRaidFloorInfoList\":[{},{},{}]}");
            Reply(PacketType.StartGuildRaidCombatRequestParameter, "{\"mapresname\":\"Map_GuildTower01_3\",\"towertype\":1,\"towerlv\":3,\"winCode\":\"w3\"}");
            // The handler records the name of the first scene the client loads, and the wait below
            // ends on it. The handler is removed in finally so it does not outlive this test.
            string loaded = null;
            Action<string> onLoaded = name => loaded = name;
            FrameLoop.SceneLoaded += onLoaded;
            try
            {
                UIController controller = EnterLobby();
                Scene.BackButton(controller);
                Scene.PutPrefab("UI/Lobby/New_GuildUILobby", p => p.AddComponent<GuildUILobby>());
                Scene.PutPrefab("UI/Lobby/New_GuildTowerUI", GuildTower);
                Scene.PutPrefab("UI/Lobby/GuildTowerBattleUI", GuildTowerBattle);
                controller.ChangeUI2(UIState.GuildLobby);
                Loopback.RunFramesUntil(() => controller.State == UIState.GuildLobby);

                controller.CurStateObject.GetComponent<GuildUILobby>().SelectGuildTowerBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.GuildTower);
                controller.CurStateObject.GetComponent<GuildTowerUI>().SelectTowerBattleUIBtn();
                Loopback.RunFramesUntil(() => controller.State == UIState.GuildTowerBattle);
                controller.CurStateObject.GetComponent<GuildTowerBattleUI>().SelectGuildTowerBattleStartBtn();
                Loopback.RunFramesUntil(() => loaded != null);

                Assert.Contains("EnterGuildRaidWorldRequestParameter {\"guildIdx\":77,", Scene.Text(log));
                // Each value comes from earlier replies: guildIdx 77 from the guild info, floor 3
                // from the ready reply, and usingTeamIdx 1 from the lobby reply. retry is 0 on a
                // first start.
                Assert.Contains("StartGuildRaidCombatRequestParameter {\"retry\":0,\"guildIdx\":77,\"floor\":3,\"usingTeamIdx\":1,", Scene.Text(log));
                Assert.Equal("Map_GuildTower01_3", loaded);
                // The start reply's tower level and win code are kept on the manager for the
                // battle, along with the guild tower game type.
                Assert.Equal(GAME_TYPE.GUILDTOWER_GAME_TYPE, ManagerCS.instance.GameType);
                Assert.Equal(3, ManagerCS.instance.GuildTowerInfo.twfloor);
                Assert.Equal("w3", ManagerCS.instance.GuildTowerRushEndData.winCode);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                FrameLoop.SceneLoaded -= onLoaded;
                Leave();
            }
        }

        // The tower screen's prefab: the five towers (each its emblem, guild name, time and mark), the rankings and the
        // difficulty lists, with the list rows they load.
        static void GuildTower(GameObject p)
        {
            GuildTowerUI ui = p.AddComponent<GuildTowerUI>();
            ui.TowerGuildEmblemImgs = new UISprite[5];
            ui.TowerGuildNameLabels = new UILabel[5];
            // Five towers, indexed 0 to 4. Each has its emblem and name in the arrays, while its
            // time label and select mark are only created.
            for (int i = 0; i < 5; i++)
            {
                ui.TowerGuildEmblemImgs[i] = Scene.Child<UISprite>(p, "Towers/" + i + "/emblem");
                ui.TowerGuildNameLabels[i] = Scene.Child<UILabel>(p, "Towers/" + i + "/name");
                Scene.Child<UILabel>(p, "Towers/" + i + "/time/Label");
                Scene.Child(p, "Towers/" + i + "/select");
            }
            ui.CurrRankDifficultLabel = Scene.Child<UILabel>(p, "Rank/Difficult");
            ui.RankDifficultObj = Scene.Child(p, "Rank/Difficults");
            ui.RankDifficultGrid = Scene.Child<UIGrid>(p, "Rank/Difficults/Grid");
            ui.RankScrollView = Scene.Child<UIScrollView>(p, "Rank/List");
            ui.RankGrid = Scene.Child<UIGrid>(p, "Rank/List/Grid");
            ui.NoticeNewMarkObj = Scene.Child(p, "Notice/new");
            ui.TowerDifficultBtnObj = Scene.Child(p, "Info/Difficults");
            ui.TowerDifficultBtnGrid = Scene.Child<UIGrid>(p, "Info/Difficults/Grid");
            ui.TowerDifficultBtnLabel = Scene.Child<UILabel>(p, "Info/Difficult");
            // The row prefabs the tower screen loads into its lists are put while this builder
            // runs.
            Scene.PutPrefab("UI/ListItem/GuildTowerRankDifficultList", row =>
            {
                row.AddComponent<UIEventTrigger>();
                Scene.Child<UILabel>(row, "level");
            });
            Scene.PutPrefab("UI/ListItem/GuildTowerRankGuildInfoList", row => { });
            Scene.PutPrefab("UI/ListItem/GuildTowerDifficultBtnList", row =>
            {
                row.AddComponent<UIEventTrigger>();
                Scene.Child<UILabel>(row, "level");
                Scene.Child(row, "un");
            });
        }

        // The floor screen's prefab: the floor's panels, the bar of floors with its rows (a floor, the boss's end, a
        // member's icon), the boss buffs.
        static void GuildTowerBattle(GameObject p)
        {
            GuildTowerBattleUI ui = p.AddComponent<GuildTowerBattleUI>();
            // Index 0 of each side is the floor panel and index 1 the boss panel.
            ui.LeftInfo = new[] { Scene.Child(p, "Left/Floor"), Scene.Child(p, "Left/Boss") };
            ui.RightInfo = new[] { Scene.Child(p, "Right/Floor"), Scene.Child(p, "Right/Boss") };
            ui.TowerDifficultLabel = Scene.Child<UILabel>(p, "Left/Floor/Difficult");
            ui.TowerNameLabel = Scene.Child<UILabel>(p, "Left/Floor/Name");
            ui.TowerTimeLabel = Scene.Child<UILabel>(p, "Left/Floor/Time");
            ui.TowerMonsterGrid = Scene.Child<UIGrid>(p, "Left/Floor/Monsters");
            // Six monster icons, Monsters/0 to Monsters/5, under the floor panel's monster grid.
            ui.TowerMonsterIcons = new IconLoad[6];
            for (int i = 0; i < 6; i++)
                ui.TowerMonsterIcons[i] = Scene.Child<IconLoad>(p, "Left/Floor/Monsters/" + i);
            // Empty arrays rather than null, so code looping over the score labels runs without
            // finding any.
            ui.TowerScoreTitleLabels = new UILabel[0];
            ui.TowerScoreValueLabels = new UILabel[0];
            ui.TowerBattleBarScrollView = Scene.Child<UIScrollView>(p, "Bar");
            ui.TowerBattleBarGrid = Scene.Child<UIGrid>(p, "Bar/Grid");
            ui.TowerBattleRecordTitleLabel = Scene.Child<UILabel>(p, "Right/Floor/Title");
            ui.TowerBattleRecordScoreLabel = Scene.Child<UILabel>(p, "Right/Floor/Score");
            ui.TowerBattleRecordMemberCountLabel = Scene.Child<UILabel>(p, "Right/Floor/Members");
            ui.BossSpecialBuffGrid = Scene.Child<UIGrid>(p, "Buffs");
            Scene.PutPrefab("UI/ListItem/GuildTowerEndFloorList", row =>
            {
                row.AddComponent<UISprite>();
                Scene.Child<UISprite>(row, "bossImg");
            });
            Scene.PutPrefab("UI/ListItem/GuildTowerFloorList", row =>
            {
                row.AddComponent<UISprite>();
                row.AddComponent<UIEventTrigger>();
                Scene.Child<UIGrid>(row, "guildGrid");
                Scene.Child<UIGrid>(row, "myGrid");
                Scene.Child<UILabel>(row, "floor").gameObject.AddComponent<TweenScale>();
                Scene.Child<TweenColor>(row, "floor");
                Scene.Child(row, "effect");
            });
            Scene.PutPrefab("UI/Icon/IconGuildTowerFloorMember", icon =>
            {
                icon.AddComponent<UIPanel>();
                icon.AddComponent<IconLoad>();
                Scene.Child(icon, "default");
                Scene.Child(icon, "me");
            });
        }

        [Fact]
        public void TheRaidReadyScreenCreatesAPartyAndEntersTheRoomServerTheReplyNames()
        {
            // Port 0 lets the OS pick a free port. The reply carries that port so the client
            // connects to this listener.
            TcpListener roomServer = new TcpListener(IPAddress.Loopback, 0);
            roomServer.Start();
            TcpClient room = null;
            Reply(PacketType.BossRaid_CreateRaidPartyRequestParameter, "{\"roomInfo\":{\"roomidx\":8080,\"roomServerIp\":\"127.0.0.1\",\"roomServerPort\":" +
                ((IPEndPoint)roomServer.LocalEndpoint).Port + ",\"roomType\":1,\"difficult\":2}}");
            try
            {
                // Resets the room connection data and its result before the raid screen connects.
                MOConnection.InitMoConnectionData();
                MOConnection.MoConnectionResultValue = 0;
                UIController controller = EnterLobby();
                Scene.PutPrefab("UI/Lobby/New_BossRaidReady", p => p.AddComponent<BossRaidReady>());
                controller.ChangeUI2(UIState.BossRaidReady);
                Loopback.RunFramesUntil(() => controller.State == UIState.BossRaidReady);
                // the player's own entry in a party room is found by the account
                Assert.Equal(4242L, controller.BossRaidUIUserData.accidx);

                // A free-role, normal, public room with an empty password. The log check below
                // shows these sent as roomType 1, myRoleType 0, difficult 2, bPrivateRoom false
                // and password "".
                controller.CurStateObject.GetComponent<BossRaidReady>().SelectCreateRaidParty(BossRaidRoomType.FreeRoleType, BossRaidDifficult.Normal, false, string.Empty);
                Loopback.RunFramesUntil(() => roomServer.Pending());
                room = roomServer.AcceptTcpClient();
                // The read timeout is the same span Loopback waits, so a read that gets no data
                // fails instead of hanging the test.
                room.ReceiveTimeout = (int)Loopback.Wait.TotalMilliseconds;
                // Waits until the 4-byte length prefix has arrived.
                Loopback.RunFramesUntil(() => room.Available >= 4);
                byte[] size = new byte[4];
                Assert.Equal(4, room.GetStream().Read(size, 0, 4));
                // The prefix counts the whole frame, prefix included. With a prefix of 20, the
                // buffer holds 20 bytes and 16 more are read after the 4 copied in. BitConverter
                // reads the prefix in the machine's byte order.
                byte[] frame = new byte[BitConverter.ToInt32(size, 0)];
                Array.Copy(size, frame, 4);
                // A stream read may return fewer bytes than asked, so reading continues until the
                // frame is full.
                for (int read = 4; read < frame.Length; )
                    read += room.GetStream().Read(frame, read, frame.Length - read);
                EnterRoomRequest enter = new EnterRoomRequest();
                // The frame is parsed from offset 0, length prefix included.
                enter.DeserializeFromBytes(frame, 0, frame.Length);

                Assert.Contains("BossRaid_CreateRaidPartyRequestParameter {\"roomType\":1,\"myRoleType\":0,\"difficult\":2,\"bPrivateRoom\":false,\"password\":\"\",", Scene.Text(log));
                // The room number in the enter-room request is the roomidx 8080 from the
                // create-party reply.
                Assert.Equal(8080L, enter.roomNo);
                Assert.Equal(8080L, controller.BossRaid_CreateRaidPartyResult.roomInfo.roomidx);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                // The accepted client is closed and the listener stopped before Leave resets the
                // rest.
                if (room != null)
                    room.Close();
                roomServer.Stop();
                Leave();
            }
        }

        [Fact]
        public void TheLobbyEntryKeepsThePlayerAndLoadsTheCollectionsARecruitReads()
        {
            // One collected hero, idx 1001 at max level 1, the same idx as the lobby's hero 7.
            Reply(PacketType.GetHeroCollectionsRequestParameter, "{\"collectedHerolist\":[{\"idx\":1001,\"maxlv\":1}]}");
            try
            {
                UIController controller = EnterLobby();
                // The collections request is sent during lobby entry, so the test only waits for
                // its reply to be stored.
                Loopback.RunFramesUntil(() => NetworkStorageCS.GetGetHeroCollections() != null);

                Assert.Contains("GetHeroCollectionsRequestParameter {\"bSetNoRead\":false,", Scene.Text(log));
                // UserData is set from the lobby reply's primeInfo, account 4242.
                Assert.Equal(4242L, ManagerCS.instance.UserData.accidx);
                // the lobby's hero the collections hold at its top level is marked once they are in
                Assert.Equal(1, controller.GetEnterLobby.heroes[0].c_max);
                // a hero recruited with gems comes in marked from the collections
                HeroCompanion recruit = new HeroCompanion();
                recruit.manidx = 8;
                recruit.idx = 1001;
                // GetHero adds the recruit to the hero list. Assert.Same checks that the very
                // object passed in is the one stored, and that it was given c_max 1 from the
                // collection entry for idx 1001.
                controller.GetHero(recruit);
                Assert.Same(recruit, controller.GetHeroList.heroes.Find(h => h.manidx == 8));
                Assert.Equal(1, recruit.c_max);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                Leave();
            }
        }
    }
}
