/*
 * Result of starting an ExHero dungeon run: dticket and clrcode, didx, maxGold, finance,
 * HeroDungonClrReward options, hero and pet entries, stage and monster data, player buffs,
 * festival nodes, guild buffs and a TeamSquadParameter. Unlike the hero start result, it has no
 * friend fields and carries a full team setting instead of a team index.
 */
using System.Collections.Generic;

using ServerCommon.SpecialDungeon;
using ServerCommon.Guild;

namespace ServerCommon
{
    public class StartExHeroDungeonResultParameter
    {
        public long                 dticket = 0;
        public string               clrcode = null;
        public int                  didx = 0;

        public int                  maxGold = 0;
        public FinanceParameter     finance = new FinanceParameter();

        public List<HeroDungonClrReward>       clrreward = new List<HeroDungonClrReward>();

        //다수의 팀정보를 갱신하는 경우.
        public List<PlayingHeroInfo>            usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo>            usingPetList = new List<PlayingHeroInfo>();

        public List<StageParameter>			    stagelist			= new List<StageParameter>();
        public List<CombatUnitAbilities>        monabillist			= new List<CombatUnitAbilities>();
        public List<Numeric32>				    playerbufflist		= new List<Numeric32>();
        public List<RaiseFestivalNode>		    fstvallist			= new List<RaiseFestivalNode>();
        public List<GuildBuffPrimeDesc>		    guildBuffList		= new List<GuildBuffPrimeDesc>();

        public TeamSquadParameter               teamsetting = new TeamSquadParameter();
    }
}
