
/*
 * Result holding a GuildDesc that starts non-null.
 */
namespace ServerCommon.Guild
{
    public class DisjoinGuildResultParameter
    {
        public GuildDesc guildPrimeInfo = new GuildDesc();
    }
}
