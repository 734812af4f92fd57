/*
 * Holds guild gold as a long and current and maximum GP as ints.
 */
namespace ServerCommon.Guild
{
    public class GuildFinance
    {
        //길드재화
        public long gold;
        public int curGP;
        public int maxGP;
    }
}
