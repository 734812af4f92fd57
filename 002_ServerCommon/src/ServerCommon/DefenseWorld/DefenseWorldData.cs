/*
 * Defines the data shapes shared by the defense mode messages: score records, ticket and point
 * balances, phase and spawn table rows, monster stats, ranking rows, boosters and start costs.
 * Most are plain field bags. MonsterAbilDesc alone has logic: on first read it parses its race,
 * attacktype and herotype strings into enum values and caches the resulting integers.
 * PhaseStageInfo bundles one phase row with its monster lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	public class DefenseRewardContent
	{
		public long manidx;
	}

	public class DefensePlayScoreRecord
	{
		public int phase;
		public int round;
		public int deftime = 0;
		public int combo = 0;
		public long scores;
	}

	public class PlayerDefenseFinance
	{
		public int curTicket;
		public int maxTicket;
		public int reaminRechargeTimeSecs;
		public int rechargeTimeSecs;
		public int dfEmblPoint;
	}
	
	public class PhaseDesc
	{
		public int pIdx;
		public string map_name;
		public int maxRound;
		public int IncAtk;
		public int IncDef;
		public int IncHp;
		public int IncAtkstart;
		public int IncDefstart;
		public int IncHpstart;
		public int startpoint;
		public int cameraDistanceM;
		public int cameraHM;
		public int cameraVM;
		public int cameraDistanceA;
		public int cameraHA;
		public int cameraVA;
		public int crystalHP;
	}
	
	public class SpawnDesc
	{
		public int pIdx;
		public int spawnOrder;
		public int patternNomber;
		public int useaxis;
		public int mList;
		public int regenCnt;
		public int RegenDelay;
		public int mType;
		public int aiType;
		public int scalemin;
		public int sacalemax = 0;
	}
	
	public class MonsterAbilDesc 
	{
		public int mlist;
		public string monstername;
		public string g_index;
		public int hp;
		public int dodgechance;
		public int attackpower;
		public int defensepower;
			
		public int skillprimary;
		public int skillsecondary;
		public int skillsecondaryChance;

		public string race;
		public string attacktype;
		public string herotype;
		
		/// <summary>
		/// -1 marks a value that has not been parsed yet. Once a getter below caches a value, later
		/// edits to the race, attacktype or herotype strings are no longer seen.
		/// </summary>
		protected int _race = -1;
		protected int _attacktype = -1;
		protected int _herotype = -1;		
		
		/// <summary>
		/// Enum.Parse is case-sensitive and also accepts numeric strings. It throws
		/// ArgumentException for a name not in RaceType and ArgumentNullException when race is
		/// null. After a throw, _race stays -1, so the next read tries again.
		/// </summary>
		public int RACE
		{
			get
			{
				if(_race == -1)
				{
					_race = (int)((RaceType)Enum.Parse(typeof(RaceType),race));
				}
				
				return _race;
			}
		}
		/// <summary>
		/// Same lazy parse and caching as RACE, against HeroAttackType.
		/// </summary>
		public int ATTACKTYPE
		{
			get
			{
				if(_attacktype == -1)
				{
					_attacktype = (int)((HeroAttackType)Enum.Parse(typeof(HeroAttackType),attacktype));
				}
				
				return _attacktype;
			}
		}
		
		public int HEROTYPE
		{
			get
			{
				if(_herotype == -1)
				{
					_herotype = (int)((HeroCombatRoleType)Enum.Parse(typeof(HeroCombatRoleType),herotype));
				}
				
				return _herotype;
			}
		}
	}
	
	public class PhaseStageInfo
	{
		public int idx;
		public PhaseDesc phaseBasicInfo = new PhaseDesc();
		public Dictionary<int, List<CombatUnitAbilities>> monabilList = new Dictionary<int, List<CombatUnitAbilities>> ();
		public List<MonsterPointParameter> monlist = new List<MonsterPointParameter> ();
	}

	public class DefenseRankDesc
	{
		public int rank;
		public long highScore;
		public long accidx;
		public string nicknamee;
		/// <summary>
		/// A ranking row built without setting a leader hero reports 1 rather than 0.
		/// </summary>
		public int leaderHeroIdx = 1;
		public int leaderHero_cosidx;
		public string contryCode = string.Empty;
	}
	
	public class DefenseBoosterDesc
	{
		public int itmidx;
		public int buffvalue;
		public RewardType spendType;
		public int spendValue;
		public int useType;
	}
	
	public class StartTypeSpendInfo
	{
		public StartType keyv;
		public int byKeys;
		public int byDia;
	}
}
