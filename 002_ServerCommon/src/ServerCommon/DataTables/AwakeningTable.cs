/*
 * Holds the awakening table rows: rules mapping a hero to its next hero index, cost and imbue
 * entries priced by RewardType, passive skills by rarity with explain text, and navi rows. There
 * are no lookup methods, so callers search these public lists themselves.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables {
	public class AwakeningTable {
		public List<Rules> rules = new List<Rules>();
		public class Rules {
			public int idx;
			public int heroidx;
			public int nextheroidx;
		}

		public List<Cost> cost = new List<Cost>();
		public class Cost {
			public int idx;
			public RewardType rewardtype;
			public int v1;
			public int v2;
			public int value;
		}
		public List<Passive> passive = new List<Passive>();
		public class Passive {
			public int skillidx;
			public int rarity;
			public string explain;
		}

		public List<Imbue> Imbuecost = new List<Imbue>();
		public class Imbue {
			public int idx;
			public RewardType RewardType;
			public int v1;
		}

		public List<Navi> navi = new List<Navi>();
		public class Navi {
			public int uidx;
			public int rotationidx;
		}
	}
}
