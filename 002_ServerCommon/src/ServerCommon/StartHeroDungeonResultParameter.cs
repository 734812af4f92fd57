/*
 * Result of starting a hero dungeon run: dticket and clrcode, didx, friend support fields,
 * maxGold, finance, HeroDungonClrReward options, the team index with hero and pet entries, stage
 * and monster data, player buffs, festival nodes and guild buffs. friendname starts empty rather
 * than null and friendHero starts constructed, so both can be read before they are set.
 */
using System.Collections.Generic;

using ServerCommon.SpecialDungeon;
using ServerCommon.Guild;

namespace ServerCommon
{
    public class StartHeroDungeonResultParameter
    {
        public long                 dticket = 0;
        public string               clrcode = null;
        public int                  didx = 0;

        /// <summary>
        /// friendpid and friendHero_cosidx default to 0 on their own; nothing here links them to
        /// friendHero or friendname.
        /// </summary>
        public long                 friendpid = 0;
        public int                  friendHero_cosidx = 0;

        public int                  maxGold = 0;
        public FinanceParameter     finance = new FinanceParameter();

        public List<HeroDungonClrReward>       clrreward = new List<HeroDungonClrReward>();

        //지역 전용 던젼에서 별도로 내려가는 영웅. 펫.
        public int                          usingTeamIdx = 1;
        public List<PlayingHeroInfo>        usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo>        usingPetList = new List<PlayingHeroInfo>();

        //지역 전용 던젼에서 별도로 내려가는 친구지원 정보.
        public string                       friendname = string.Empty;
        public CombatUnitAbilities          friendHero = new CombatUnitAbilities();

        public List<StageParameter>			    stagelist			= new List<StageParameter>();
        public List<CombatUnitAbilities>        monabillist			= new List<CombatUnitAbilities>();
        public List<Numeric32>				    playerbufflist		= new List<Numeric32>();
        public List<RaiseFestivalNode>		    fstvallist			= new List<RaiseFestivalNode>();
        public List<GuildBuffPrimeDesc>		    guildBuffList		= new List<GuildBuffPrimeDesc>();
    }
}
