/*
 * Holds the synastry type of a supporter hero. Init reads the hero's base and synastry rows and,
 * in the super-awaken special dungeon, replaces the up and down percentages with the dungeon's
 * selected values. The class only reports the type and group; it defines no damage method.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class SupporterSynastryData : SynastryData
{
	ServerCommon.DataTables.HeroBases heroBases = new ServerCommon.DataTables.HeroBases ();
	ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData mySynastryData = new ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData (); 
	
	public SupporterSynastryData()
	{
	}
	
	public void Init(int _heroIdx)
	{
		// A failed lookup stores null, which makes both queries return NONE_TYPE.
		heroBases = TableManagerCS.instance.HeroTable.FindHeroBase (_heroIdx);
		
		if(heroBases == null){
			return;
		}
		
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

	public SYNASTRY_KIND GetSynastryType()
	{	
		if(heroBases == null){
			return SYNASTRY_KIND.NONE_TYPE;
		}
		
		return (SYNASTRY_KIND)heroBases.hero_synastry;
	}
	
	public SYNASTRY_HERO GetSynastryGroup()
	{	
		if(heroBases == null){
			return SYNASTRY_HERO.NONE_TYPE;
		}
		
		return GetHeroSynastryType((SYNASTRY_KIND)heroBases.hero_synastry);
	}
}
