/*
 * Defines the request and result for a special hero enchant, plus CameraNode, the three-integer
 * camera record used by the normal, twist and tower rush stage data. The request names a target
 * hero and a consumed hero by index, an optional discount-festival event, and optional team
 * settings. The result returns the hero's state before and after, the erased hero index, finance,
 * completed missions, a rune slot and team settings.
 */
using System;
using System.Collections.Generic;
using ServerCommon.Runes;

namespace ServerCommon
{
    public class SpecialEnchantingHeroRequestParameter : ClientProtocolGenenal
    {
        public long heromanidx;
        public long consumedheromanidx;
        public int dfevtidx;
        public Boolean bProgressDF;
        public bool bSetTeam;
        /// <summary>
        /// Initialized to 1, so team 1 is used unless the field is assigned.
        /// </summary>
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }
    
    public class SpecialEnchantingHeroResultParameter
    {
        public Boolean bSuccess;
        public long erasedheromanidx;
        public Boolean bSync;
        public DiscountFestival dfInfo;
        public FinanceParameter finance = new FinanceParameter();
        public HeroCompanion hero_previnfo = new HeroCompanion();
        public HeroCompanion hero_postinfo = new HeroCompanion();
        public List<Numeric32> successMissionList = new List<Numeric32>();
        public RuneSlotDesc runeSlot = new RuneSlotDesc();
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

//-----------------------------------------------------
// 특수 던젼 
//----------------------------------------------------------
    public class CameraNode
    {
        public int D;
        public int H;
        public int V;               
    }
}
