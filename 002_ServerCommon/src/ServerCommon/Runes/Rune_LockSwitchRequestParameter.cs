/*
 * Lock switch request with a rune manidx and a short tlock value.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class Rune_LockSwitchRequestParameter : ClientProtocolGenenal 
    {
        public long         runemanidx;
        public short        tlock;
    }
}
