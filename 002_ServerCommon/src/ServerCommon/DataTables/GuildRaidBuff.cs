/*
 * Plain data row pairing a buff index and member count with three rate values.
 */
namespace ServerCommon.DataTables {
    public class GuildRaidBuff {
        public int	buffIdx;
        public int	needMembers;
        public int	atkIncRate;
        public int	defIncRate;
        public int	hpIncRate;
    }
}
