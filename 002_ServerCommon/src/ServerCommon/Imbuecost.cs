/*
 * Plain row holding an index, a reward type, two integer values and explanation text.
 */
using UnityEngine;

namespace	ServerCommon{
namespace	DataTables{
	
	public class Imbuecost
	{
		public int				idx;
		public RewardType		RewardType;
		public int				v1;
		public int				v2;
		public string			explain;
	}

}
}
