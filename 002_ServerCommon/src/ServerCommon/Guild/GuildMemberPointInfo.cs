/*
 * Extends GuildMemberShortDesc with accumulated and today's points, both as longs.
 */
namespace ServerCommon.Guild
{
    public class GuildMemberPointInfo : GuildMemberShortDesc
    {
        public long accumulatepoint;
        public long todaypoint;
    }
}
