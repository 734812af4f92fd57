/*
 * Request and reply for enchanting one hero. The request names the target hero, the heroes
 * consumed, and optional discount-event and team-setting data. The reply returns the hero before
 * and after, the erased hero ids, updated finances, completed missions and team settings.
 */
using System;
using System.Collections.Generic;
using ServerCommon;

namespace ServerCommon
{
	public class EnchantingHeroRequestParameter : ClientProtocolGenenal
	{
		public Int64 heromanidx;
		
		public int related_tutoidx;
		
		//당장은 이벤트 없다. 이벤트 내용으로 서버 리소스 최적화시 무시해도 된다. 그러나 일단 넣어둔다. 
		public int dfevtidx;
		
		public List<Int64> consumedheromanidxlist = new List<Int64>();
		
		public bool bProgressDF;
		
		
		public bool bSetTeam;
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
	
	public class EnchantingHeroResultParameter
	{
		public int mulresult;
		public bool isSkillUp = false;
		public bool bSync = false;
		/// <summary>
		/// Stays null unless the reply sets it, so readers must check it before use.
		/// </summary>
		public DiscountFestival dfInfo = null;
		
		public FinanceParameter finance = new FinanceParameter();		
		
		//일부 값만 변경
		public HeroCompanion hero_previnfo = new HeroCompanion();
		
		public HeroCompanion hero_postinfo = new HeroCompanion();
		
		public List<Numeric64> erasedheromanidxlist = new List<Numeric64>();
		public List<Numeric32> successMissionList = new List<Numeric32>();
		
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
