/*
 * Holds the tower data rows in public lists and offers two filtered lookups by tower category
 * number.
 */
#region using
using System.Collections.Generic;
using System.Linq;

using ServerCommon;
using ServerCommon.DataTables;
#endregion

namespace ServerCommon.DataTables
{
	public class TowerWorldTable
	{
		public List<TowerCateDesc> towercatelist = new List<TowerCateDesc>();
		public List<TowerFloorDesc> towerlist = new List<TowerFloorDesc>();
		public List<TowerHeroPieceDesc> towerheropiecelist = new List<TowerHeroPieceDesc>();
		public List<TowerBuffDesc> buffList = new List<TowerBuffDesc>();
		public List<TowerEvolInfoDesc> towerevolinfo = new List<TowerEvolInfoDesc>();


		/// <summary>
		/// Returns a new list of rows with matching twcate in ascending twfloor order, or an empty
		/// list when none match.
		/// </summary>
		public List<TowerFloorDesc> GetFloorList(int towercate)
		{
			return 
				towerlist.FindAll(row => { return row.twcate == towercate; })
						.OrderBy(row => { return row.twfloor; })
						.ToList();
		}

		/// <summary>
		/// Matches towercate against uidx and keeps the list's original order.
		/// </summary>
		public List<TowerHeroPieceDesc> GetTowerHeroPiceList(int towercate)
		{
			return 
				towerheropiecelist.FindAll(row => { return row.uidx == towercate; });
		}

	}
}
