/*
 * Data carriers for hero team buff entries. HeroTeamBuffDesc holds manidx, accidx, uidx and a list
 * of hero indexes. The get, save and delete results each return a reglist of these entries. The
 * expand result returns a capacity with finance, and the get and take-reward results carry
 * achievementuidx values.
 */
using System.Collections.Generic;

namespace ServerCommon.HeroTeamBuff
{
  public class HeroTeamBuffDesc
  {
    public long manidx;
    public long accidx;
    public long uidx;
    public List<int> heroidxlist = new List<int>();
  }
  
  public class HeroTeamBuff_GetInfoListRequestParameter : ClientProtocolGenenal
  {
  }

  public class HeroTeamBuff_GetInfoListResultParameter
  {
    public int maxCount;
    public List<HeroTeamBuffDesc> reglist = new List<HeroTeamBuffDesc>();
    public List<long> achievementuidx = new List<long>();
  }

  public class HeroTeamBuff_ExpandListRequestParameter : ClientProtocolGenenal
  {
  }

  public class HeroTeamBuff_ExpandListResultParameter
  {
    public int curMaxCapacity;
    public FinanceParameter finance = new FinanceParameter();
  }

  public class HeroTeamBuff_SaveRequestParameter : ClientProtocolGenenal
  {
    /// <summary>
    /// The save request carries manidx, uidx and the hero list, but no accidx.
    /// </summary>
    public long manidx;
    public long uidx;
    public List<int> heroidxlist = new List<int>();
  }

  public class HeroTeamBuff_SaveResultParameter
  {
    public List<HeroTeamBuffDesc> reglist = new List<HeroTeamBuffDesc>();
  }

  public class HeroTeamBuff_DeleteRequestParameter : ClientProtocolGenenal
  {
    /// <summary>
    /// Deletion is by manidx alone; the result returns the resulting reglist.
    /// </summary>
    public long manidx;
  }

  public class HeroTeamBuff_DeleteResultParameter
  {
    public List<HeroTeamBuffDesc> reglist = new List<HeroTeamBuffDesc>();
  }

  public class HeroTeamBuff_TakeRewardRequestParameter : ClientProtocolGenenal
  {
    public long uidx;
  }

  public class HeroTeamBuff_TakeRewardResultParameter
  {
    public List<long> achievementuidx = new List<long>();
  }
}
