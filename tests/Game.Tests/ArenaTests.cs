using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GameServer;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.RealTimeArena;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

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

        // The check-matching reply (its room from the reply file) names the room stand-in; the
        // connection enters the room as the arena screen does on a match, and the other player's
        // message comes back to it.
        [Fact]
        public void ACheckedMatchEntersTheRoomTheReplyNamesAndTheOtherPlayersMessageComesBack()
        {
            FrameLoop.Reset();
            StandIns servers = new StandIns("RealTimeArena_CheckMatchingRequestParameter.json", "{\"bMatching\": true, \"room\": {\"roomno\": 5120, \"bMaster\": true}}");
            RealTimeArenaConnection rival = null;
            try
            {
                NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
                NetworkCS.UserNickName = "arena-tester";
                RealTimeArena_CheckMatchingResultParameter match = null;
                NetworkConnection.instance.NetCommand(PacketType.RealTimeArena_CheckMatchingRequestParameter, null,
                    delegate (ref string data) { match = JsonConvert.DeserializeObject<RealTimeArena_CheckMatchingResultParameter>(data); }, false);
                RunFramesUntil(() => match != null);
                Assert.NotNull(match);
                Assert.True(match.bMatching);
                Assert.Equal("127.0.0.1", match.room.ip);
                Assert.Equal(servers.Server.Addresses.ArenaRoom.Port, match.room.port);

                // As the arena screen does on a match: the room kept, connected, then (once in) entered.
                ManagerCS.instance.SetRealTimeArenaRoomDesc(match.room);
                bool failed = false;
                RealTimeArenaConnection.bHideProgress = false;
                RealTimeArenaConnection connection = RealTimeArenaConnection.instance;
                connection.StartCoroutine(connection.ConnectRTAServer(match.room, () => NetworkCS.RTAServer.EnterRealTimeArenaRoom(), () => failed = true));
                RunFramesUntil(() => NetworkCS.RTAStorage.Values.bEnterRoomResponse);
                Assert.False(failed);
                Assert.Same(connection, NetworkCS.RTAServer);
                Assert.Equal(RealTimeArenaConnection.RTAState.Logined, connection.STATE);
                Assert.Equal(0, RealTimeArenaConnection.RTAConnectionResultValue);
                Assert.NotNull(NetworkCS.RTAStorage.Values.EnterRoomResponse);
                Assert.False(NetworkCS.instance.LoadProgress.activeSelf);
                Assert.Equal(RTArenaPacketType.EnterRoomResponse, connection.GetUseUINotificationBuf().type);

                // The other player enters the same room; once in combat, its move reaches this player.
                rival = new GameObject("Rival").AddComponent<RealTimeArenaConnection>();
                rival.Init(new RealTimeArenaReceiver(), 1);
                Assert.True(rival.LogIn(match.room.roomno, match.room.ip, match.room.port));
                RunFramesUntil(() => rival.STATE == RealTimeArenaConnection.RTAState.Logined);
                rival.EnterRealTimeArenaRoom();
                RunFramesUntil(() => connection.GetNotificationBufCount() > 0);
                Assert.Equal(RTArenaPacketType.EnterRoomResponse, connection.GetUseUINotificationBuf().type);
                // the combat's room, as the hero select screen keeps the server's StartCombatNotification
                NetworkCS.RTAStorage.Values.StartCombatNotification = new StartCombatNotification();
                NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo = 5120;
                rival.MoveForward(3, new Vector3(1f, 0f, 2f), new Vector3(4f, 0f, 6f), 1.5f);
                RunFramesUntil(() => connection.GetNotificationBufCount() > 0);

                RealTimeArenaProtocolData data = connection.GetUseInGameNotificationBuf();
                Assert.Equal(RTArenaPacketType.MoveForward, data.type);
                MoveForward move = new MoveForward();
                move.DeserializeFromBytes(data.GetData(), 0, data.GetLength());
                Assert.Equal(5120L, move.roomNo);
                Assert.Equal(3, move.cu_id);
                Assert.Equal(1.5f, move.speedScalar);
                Assert.Equal(6f, move.destPos.z);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                if (rival != null) rival.Close();
                RealTimeArenaConnection.instance.Close();
                servers.Dispose();
                FrameLoop.Reset();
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
}
