/*
 * Data-only shapes for the world arena: a player's rank snapshot, team and extension settings,
 * match list entries, ticket counters, and the payloads returned when a match starts and ends.
 * Request types derive from ClientProtocolGenenal, while result types have no base class. No
 * member holds logic, so every rule lives in the code that fills these objects. Collection and
 * nested-object fields are created at construction, so a fresh instance never exposes them as
 * null.
 */
namespace ServerCommon.WorldArena
{
	public class WorldArenaMyRankInfo
	{
		public int rankno;	
		public int rankpoint;
		public double rankpercent;
		public int attackPoint;
		public float attackRate;
		public int defensePoint;
		public int joinCount;
		public int grade;								
	}

	public class WorldArenaArmyForceInfo
	{
		/// <summary>
		/// Starts as an empty TeamSquadParameter, and both lists below start empty, so a team with
		/// no heroes or pets is sent as empty collections rather than null.
		/// </summary>
		public TeamSquadParameter armyTeamInfo = new TeamSquadParameter();
		public System.Collections.Generic.List<PlayingHeroInfo> armyForces = new System.Collections.Generic.List<PlayingHeroInfo>();
		public System.Collections.Generic.List<PlayingHeroInfo> armyPets = new System.Collections.Generic.List<PlayingHeroInfo>();		
		public WorldArenaTeamExtInfo teamExtInfo = new WorldArenaTeamExtInfo();
	}	

	public class WorldArenaTeamExtInfo
	{
		/// <summary>
		/// This is a separate flag beside skillOrders, and that list is created empty whatever this
		/// value is.
		/// </summary>
		public bool bUseSO;
		public System.Collections.Generic.List<Numeric64> skillOrders = new System.Collections.Generic.List<Numeric64>();	
	}

	public class WorldArena_GetRecentDefenseTeamInfoRequestParameter : ClientProtocolGenenal
	{
		public long manidx;
	}
	public class WorldArena_GetRecentDefenseTeamInfoResultParameter
	{
		public string teaminfo_overview;	
	}
	public class WorldArena_SetAttackTeamRequestParameter : ClientProtocolGenenal
	{
		public TeamSquadParameter settings = new TeamSquadParameter();
		public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();
	}
	public class WorldArena_SetAttackTeamResultParameter
	{
		public string attackteam_overview;
		public TeamSquadParameter settings = new TeamSquadParameter();		
		public WorldArenaTeamExtInfo arenaTeamExtInfo = new WorldArenaTeamExtInfo();		
	}

	public class WorldArenaMatchNodeDesc
	{
		/// <summary>
		/// The entry carries its own serverid and accidx next to target_serverid and target_accidx,
		/// so one entry names both ends of the pairing by server and account.
		/// </summary>
		public long manidx;
		public int serverid;
		public long accidx;
		public int target_serverid;
		public long target_accidx;
		public int orderid;
		public string nickname;
		public string contryCode;
		public int userlv;
		public int costidx;
		public int rankno;
		public int rankpoint;
		public int arenagrade;	
		public string teamoverview_Json;			
		public ServerCommon.Enums.WorldArenaMatchState statecode;
		public int takeableWinPoint;
	}

	public class WorldArenaFinanceParameter
	{
		public int worldArenaHonorPoint;				
		public int curMatchTicket;										
		public int remainTimeChargeMatchTicket;
		/// <summary>
		/// Defaults to GameConstraints.WorldArena_MaxTicket, so a sender that sets only the current
		/// ticket count still reports the configured cap.
		/// </summary>
		public int maxMatchTicket = GameConstraints.WorldArena_MaxTicket;		
	}

	public class WorldArena_StartResultInfo
	{
		public string wincode;		
		public WorldArenaArmyForceInfo my_team = new WorldArenaArmyForceInfo(); 
		public WorldArenaArmyForceInfo enemy_team = new WorldArenaArmyForceInfo(); 
		/// <summary>
		/// sync_finance uses the shared FinanceParameter while arena_finance holds the arena-only
		/// counters, so both are returned together and both start as new instances.
		/// </summary>
		public FinanceParameter sync_finance = new FinanceParameter();		
		public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();		
	}	

	public class WorldArena_EndResultInfo
	{
		public int myPoint;		
		public int myChangePoint;
		public int enemy_point;		
		public int enemy_changePoint;		
		public int recentWinCombo;
		public System.Collections.Generic.List<Numeric32> successMissionList = new System.Collections.Generic.List<Numeric32>();
		public FinanceParameter sync_finance = new FinanceParameter();
	}
}
