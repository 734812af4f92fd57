/*
 * Supplies the synastry damage adjustment for a leader hero who is hit by a monster. Init looks up
 * the hero's base row and its synastry row, and in the super-awaken special dungeon it replaces
 * the up and down percentages with the dungeon's selected values. GetDamageData and
 * GetAddDamageData first require a monster attacker whose synastry type has a table row, then pass
 * the attacker's and hero's types to the shared SynastryData formulas. Init must run before the
 * damage and type queries, because they read the fields it sets.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class LeaderSynastryData : SynastryData
{
	ServerCommon.DataTables.HeroBases heroBases = new ServerCommon.DataTables.HeroBases();
	ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData mySynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData (); 	
	
	public LeaderSynastryData()
	{
	}
	
	public void Init(int _heroIdx)
	{
		// The field is overwritten with the lookup result, so a failed lookup leaves it null and
		// the type queries below return NONE_TYPE.
		heroBases = TableManagerCS.instance.HeroTable.FindHeroBase (_heroIdx);
		
		if(heroBases == null){
			return;
		}
		
		// A zero or negative hero_synastry keeps the default empty synastry row, which the dungeon
		// override below still writes into.
		if(heroBases.hero_synastry > 0){
			mySynastryData = TableManagerCS.instance.HeroSynastryTable.GetHeroSynastryData(heroBases.hero_synastry);
		}

		var gameType = ManagerCS.instance.GameType;
		
		switch(gameType)
		{		
			case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
				mySynastryData.dmg_up= ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.dmg_up;
				mySynastryData.dmg_down= ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.dmg_down;				
				break;	 
		}	
	}	
	
	public float GetDamageData(CombatData _AttackCombatData, Transform _AttackTransform, float _DamageNumber)
	{
		// Returns the damage unchanged when the attacker is not a monster or its synastry type has
		// no table row.
		if(getCheckDamage(_AttackCombatData.CreatureType, _AttackCombatData.SynastryType) == false){
			return _DamageNumber;
		}
		
		_DamageNumber = GetDamage( _AttackCombatData.SynastryType, (SYNASTRY_KIND)mySynastryData.synastry_type, mySynastryData.dmg_up, mySynastryData.dmg_down, _DamageNumber );
		
		return _DamageNumber;
	}
	
	public float GetAddDamageData(CombatData _AttackCombatData, Transform _AttackTransform, float _DamageNumber)
    {
		float _resultDmg = 0;
		
		if(getCheckDamage(_AttackCombatData.CreatureType, _AttackCombatData.SynastryType) == false){
			// Unlike GetDamageData, a failed check yields 0, because this result is only the extra
			// amount and not the full damage.
			return _resultDmg;
		}
		
		_resultDmg = GetAddDamage( _AttackCombatData.SynastryType, (SYNASTRY_KIND)mySynastryData.synastry_type, mySynastryData.dmg_up, mySynastryData.dmg_down, _DamageNumber );

        return _resultDmg;
	}	
	
	public SYNASTRY_KIND GetSynastryType(int _heroIdx)
	{	
		if(heroBases == null){
			return SYNASTRY_KIND.NONE_TYPE;
		}
		
		return (SYNASTRY_KIND)heroBases.hero_synastry;
	}
	
	public SYNASTRY_HERO GetSynastryGroup(int _heroIdx)
	{	
		if(heroBases == null){
			return SYNASTRY_HERO.NONE_TYPE;
		}
		
		return GetHeroSynastryType((SYNASTRY_KIND)heroBases.hero_synastry);
	}

	bool getCheckDamage(CREATURE_TYPE _type, SYNASTRY_KIND _enemySynastry)
	{
		if(_type != CREATURE_TYPE.MONSTER_TYPE){
			return false;
		}
		
		if(CheckSynastry(_enemySynastry) == false) {
			return false;
		}
		
		return true;
	}
}
