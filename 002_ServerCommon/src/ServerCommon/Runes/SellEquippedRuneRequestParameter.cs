/*
 * Request naming one equipped slot by long equip_slotmanidx, defaulting to 0.
 */
namespace ServerCommon.Runes
{
    public class SellEquippedRuneRequestParameter : ClientProtocolGenenal
    {
        public long equip_slotmanidx = 0;   
    }
}
