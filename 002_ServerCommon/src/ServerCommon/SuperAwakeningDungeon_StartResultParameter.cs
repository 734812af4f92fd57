/*
 * Result of starting a super awakening run: dticket, clrcode, didx, maxGold, the team index with
 * hero and pet entries, stage, monster and guild-buff lists, finance, AwakeningDungeonClrReward
 * options, bSync, dfInfo, limit and bEvent. It mirrors the awakening start result without the
 * friend fields.
 */
using System.Collections.Generic;

using ServerCommon.SpecialDungeon;
using ServerCommon.Guild;

namespace ServerCommon
{
    public class SuperAwakeningDungeon_StartResultParameter
    {
        /// <summary>
        /// These four fields have no initializers, so clrcode starts null and the numbers start at
        /// 0.
        /// </summary>
        public long dticket;
        public string clrcode;
        public int didx;
        public int maxGold;

        public int usingTeamIdx = 1;
        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();

        public List<StageParameter> stagelist = new List<StageParameter>();
        public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();
        public List<GuildBuffPrimeDesc> guildBuffList = new List<GuildBuffPrimeDesc>();

        public FinanceParameter finance = new FinanceParameter();

        public List<AwakeningDungeonClrReward> clrreward = new List<AwakeningDungeonClrReward>();
        public bool bSync = false;
        public DiscountFestival dfInfo = null;        //할인정보

        public ProtocolDailyActiveLimitContext limit;
        public byte bEvent = 0;	//0.아무이벤트 없음 1.새파일 도착.
    }
}
