/*
 * Supplies the synastry damage adjustment for a monster that is hit by a leader or supporter.
 * Outside the super-awaken special dungeon the monster keeps a default, empty synastry row and
 * reports NONE_TYPE for its type and group. Inside that dungeon, Init copies the dungeon's
 * selected synastry data when the flag for this monster's filtered kind is set. Damage then flows
 * through the base class checks and formulas in the same way as for heroes.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class MonsterSynastryData : SynastryData
{
	ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData mySynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData (); 
	
	eSynastryMonsterType _MonsterType = eSynastryMonsterType.NormalMonster;	
	
	public MonsterSynastryData()
	{
	}
	
	public void Init(MONSTER_TYPE _type)
	{
		_MonsterType = getFilterMonsterType(_type);

		var gameType = ManagerCS.instance.GameType;
		
		switch(gameType)
		{		
			case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
				// The flags array is indexed by the filtered kind's enum value minus one; a
				// cleared flag leaves the default empty row in place.
				if (ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryMonsterTypes[((int)_MonsterType - 1)]) 
				{
					mySynastryData.CopyFrom(ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData);
				}
				break;	 
		}
	}
	
	public float GetDamageData(CombatData _AttackCombatData, Transform _AttackTransform, float _DamageNumber)
	{
		// Only leader or supporter attackers whose synastry type has a row change the damage; any
		// other attacker passes through unchanged.
		if(getCheckDamage(_AttackCombatData.CreatureType, _AttackCombatData.SynastryType) == false){
			return _DamageNumber;
		}
		
		_DamageNumber = GetDamage( _AttackCombatData.SynastryType, (SYNASTRY_KIND)mySynastryData.synastry_type, mySynastryData.dmg_up, mySynastryData.dmg_down, _DamageNumber );
		
		return _DamageNumber;
	}
	
	public SYNASTRY_KIND GetSynastryType()
	{	
		var gameType = ManagerCS.instance.GameType;
		
		switch(gameType)
		{		
			case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
				return (SYNASTRY_KIND)mySynastryData.synastry_type;
		}

		
		return SYNASTRY_KIND.NONE_TYPE;
	}
	
	public SYNASTRY_HERO GetSynastryGroup()
	{					
		var gameType = ManagerCS.instance.GameType;
		
		switch(gameType)
		{		
			case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
				return GetHeroSynastryType((SYNASTRY_KIND)mySynastryData.synastry_type);
		}

		return SYNASTRY_HERO.NONE_TYPE;
	}

	bool getCheckDamage(CREATURE_TYPE _type, SYNASTRY_KIND _enemySynastry)
	{
		if(_type != CREATURE_TYPE.LEADER_TYPE && _type != CREATURE_TYPE.SUPPORTER_TYPE){
			return false;
		}
		
		if(CheckSynastry(_enemySynastry) == false) {
			return false;
		}

		return true;
	}
	
	eSynastryMonsterType getFilterMonsterType(MONSTER_TYPE _type)
	{
		switch(_type)
		{
			case MONSTER_TYPE.NORMAL_MONSTER_TYPE :
				return eSynastryMonsterType.NormalMonster;
			
			case MONSTER_TYPE.UNIQUE_MONSTER_TYPE :
				return eSynastryMonsterType.UniqueMonster;
			
			case MONSTER_TYPE.BOSS_MONSTER_TYPE :
				return eSynastryMonsterType.BossMonster;
		}
			
		// Any monster type not listed above is treated as a normal monster.
		return eSynastryMonsterType.NormalMonster;
	}
}
