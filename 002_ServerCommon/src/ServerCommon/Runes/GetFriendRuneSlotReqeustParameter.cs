/*
 * Request naming an account and a hero by long index.
 */
namespace ServerCommon.Runes
{
    public class GetFriendRuneSlotReqeustParameter : ClientProtocolGenenal
    {
        public long whoaccidx = 0;
        public long heromanidx = 0;
    }
}
