using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Mission table: daily missions (list), recommend and social-invitation tasks, and
    /// achievements.
    /// </summary>
    public class MissionTable
    {
        public List<MissionTaskDesc> list = new List<MissionTaskDesc>();
        public List<FriendShipTaskDesc> recomms = new List<FriendShipTaskDesc>();
        public List<FriendShipTaskDesc> socialinvitations = new List<FriendShipTaskDesc>();
        public List<MissionTaskDesc> achievements = new List<MissionTaskDesc>();
    }
}
