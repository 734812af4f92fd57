
/*
 * Result holding a GuildDesc that starts non-null.
 */
namespace ServerCommon.Guild
{
    public class DeleteGuildResultParameter
    {
        public GuildDesc guildPrimeInfo = new GuildDesc();
    }
}
