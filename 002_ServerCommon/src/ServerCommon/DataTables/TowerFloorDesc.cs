/*
 * Plain data row for one tower floor, with integer and string columns and no behavior of its own.
 */
#region using

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerFloorDesc
	{ 
		#region Table Structs
		#endregion 
		public int twcate;
		/// <summary>
		/// TowerWorldTable.GetFloorList sorts one twcate's rows ascending by this value.
		/// </summary>
		public int twfloor;
		public int bBoss;
		public string fcr_type;
		public int fcr_v1;
		public int fcr_v2;
		public string ecr_type;
		public int ecr_v1;
		public int ecr_v2;
		public int ticket;
		public int gem;
		public int revivalgem;
		public int monster1;
		public int monster2;
		public int monster3;
		public int monster4;
		public int monster5;
		public int monster6;
		public int goldPerSecs;
	}
}
