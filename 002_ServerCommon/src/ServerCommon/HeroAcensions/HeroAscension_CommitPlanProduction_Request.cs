/*
 * Request and result shapes for committing a hero ascension plan production. The request carries
 * id, subid, dfevtidx, bProgressDF and the chosen recipe nodes. The result returns the updated
 * finance, the produced hero, the plan, the status, the removed materials and the mission list.
 */
using System.Collections.Generic;

namespace ServerCommon.HeroAcensions
{
	public class HeroAscension_CommitPlanProduction_Request : ClientProtocolGenenal
	{
		public class RecipeNode
		{
			public int type = 0; //0 is  not used. 1 is for material
			public long manidx = 0;
		}

		public int id = 0;
		public int dfevtidx = 0;
		public int subid = 0;
		public bool bProgressDF = false;
		public List<RecipeNode> chooseRecipes = new List<RecipeNode>(); //선택된 재료 레시피
	}

	public class HeroAscension_CommitPlanProduction_Result
	{
		public bool bSync = false;
		public DiscountFestival dfInfo = null;
		public FinanceParameter finance = new FinanceParameter();
		public HeroCompanion productHero = new HeroCompanion();
		public HeroAcensionPlan updatedPlan = new HeroAcensionPlan();
		public HeroAscensionPlanStatus primeInfo = new HeroAscensionPlanStatus();
		/// <summary>
		/// This list reuses the request's RecipeNode type, so removed entries come back in the same
		/// type and manidx form as the chosen ones.
		/// </summary>
		public List<HeroAscension_CommitPlanProduction_Request.RecipeNode> removeList = new List<HeroAscension_CommitPlanProduction_Request.RecipeNode>(); //제거된 재료 목록
		public List<Numeric32> successMissionList = new List<Numeric32>(); //주어진 성공조건래핑해서 채운다.
	}
}
