using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ServerCommon;
using ServerCommon.RealTimeArena;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

        static ArenaTests()
        {
            Loopback.UseTestGlobalKey();
        }

        static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n == 0) throw new System.IO.EndOfStreamException();
                read += n;
            }
            return data;
        }

        // One message as the room server frames it: its first int is its whole length.
        static byte[] ReadMessage(NetworkStream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            int total = BitConverter.ToInt32(head, 0);
            byte[] message = new byte[total];
            Array.Copy(head, message, 4);
            Array.Copy(ReadExactly(stream, total - 4), 0, message, 4, total - 4);
            return message;
        }

        static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Wait)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
        }

        // The second player's device: the program, the engine stand-in, the stand-ins and these tests loaded once
        // more, so that its statics (NetworkCS, ManagerCS, the frame loop and its clock) are its own; Call runs a
        // static method of the device class (ArenaDevice, RaidDevice) there.
        internal sealed class SecondDevice : AssemblyLoadContext
        {
            readonly Type device;

            public SecondDevice(Type device) : base("second device") { this.device = device; }

            protected override Assembly Load(AssemblyName name)
            {
                bool own = name.Name == "Assembly-CSharp" || name.Name == "Stubs" || name.Name == "GameServer" || name.Name == "Game.Tests";
                return own ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }

            public object Call(string method, params object[] args)
            {
                return LoadFromAssemblyName(device.Assembly.GetName()).GetType(device.FullName).GetMethod(method).Invoke(null, args);
            }
        }

        static readonly SecondDevice second = new SecondDevice(typeof(ArenaDevice));

        // Frames of both devices, one after the other, until done, an exception on either, or the time is up.
        static void RunBoth(Func<bool> done, bool pressSkips)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 60)
            {
                ArenaDevice.Frame(pressSkips);
                second.Call("Frame", pressSkips);
                string errors = ArenaDevice.Errors() + second.Call("Errors");
                Assert.True(errors.Length == 0, errors);
                System.Threading.Thread.Sleep(1);
            }
        }

        // Two players match, pick and ban in turns (skipping every pick and ban) and fight the real-time arena's battle
        // to its result, each on their own device through the arena screen, the hero select and the battle's manager.
        // The game server stand-ins answer each player (the master's and the other's matching replies), the master's
        // arena room stand-in composes the notifications with the game data of its reply files (the players, both
        // teams' units, the result); the master's strong hero beats the other's weak one.
        [Fact]
        public void TwoPlayersMatchSelectAndFightToTheResult()
        {
            int room = ArenaDevice.Open("rta/master", 101, 0);
            try
            {
                second.Call("Open", "rta/follower", 202L, room);
                RunBoth(() => ArenaDevice.Where() == "RealTimeArena" && (string)second.Call("Where") == "RealTimeArena", false);
                ArenaDevice.StartMatching();
                second.Call("StartMatching");
                RunBoth(() => ArenaDevice.Where() == "RealTimeArenaHeroSelect" && (string)second.Call("Where") == "RealTimeArenaHeroSelect", false);
                Assert.Equal("RealTimeArenaHeroSelect", ArenaDevice.Where());

                // each side's battle scene, the master's and the other's
                RunBoth(() => ArenaDevice.Where() == "Bigboss_tower_F_01" && (string)second.Call("Where") == "Bigboss_tower_F_01a", true);
                Assert.Equal("Bigboss_tower_F_01a", second.Call("Where"));

                RunBoth(() => ArenaDevice.Result() != null && second.Call("Result") != null, false);
                Assert.Equal("Win, heroes standing 1:0", ArenaDevice.Result());
                Assert.Equal("Lose, heroes standing 0:1", second.Call("Result"));
            }
            finally
            {
                second.Call("Close");
                ArenaDevice.Close();
            }
        }

        // A room server that keeps every message the client sends and writes what the test gives it.
        sealed class RoomServer : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly Task<TcpClient> accepted;
            public readonly BlockingCollection<byte[]> Received = new BlockingCollection<byte[]>();

            public RoomServer()
            {
                listener.Start();
                accepted = Task.Run(() =>
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Run(() =>
                    {
                        try { while (true) Received.Add(ReadMessage(client.GetStream())); }
                        catch (Exception) { }
                    });
                    return client;
                });
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            public void Write(byte[] buffer, int n) { accepted.Result.GetStream().Write(buffer, 0, n); }

            public void Send(ProtocolHeader message)
            {
                byte[] buffer = new byte[1024];
                Write(buffer, message.SerializeToBytes(buffer, 0, buffer.Length));
            }

            public void Send(ResponseHeader message)
            {
                byte[] buffer = new byte[1024];
                Write(buffer, message.SerializeToBytes(buffer, 0, buffer.Length));
            }

            public void Dispose()
            {
                if (accepted.IsCompleted) accepted.Result.Close();
                listener.Stop();
            }
        }

        // The room connection logged in to the server, as NetworkCS.RTAServer.
        static RealTimeArenaConnection Connect(RoomServer server, bool master)
        {
            RealTimeArenaRoomDesc room = new RealTimeArenaRoomDesc();
            room.roomno = 5120;
            room.bMaster = master;
            ManagerCS.instance.CurRealTimeArenaRoomDesc = room;
            NetworkCS.RTAStorage = new RealTimeArenaStorage();
            NetworkCS.RTAStorage.Values.EnterRoomNotification = new EnterRoomNotification();
            RealTimeArenaConnection connection = new GameObject("RealTimeArenaConnection").AddComponent<RealTimeArenaConnection>();
            connection.Init(NetworkCS.RTAReceiver, 1);
            NetworkCS.RTAServer = connection;
            Assert.True(connection.LogIn(room.roomno, "127.0.0.1", server.Port));
            RunFramesUntil(() => connection.STATE == RealTimeArenaConnection.RTAState.Logined);
            Assert.Equal(RealTimeArenaConnection.RTAState.Logined, connection.STATE);
            return connection;
        }

        [Fact]
        public void ARefusedEntryKeepsTheErrorCodeAndNoAnswer()
        {
            FrameLoop.Reset();
            using (RoomServer server = new RoomServer())
            {
                RealTimeArenaConnection connection = Connect(server, false);
                try
                {
                    connection.EnterRealTimeArenaRoom();
                    Assert.True(server.Received.TryTake(out byte[] request, Wait));
                    Assert.Equal(RTArenaPacketType.EnterRoomRequest, (RTArenaPacketType)BitConverter.ToInt32(request, 8));

                    EnterRoomResponse refusal = new EnterRoomResponse();
                    refusal.errcode = (int)ErrorCode.RealTimeArena_NotUser;
                    server.Send(refusal);
                    RunFramesUntil(() => NetworkCS.RTAStorage.Values.bEnterRoomResponse);

                    // The waiting screen is released, the code kept for it to show; no answer, nothing for the UI.
                    Assert.True(NetworkCS.RTAStorage.Values.bEnterRoomResponse);
                    Assert.Equal((int)ErrorCode.RealTimeArena_NotUser, RealTimeArenaConnection.RTAConnectionResultValue);
                    Assert.Null(NetworkCS.RTAStorage.Values.EnterRoomResponse);
                    Assert.Equal(0, connection.GetNotificationBufCount());
                    Assert.Equal(RealTimeArenaConnection.RTAState.Logined, connection.STATE);
                }
                finally
                {
                    RealTimeArenaConnection.RTAConnectionResultValue = 0;
                    connection.Close();
                }
            }
        }

        [Fact]
        public void AfterAReconnectTheConnectionPingsAndDropsWhenThePingsGoUnanswered()
        {
            FrameLoop.Reset();
            using (RoomServer server = new RoomServer())
            {
                RealTimeArenaConnection connection = Connect(server, true);
                ManagerCS.instance.bRTADisconnectToNetwork = false;
                server.Send(new ReConnectResponse());
                RunFramesUntil(() => NetworkCS.RTAStorage.Values.bReconnectResponse);

                // Answered, the pings keep the link past the limit: one about every tick.
                int pings = 0;
                float end = Time.time + GameConstraints.RealTimeArena_PingLimitTimeSec + 2;
                while (Time.time < end)
                {
                    FrameLoop.RunFrame();
                    System.Threading.Thread.Sleep(1);
                    byte[] sent;
                    while (server.Received.TryTake(out sent))
                    {
                        Assert.Equal(RTArenaPacketType.CheckPing, (RTArenaPacketType)BitConverter.ToInt32(sent, 8));
                        Assert.Equal(5120L, BitConverter.ToInt64(sent, 12));
                        CheckPing answer = new CheckPing();
                        answer.roomNo = 5120;
                        server.Send(answer);
                        pings++;
                    }
                }
                Assert.InRange(pings, GameConstraints.RealTimeArena_PingLimitTimeSec, GameConstraints.RealTimeArena_PingLimitTimeSec + 3);
                Assert.Equal(RealTimeArenaConnection.RTAState.Logined, connection.STATE);
                Assert.False(ManagerCS.instance.bRTADisconnectToNetwork);

                // Unanswered, the link is given up once the limit has passed.
                end = Time.time + GameConstraints.RealTimeArena_PingLimitTimeSec + 1;
                while (Time.time < end && connection) FrameLoop.RunFrame();
                Assert.True(ManagerCS.instance.bRTADisconnectToNetwork);
                Assert.Equal(RealTimeArenaConnection.RTAState.None, connection.STATE);
                Assert.False(connection);
            }
        }

        [Fact]
        public void WhenTheRoomServerDropsTheLinkTheConnectionGivesUpTheRoom()
        {
            FrameLoop.Reset();
            using (RoomServer server = new RoomServer())
            {
                RealTimeArenaConnection connection = Connect(server, true);
                ManagerCS.instance.bRTADisconnectToNetwork = false;
                server.Dispose();
                RunFramesUntil(() => !connection);

                // The receiver offers the reconnect and the connection object is gone: a new one comes next time.
                Assert.False(connection);
                Assert.Equal(RealTimeArenaConnection.RTAState.None, connection.STATE);
                Assert.True(ManagerCS.instance.bRTADisconnectToNetwork);
            }
        }

        // The hero select screen as its prefab wires it: every widget it names, the lobby's (empty) hero list.
        static RealTimeArenaHeroSelect OpenHeroSelect()
        {
            UIController controller = new GameObject("UIObject").AddComponent<UIController>();
            controller.enabled = false;
            // Its own Awake wants the lobby scene (the menu music's clip, UIStorage): not what is tested here.
            FrameLoop.Exceptions.Clear();
            controller.GetEnterLobby = new EnterLobbyContext(new EnterLobbyResultParameter());
            controller._FinaceObject = new GameObject("Finance").AddComponent<UIFinaceController>();
            controller._FinaceObject.enabled = false;
            controller._FinaceObject.BackBtnObj = new GameObject("BackBtn");
            controller._FinaceObject.BackBtnObj.AddComponent<UIButton>();

            GameObject obj = new GameObject("RealTimeArenaHeroSelect");
            obj.SetActive(false);
            RealTimeArenaHeroSelect screen = obj.AddComponent<RealTimeArenaHeroSelect>();
            foreach (FieldInfo field in typeof(RealTimeArenaHeroSelect).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                GameObject child = new GameObject(field.Name);
                child.transform.parent = obj.transform;
                if (field.FieldType == typeof(GameObject)) field.SetValue(screen, child);
                else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(screen, child.AddComponent(field.FieldType));
            }
            for (int i = 0; i < 3; i++)
            {
                screen.ATeam_HeroList.Add(new GameObject("A" + i).AddComponent<RealTimeArenaHeroIcon>());
                screen.BTeam_HeroList.Add(new GameObject("B" + i).AddComponent<RealTimeArenaHeroIcon>());
            }
            obj.SetActive(true);
            return screen;
        }

        // Frames with the player pressing both skip buttons each frame (or not), until the client sends a message.
        static byte[] PressSkipsUntilSent(RealTimeArenaHeroSelect screen, RoomServer server, RTArenaPacketType expected, bool press = true)
        {
            Stopwatch clock = Stopwatch.StartNew();
            byte[] message;
            while (!server.Received.TryTake(out message, 2))
            {
                Assert.True(clock.Elapsed < Wait, "nothing sent, waiting for " + expected);
                if (press)
                {
                    screen.SelectHero_Skip();
                    screen.BanHero_Skip();
                }
                FrameLoop.RunFrame();
            }
            Assert.Equal(expected, (RTArenaPacketType)BitConverter.ToInt32(message, 8));
            Assert.Equal(5120L, BitConverter.ToInt64(message, 12));
            return message;
        }

        // The other player's turn: pressing sends nothing.
        static void PressSkipsFor(RealTimeArenaHeroSelect screen, RoomServer server, float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                screen.SelectHero_Skip();
                screen.BanHero_Skip();
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            Assert.Empty(server.Received);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HeroSelectTakesPicksThenBansInTurnsTheMasterFirst(bool master)
        {
            FrameLoop.Reset();
            using (RoomServer server = new RoomServer())
            {
                RealTimeArenaConnection connection = Connect(server, master);

                RealTimeArenaHeroSelect screen = OpenHeroSelect();
                PressSkipsUntilSent(screen, server, RTArenaPacketType.ReadyHeroSelectRequest);
                server.Send(new ReadyHeroSelectNotification());
                float phaseStart = Time.time;

                // Picks: the master first, then by turns, until both have all theirs (a skip counts as one).
                // On the last turn this player lets the time run out: the screen picks (here skips) for them.
                for (int turn = 0; turn < 2 * GameConstraints.RealTimeArena_MaxHeroSelectCount; turn++)
                {
                    bool masterTurn = turn % 2 == 0;
                    if (masterTurn == master)
                    {
                        bool last = turn >= 2 * GameConstraints.RealTimeArena_MaxHeroSelectCount - 2;
                        float turnStart = Time.time;
                        HeroSelectRequest request = new HeroSelectRequest();
                        byte[] sent = PressSkipsUntilSent(screen, server, RTArenaPacketType.HeroSelectRequest, !last);
                        request.DeserializeFromBytes(sent, 0, sent.Length);
                        Assert.Equal(-1L, request.hero_manidx);
                        if (turn == 0) Assert.True(Time.time - phaseStart >= GameConstraints.RealTimeArena_HeroSelectWaitSec);
                        Assert.Equal(last, Time.time - turnStart >= GameConstraints.RealTimeArena_MaxPickTimeSec);
                    }
                    else
                        PressSkipsFor(screen, server, turn == 0 ? GameConstraints.RealTimeArena_HeroSelectWaitSec + 1 : 0.2f);
                    HeroSelectNotification pick = new HeroSelectNotification();
                    pick.bMaster = masterTurn;
                    pick.slot = turn / 2;
                    pick.heroidx = -1;
                    server.Send(pick);
                }
                phaseStart = Time.time;

                // Bans: the master first again; a ban notification names the side whose hero is banned.
                // This player skips (the last time by letting the time run out); the other bans this player's slots 0 and 1.
                for (int turn = 0; turn < 2 * GameConstraints.RealTimeArena_MaxHeroBanCount; turn++)
                {
                    bool masterTurn = turn % 2 == 0;
                    HeroBanNotification ban = new HeroBanNotification();
                    ban.bMaster = !masterTurn;
                    if (masterTurn == master)
                    {
                        bool last = turn >= 2 * GameConstraints.RealTimeArena_MaxHeroBanCount - 2;
                        float turnStart = Time.time;
                        HeroBanRequest request = new HeroBanRequest();
                        byte[] sent = PressSkipsUntilSent(screen, server, RTArenaPacketType.HeroBanRequest, !last);
                        request.DeserializeFromBytes(sent, 0, sent.Length);
                        Assert.Equal(-1, request.slot);
                        if (turn == 0) Assert.True(Time.time - phaseStart >= GameConstraints.RealTimeArena_HeroBanWaitSec);
                        Assert.Equal(last, Time.time - turnStart >= GameConstraints.RealTimeArena_MaxBanTimeSec);
                        ban.slot = -1;
                    }
                    else
                    {
                        PressSkipsFor(screen, server, turn == 0 ? GameConstraints.RealTimeArena_HeroBanWaitSec + 1 : 0.2f);
                        ban.slot = turn / 2;
                    }
                    server.Send(ban);
                }

                // Both done: the client is ready for combat, and sends nothing else.
                PressSkipsUntilSent(screen, server, RTArenaPacketType.ReadyCombatRequest);
                PressSkipsFor(screen, server, 0.5f);
                connection.Close();

                Assert.True(screen.ATeam_HeroList[0].bBan);
                Assert.True(screen.ATeam_HeroList[1].bBan);
                Assert.False(screen.ATeam_HeroList[2].bBan);
                Assert.DoesNotContain(screen.BTeam_HeroList, icon => icon.bBan);
                Assert.Empty(FrameLoop.Exceptions);
            }
        }

        [Fact]
        public void TheOtherPlayerIsFoundByAccountAndServerTogether()
        {
            RealTimeArenaStorageValues values = new RealTimeArenaStorageValues();
            Assert.Null(values.GetMyUserInfo(true));

            EnterRoomNotification room = new EnterRoomNotification();
            room.Master.accidx = 5;
            room.Master.serverID = 1;
            // Player A has the master's account number but on another server: A is not the master.
            room.playerA.userInfo.accidx = 5;
            room.playerA.userInfo.serverID = 2;
            room.playerB.userInfo.accidx = 5;
            room.playerB.userInfo.serverID = 1;
            values.EnterRoomNotification = room;

            Assert.Same(room.Master, values.GetMyUserInfo(true));
            Assert.Same(room.playerA.userInfo, values.GetMyUserInfo(false));

            room.playerA.userInfo.serverID = 1;
            Assert.Same(room.playerB.userInfo, values.GetMyUserInfo(false));
        }
    }

    // One player's device, driven by the test through these static methods (primitive values only: the second
    // device's copy is called across load contexts).
    internal static class ArenaDevice
    {
        static BattleTests.BattleSession session;

        // The lobby of a player logged in as accidx on server 0, its game-server stand-in answering with the reply files
        // of Data/battle/<replies>; the arena room is the one on port roomPort, or (0) the one the stand-in starts
        // beside it. The lobby is the one an arena battle goes back to: it enters the real-time arena screen. Returns
        // the arena room's port.
        public static int Open(string replies, long accidx, int roomPort)
        {
            session = new BattleTests.BattleSession(replies);
            if (roomPort == 0)
                session.server.StartBeside();
            else
                session.server.Addresses.ArenaRoom = new IPEndPoint(IPAddress.Loopback, roomPort);
            // the hero's icon, in the icon bundle Title downloads
            FrameLoop.PutAsset(ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.ASSET_ICON_128], "hero_rok", new Texture2D(128, 128) { name = "hero_rok" });
            NetworkCS.UserAccount.pid = accidx;
            ApplicationData.loginIndex = 0;
            ManagerCS.instance.eLoginState = Login_State.Login;
            ManagerCS.instance.bDirectNavi_RTA = true;
            SceneFile.LoadScene(BattleTests.BattleData("BattleObjects.txt"), "Lobby");
            return session.server.Addresses.ArenaRoom.Port;
        }

        public static void Frame(bool pressSkips)
        {
            RealTimeArenaHeroSelect select = UnityEngine.Object.FindObjectOfType<RealTimeArenaHeroSelect>();
            if (pressSkips && select != null)
            {
                select.SelectHero_Skip();
                select.BanHero_Skip();
            }
            FrameLoop.RunFrame();
        }

        public static string Errors()
        {
            return string.Join("\n", FrameLoop.Exceptions);
        }

        // The lobby's screen, or (the lobby gone) the battle scene loaded.
        public static string Where()
        {
            UIController lobby = UnityEngine.Object.FindObjectOfType<UIController>();
            return lobby != null ? lobby.State.ToString() : Application.loadedLevelName;
        }

        // Once the battle's result panel is up: the player's result in it, and the heroes standing on each side.
        public static string Result()
        {
            RealTimeArenaManager battle = UnityEngine.Object.FindObjectOfType<RealTimeArenaManager>();
            if (battle == null || !battle.ResultData.gameObject.activeSelf)
                return null;
            object mine = typeof(RealTimeArenaResult).GetField("MyResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle.ResultData);
            Func<GameObject[], int> standing = team => Array.FindAll(team, hero => !hero.GetComponent<RealTimeArenaAction>().IsHeroDeath).Length;
            return ((ServerCommon.RealTimeArena.RealTimeArenaUserResultInfo)mine).combatResult + ", heroes standing " + standing(battle.EnterMy_Team) + ":" + standing(battle.EnterEnemy_Team);
        }

        public static void StartMatching()
        {
            UnityEngine.Object.FindObjectOfType<RealTimeArenaUI>().StartMatching();
        }

        public static void Close()
        {
            if (session != null)
                session.Dispose();
            session = null;
        }
    }
}
