/*
 * Plain data row with tower type, floor, a long score and a member count.
 */
namespace ServerCommon.DataTables {
    public class GuildFloorScore {
        public int	towertype;
        public int	floor;
        public long	scores;
        public int	needMembers;
    }
}
