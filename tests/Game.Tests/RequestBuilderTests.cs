using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MyServerLibCP4;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The request types NetworkReceive.Johnny/Dylan/Leo build: each request goes out through
    // NetworkCS.Connect2 (a connection of its own, NetCommand, MakeSendPacket) to a loopback server
    // that decrypts the body it would send, and the reply comes back through NetworkReciveCalc.
    public class RequestBuilderTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static RequestBuilderTests()
        {
            // One key for the whole run: NetworkCS reads the setting once.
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

        // Reads one request frame, decrypts its body, and answers it (result 0) with replyJson.
        static string Serve(TcpListener listener, string replyJson, out int requestType)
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
                string requestJson = new Cryption(key, iv).Decrypt(Encoding.Default.GetString(request.ReadBytes()));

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
                reply.WriteUint(sum);
                stream.Write(reply.Buffer, 0, reply.PacketLen);
                return requestJson;
            }
        }

        // Sends one request as the screen does and gives back the body the server got.
        static JObject Send(PacketType type, List<object> list, string replyJson = "{}")
        {
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                int requestType = 0;
                Task<string> server = Task.Run(() => Serve(listener, replyJson, out requestType));

                string received = null;
                NetworkCS.instance.Connect2(type, list, delegate (ref string obj) { received = obj; }, "127.0.0.1", port);
                Stopwatch clock = Stopwatch.StartNew();
                while (received == null && clock.Elapsed < Wait)
                {
                    FrameLoop.RunFrame();
                    System.Threading.Thread.Sleep(2);
                }

                Assert.True(server.Wait(Wait));
                Assert.Equal(replyJson, received);
                Assert.Equal((int)type, requestType);
                return JObject.Parse(server.Result);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void AwakenDungeonStartCarriesTheAdventureScreensChoice()
        {
            NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
            // AdventureUI.sendSpecialDungeonAdventure: retry, didx, reqno, team, helper, paid entry.
            List<object> gPacket = new List<object>();
            gPacket.Add((int)0);
            gPacket.Add((int)4031);
            gPacket.Add((int)0);
            gPacket.Add((int)3);
            gPacket.Add((long)987654321012);
            gPacket.Add((bool)true);

            JObject body = Send(PacketType.AwakeningDungeon_StartRequestParameter, gPacket);

            Assert.Equal(NetworkCS.UserAccount.ctoken, (string)body["ctoken"]);
            Assert.Equal(0, (int)body["retry"]);
            Assert.Equal(4031, (int)body["didx"]);
            Assert.Equal(3, (int)body["usingTeamIdx"]);
            Assert.Equal(987654321012L, (long)body["friendlyrefidx"]);
            Assert.True((bool)body["bUseCash"]);
        }

        [Fact]
        public void BossRaidJoinPetSendsTheTeamTabAndSlotTheScreenHolds()
        {
            // BossRaidTeamSetting adds its team tab as the enum itself, then the slot and the pet.
            List<object> packet = new List<object>();
            packet.Add(RaidTeamSelectState.SUPPORTERS);
            packet.Add(1);
            packet.Add((long)5550001);

            JObject body = Send(PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter, packet);

            Assert.Equal((int)RaidTeamSelectState.SUPPORTERS, (int)body["tidx"]);
            Assert.Equal(1, (int)body["slotno"]);
            Assert.Equal(5550001L, (long)body["petmanidx"]);
        }

        [Fact]
        public void GuildTreasureHunterChatCarriesTheDungeonAndTheMessage()
        {
            // GuildTreasureHunterUI.Advertise(long _manidx, string _msg).
            List<object> paramList = new List<object>();
            paramList.Add((long)77001);
            paramList.Add("help me at the third floor");

            JObject body = Send(PacketType.GuildTreasureHunter_UesGuildChatRequestParameter, paramList);

            Assert.Equal(77001L, (long)body["manidx"]);
            Assert.Equal("help me at the third floor", (string)body["chatmsg"]);
        }

        [Fact]
        public void MissionListByCategoryCarriesTheCategory()
        {
            // UIController (MissionAchieve) adds the category enum itself.
            List<object> obj = new List<object>();
            obj.Add(MissionJournalCategory.Achievement);

            JObject body = Send(PacketType.GetMissionListByCategoryRequestParameter, obj);

            Assert.Equal((int)MissionJournalCategory.Achievement, (int)body["category"]);
        }

        [Fact]
        public void GrowthRoomSetCarriesTheSlotHeroAndGoal()
        {
            HeroGrowth goal = new HeroGrowth();
            List<object> param = new List<object>();
            param.Add(2);
            param.Add((long)123456789);
            param.Add(goal);

            JObject body = Send(PacketType.GrowthRoom_SetRequestParameter, param);

            Assert.Equal(2, (int)body["slotno"]);
            Assert.Equal(123456789L, (long)body["hero_manidx"]);
            Assert.Equal(JObject.Parse(JsonConvert.SerializeObject(goal)).ToString(), body["goal"].ToString());
        }

        [Fact]
        public void FacebookInvitationLogListsEveryInvitedId()
        {
            // FriendManagement adds each invited id as a string.
            List<object> packet = new List<object>();
            packet.Add("100001");
            packet.Add("100002");

            JObject body = Send(PacketType.FaceBook_AddInvitationLogRequestParameter, packet);

            Assert.Equal(new[] { "100001", "100002" }, body["target_scopedid"].ToObject<string[]>());
        }

        [Fact]
        public void GrowthRoomEnterReplyUpdatesTheFinanceTheTopBarShows()
        {
            ServerCommon.GrowthRoom.GrowthRoom_EnterResultParameter answer = new ServerCommon.GrowthRoom.GrowthRoom_EnterResultParameter();
            answer.finance.gold = 8642;
            NetworkCS.isFinaceChange = false;

            Send(PacketType.GrowthRoom_EnterRequestParameter, null, JsonConvert.SerializeObject(answer));

            Assert.Equal(8642, NetworkCS.FinaceData.gold);
            Assert.True(NetworkCS.isFinaceChange);
        }
    }
}
