/*
 * TeamBuffInfo row with two more ints, synastryType and synastrycnt.
 */
namespace ServerCommon.DataTables
{
	public class SynastryBuffInfo : TeamBuffInfo
	{
		public int synastryType;
		public int synastrycnt;
	}
}
