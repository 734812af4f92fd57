/*
 * Rune transform request; runeCategory and bProtocolDailyActiveLimitOn have no initializer, so
 * they default to 0 and false.
 */
namespace ServerCommon.Runes
{
    public class TransFormRuneRequestParameter : ClientProtocolGenenal
    {
        public long		trunemanidx     = 0;
        public int      dfevtidx        = 0;
        public bool     bProgressDF     = false;
        public int runeCategory;
        public bool bProtocolDailyActiveLimitOn;
    }
}
