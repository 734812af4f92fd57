/*
 * Holds master step rows, each pairing a uidx with a level and an enchant step.
 */
using System.Collections.Generic;

namespace	ServerCommon{
namespace	DataTables{

	public class MasterHeroTable
	{
		public List<BaseInfo>  	mastersteplist = new List<BaseInfo>();
		
		public class BaseInfo
		{
			public int		uidx;
			public int		level;
			public int		enchantstep;
		}
	}
}
}
