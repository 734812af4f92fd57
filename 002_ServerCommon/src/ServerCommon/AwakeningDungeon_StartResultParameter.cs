/*
 * Result of starting an awakening dungeon run: dticket and clrcode, didx, friend fields, the team
 * index with hero and pet entries, stage and monster ability lists, guild buffs, maxGold, finance,
 * AwakeningDungeonClrReward options, bSync, dfInfo, limit and bEvent. Collections and the other
 * object fields start constructed, clrcode and dfInfo start null, and friendname starts as an
 * empty string rather than null.
 */
using System.Collections.Generic;

using ServerCommon.SpecialDungeon;
using ServerCommon.Guild;

namespace ServerCommon
{
    public class AwakeningDungeon_StartResultParameter
    {
        public long							    dticket					= 0;
        public string					        clrcode					= null;
        public int						        didx				    = 0;

        public long							    friendpid				= 0;
        public int							    friendHero_cosidx	    = 0;
        public string					        friendname			    = string.Empty;

        public int                              usingTeamIdx            = 1;
        public List<PlayingHeroInfo>            usingHeroList           = new List<PlayingHeroInfo>();
        /// <summary>
        /// Pets use the same PlayingHeroInfo element type as heroes, so the field chosen is what
        /// tells them apart.
        /// </summary>
        public List<PlayingHeroInfo>            usingPetList            = new List<PlayingHeroInfo>();

        public CombatUnitAbilities              friendHero	            = new CombatUnitAbilities();
        public List<StageParameter>			    stagelist			    = new List<StageParameter>();
        public List<CombatUnitAbilities>        monabillist			    = new List<CombatUnitAbilities>();

        public List<GuildBuffPrimeDesc>		    guildBuffList		    = new List<GuildBuffPrimeDesc>();

        public int							    maxGold				    = 0;
        public FinanceParameter				    finance				    = new FinanceParameter();

        public List<AwakeningDungeonClrReward>  clrreward			    = new List<AwakeningDungeonClrReward>();
        public bool                             bSync		            = false;
        public DiscountFestival                 dfInfo                  = null;        //할인정보

        /// <summary>
        /// No initializer, so limit holds its type's default until assigned.
        /// </summary>
        public ProtocolDailyActiveLimitContext  limit;
        public byte                             bEvent			        = 0;	//0.아무이벤트 없음 1.새파일 도착.
    }
}
