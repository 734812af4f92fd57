using System;
using System.Diagnostics;
using System.Net;
using UnityEngine;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using Xunit;

namespace Game.Tests
{
    // The boss raid as players play it: a party made on the raid screen, its room on the room stand-in, the
    // master's start into the raid's battle scene and the raid's end. The engine's part: Data/battle/BattleObjects.txt
    // and RaidObjects.txt; the servers' part: the stand-ins with the reply files of Data/battle/replies (the master's,
    // the room's) and Data/battle/raidmember (the member's).
    public class RaidTests
    {
        static readonly ArenaTests.SecondDevice member = new ArenaTests.SecondDevice(typeof(RaidDevice));

        // Frames of both devices, one after the other, until done, an exception on either, or the time is up.
        static void RunBoth(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 60)
            {
                FrameLoop.RunFrame();
                member.Call("Frame");
                string errors = RaidDevice.Errors() + member.Call("Errors");
                Assert.True(errors.Length == 0, errors);
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(done());
        }

        // The member's device opens on the room's stand-in, the master creates a party and the member quick-joins it.
        static void JoinParty(int room)
        {
            member.Call("Open", "raidmember", 5353L, room);
            RunBoth(() => RaidDevice.Where() == "BossRaidReady" && (string)member.Call("Where") == "BossRaidReady");
            RaidDevice.Create();
            RunBoth(() => RaidDevice.Where() == "BossRaidParty");
            member.Call("QuickJoin");
            RunBoth(() => RaidDevice.Members() == "4242 master, 5353" && (string)member.Call("Members") == "4242 master, 5353");
        }

        // The master creates a party and a member of another account quick-joins its room: each party screen shows
        // both, the master's start is refused until the member is ready, the master's ready mark comes from the room;
        // the master's start (answered before the room announces it) counts both down into the battle scene the season
        // table names for the season's boss, each member's load starts the combat and the room's end of it shows the
        // raid's result on both.
        [Fact]
        public void TwoMembersGoFromThePartyScreenThroughTheMastersStartToTheRaidsEnd()
        {
            int room = RaidDevice.Open("replies", 4242, 0);
            try
            {
                JoinParty(room);
                // each one's own slot shows its own nickname and level, the other's those the room announced
                Assert.Equal("Lv 1 tester, Lv 7 healer", RaidDevice.Names());
                Assert.Equal("Lv 1 tester, Lv 7 healer", (string)member.Call("Names"));

                // the member not ready, the master's start is refused (a notice, nothing to the room)
                int notices = PopupManager.CurrentPops.Count;
                RaidDevice.Press();
                Assert.Equal(notices + 1, PopupManager.CurrentPops.Count);
                member.Call("Press");
                RunBoth(() => RaidDevice.Members() == "4242 master, 5353 ready" && (string)member.Call("Members") == "4242 master, 5353 ready");

                RaidDevice.Press();
                RunBoth(() => RaidDevice.Where() == "BossRaid_01" && (string)member.Call("Where") == "BossRaid_01");
                string requests = RaidDevice.Requests();
                Assert.True(requests.IndexOf("BossRaidRoom ReadyCombatRequest") < requests.IndexOf("BossRaidRoom StartCombatRequest"));
                Assert.True(requests.IndexOf("BossRaidRoom StartCombatResponse") < requests.IndexOf("BossRaidRoom StartCombatNotification"));
                // the music of the season's boss (the first raid boss)
                Assert.Equal(22, ManagerCS.instance.PlayBgmNumber);

                RunBoth(() => RaidDevice.Won() && (bool)member.Call("Won"));
                requests = RaidDevice.Requests();
                // the combat began once each member's scene was loaded
                int combat = requests.IndexOf("BossRaidRoom StartInGameCombatNotification");
                Assert.InRange(requests.IndexOf("BossRaidRoom SuccessfulEntryPlayer room 8080 member 1"), 0, combat);
                Assert.InRange(requests.IndexOf("BossRaidRoom SuccessfulEntryPlayer room 8080 member 2"), 0, combat);
                Assert.Equal(BossRaidRoomState.GAME_END, ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState);
            }
            finally
            {
                member.Call("Close");
                RaidDevice.Close();
            }
        }

        // A party refresh from the room goes past an account that has no units in this battle: the players listed
        // after it are still present, and their units stay on the field.
        [Fact]
        public void APartyRefreshKeepsTheUnitsOfPlayersListedAfterAnAccountWithNoUnits()
        {
            int room = RaidDevice.Open("replies", 4242, 0);
            try
            {
                JoinParty(room);
                member.Call("Press");
                RunBoth(() => RaidDevice.Members() == "4242 master, 5353 ready" && (string)member.Call("Members") == "4242 master, 5353 ready");
                RaidDevice.Press();
                BattleManager battle = null;
                RunBoth(() => (battle = UnityEngine.Object.FindObjectOfType<BattleManager>()) != null && battle.Mostate == MO_STATE.GAME_STATE
                    && (string)member.Call("Where") == "BossRaid_01");

                // the room server's refresh (sent into the room, which passes it on to its members): this player, an
                // account with no units here, then the member; after it a state change of this player's, seen once both
                // are handled
                RefreshPartyStateNotification refresh = new RefreshPartyStateNotification();
                foreach (long accidx in new long[] { 4242, 9999, 5353 })
                    refresh.playerlist.Add(new ServerCommon.RoomContents.BossRaid.DataClass.PartyPlayerDesc { accidx = accidx });
                ChangePlayerStateNotification state = new ChangePlayerStateNotification();
                state.accidx = 4242;
                state.statecode = (int)PlayerState.WaitForTryAgain;
                byte[] frames = new byte[1024];
                refresh.roomNo = state.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
                int size = refresh.SerializeToBytes(frames, 0, frames.Length);
                size += state.SerializeToBytes(frames, size, frames.Length - size);
                using (System.Net.Sockets.TcpClient server = new System.Net.Sockets.TcpClient("127.0.0.1", room))
                {
                    server.GetStream().Write(frames, 0, size);
                    RunBoth(() => ManagerCS.instance.GetBossRaidUserData(4242).playerState == PlayerState.WaitForTryAgain);
                }

                Assert.NotNull(battle.GetMoSaveDataList().Find(unit => unit.accidx == 5353 && unit.MoPlayObject != null));
                Assert.False(battle.RaidUserInfo[1].transform.FindChild("wifi").gameObject.activeSelf);
            }
            finally
            {
                member.Call("Close");
                RaidDevice.Close();
            }
        }

        // A pet another member brings into the room (a unit of the room's start, from the reply files of
        // Data/battle/raidpet) gives its buff skills to its owner's leader alone: on this device the local leader holds
        // no pet buff, on the member's its leader holds its pet's.
        [Fact]
        public void AnotherMembersPetInTheRoomBuffsOnlyItsOwnersLeader()
        {
            GameServer.RoomStandIn petRoom = GameServer.RoomStandIn.ForBossRaid(0);
            petRoom.RepliesFolder = BattleTests.BattleData("raidpet");
            petRoom.Start();
            RaidDevice.Open("replies", 4242, petRoom.Port);
            try
            {
                JoinParty(petRoom.Port);
                member.Call("Press");
                RunBoth(() => RaidDevice.Members() == "4242 master, 5353 ready" && (string)member.Call("Members") == "4242 master, 5353 ready");
                RaidDevice.Press();
                RunBoth(() => RaidDevice.Fighting() && (bool)member.Call("Fighting"));

                Assert.Equal("", RaidDevice.LeaderPetBuffs());
                Assert.Equal("ATK_POWER_UP_TYPE", member.Call("LeaderPetBuffs"));
            }
            finally
            {
                member.Call("Close");
                RaidDevice.Close();
                petRoom.Stop();
            }
        }
    }

    // One raid member's device, driven by the test through these static methods (primitive values only: the
    // member's copy is called across load contexts).
    internal static class RaidDevice
    {
        static BattleTests.BattleSession session;
        static readonly Action<string> onLoaded = name => SceneFile.LoadScene(BattleTests.BattleData("RaidObjects.txt"), name);

        // The lobby after a raid, asked to show the raid screen again, of a player logged in as accidx, its game-server
        // stand-in answering with the reply files of Data/battle/<replies>; the raid room is the one on port roomPort,
        // or (0) the one the stand-in starts beside it. Returns the raid room's port.
        public static int Open(string replies, long accidx, int roomPort)
        {
            session = new BattleTests.BattleSession(replies);
            if (roomPort == 0)
                session.StartBeside();
            else
                session.server.Addresses.RaidRoom = new IPEndPoint(IPAddress.Loopback, roomPort);
            FrameLoop.SceneLoaded += onLoaded;
            SceneFile.PutAssets(BattleTests.BattleData("RaidObjects.txt"));
            MOConnection.InitMoConnectionData();
            MOConnection.MoConnectionResultValue = 0;
            SSLocalization.SetAssetLocalizeFile(new WWW("file://" + System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "localize")).assetBundle);
            NetworkCS.UserAccount.pid = accidx;
            ManagerCS.instance.eLoginState = Login_State.Login;
            ManagerCS.instance.bBossRaidReady = true;
            SceneFile.LoadScene(BattleTests.BattleData("BattleObjects.txt"), "Lobby");
            return session.server.Addresses.RaidRoom.Port;
        }

        public static void Frame()
        {
            FrameLoop.RunFrame();
        }

        public static string Errors()
        {
            return string.Join("\n", FrameLoop.Exceptions);
        }

        public static string Requests()
        {
            return session.Requests;
        }

        // The lobby's screen, or (the lobby gone) the battle scene loaded.
        public static string Where()
        {
            UIController lobby = UnityEngine.Object.FindObjectOfType<UIController>();
            return lobby != null ? lobby.State.ToString() : Application.loadedLevelName;
        }

        public static void Create()
        {
            UnityEngine.Object.FindObjectOfType<BossRaidReady>().SelectCreateRaidParty(BossRaidRoomType.FreeRoleType, BossRaidDifficult.Normal, false, string.Empty);
        }

        public static void QuickJoin()
        {
            UnityEngine.Object.FindObjectOfType<BossRaidReady>().SelectQuickJoinParty(BossRaidRoomType.FreeRoleType, BossRaidDifficult.Normal);
        }

        // The party screen's start button: the master's start, a member's ready.
        public static void Press()
        {
            UnityEngine.Object.FindObjectOfType<BossRaidParty>().SelectGameStartBtn();
        }

        // The party screen's taken slots: each one's account, its leader and ready marks.
        public static string Members()
        {
            BossRaidParty party = UnityEngine.Object.FindObjectOfType<BossRaidParty>();
            if (party == null)
                return null;
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            foreach (GameObject slot in party.UserObject)
            {
                if (slot.transform.FindChild("join").gameObject.activeSelf)
                    shown.Add(slot.name + (slot.transform.FindChild("join/leader").gameObject.activeSelf ? " master" : "")
                        + (slot.transform.FindChild("join/ready").gameObject.activeSelf ? " ready" : ""));
            }
            return string.Join(", ", shown);
        }

        // The party screen's taken slots: the level and nickname each one shows.
        public static string Names()
        {
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            foreach (GameObject slot in UnityEngine.Object.FindObjectOfType<BossRaidParty>().UserObject)
                if (slot.transform.FindChild("join").gameObject.activeSelf)
                    shown.Add(slot.transform.FindChild("join/name").GetComponent<UILabel>().text);
            return string.Join(", ", shown);
        }

        // The raid's result is up and won.
        public static bool Won()
        {
            ResultUI_MO result = UnityEngine.Object.FindObjectOfType<ResultUI_MO>();
            return result != null && result.PanelWin.activeSelf;
        }

        // The raid's battle scene is loaded and its combat on.
        public static bool Fighting()
        {
            BattleManager battle = UnityEngine.Object.FindObjectOfType<BattleManager>();
            return battle != null && battle.Mostate == MO_STATE.GAME_STATE;
        }

        // The pet buff skills the local leader holds, by their buff.
        public static string LeaderPetBuffs()
        {
            return string.Join(", ", ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.PetBuffSkillData.ConvertAll(buff => buff.BuffIndex.ToString()));
        }

        public static void Close()
        {
            FrameLoop.SceneLoaded -= onLoaded;
            MOConnection.instance.Close();
            NetworkCS.UserAccount.pid = 0;
            SSLocalization.SetAssetLocalizeFile(null);
            if (session != null)
                session.Dispose();
            session = null;
        }
    }
}
