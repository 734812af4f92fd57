/*
 * Holds three boss raid row lists with no lookup methods, so callers search them directly.
 * basestate pairs a uidx with boss type and difficulty, phaseinfo ties a uidx and phase number to
 * a hero index, and bosseffectinfo names the target, main and dying effects for a skill number.
 */
namespace ServerCommon.DataTables
{
public class BossRaidStatusTable
	{
		// Attributes
		public System.Collections.Generic.List<BossRaidStatusTable.BaseState> basestate = new System.Collections.Generic.List<BossRaidStatusTable.BaseState>();
		public System.Collections.Generic.List<BossRaidStatusTable.PhaseInfo> phaseinfo = new System.Collections.Generic.List<BossRaidStatusTable.PhaseInfo>();
		public System.Collections.Generic.List<BossRaidStatusTable.BossEffectInfo> bosseffectinfo = new System.Collections.Generic.List<BossRaidStatusTable.BossEffectInfo>();
		
		// Operations
		public BossRaidStatusTable()
		{
		}
		
		
		
		// Nested Types
		public class BaseState
		{
			// Attributes
			public int uidx;
			public int bosstype;
			public int difficult;
			
			// Operations
			public BaseState()
			{
			}
		}
		
		public class PhaseInfo
		{
			// Attributes
			public int uidx;
			public int phase;
			public int heroidx;
			
			// Operations
			public PhaseInfo()
			{
			}
		}
		
		public class BossEffectInfo
		{
			// Attributes
			public int skillno;
			public string targetEffect;
			public string mainEffect;
			public string dyingEffect;
			
			// Operations
			public BossEffectInfo()
			{
			}
		}
	}
}
