/*
 * Checks that each request a screen builds reaches a loopback listener with the expected body
 * fields, and that the reply comes back to the caller and updates the client's static state. Every
 * test goes through Send: it clears leftover frames and queued packets, serves one request on a
 * background task, runs frames until the callback fires, then checks the reply and the request
 * type and returns the body as JSON. The static constructor installs the test global key once,
 * before the first Send. NetworkCS statics such as the account token and finance data carry over
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // NetworkReceive's request builders and reply handlers (Request_/Receive_ Johnny ... Chase): a
    // screen's request goes out through NetworkCS.Connect2 (NetCommand, MakeSendPacket) to a loopback
    // server that decrypts the body, and the reply comes back through NetworkReciveCalc.
    public class RequestBuilderTests
    {
        static RequestBuilderTests()
        {
            Loopback.UseTestGlobalKey();
        }

        // Sends one request as the screen does and gives back the body the server got.
        static JObject Send(PacketType type, List<object> list, string replyJson = "{}")
        {
            // Clearing the frame loop and the packet queue keeps a previous test's leftovers from
            // being sent or handled alongside this request.
            FrameLoop.Reset();
            NetworkConnection.packetList.Clear();
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                int requestType = 0;
                // Serve fills requestType through its out parameter on the task's thread; the
                // value is read only after server.Wait has returned.
                Task<string> server = Task.Run(() => Loopback.Serve(listener, replyJson, false, out requestType));

                string received = null;
                // The callback stays unset until the reply is handled, so a null received is what
                // keeps the frame loop running.
                NetworkCS.instance.Connect2(type, list, delegate (ref string obj) { received = obj; }, "127.0.0.1", port);
                Loopback.RunFramesUntil(() => received != null);

                // Wait with a timeout returns false rather than blocking forever when the listener
                // never finishes serving.
                Assert.True(server.Wait(Loopback.Wait));
                Assert.Equal(replyJson, received);
                Assert.Equal((int)type, requestType);
                // The task's result is the request body as the server read it, parsed so each test
                // can check fields by name.
                return JObject.Parse(server.Result);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when an assertion above
                // throws.
                listener.Stop();
            }
        }

        [Fact]
        public void AwakenDungeonStartCarriesTheAdventureScreensChoice()
        {
            // A fresh token on each run shows that the body carries the current account token and
            // not a fixed value.
            NetworkCS.UserAccount.ctoken = "token-" + Guid.NewGuid().ToString("N");
            // AdventureUI.sendSpecialDungeonAdventure: retry, didx, reqno, team, helper, paid entry.
            List<object> gPacket = new List<object> { 0, 4031, 0, 3, 987654321012L, true };

            JObject body = Send(PacketType.AwakeningDungeon_StartRequestParameter, gPacket);

            Assert.Equal(NetworkCS.UserAccount.ctoken, (string)body["ctoken"]);
            Assert.Equal(4031, (int)body["didx"]);
            Assert.Equal(3, (int)body["usingTeamIdx"]);
            Assert.Equal(987654321012L, (long)body["friendlyrefidx"]);
            Assert.True((bool)body["bUseCash"]);
        }

        [Fact]
        public void StartGuildRaidCombatReadsBothListLayouts()
        {
            // GuildTowerBattleUI: retry, guild, floor, team.
            JObject four = Send(PacketType.StartGuildRaidCombatRequestParameter, new List<object> { 1, 77, 5, 2 });
            Assert.Equal(1, (int)four["retry"]);
            Assert.Equal(77, (int)four["guildIdx"]);
            Assert.Equal(5, (int)four["floor"]);
            Assert.Equal(2, (int)four["usingTeamIdx"]);

            // GuildRaidUIMain: guild, floor, team.
            JObject three = Send(PacketType.StartGuildRaidCombatRequestParameter, new List<object> { 78, 6, 1 });
            // The three-item list has no retry value, so the body holds 0; 78, 6 and 1 land in
            // guildIdx, floor and usingTeamIdx.
            Assert.Equal(0, (int)three["retry"]);
            Assert.Equal(78, (int)three["guildIdx"]);
            Assert.Equal(6, (int)three["floor"]);
            Assert.Equal(1, (int)three["usingTeamIdx"]);
        }

        [Fact]
        public void TakeMissionRewardTakesTheCategoryAsEnumOrInt()
        {
            // The mission screen adds the category enum itself, the daily board its int value.
            JObject fromEvent = Send(PacketType.TakeMissionRewardRequestParameter, new List<object> { MissionJournalCategory.Event, new List<int> { 9 } });
            // The daily board's int and the mission screen's enum end up as the same integer
            // category field.
            JObject fromDaily = Send(PacketType.TakeMissionRewardRequestParameter, new List<object> { (int)MissionJournalCategory.Daily, new List<int> { 3, 4 } });

            Assert.Equal((int)MissionJournalCategory.Event, (int)fromEvent["category"]);
            Assert.Equal(new[] { 9 }, fromEvent["midxlist"].ToObject<int[]>());
            Assert.Equal((int)MissionJournalCategory.Daily, (int)fromDaily["category"]);
            Assert.Equal(new[] { 3, 4 }, fromDaily["midxlist"].ToObject<int[]>());
        }

        [Fact]
        public void BuyPlayingKeyReadsTheRenewedAndTheOldStoresLists()
        {
            // RenewalStoreUI: the product's pIdx and the shop's daily-limit flag.
            JObject renewed = Send(PacketType.BuyPlayingKeyRequestParameter, new List<object> { 3101, true });
            Assert.Equal(3101, (int)renewed["buyProductNo"]);
            Assert.True((bool)renewed["bShopDailyBuyLimit"]);

            // StoreUI: the product no only.
            JObject old = Send(PacketType.BuyPlayingKeyRequestParameter, new List<object> { 3102 });
            Assert.Equal(3102, (int)old["buyProductNo"]);
            // The old store's one-item list has no limit flag, so the body holds false.
            Assert.False((bool)old["bShopDailyBuyLimit"]);
        }

        [Fact]
        public void RealTimeArenaTicketReplyUpdatesTheFinanceTheArenaScreenReads()
        {
            ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter reply = new ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter();
            reply.sync_finance.cash = 555;
            reply.arena_finance.curMatchTicket = 4;
            reply.arena_finance.realTimeArenaHonorPoint = 1200;
            // Clearing the flag first shows that it is the reply handler that sets it again.
            NetworkCS.isFinaceChange = false;

            // The ticket request carries no list; the reply JSON is the serialized result, and
            // Send checks that the callback gets that exact text.
            Send(PacketType.RealTimeArena_BuyTicketRequestParameter, null, JsonConvert.SerializeObject(reply));

            // RealTimeArenaUI checks curMatchTicket, RealTimeArenaStore the honor point.
            Assert.Equal(4, NetworkCS.RealTimeArenaFinanceData.curMatchTicket);
            // The expected 4, 1200 and 555 are the values set on the reply above, now copied into
            // the static finance data.
            Assert.Equal(1200, NetworkCS.RealTimeArenaFinanceData.realTimeArenaHonorPoint);
            Assert.Equal(555, NetworkCS.FinaceData.cash);
            Assert.True(NetworkCS.isFinaceChange);
        }
    }
}
