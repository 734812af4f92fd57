using System.Collections.Generic;

namespace ServerCommon.HeroAcensions
{
  public class HeroAcensionPlanRawNode
  {
    public int materialidx;
  }

  public class HeroAcensionPlan
  {
    public int groupidx;
    public int heroidx;
    public int cnt;
    /// <summary>Whether this plan's hero has been called (produced) already.</summary>
    public bool bCalled;
  }

  public class HeroAscension_GetPlanListRequestParameter : ClientProtocolGenenal
  {
  }

  public class HeroAscension_GetPlanListResultParameter
  {
    public bool bRefresh = false;
    public HeroAscensionPlanStatus primeInfo = new HeroAscensionPlanStatus();
    public List<HeroAcensionPlan> planlist = new List<HeroAcensionPlan>();
  }

  public class HeroAscension_CommitPlanProductionRequestParameter : ClientProtocolGenenal
  {
    public int groupidx;
    public int heroidx;
    public int dfevtidx;
    public bool bProgressDF;
    /// <summary>
    /// Long ids of the material items consumed by this production.
    /// </summary>
    public List<long> materials = new List<long>();
  }

  public class HeroAscension_CommitPlanProductionResultParameter
  {
    public HeroCompanion productHero = new HeroCompanion();
    public List<long> materials = new List<long>();
    public List<Numeric32> successMissionList = new List<Numeric32>();
    public HeroAcensionPlan updatedPlan = new HeroAcensionPlan();

    public FinanceParameter finance = new FinanceParameter();
    public bool bSync;
    /// <summary>
    /// Not initialized, so it remains null when absent from the response.
    /// </summary>
    public DiscountFestival dfInfo;
  }
}
