/*
 * Holds a task's uidx with its current and maximum progress.
 */
namespace ServerCommon.Guild
{
    public class GuildMissionTask
    {
        public int uidx;
        public int progress;
        public int maxprogress;
    }
}
