/*
 * Declares an empty class that has no members.
 */
using ServerCommon;

namespace ServerCommon.RoomContents
{
    public class Samp_BossRaid_StartCombat
    {
    }
}
