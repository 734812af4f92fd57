/*
 * Result of equipping: the rune, its slot, and a cabinet index, starting non-null or 0.
 */
namespace ServerCommon.Runes
{
    public class EquipRuneResultParameter
    {
        public RunePrimeDesc        equiprune           = new RunePrimeDesc();
        public RuneSlotDesc         euqipslot           = new RuneSlotDesc();
        public long                 unEquCabinetmanidx  = 0;
    }
}
