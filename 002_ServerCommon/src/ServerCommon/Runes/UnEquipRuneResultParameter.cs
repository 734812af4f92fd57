/*
 * Result giving the slot index plus hero and rune indices, all longs defaulting to 0.
 */
namespace ServerCommon.Runes
{
    public class UnEquipRuneResultParameter
    {
        public long                 unequip_slotmanidx      = 0;
        public long                 heromanidx              = 0;
        public long                 unequip_runemanidx      = 0;
    }
}
