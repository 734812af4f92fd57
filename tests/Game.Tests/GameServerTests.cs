using System;
using System.Collections.Generic;
using System.Diagnostics;
using GameServer;
using MyServerLibCP4;
using Newtonsoft.Json;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game-server stand-in (stubs/GameServer) started in the process; the requests go out
    // through NetworkCS as Title and the lobby send them.
    public class GameServerTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        // Both sides read the global key from the same setting; the test gives one when the run
        // has none yet.
        static GameServerTests()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY")))
            {
                Cryption global = new Cryption();
                Environment.SetEnvironmentVariable("GAME_GLOBAL_KEY", global.KeyBase64String);
                Environment.SetEnvironmentVariable("GAME_GLOBAL_IV", global.IVBase64String);
            }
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

        static StandInServer StartServer()
        {
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            StandInServer server = new StandInServer(0);
            server.Start();
            Assert.Equal(NetworkCS.GlobalCryption.KeyBase64String, StandInServer.LoadGlobalCryption().KeyBase64String);
            return server;
        }

        // Sends one request over a connection of its own (as Title does) and gives the reply body.
        static string SendConnect2(PacketType type, List<object> param, string ip, int port)
        {
            string received = null;
            NetworkCS.ResultValue = -1;
            NetworkCS.instance.Connect2(type, param, delegate (ref string obj) { received = obj; }, ip, port);
            RunFramesUntil(() => received != null);
            Assert.NotNull(received);
            Assert.Equal(0, NetworkCS.ResultValue);
            return received;
        }

        [Fact]
        public void TheLoginRequestsOfTitleComeBackFromTheStandIn()
        {
            StandInServer server = StartServer();
            string oldPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            try
            {
                // The setting turns the code's server list into the stand-in's address.
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
                ApplicationData.SetLoginServerList(new string[] { "login-a.example", "login-b.example" }, new int[] { 13001, 13002 });
                string ip = ApplicationData.GetLoginServerIP(2);
                int port = ApplicationData.GetLoginServerPort(2);
                Assert.Equal("127.0.0.1", ip);
                Assert.Equal(server.Port, port);

                CheckServiceStatusResultParameter status = JsonConvert.DeserializeObject<CheckServiceStatusResultParameter>(
                    SendConnect2(PacketType.CheckServiceStatusRequestParameter, null, ip, port));
                Assert.False(status.bAllMaintain);
                Assert.Empty(status.serverList);

                CheckChinaIPResultParameter china = JsonConvert.DeserializeObject<CheckChinaIPResultParameter>(
                    SendConnect2(PacketType.CheckChinaIPRequestParameter, null, ip, port));
                Assert.False(china.bCheck);

                NetworkCS.instance.serverip = ip;
                NetworkCS.instance.severport = port;
                string guest = null;
                NetworkCS.instance.Connect2(PacketType.LimitGuestUser_GetRequestParameter, null, delegate (ref string obj) { guest = obj; }, false);
                RunFramesUntil(() => guest != null);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.Equal(0, JsonConvert.DeserializeObject<LimitGuestUser_GetResultParameter>(guest).LimitGuestUserState);

                List<object> login = new List<object> { "app", 7, "did-1", "vid-1", "uid-1", "session-1", true, "guid-1",
                    ApplicationData.GameVersion, "push", (int)ApplicationData.MarketType, false, string.Empty, string.Empty, "KR" };
                C2SHive_LogInResultParameter hive = JsonConvert.DeserializeObject<C2SHive_LogInResultParameter>(
                    SendConnect2(PacketType.C2SHive_LogInRequestParameter, login, ip, port));
                Assert.Null(hive.ctoken);
                Assert.Equal(0, hive.gameserver_port);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", oldPort);
                server.Stop();
            }
        }

        [Fact]
        public void EnterLobbyAndAHeartbeatGoOverTheGameConnection()
        {
            StandInServer server = StartServer();
            try
            {
                NetworkCS.instance.serverip = "127.0.0.1";
                NetworkCS.instance.severport = server.Port;
                NetworkCS.FinaceData = null;
                NetworkCS.bEnterLobby = true;

                string lobby = null;
                NetworkCS.ResultValue = -1;
                NetworkCS.instance.Connect(PacketType.EnterLobbyRequestParameter, null, delegate (ref string obj) { lobby = obj; });
                RunFramesUntil(() => lobby != null);
                Assert.Equal(0, NetworkCS.ResultValue);
                // bFirst is in the request and the result: the reply carries the request's value.
                EnterLobbyResultParameter result = JsonConvert.DeserializeObject<EnterLobbyResultParameter>(lobby);
                Assert.True(result.bFirst);
                // NetworkReceive's handler left the reply's finance where the lobby reads it.
                Assert.NotNull(NetworkCS.FinaceData);
                Assert.Equal(0, NetworkCS.FinaceData.gold);

                // A heartbeat on the same connection is matched and answered with an empty body.
                string beat = null;
                NetworkCS.ResultValue = -1;
                NetworkCS.instance.Connect(PacketType.KeepAlive_Request, null, delegate (ref string obj) { beat = obj; });
                RunFramesUntil(() => beat != null);
                Assert.Equal("{}", beat);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.Empty(NetworkConnection.packetList);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TheResultClassIsFoundByTheRequestsName()
        {
            Assert.Equal(typeof(CheckServiceStatusResultParameter), ResultBuilder.FindResultClass(PacketType.CheckServiceStatusRequestParameter));
            Assert.Equal(typeof(C2SHive_LogInResultParameter), ResultBuilder.FindResultClass(PacketType.C2SHive_LogInRequestParameter));
            Assert.Null(ResultBuilder.FindResultClass(PacketType.KeepAlive_Request));

            EnterLobbyRequestParameter request = new EnterLobbyRequestParameter();
            request.bFirst = true;
            request.mkt = 3;
            EnterLobbyResultParameter reply = JsonConvert.DeserializeObject<EnterLobbyResultParameter>(
                ResultBuilder.Build(PacketType.EnterLobbyRequestParameter, JsonConvert.SerializeObject(request)));
            Assert.True(reply.bFirst);
            Assert.Equal(new EnterLobbyResultParameter().usingTeamIdx, reply.usingTeamIdx);
        }
    }
}
