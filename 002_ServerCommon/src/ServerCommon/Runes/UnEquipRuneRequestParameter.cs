/*
 * Request with one long slot index, unequip_slotmanidx, defaulting to 0.
 */
namespace ServerCommon.Runes
{
    public class UnEquipRuneRequestParameter : ClientProtocolGenenal
    {
        public long unequip_slotmanidx = 0;
    }
}
