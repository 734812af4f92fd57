/*
 * Result of a raid shop purchase, carrying the ticket state, items spent, the item or hero gained,
 * currencies and completed missions.
 */
using System.Collections.Generic;

namespace ServerCommon.BossRaid
{	
	public class BossRaid_BuyBossRaidShopResultParameter
    {
        public int br_curTicket;
		public int br_maxTicket;
		public int br_nextChargeRemainSesc;

        //각각 바뀐값을 domain에 보내야함
        public ItemArticle spendPiece = new ItemArticle();
        public ItemArticle spendHeroSoul = new ItemArticle();
        public EquipItemContext syncItem = new EquipItemContext();
        public HeroCompanion syncHero = new HeroCompanion();

        //재화
        public FinanceParameter finance = new FinanceParameter();
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
}
