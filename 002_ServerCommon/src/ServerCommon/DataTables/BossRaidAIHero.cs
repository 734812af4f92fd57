/*
 * Holds boss raid AI data in two lists: team rows with a boss, a role type and level, a leader and
 * skill groups, and hero rows with combat stats. The leader_idx field appears in both row types,
 * but no code here links them.
 */
using System.Collections.Generic;

using ServerCommon;

namespace ServerCommon.DataTables {
	public class BossRaidAIHero {
		public List<Teams> teams = new List<Teams>();
		public List<Heroinfo> heroinfo = new List<Heroinfo>();

		public class Teams {
			public int teamidx;
			public int boss_uidx; 
			public int BossRaidRoleType;
			public int leader_idx;
			public int skillgroup_id;
			public int pskillgroup_id;
			public int roletypelv;
		}
		public class Heroinfo {
			public int leader_idx;
			public int heroidx;
			public int hp;
			public int atk;
			public int def;
			public int mov;
			public int attackType;
			public int attackrange;
			public int delay_A1;
			public int pwrate_A1;
			public int delay_A2;
			public int pwrate_A2;
			public int delay_A3;
			public int pwrate_A3;
			public int cosidx;
			public int minCriD;
			public int maxCriD;
			public int criC;
			public int dodgeC;
		}
	}
}
