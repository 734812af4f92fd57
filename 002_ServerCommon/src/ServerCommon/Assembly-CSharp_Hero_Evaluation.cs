/*
 * Data shapes for a hero ranking reply: each CommonEvaluation groups EvaluationDesc rows (rank,
 * heroidx, usecount) under a gameMode and totalcount, and the result holds a list of them.
 */
using System.Collections.Generic;
namespace ServerCommon
{
  public class EvaluationDesc
  {
    public int rank;
    public int heroidx;
    public long usecount;
  }

  public class CommonEvaluation
  {
    public int gameMode;
    public long totalcount;
    public List<EvaluationDesc> ranklist = new List<EvaluationDesc>();
  }

  public class GetHeroEvaluationListRequestParameter : ClientProtocolGenenal
  {
  }

  public class GetHeroEvaluationListResultParameter
  {
    public List<CommonEvaluation> ranklist = new List<CommonEvaluation>();
  }
}
