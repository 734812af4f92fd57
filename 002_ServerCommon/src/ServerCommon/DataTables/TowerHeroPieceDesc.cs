/*
 * Plain row of three integers; TowerWorldTable selects these rows by uidx.
 */
#region using

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerHeroPieceDesc
	{ 
		#region Table Structs
		#endregion 
		public int uidx;
		public int pieceid;
		public int needcnt;
	}
}
