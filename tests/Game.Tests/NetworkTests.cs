using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using MyServerLibCP4;
using Newtonsoft.Json;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // What the network tests share: the run's global key (given to NetworkCS and the game-server
    // stand-in through their setting), a loopback server's side of one request, and frames run
    // until a reply has come.
    internal static class Loopback
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        // One key for the whole run: NetworkCS reads the setting once.
        public static void UseTestGlobalKey()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY")))
            {
                Cryption global = new Cryption();
                Environment.SetEnvironmentVariable("GAME_GLOBAL_KEY", global.KeyBase64String);
                Environment.SetEnvironmentVariable("GAME_GLOBAL_IV", global.IVBase64String);
            }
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

        // The server's side: reads one request frame, decrypts its body and answers it in the
        // layout DisamField reads, with its checksum (spoiled when badChecksum).
        public static string Serve(TcpListener listener, string replyJson, bool badChecksum, out int requestType)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = (int)Wait.TotalMilliseconds;
                byte[] head = ReadExactly(stream, 4);
                int total = BitConverter.ToInt32(head, 0);
                byte[] frame = new byte[total];
                Array.Copy(head, frame, 4);
                Array.Copy(ReadExactly(stream, total - 4), 0, frame, 4, total - 4);

                ReadOnlyPacket request = new ReadOnlyPacket(frame, 0, total - 4);
                request.ReadInt();
                requestType = request.ReadInt();
                string key = NetworkCS.GlobalCryption.Decrypt(Encoding.Default.GetString(request.ReadBytes()));
                string iv = NetworkCS.GlobalCryption.Decrypt(Encoding.Default.GetString(request.ReadBytes()));
                Cryption bodyCryption = new Cryption(key, iv);
                string requestJson = bodyCryption.Decrypt(Encoding.Default.GetString(request.ReadBytes()));

                Cryption replyCryption = new Cryption();
                Packet reply = new Packet();
                reply.WriteInt(0);
                reply.WriteInt(requestType + 1);
                reply.WriteBytes(Encoding.Default.GetBytes(NetworkCS.GlobalCryption.Encrypt(replyCryption.KeyBase64String)));
                reply.WriteBytes(Encoding.Default.GetBytes(NetworkCS.GlobalCryption.Encrypt(replyCryption.IVBase64String)));
                reply.WriteInt(0);
                reply.WriteBytes(Encoding.Default.GetBytes(replyCryption.Encrypt(replyJson)));
                reply.SetInt(reply.PacketLen + 4, 0);
                uint sum = 0;
                reply.SumBytes(ref sum);
                reply.WriteUint(badChecksum ? sum + 1 : sum);
                stream.Write(reply.Buffer, 0, reply.PacketLen);
                return requestJson;
            }
        }

        // Runs frames (a send waits in a coroutine for its connection) until done or Wait is over.
        public static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Wait)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
        }
    }

    public class NetworkTests
    {
        static readonly TimeSpan Wait = Loopback.Wait;

        static NetworkTests()
        {
            Loopback.UseTestGlobalKey();
        }

        static TcpListener StartServer()
        {
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            NetworkCS.instance.serverip = "127.0.0.1";
            NetworkCS.instance.severport = ((IPEndPoint)listener.LocalEndpoint).Port;
            return listener;
        }

        // The game-server stand-in on a free port, the program pointed at it.
        static StandInServer StartStandIn()
        {
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            StandInServer server = new StandInServer(0);
            server.Start();
            NetworkCS.instance.serverip = "127.0.0.1";
            NetworkCS.instance.severport = server.Port;
            return server;
        }

        // Two outstanding requests of one type: the first reply goes to the first request's delegate
        // and takes that request off the list, so the second reply goes to the second's.
        [Fact]
        public void TwoPendingRequestsOfOneTypeEachGetOneReply()
        {
            StandInServer server = StartStandIn();
            try
            {
                List<string> calls = new List<string>();
                ManualResetEventSlim bothSent = new ManualResetEventSlim();
                // A heartbeat connects; its delegate holds the replies that follow until both
                // requests are out, so both are pending when their replies come.
                NetworkCS.instance.Connect(PacketType.KeepAlive_Request, null, delegate (ref string obj) { lock (calls) calls.Add("beat"); bothSent.Wait(Wait); });
                Loopback.RunFramesUntil(() => { lock (calls) return calls.Count == 1; });
                NetworkCS.instance.Connect(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { lock (calls) calls.Add("A"); });
                NetworkCS.instance.Connect(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { lock (calls) calls.Add("B"); });
                bothSent.Set();
                Loopback.RunFramesUntil(() => NetworkConnection.packetList.Count == 0);

                lock (calls) Assert.Equal(new[] { "beat", "A", "B" }, calls);
            }
            finally
            {
                server.Stop();
            }
        }

        // A second request while the first one's connect is still pending waits for that connect
        // (it neither spoils it nor is dropped): both are sent and answered.
        [Fact]
        public void TwoRequestsBeforeTheConnectionIsUpAreBothAnswered()
        {
            StandInServer server = StartStandIn();
            try
            {
                string finance = null, beat = null;
                NetworkCS.instance.Connect(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { finance = obj; });
                NetworkCS.instance.Connect(PacketType.KeepAlive_Request, null, delegate (ref string obj) { beat = obj; });
                Loopback.RunFramesUntil(() => finance != null && beat != null);

                Assert.NotNull(finance);
                Assert.Equal("{}", beat);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ConnectSendsTheRequestAndTheDelegateGetsTheReply()
        {
            TcpListener listener = StartServer();
            try
            {
                NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
                GetPlayerFinanceResultParameter answer = new GetPlayerFinanceResultParameter();
                answer.finance.gold = 4321;
                string replyJson = JsonConvert.SerializeObject(answer);

                int requestType = 0;
                Task<string> server = Task.Run(() => Loopback.Serve(listener, replyJson, false, out requestType));

                NetworkCS.ResultValue = -1;
                string received = null;
                NetworkCS.instance.Connect(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { received = obj; });
                Loopback.RunFramesUntil(() => received != null);

                Assert.Equal(replyJson, received);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.True(server.Wait(Wait));
                Assert.Equal((int)PacketType.GetPlayerFinanceRequestParameter, requestType);
                Assert.Contains(NetworkCS.UserAccount.ctoken, server.Result);
                // NetworkReceive's handler of the reply ran as well.
                Assert.Equal(4321, NetworkCS.FinaceData.gold);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Connect2SendsOneRequestToTheGivenAddress()
        {
            TcpListener listener = StartServer();
            try
            {
                // Connect2 goes to its own address, not to serverip:severport.
                int port = NetworkCS.instance.severport;
                NetworkCS.instance.serverip = "127.0.0.2";
                NetworkCS.instance.severport = 1;

                LimitGuestUser_GetResultParameter answer = new LimitGuestUser_GetResultParameter();
                answer.bGuest = true;
                string replyJson = JsonConvert.SerializeObject(answer);
                int requestType = 0;
                Task<string> server = Task.Run(() => Loopback.Serve(listener, replyJson, false, out requestType));

                string received = null;
                NetworkCS.instance.Connect2(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { received = obj; }, "127.0.0.1", port);
                Loopback.RunFramesUntil(() => received != null);

                Assert.Equal(replyJson, received);
                Assert.Equal(0, NetworkCS.ResultValue);
                Assert.True(server.Wait(Wait));
                Assert.Equal((int)PacketType.GetPlayerFinanceRequestParameter, requestType);
                // The one-request connection goes once the reply has been handled.
                Loopback.RunFramesUntil(() => GameObject.Find("NetworkConnection2") == null);
                Assert.Null(GameObject.Find("NetworkConnection2"));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void AReplyWithABadChecksumIsRefused()
        {
            TcpListener listener = StartServer();
            try
            {
                int requestType = 0;
                Task<string> server = Task.Run(() => Loopback.Serve(listener, "{}", true, out requestType));

                NetworkCS.ResultValue = 77;
                bool called = false;
                NetworkCS.instance.Connect(PacketType.GetPlayerFinanceRequestParameter, null, delegate (ref string obj) { called = true; });
                Loopback.RunFramesUntil(() => server.IsCompleted);
                Assert.True(server.Wait(Wait));
                // The reply is matched to the request and dropped: the request leaves the list,
                // the delegate is not called and ResultValue is not touched.
                Loopback.RunFramesUntil(() => NetworkConnection.packetList.Count == 0);

                Assert.Empty(NetworkConnection.packetList);
                Assert.False(called);
                Assert.Equal(77, NetworkCS.ResultValue);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
