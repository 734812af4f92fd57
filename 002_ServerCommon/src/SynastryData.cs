/*
 * Holds the shared synastry rules. Types are grouped into a normal range and a devil raid range,
 * and damage changes only when the attacker's and defender's types fall in the same group.
 * CheckSynastry stores the attacker's superiority and inferiority types as instance state, and
 * calcAddDamage later compares them with the defender's type. CheckSynastry must therefore succeed
 * before GetDamage or GetAddDamage is called.
 */
using UnityEngine;
using ServerCommon.DataTables;

public abstract class SynastryData
{
	SYNASTRY_KIND enemySuperiorType;
	SYNASTRY_KIND enemyInferiorType;	
	ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData enemySynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData ();
	
	protected SYNASTRY_HERO GetHeroSynastryType(SYNASTRY_KIND _type)
	{	
		// The groups rely on enum order: every value between the first and last named member
		// counts as part of the group.
		if(_type >= SYNASTRY_KIND.NOMRAL_SHIELD_TYPE && _type <= SYNASTRY_KIND.NOMRAL_MAGIC_TYPE){
			return SYNASTRY_HERO.NORMAL_TYPE;
		}
		else if(_type >= SYNASTRY_KIND.DEVILRAID_DEMAGE_TYPE && _type <= SYNASTRY_KIND.DEVILRAID_DEFENSE_TYPE){
			return SYNASTRY_HERO.DEVILRAID_TYPE;
		}
		
		return SYNASTRY_HERO.NONE_TYPE;
	}
	
	protected float GetDamage(SYNASTRY_KIND _ememyType, SYNASTRY_KIND _myType, int _myDmg_up, int _myDmg_down, float _DamageNumber)
	{	
		if(getCheckDamage(_ememyType,_myType)){
			_DamageNumber = calcDamage(_myType, _myDmg_up, _myDmg_down, _DamageNumber);
		}
		
		return _DamageNumber;
	}
	
	protected float GetAddDamage(SYNASTRY_KIND _ememyType, SYNASTRY_KIND _myType, int _myDmg_up, int _myDmg_down, float _DamageNumber)
	{	
		float _resultDmg = 0;

        if (getCheckDamage(_ememyType, _myType))
        {
            _resultDmg = calcAddDamage(_myType, _myDmg_up, _myDmg_down, _DamageNumber);
        }          

        return _resultDmg;
    }	

	protected bool CheckSynastry(SYNASTRY_KIND _type)
	{		
		// Find returns null when no row matches; the check then fails and the previous superiority
		// and inferiority values are kept.
		enemySynastryData = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find (
			delegate(ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData row) {
					return row.synastry_type == (int)_type;
		} );
		
		if(enemySynastryData == null){
			return false;
		}
		
		enemySuperiorType = (SYNASTRY_KIND)enemySynastryData.superiority;
		enemyInferiorType = (SYNASTRY_KIND)enemySynastryData.inferiority;
		
		return true;
	}	

	bool getCheckDamage(SYNASTRY_KIND _ememyType, SYNASTRY_KIND _myType)
	{
		SYNASTRY_HERO _heroSynastry = GetHeroSynastryType(_myType);
		
		SYNASTRY_HERO _enemySynastry =  GetHeroSynastryType(_ememyType);
		
		switch(_heroSynastry)
		{
			case SYNASTRY_HERO.NONE_TYPE:
			break;
			
			case SYNASTRY_HERO.NORMAL_TYPE :
			case SYNASTRY_HERO.DEVILRAID_TYPE:
				// Types in the NONE_TYPE group never match, not even each other.
				if(_enemySynastry == _heroSynastry){
					return true;
				}
			break;
		}

		return false;
	}
	
	float calcDamage(SYNASTRY_KIND _type, int _dmg_up, int _dmg_down, float _damage)
	{		
		_damage += calcAddDamage(_type, _dmg_up, _dmg_down, _damage);
		
		return _damage;
	}

	float calcAddDamage(SYNASTRY_KIND _type, int _dmg_up, int _dmg_down, float _damage)
    {

        float _resultDmg = 0;

        // Inferiority is checked first, so a type listed as both inferior and superior only lowers
        // damage.
        if (enemyInferiorType == _type)
        {
            // The change is truncated toward zero. For example, 99 damage with dmg_down 10 gives
            // 9.9, cast to 9, so calcDamage returns 90. 1000 damage with dmg_up 30 gives +300, for
            // a total of 1300.
            _resultDmg -= (int)(_damage * ((float)_dmg_down * 0.01f));
        }
        else if (enemySuperiorType == _type)
        {
            _resultDmg += (int)(_damage * ((float)_dmg_up * 0.01f));
        }

        return _resultDmg;
    }
}
