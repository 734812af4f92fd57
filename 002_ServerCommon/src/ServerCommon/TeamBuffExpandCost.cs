/*
 * Table row of two ints, RewardType and v1, with no logic.
 */
namespace ServerCommon.DataTables
{
	public class TeamBuffExpandCost
	{
		public int RewardType;
		public int v1;
	}
}
