/*
 * Result mirroring the request's runemanidx and tlock names and types.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class Rune_LockSwitchResultParameter
    {
        public long         runemanidx;
        public short        tlock;
    }
}
