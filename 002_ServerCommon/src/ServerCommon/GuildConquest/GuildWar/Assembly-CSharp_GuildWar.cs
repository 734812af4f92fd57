/*
 * Data carriers for guild war history, rankings, the attacker list, season rewards, status refresh
 * and push settings. Request types derive from ClientProtocolGenenal; most carry a guild index or
 * a leagueCate. Result lists start empty. The only method is MyRanking on
 * GetGuildWarSeasonRankingsResultParameter, which searches memberRankings through System.Linq.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.GuildConquest.GuildWar
{
  public class GetGuildWarfareHistoryAsInvaderResultParameter
  {
    public System.Collections.Generic.List<GuildWarfareHistoryDesc> histories = new System.Collections.Generic.List<GuildWarfareHistoryDesc>();
    public GuildRankNodeDesc myGuildRankInfo = new GuildRankNodeDesc();
  }

  public class GetGuildWarfareHistoryAsDefenderRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarfareHistoryAsDefenderResultParameter
  {
    public System.Collections.Generic.List<GuildWarfareHistoryDesc> histories = new System.Collections.Generic.List<GuildWarfareHistoryDesc>();
  }

  public class GetGuildWarMemberAttackHistoryRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarMemberAttackHistoryResultParameter
  {
    public System.Collections.Generic.List<GuildWarMemberCombatHistoryDesc> histories = new System.Collections.Generic.List<GuildWarMemberCombatHistoryDesc>();
  }

  public class GetGuildWarMemberDefenceHistoryRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarMemberDefenceHistoryResultParameter
  {
    public System.Collections.Generic.List<GuildWarMemberCombatHistoryDesc> histories = new System.Collections.Generic.List<GuildWarMemberCombatHistoryDesc>();
  }

  public class GetMyGuildWarDefenceRequestParameter : ClientProtocolGenenal
  {
  }

  public class GetMyGuildWarDefenceResultParameter
  {
    /// <summary>
    /// Unlike the other object fields in this file, this one is not created with the instance, so
    /// it stays null until it is assigned.
    /// </summary>
    public DefenderOverviewDesc overviewinfo;
  }

  public class GetGuildWarSeasonRankingsRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarSeasonRankingsResultParameter
  {
    public System.Collections.Generic.List<GuildRankNodeDesc> rankings = new System.Collections.Generic.List<GuildRankNodeDesc>();

    public System.Collections.Generic.List<GuildMemberRankNodeDesc> memberRankings = new System.Collections.Generic.List<GuildMemberRankNodeDesc>();

    public System.Collections.Generic.List<GuildWarSeasonRewardInfoDesc> rewardInfoList = new System.Collections.Generic.List<GuildWarSeasonRewardInfoDesc>();

    public GuildRankNodeDesc myGuild = new GuildRankNodeDesc();

    /// <summary>
    /// Scans only memberRankings, not rankings, and returns the first row whose accidx matches;
    /// with duplicates, the earliest one wins. Example: with rows for accidx 7 and 9, MyRanking(9)
    /// returns the second row, while MyRanking(5) returns the type's default. If memberRankings is
    /// set to null, FirstOrDefault throws ArgumentNullException.
    /// </summary>
    public GuildMemberRankNodeDesc MyRanking(long accidx) { 
      return memberRankings.FirstOrDefault(row=>row.accidx == accidx);
    }
  }

  public class GetGuildWarMemberRankingsRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarMemberRankingsResultParameter
  {
    public System.Collections.Generic.List<GuildMemberRankNodeDesc> rankings = new System.Collections.Generic.List<GuildMemberRankNodeDesc>();
  }

  public class GetGuildWarAttackerListRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildWarAttackerListResultParameter
  {
    public class MemberNode
    {
      /// <summary>
      /// Starts as GuildMemberGrade.Member, so a node built without setting mg reports that grade.
      /// </summary>
      public ServerCommon.Guild.GuildMemberGrade mg = ServerCommon.Guild.GuildMemberGrade.Member;

      public long accidx;

      public bool bInvader;

      public int curatkcnt;

      public int maxatkcnt;

      public int ulv;

      public string nickname;

      public int lhidx;

      public int leaderHero_cosidx;

      public bool bDefenceSetup;
    }

    public int remainSecsNextDay;

    public System.Collections.Generic.List<GetGuildWarAttackerListResultParameter.MemberNode> members = new System.Collections.Generic.List<GetGuildWarAttackerListResultParameter.MemberNode>();

    /// <summary>
    /// A separate list of Numeric64 values next to members; nothing in this class links its entries
    /// to the MemberNode rows.
    /// </summary>
    public System.Collections.Generic.List<Numeric64> underActiveDateUserList = new System.Collections.Generic.List<Numeric64>();
  }

  public class GetGuildWarSeasonSubLeagueRankingsRequestParameter : ClientProtocolGenenal
  {
    public int leagueCate;
  }

  public class GetGuildWarSeasonSubLeagueRankingsResultParameter
  {
    /// <summary>
    /// leagueCate appears both in the request and in the result.
    /// </summary>
    public int leagueCate;

    public System.Collections.Generic.List<GuildRankNodeDesc> rankings = new System.Collections.Generic.List<GuildRankNodeDesc>();
  }

  public class GetGuildWarSeasonRewardInfoRequestParameter : ClientProtocolGenenal
  {
    public int leagueCate;
  }

  public class GetGuildWarSeasonRewardInfoResultParameter
  {
    public int leagueCate;

    public System.Collections.Generic.List<GuildWarSeasonRewardInfoDesc> infolist = new System.Collections.Generic.List<GuildWarSeasonRewardInfoDesc>();
  }
  /// <summary>
  /// One element of rwdlist: it joins seasonNo, two ranks and heroidx with a single reward. rwd is
  /// created with the instance.
  /// </summary>
  public class TakeGuildWarRewardInfo
  {
    public int seasonNo;
    public int guildRank;
    public int myRank;
    public int heroidx;
    public RewardValueDesc rwd = new RewardValueDesc();
  }

  public class TakeGuildWarSeasonRewardRequestParameter : ClientProtocolGenenal
  {
  }

  public class TakeGuildWarSeasonRewardResultParameter
  {
    public bool bJoinGuild;
    public bool bReward;
    public System.Collections.Generic.List<TakeGuildWarRewardInfo> rwdlist = new System.Collections.Generic.List<TakeGuildWarRewardInfo>();
  }

  public class RefreshGuildWarStatusRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class RefreshGuildWarStatusResultParameter
  {
    /// <summary>
    /// info is created with the instance whatever bInfo holds, so a non-null info does not show
    /// that it was filled.
    /// </summary>
    public bool bInfo;
    public EnterGuildWarLobbyResultParameter info = new EnterGuildWarLobbyResultParameter();
  }

  public class GuildWarPushConfig_SetRequestParameter : ClientProtocolGenenal
  {
    public int guildidx;
    /// <summary>
    /// benable is an int, not a bool, so the wire value is a number.
    /// </summary>
    public int benable;
  }
  /// <summary>
  /// Has no fields of its own.
  /// </summary>
  public class GuildWarPushConfig_SetResultParameter
  {
  }
}
