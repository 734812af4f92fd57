/*
 * Pairs a buff index with its level as plain ints.
 */
namespace ServerCommon.Guild
{
    public class GuildBuffPrimeDesc
    {
        public int buffidx;
        public int bufflv;
    }
}
