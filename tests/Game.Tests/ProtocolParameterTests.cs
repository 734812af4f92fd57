/*
 * Checks that the rune-sell request and result parameters survive a round trip through
 * Newtonsoft.Json with default settings, the way the network layer sends a request and reads its
 * result. The request's wire text is checked, then read back. The result is round-tripped on its
 * own.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Runes;
using Xunit;

namespace Game.Tests
{
    public class ProtocolParameterTests
    {
        // NetworkReceive builds a request, sends JsonConvert.SerializeObject(param) with the default
        // settings, and reads the answer with JsonConvert.DeserializeObject<Result>(text).
        [Fact]
        public void RuneSellRequestAndResultRoundTripAsNetworkReceiveSendsThem()
        {
            SellRuneRequestParameter para = new SellRuneRequestParameter();
            para.ctoken = "token-1";
            para.version = "1.2.3";
            para.selllist.Add(7001L);
            para.selllist.Add(7002L);

            string sent = JsonConvert.SerializeObject(para);
            // The exact text without spaces matches because default settings write unindented
            // JSON.
            Assert.Contains("\"selllist\":[7001,7002]", sent);
            Assert.Contains("\"ctoken\":\"token-1\"", sent);

            SellRuneRequestParameter got = JsonConvert.DeserializeObject<SellRuneRequestParameter>(sent);
            Assert.Equal(new long[] { 7001L, 7002L }, got.selllist.ToArray());
            Assert.Equal("1.2.3", got.version);
            // sq is never assigned here, so this only checks that its constructed value survives.
            Assert.Equal(para.sq, got.sq);

            SellRuneResultParameter result = new SellRuneResultParameter();
            result.donelist.Add(7001L);
            result.incomeGold = 350;
            SellRuneResultParameter back = JsonConvert.DeserializeObject<SellRuneResultParameter>(JsonConvert.SerializeObject(result));
            Assert.Equal(new long[] { 7001L }, back.donelist.ToArray());
            Assert.Equal(350, back.incomeGold);
            // finance is never assigned here, yet it must come back non-null.
            Assert.NotNull(back.finance);
        }
    }
}
