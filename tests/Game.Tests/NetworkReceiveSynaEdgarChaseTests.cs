using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerCommon;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bodies NetworkConnection.MakeSendPacket gets from Request_Syna, Request_Edgar and
    /// Request_Chase for lists laid out as the screens lay them out, and the state their reply
    /// handlers update.
    /// </summary>
    public class NetworkReceiveSynaEdgarChaseTests
    {
        static JObject Body(string json)
        {
            Assert.False(string.IsNullOrEmpty(json));
            return JObject.Parse(json);
        }

        [Fact]
        public void JewelSetInSlotBodyHoldsTheJewelTheItemAndTheSlot()
        {
            NetworkCS.UserAccount.ctoken = "token-jewel";
            // PopupJewelEquip: jewel uidx, equipment manidx, slot.
            List<object> list = new List<object> { 71L, 9001L, 2 };

            JObject body = Body(NetworkCS.receiver.Request_Syna(PacketType.Jewel_SetInSlotRequestParameter, list));

            Assert.Equal(71L, (long)body["jewel_manidx"]);
            Assert.Equal(9001L, (long)body["eq_manidx"]);
            Assert.Equal(2, (int)body["slotno"]);
            Assert.Equal("token-jewel", (string)body["ctoken"]);
        }

        [Fact]
        public void JewelSellBodyListsEveryJewelOfTheBulkSale()
        {
            // EquipEXUI's bulk sale: one jewel id per entry.
            List<object> list = new List<object> { 5L, 6L, 7L };

            string json = NetworkCS.receiver.Request_Syna(PacketType.Jewel_SellRequestParameter, list);
            ServerCommon.Jewels.Jewel_SellRequestParameter sent = JsonConvert.DeserializeObject<ServerCommon.Jewels.Jewel_SellRequestParameter>(json);

            Assert.Equal(new long[] { 5L, 6L, 7L }, sent.selljewellist.ConvertAll(n => n.value).ToArray());
        }

        [Fact]
        public void PickRandomHeroByGemBodyHoldsTheStoreSlotsInOrder()
        {
            // RenewalStoreUI: pick count, tutorial idx, free flag, product idx, daily buy-limit flag.
            List<object> list = new List<object> { 10, 12, false, 3005, true };

            JObject body = Body(NetworkCS.receiver.Request_Edgar(PacketType.PickRandomHeroByGemRequestParameter, list));

            Assert.Equal(10, (int)body["trycnt"]);
            Assert.Equal(12, (int)body["related_tutoidx"]);
            Assert.False((bool)body["bFree"]);
            Assert.Equal(3005, (int)body["pidx"]);
            Assert.True((bool)body["bShopDailyBuyLimit"]);
        }

        [Fact]
        public void PetSellBodyHoldsThePetsAndTheTeamFlag()
        {
            // PetDetail: pets sold, team changed flag, teams or null, active team idx.
            List<object> list = new List<object> { new List<long> { 41L, 42L }, false, null, 3 };

            JObject body = Body(NetworkCS.receiver.Request_Edgar(PacketType.Pet_Sell_Request, list));

            Assert.Equal(new long[] { 41L, 42L }, body["petmanidxlist"].ToObject<long[]>());
            Assert.False((bool)body["bSetTeam"]);
            Assert.Equal(3, (int)body["lastteamidx"]);
        }

        [Fact]
        public void StartGuildRaidCombatReadsBothListLayouts()
        {
            // GuildTowerBattleUI: retry, guild, floor, team.
            JObject four = Body(NetworkCS.receiver.Request_Chase(PacketType.StartGuildRaidCombatRequestParameter, new List<object> { 1, 77, 5, 2 }));
            Assert.Equal(1, (int)four["retry"]);
            Assert.Equal(77, (int)four["guildIdx"]);
            Assert.Equal(5, (int)four["floor"]);
            Assert.Equal(2, (int)four["usingTeamIdx"]);

            // GuildRaidUIMain: guild, floor, team.
            JObject three = Body(NetworkCS.receiver.Request_Chase(PacketType.StartGuildRaidCombatRequestParameter, new List<object> { 78, 6, 1 }));
            Assert.Equal(0, (int)three["retry"]);
            Assert.Equal(78, (int)three["guildIdx"]);
            Assert.Equal(6, (int)three["floor"]);
            Assert.Equal(1, (int)three["usingTeamIdx"]);
        }

        [Fact]
        public void TakeMissionRewardTakesTheCategoryAsEnumOrInt()
        {
            List<object> fromEvent = new List<object> { MissionJournalCategory.Event, new List<int> { 9 } };
            List<object> fromDaily = new List<object> { (int)MissionJournalCategory.Daily, new List<int> { 3, 4 } };

            TakeMissionRewardRequestParameter a = JsonConvert.DeserializeObject<TakeMissionRewardRequestParameter>(
                NetworkCS.receiver.Request_Chase(PacketType.TakeMissionRewardRequestParameter, fromEvent));
            TakeMissionRewardRequestParameter b = JsonConvert.DeserializeObject<TakeMissionRewardRequestParameter>(
                NetworkCS.receiver.Request_Chase(PacketType.TakeMissionRewardRequestParameter, fromDaily));

            Assert.Equal(MissionJournalCategory.Event, a.category);
            Assert.Equal(new List<int> { 9 }, a.midxlist);
            Assert.Equal(MissionJournalCategory.Daily, b.category);
            Assert.Equal(new List<int> { 3, 4 }, b.midxlist);
        }

        [Fact]
        public void ATypeOfAnotherPartGetsNoBodyHere()
        {
            Assert.Equal(string.Empty, NetworkCS.receiver.Request_Syna(PacketType.Pet_Sell_Request, new List<object>()));
            Assert.Equal(string.Empty, NetworkCS.receiver.Request_Edgar(PacketType.Jewel_SellRequestParameter, new List<object>()));
            Assert.Equal(string.Empty, NetworkCS.receiver.Request_Chase(PacketType.Pet_Sell_Request, new List<object>()));
        }

        [Fact]
        public void RealTimeArenaTicketReplyUpdatesTheFinanceTheArenaScreenReads()
        {
            ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter reply = new ServerCommon.RealTimeArena.RealTimeArena_BuyTicketResultParameter();
            reply.sync_finance.cash = 555;
            reply.arena_finance.curMatchTicket = 4;
            reply.arena_finance.realTimeArenaHonorPoint = 1200;
            NetworkCS.isFinaceChange = false;

            NetworkCS.receiver.Receive_Chase(PacketType.RealTimeArena_BuyTicketRequestParameter, JsonConvert.SerializeObject(reply));

            // RealTimeArenaUI checks curMatchTicket, RealTimeArenaStore the honor point.
            Assert.Equal(4, NetworkCS.RealTimeArenaFinanceData.curMatchTicket);
            Assert.Equal(1200, NetworkCS.RealTimeArenaFinanceData.realTimeArenaHonorPoint);
            Assert.Equal(555, NetworkCS.FinaceData.cash);
            Assert.True(NetworkCS.isFinaceChange);
        }

        [Fact]
        public void PetSellReplyUpdatesTheFinance()
        {
            ServerCommon.Pets.Pet_Sell_Result reply = new ServerCommon.Pets.Pet_Sell_Result();
            reply.finance.gold = 98765;

            NetworkCS.receiver.Receive_Edgar(PacketType.Pet_Sell_Request, JsonConvert.SerializeObject(reply));

            Assert.Equal(98765L, NetworkCS.FinaceData.gold);
        }
    }
}
