/*
 * Picks loading-image keys for a server and player level in two steps. First, an Info row whose
 * serveridx matches and whose inclusive lvMin..lvMax range holds the level supplies a listidx.
 * Then every GroupList row with that listidx adds its g_index, in table order.
 */
using System.Collections.Generic;

namespace	ServerCommon{
namespace	DataTables{
	
	//////////////////////////////////////////////////////////////////////////
	//
	// LoadingListTable
	//
	//////////////////////////////////////////////////////////////////////////
	public class LoadingListTable
	{
		
		public class info
		{
			public int						serveridx;
			public int						lvMin;
			public int						lvMax;
			public int						listidx;			
		}
		
		public class grouplist
		{
			public int							listidx;
			public string						g_index;
		}
		
		public List<info>					Info = new List<info>();
		public List<grouplist>				GroupList = new List<grouplist>();
		
		public List<string>	FindImageList(int serverID, int userLv)
		{
			List<string>	retList = new List<string>();
			// Stays 0 when no range matches, so the rows with listidx 0 are returned. For example,
			// level 50 against ranges 1–10 and 11–40 falls back to listidx 0.
			int	selectListIdx = 0;
			
			List<info> tempList = Info.FindAll( row => row.serveridx == serverID );
			for(int i=0;i<tempList.Count;i++)
			{
				// On overlapping ranges the first matching row wins because of the break.
				if( tempList[i].lvMin <= userLv && tempList[i].lvMax >= userLv )
				{
					selectListIdx = tempList[i].listidx;
					break;
				}
			}
			
			List<grouplist> groupTemp = GroupList.FindAll( row => row.listidx == selectListIdx );
			for(int i=0;i<groupTemp.Count;i++)
			{
				retList.Add( groupTemp[i].g_index );
			}
			
			return retList;
		}
	}

}
}
