/*
 * Holds animation rows pairing heroidx and raid_skill with ani_name, effect_delay and bDamage
 * values, in one public list.
 */
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon.DataTables
{
	public class BossRaidSkillAnimationTable
	{
		public class BaseInfo
		{
			public int heroidx;
			public int raid_skill;
			public string ani_name;
			public int effect_delay;
			public int bDamage;
		}
		
		public List<BaseInfo> InfoList = new List<BaseInfo>();
	}
}
