using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using MyServerLibCP4;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.BossRaid;
using ServerCommon.Chattings;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game-server stand-in, the chat and room servers beside it, and a replies folder of the
    // test's own (one reply file, or none); the program pointed at the game server.
    internal sealed class StandIns : IDisposable
    {
        public readonly StandInServer Server;
        readonly string replies = Path.Combine(Path.GetTempPath(), "t-replies-" + Guid.NewGuid().ToString("N"));

        public StandIns(string replyFile, string replyJson)
        {
            Directory.CreateDirectory(replies);
            if (replyFile != null)
                File.WriteAllText(Path.Combine(replies, replyFile), replyJson);
            NetworkConnection.packetList.Clear();
            Server = new StandInServer(0) { RepliesFolder = replies, Log = new StringWriter() };
            Server.Start();
            Server.StartBeside();
            NetworkCS.instance.serverip = "127.0.0.1";
            NetworkCS.instance.severport = Server.Port;
        }

        public void Dispose()
        {
            Server.Stop();
            Directory.Delete(replies, true);
        }
    }

    // The chat connection and the boss raid room connection against a listener in the test that
    // speaks their frames; the connections run on the engine's frame loop as in the program.
    public class RaidChatTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static RaidChatTests()
        {
            // One global key for the run (NetworkCS reads the setting once), as NetworkTests does.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY")))
            {
                Cryption global = new Cryption();
                Environment.SetEnvironmentVariable("GAME_GLOBAL_KEY", global.KeyBase64String);
                Environment.SetEnvironmentVariable("GAME_GLOBAL_IV", global.IVBase64String);
            }
        }

        class Host : MonoBehaviour { }

        static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Wait)
            {
                FrameLoop.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
            Assert.True(done());
        }

        static TcpClient Accept(TcpListener listener)
        {
            RunFramesUntil(() => listener.Pending());
            TcpClient client = listener.AcceptTcpClient();
            client.ReceiveTimeout = (int)Wait.TotalMilliseconds;
            return client;
        }

        // One frame by its leading size (the frame loop runs while the client has yet to send it).
        static byte[] ReadFrame(TcpClient client)
        {
            RunFramesUntil(() => client.Available >= 4);
            NetworkStream stream = client.GetStream();
            byte[] frame = new byte[4];
            ReadFully(stream, frame, 0, 4);
            int size = BitConverter.ToInt32(frame, 0);
            Array.Resize(ref frame, size);
            ReadFully(stream, frame, 4, size - 4);
            return frame;
        }

        static void ReadFully(NetworkStream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                Assert.True(n > 0);
                offset += n;
                count -= n;
            }
        }

        // ---- chat: ChattingConnection.MakeSendPacket's frame and the one DisamField reads ----

        static T ReadChatRequest<T>(TcpClient client, PacketType expected)
        {
            byte[] frame = ReadFrame(client);
            ReadOnlyPacket p = new ReadOnlyPacket(frame, 0, frame.Length);
            Assert.Equal(frame.Length, p.ReadInt());
            Assert.Equal((int)expected, p.ReadInt());
            string key = NetworkCS.GlobalCryption.Decrypt(p.ReadString());
            string iv = NetworkCS.GlobalCryption.Decrypt(p.ReadString());
            string json = new Cryption(key, iv).Decrypt(p.ReadString());
            // The last uint is the sum of every byte before it.
            uint sum = 0;
            for (int i = 0; i < frame.Length - 4; ++i) sum += frame[i];
            Assert.Equal(sum, BitConverter.ToUInt32(frame, frame.Length - 4));
            return JsonConvert.DeserializeObject<T>(json);
        }

        static void SendChatAnswer(TcpClient client, PacketType type, int errcode, object body)
        {
            Cryption cryption = new Cryption();
            Packet reply = new Packet();
            reply.WriteInt(0);
            reply.WriteInt((int)type);
            reply.WriteString(NetworkCS.GlobalCryption.Encrypt(cryption.KeyBase64String));
            reply.WriteString(NetworkCS.GlobalCryption.Encrypt(cryption.IVBase64String));
            reply.WriteInt(errcode);
            if (errcode == 0)
                reply.WriteString(cryption.Encrypt(JsonConvert.SerializeObject(body)));
            reply.SetInt(reply.PacketLen + 4, 0);
            uint sum = 0;
            reply.SumBytes(ref sum);
            reply.WriteUint(sum);
            client.GetStream().Write(reply.Buffer, 0, reply.PacketLen);
        }

        // The chat connection as UIController makes it, logging in as the lobby does.
        static ChattingConnection StartChat(TcpListener listener, out TcpClient server)
        {
            FrameLoop.Reset();
            NetworkCS.ReceiveChatMessage.Clear();
            NetworkCS.chatserver_ip = "127.0.0.1";
            NetworkCS.chatserver_port = ((IPEndPoint)listener.LocalEndpoint).Port;
            ChattingConnection chat = ChattingConnection.instance;
            NetworkCS.ChatServer = chat;
            Assert.True(chat.LogIn("4242", "raider", "ko", 3, 1, 0, false));
            server = Accept(listener);

            LoginChattingsRequestParameter login = ReadChatRequest<LoginChattingsRequestParameter>(server, PacketType.LoginChattingsRequestParameter);
            Assert.Equal(4242L, login.pid);
            Assert.Equal("raider", login.nickname);
            Assert.Equal("ko", login.langCode);
            Assert.Equal(3, login.prevArenaGrade);
            Assert.Equal(1, login.prevArenaGrade_ex);
            return chat;
        }

        static TcpListener Listen()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        // Two lobby clients on the chat stand-in the lobby's entry names (as UIController keeps its
        // address and logs in): one's chat and guild-chat lines reach both ChatServerReceivers.
        [Fact]
        public void TwoLobbyClientsMeetOnTheChatServerTheLobbyReplyNames()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            controller.enabled = false;
            StandIns servers = new StandIns(null, null);
            ChattingConnection other = null;
            try
            {
                EnterLobbyResultParameter lobby = null;
                NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, new List<object> { true },
                    delegate (ref string obj) { lobby = JsonConvert.DeserializeObject<EnterLobbyResultParameter>(obj); }, false);
                RunFramesUntil(() => lobby != null);
                Assert.Equal("127.0.0.1", lobby.chatserver_ip);
                Assert.Equal(servers.Server.Addresses.Chat.Port, lobby.chatserver_port);

                // The lobby's chat (UIController: the reply's address, the connection, then LoginChat).
                NetworkCS.chatserver_ip = lobby.chatserver_ip;
                NetworkCS.chatserver_port = lobby.chatserver_port;
                NetworkCS.ChatServer = ChattingConnection.instance;
                NetworkCS.ChatServer.ChatInstance();
                NetworkCS.UserAccount.ctoken = "4242";
                NetworkCS.UserNickName = "raider";
                NetworkCS.iGuildIdx = 77;
                controller.LoginChat();
                RunFramesUntil(() => NetworkCS.ChatServer.STATE == ChattingConnection.State.Logined);

                // Another lobby client in the same guild.
                other = new GameObject("OtherChat").AddComponent<ChattingConnection>();
                other.Init(new ChatServerReceiver(), lobby.chatserver_ip, lobby.chatserver_port, 1);
                Assert.True(other.LogIn("7", "healer", "en", 0, 0, 77, false));
                RunFramesUntil(() => other.STATE == ChattingConnection.State.Logined);
                NetworkCS.ReceiveChatMessage.Clear();

                // Each connection hands the line to its receiver once: two lines, the sender's and the other's.
                Assert.True(NetworkCS.ChatServer.SendChatMsg("hello"));
                RunFramesUntil(() => NetworkCS.ReceiveChatMessage.Count == 2);
                foreach (ChatMessage got in NetworkCS.ReceiveChatMessage)
                {
                    Assert.Equal(ChatMessage.ChatType.ChatNormal, got.Type);
                    Assert.Equal("raider", got.Name);
                    Assert.Equal("hello", got.Text);
                    Assert.Equal(4242L, got.accidx);
                    Assert.False(got.bGuild);
                }
                Assert.Equal("[FF111A]raider[-] : hello", NetworkCS.ReceiveRecentMessage);
                NetworkCS.ReceiveChatMessage.Clear();

                Assert.True(NetworkCS.ChatServer.SendGuildChatMsg("guild up"));
                RunFramesUntil(() => NetworkCS.ReceiveChatMessage.Count == 2);
                foreach (ChatMessage got in NetworkCS.ReceiveChatMessage)
                {
                    Assert.Equal("guild up", got.Text);
                    Assert.Equal(77, got.channelidx);
                    Assert.True(got.bGuild);
                }
                Assert.True(NetworkCS.bRecentGuild);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                if (other != null) other.Close();
                if (NetworkCS.ChatServer != null) NetworkCS.ChatServer.Close();
                NetworkCS.iGuildIdx = 0;
                servers.Dispose();
                FrameLoop.Reset();
            }
        }

        // A refused login shows the system line and leaves the connection unable to send; a long
        // message said twice goes out marked as spam.
        [Fact]
        public void ChatLoginErrorAndRepeatedLongMessage()
        {
            TcpListener listener = Listen();
            TcpClient server = null;
            try
            {
                ChattingConnection chat = StartChat(listener, out server);
                SendChatAnswer(server, PacketType.LoginChattingsResultParameter, 10001, null);
                RunFramesUntil(() => NetworkCS.ReceiveChatMessage.Count > 0);

                ChatMessage line = NetworkCS.ReceiveChatMessage.Dequeue();
                Assert.Equal(ChatMessage.ChatType.ChatSystem, line.Type);
                Assert.Equal(SSLocalization.Format("chat", 20), line.Text);
                Assert.Equal(ChattingConnection.State.WaitLogined, chat.STATE);
                Assert.False(chat.SendChatMsg("hello"));
                server.Close();
                server = null;
                RunFramesUntil(() => chat.STATE == ChattingConnection.State.Disconnected);

                // The lobby's retry (LoginFail) connects again; this time the login is accepted.
                Assert.True(chat.LogIn("4242", "raider", "ko", 3, 1, 0, true));
                server = Accept(listener);
                ReadChatRequest<LoginChattingsRequestParameter>(server, PacketType.LoginChattingsRequestParameter);
                SendChatAnswer(server, PacketType.LoginChattingsResultParameter, 0, new LoginChattingsResultParameter());
                RunFramesUntil(() => chat.STATE == ChattingConnection.State.Logined);

                string longText = new string('a', GameConstraints.SpamTextLength);
                Assert.True(chat.SendChatMsg(longText));
                Assert.False(ReadChatRequest<SendChatMsgRequestParameter>(server, PacketType.SendChatMsgRequestParameter).bSpam);
                Assert.True(chat.SendChatMsg(longText));
                Assert.True(ReadChatRequest<SendChatMsgRequestParameter>(server, PacketType.SendChatMsgRequestParameter).bSpam);
            }
            finally
            {
                if (server != null) server.Close();
                listener.Stop();
                FrameLoop.Reset();
            }
        }

        // The same line said eleven times goes out as eleven frames, each with a key/IV pair of its
        // own, so no two of them carry the same wrapped key, wrapped IV or encrypted body.
        [Fact]
        public void ElevenChatLinesEachCarryTheirOwnKeyAndIV()
        {
            TcpListener listener = Listen();
            TcpClient server = null;
            try
            {
                ChattingConnection chat = StartChat(listener, out server);
                SendChatAnswer(server, PacketType.LoginChattingsResultParameter, 0, new LoginChattingsResultParameter());
                RunFramesUntil(() => chat.STATE == ChattingConnection.State.Logined);

                HashSet<string> keys = new HashSet<string>(), ivs = new HashSet<string>(), bodies = new HashSet<string>();
                for (int i = 0; i < 11; ++i)
                {
                    Assert.True(chat.SendChatMsg("hello"));
                    byte[] frame = ReadFrame(server);
                    ReadOnlyPacket p = new ReadOnlyPacket(frame, 0, frame.Length);
                    p.ReadInt();
                    Assert.Equal((int)PacketType.SendChatMsgRequestParameter, p.ReadInt());
                    string key = p.ReadString(), iv = p.ReadString(), body = p.ReadString();
                    string json = new Cryption(NetworkCS.GlobalCryption.Decrypt(key), NetworkCS.GlobalCryption.Decrypt(iv)).Decrypt(body);
                    Assert.Equal("hello", JsonConvert.DeserializeObject<SendChatMsgRequestParameter>(json).chatmsg);
                    Assert.True(keys.Add(key), "frame " + (i + 1) + " reuses an earlier frame's key");
                    Assert.True(ivs.Add(iv), "frame " + (i + 1) + " reuses an earlier frame's IV");
                    Assert.True(bodies.Add(body), "frame " + (i + 1) + " repeats an earlier frame's encrypted body");
                }
            }
            finally
            {
                if (server != null) server.Close();
                listener.Stop();
                FrameLoop.Reset();
            }
        }

        // ---- boss raid room: MOConnection's binary room messages ----

        static void SendRoomAnswer(TcpClient client, ServerCommon.RoomContents.ResponseHeader answer)
        {
            byte[] buffer = new byte[4096];
            int size = answer.SerializeToBytes(buffer, 0, buffer.Length);
            client.GetStream().Write(buffer, 0, size);
        }

        // The room connection as BossRaidReady starts it: ConnectMOServer with the party's room.
        static TcpClient ConnectRoom(TcpListener listener, BossRaidRoomDesc desc, Action ok, Action error)
        {
            FrameLoop.Reset();
            // no popup is open (DisconnectState keeps the connection while one is)
            PopupManager.CurrentPops.Clear();
            MOConnection.InitMoConnectionData();
            MOConnection.MoConnectionResultValue = 0;
            NetworkCS.UserAccount.ctoken = "room-token";
            desc.roomServerIp = "127.0.0.1";
            desc.roomServerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Host host = new GameObject("BossRaidReady").AddComponent<Host>();
            host.StartCoroutine(MOConnection.instance.ConnectMOServer(desc, delegate () { ok(); }, delegate () { error(); }));
            TcpClient server = Accept(listener);

            byte[] frame = ReadFrame(server);
            EnterRoomRequest enter = new EnterRoomRequest();
            enter.DeserializeFromBytes(frame, 0, frame.Length);
            Assert.Equal(frame.Length, enter.size);
            Assert.Equal((int)RCPacketType.EnterRoomRequest, enter.pn);
            Assert.Equal(1, enter.prtver);
            Assert.Equal(desc.roomidx, enter.roomNo);
            Assert.Equal("room-token", enter.ctoken);
            Assert.Equal("1", enter.ticket);
            Assert.Equal(JsonConvert.SerializeObject(ManagerCS.instance.GetPlayerRaidCampSettingData()), enter.gameDatasJSON);
            return server;
        }

        // The ready screen joins the room a chat shout names: the join reply (its room from the
        // reply file) names the room stand-in, the room is entered, and a second member's room chat
        // line comes back to the first.
        [Fact]
        public void ARaidJoinEntersTheRoomTheReplyNamesAndAnotherMembersChatComesBack()
        {
            UIController controller = Scene.MakeLobby(new EnterLobbyContext(new EnterLobbyResultParameter()));
            controller.enabled = false;
            PopupManager.CurrentPops.Clear();
            MOConnection.InitMoConnectionData();
            MOConnection.MoConnectionResultValue = 0;
            StandIns servers = new StandIns("BossRaid_DirectJoinPartyRequestParameter.json", "{\"roomInfo\": {\"roomidx\": 90210}}");
            MOConnection other = null;
            try
            {
                NetworkCS.UserAccount.ctoken = "room-token";
                BossRaidReady ready = new GameObject("BossRaidReady").AddComponent<BossRaidReady>();
                BroadCastBossRaidRoomShoutNotificationParameter shout = new BroadCastBossRaidRoomShoutNotificationParameter();
                shout.roomno = 90210L;
                ready.SelectJoinRaidOnChat(shout);
                // Entered, the ready screen moves on to the party screen (which asks for the raid's finance).
                StringWriter log = (StringWriter)servers.Server.Log;
                RunFramesUntil(() => { lock (log) return log.ToString().Contains("BossRaid_GetBossRaidFinanceRequestParameter"); });

                BossRaidRoomDesc desc = ManagerCS.instance.GetBossRaidRoom().RoomDesc;
                Assert.Same(controller.BossRaid_DirectJoinPartyResult.roomInfo, desc);
                Assert.Equal(90210L, desc.roomidx);
                Assert.Equal("127.0.0.1", desc.roomServerIp);
                Assert.Equal(servers.Server.Addresses.RaidRoom.Port, desc.roomServerPort);
                Assert.Equal(MOConnection.State.Logined, MOConnection.instance.STATE);
                Assert.Equal(90210L, NetworkCS.MOStorage.Values.EnterRoomResponse.roomNo);
                Assert.Equal(1, NetworkCS.MOStorage.Values.EnterRoomResponse.memberNo);
                Assert.True(NetworkCS.MOStorage.Values.EnterRoomResponse.bMaster);

                // A second member enters the same room and speaks; the line reaches the first.
                other = new GameObject("OtherMember").AddComponent<MOConnection>();
                other.Init(new MOServerReceiver(), 1);
                Assert.True(other.LogIn(90210L, "1", desc.roomServerIp, desc.roomServerPort));
                RunFramesUntil(() => other.STATE == MOConnection.State.Logined);
                Assert.Equal(2, NetworkCS.MOStorage.Values.EnterRoomResponse.memberNo);
                Assert.False(NetworkCS.MOStorage.Values.EnterRoomResponse.bMaster);
                other.ChatSpeakingRequest(7L, "healer", "ready");
                RunFramesUntil(() => NetworkCS.MOStorage.CheatingBuf.Count > 0);
                ChatSpeaking heard = NetworkCS.MOStorage.CheatingBuf.Dequeue();
                Assert.Equal(90210L, heard.roomNo);
                Assert.Equal(7L, heard.pid);
                Assert.Equal("healer", heard.nickname);
                Assert.Equal("ready", heard.msg);
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                if (other != null) other.Close();
                MOConnection.instance.Close();
                servers.Dispose();
                FrameLoop.Reset();
            }
        }

        // A room answer below the request protocol version is an error: its code fails the
        // entry, the error callback runs and the connection is torn down.
        [Fact]
        public void RoomErrorAnswerFailsTheEntry()
        {
            TcpListener listener = Listen();
            TcpClient server = null;
            try
            {
                bool ok = false, error = false;
                BossRaidRoomDesc desc = new BossRaidRoomDesc();
                desc.roomidx = 31L;
                server = ConnectRoom(listener, desc, () => ok = true, () => error = true);

                EnterRoomResponse refused = new EnterRoomResponse();
                refused.errcode = 10099;
                SendRoomAnswer(server, refused);
                RunFramesUntil(() => error);

                Assert.False(ok);
                Assert.Null(NetworkCS.MOStorage.Values.EnterRoomResponse);
                Assert.NotSame(desc, ManagerCS.instance.GetBossRaidRoom().RoomDesc);
                RunFramesUntil(() => GameObject.Find("MOConnection") == null);
            }
            finally
            {
                if (server != null) server.Close();
                listener.Stop();
                FrameLoop.Reset();
            }
        }
    }

    // The lobby's chat window (LobbyTests' session) on the chat stand-in the lobby reply names.
    public partial class LobbyTests
    {
        // The player types a line in the chat window's input and sends it.
        static void Say(ChatUI chat, string line)
        {
            chat.mInput.value = line;
            chat.mInput.Submit();
        }

        // The chat window's lines said, as "sender: text".
        static string[] ChatLines(ChatUI chat)
        {
            return Array.ConvertAll(chat.ChatList.GetComponentsInChildren<ChatObject>(), row =>
                row.transform.FindChild("Name").GetComponent<UILabel>().text + ": " + row.transform.FindChild("Message").GetComponent<UILabel>().text);
        }

        // The top bar's chat button opens the chat window on the chat server the lobby reply names:
        // GoChat logs in, and ChatUpdate, a frame later and not yet logged in, logs in again as its
        // retry; the server keeps one session an account, so each line the player says shows once.
        [Fact]
        public void LinesSaidAfterTheTopBarsChatButtonShowOnceEachInTheChatList()
        {
            ChatStandIn chatServer = new ChatStandIn(0) { Log = log };
            chatServer.Start();
            try
            {
                UIController controller = EnterLobby(",\"chatserver_ip\":\"127.0.0.1\",\"chatserver_port\":" + chatServer.Port);
                // the chat window kept across loads, as the lobby has it: made from its prefab, the input sending on submit
                SceneFile.PutAssets(Path.Combine(AppContext.BaseDirectory, "Data", "battle", "BattleObjects.txt"));
                controller.ChatModule = UnityEngine.Object.Instantiate(Resmanager.Load("UI/Lobby/New_Chat", "prefab")) as GameObject;
                ChatUI chat = controller.ChatModule.GetComponent<ChatUI>();
                chat.mInput.onSubmit.Add(new EventDelegate(chat.OnSubmit));
                // the account the title's login left
                NetworkCS.UserAccount.ctoken = "4242";
                NetworkCS.UserNickName = "lobbyist";

                // the top bar's buttons free once the lobby is up
                Loopback.RunFramesUntil(() => !controller.TopUIBtnHold);
                controller.transform.FindChild("TopUI").GetComponent<UIFinaceController>().GoChat();
                // both logins answered and handled
                Loopback.RunFramesUntil(() => Scene.Text(log).Split(new[] { "chat LoginChattingsResultParameter" }, StringSplitOptions.None).Length == 3
                    && NetworkCS.ChatServer.STATE == ChattingConnection.State.Logined && NetworkCS.ChatServer.cmdlist.Count == 0);
                Assert.True(chat.isOnChat());

                // two lines said: the second once the first shows, both then read once each, in order
                Say(chat, "hello");
                Loopback.RunFramesUntil(() => ChatLines(chat).Length > 0);
                Say(chat, "bye");
                Loopback.RunFramesUntil(() => Array.IndexOf(ChatLines(chat), "lobbyist: [FFFFFF]bye[-]") >= 0
                    && NetworkCS.ChatServer.cmdlist.Count == 0 && NetworkCS.ReceiveChatMessage.Count == 0);
                FrameLoop.RunFrames(3);

                Assert.Equal(new[] { "lobbyist: [FFFFFF]hello[-]", "lobbyist: [FFFFFF]bye[-]" }, ChatLines(chat));
                Assert.Empty(FrameLoop.Exceptions);
            }
            finally
            {
                chatServer.Stop();
                Leave();
            }
        }
    }
}
