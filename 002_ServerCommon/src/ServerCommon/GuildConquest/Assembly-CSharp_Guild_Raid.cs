/*
 * Data carriers for the guild raid exchanges. Each request type derives from ClientProtocolGenenal
 * and carries a guildIdx. Each result type stands alone and returns season info, finance objects
 * and lists. Every list, dictionary and nested object field is created along with its instance, so
 * a newly built object never holds a null collection; strings and numbers start at the language
 * defaults. The combat shapes share field names: trTicket, winCode, towertype, towerlv and
 * bossSeqID appear in both StartGuildRaidCombatResultParameter and
 * EndGuildRaidCombatRequestParameter.
 */
using System.Collections.Generic;
using ServerCommon.TowerRush;

namespace ServerCommon.GuildConquest
{
  /// <summary>
  /// Three plain ints; instances are the elements of
  /// StartGuildRaidCombatResultParameter.bossAwakenIDSeqs.
  /// </summary>
  public class BossSeqNode
  {
    public int seqid;
    public int monidx;
    public int duration;
  }

  public class EnterGuildRaidWorldRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class EnterGuildRaidWorldResultParameter
  {
    public int myGrade;
    public int difficulty;
    public int nextDifficulty;
    public bool bNewNotice;
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public Dictionary<int, GuildRaidWorldDifficulty> grWorldDiffList= new Dictionary<int, GuildRaidWorldDifficulty>();
    /// <summary>
    /// The field is named fiance as it stands. It is a FinanceParameter, separate from the
    /// GuildRaidFinance in grFinance, and each is filled on its own.
    /// </summary>
    public FinanceParameter fiance = new FinanceParameter();
    public GuildRaidFinance grFinance = new GuildRaidFinance();
    /// <summary>
    /// Keyed by an int, like grWorldDiffList; both dictionaries start empty, so a lookup on an
    /// unfilled result finds nothing.
    /// </summary>
    public Dictionary<int, GuildRaidRankingDifficulty> grRankList = new Dictionary<int, GuildRaidRankingDifficulty>();
    /// <summary>
    /// The raid's overview as the lobby shows it: the player's score, the top guild, the
    /// player's guild and the hall of fame (the fields of GuildRaidWorldDifficulty).
    /// </summary>
    public long myScores;
    public GuildRaidRankNode topGuild = new GuildRaidRankNode();
    public GuildRaidOverview myGuildInfo = new GuildRaidOverview();
    public List<GuildRaidHallOfFameDesc> hallOfFameList = new List<GuildRaidHallOfFameDesc>();
  }

  public class GetGuildRaidRewardInfoRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }
  /// <summary>
  /// The same Node type is used both for the values of grRewardDiffList and for rewardInfoList, so
  /// a row can be moved between them without conversion.
  /// </summary>
  public class GetGuildRaidRewardInfoResultParameter
  {
    /// <summary>
    /// Outside code refers to this type as GetGuildRaidRewardInfoResultParameter.Node. It inherits
    /// every field of GuildRaidSeasonRewardDesc and adds two flags, both false unless they are set.
    /// </summary>
    public class Node : GuildRaidSeasonRewardDesc
    {
      public bool bCanTake;
      public bool bTaked;
    }
    public long guildScores;
    public int seasonIdx;
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public Dictionary<int, List<Node>> grRewardDiffList = new Dictionary<int, List<Node>>();
    /// <summary>
    /// The rewards of the raid being shown, one per score-reward row with a reward, in row order.
    /// </summary>
    public List<Node> rewardInfoList = new List<Node>();
  }

  /// <summary>
  /// Because it derives from RewardValueDesc, an instance can also be stored in a
  /// List&lt;RewardValueDesc&gt;; orderid is the only field it adds.
  /// </summary>
  public class GuildRewardValueDesc : RewardValueDesc
  {
    public int orderid;
  }

  public class TakeGuildRaidRewardRequestParameter : ClientProtocolGenenal
  {
    public int seasonIdx;
    public int rewardIdx;
    public int guildIdx;
  }

  public class TakeGuildRaidRewardResultParameter
  {
    public int rewardIdx;
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public List<RewardValueDesc> rewards = new List<RewardValueDesc>();
    /// <summary>
    /// A separate list from rewards; its element type also carries orderid.
    /// </summary>
    public List<GuildRewardValueDesc> rewardsEx = new List<GuildRewardValueDesc>();
  }

  public class GetGuildNoticeBoardRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildNoticeBoardResultParameter
  {
    public List<GuildNoticeBoardPostDesc> contentList = new List<GuildNoticeBoardPostDesc>();
  }

  public class PostGuildNoticeBoardRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
    /// <summary>
    /// Starts as an empty GuildNoticeBoardPostDesc that the sender fills; the result types of Post
    /// and Modify return the same type in cont.
    /// </summary>
    public GuildNoticeBoardPostDesc cont = new GuildNoticeBoardPostDesc();
  }

  public class PostGuildNoticeBoardResultParameter
  {
    public GuildNoticeBoardPostDesc cont = new GuildNoticeBoardPostDesc();
  }

  public class ModifyGuildNoticeBoardRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
    public GuildNoticeBoardPostDesc cont = new GuildNoticeBoardPostDesc();
  }

  public class ModifyGuildNoticeBoardResultParameter
  {
    public GuildNoticeBoardPostDesc cont = new GuildNoticeBoardPostDesc();
  }

  public class DeleteGuildNoticeBoardRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
    /// <summary>
    /// A post is identified here by a long manIdx alone, and the result returns that same value.
    /// </summary>
    public long manIdx;
  }

  public class DeleteGuildNoticeBoardResultParameter
  {
    public long manIdx;
  }

  public class ReadyGuildRaidCombatRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class ReadyGuildRaidCombatResultParameter
  {
    public int floor;
    public long floorScores;
    public int floorClearMembers;
    public bool bBoss;
    public long myBossScore;
    public int myBossCombatCnt;
    public long guildScore;
    public int guildRewardMaxIdx;
    public int curBossSeqID;
    public int difficulty;
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public List<GuildRaidMemberInfo> memberList = new List<GuildRaidMemberInfo>();
    /// <summary>
    /// Holds the same element type as actGuildRaidBuffList in GetGuildRaidBuffInfoResultParameter.
    /// </summary>
    public List<Numeric32> actGuildRaidBuffList = new List<Numeric32>();
    public GuildRaidFinance grFinance = new GuildRaidFinance();
    public List<GuildRaidFloorInfo> guildRaidFloorInfoList=new List<GuildRaidFloorInfo>();
  }

  public class GetGuildRaidMemberListRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildRaidMemberListResultParameter
  {
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public List<GuildRaidMemberInfo> memberList = new List<GuildRaidMemberInfo>();
  }

  public class GetGuildRaidBuffInfoRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
  }

  public class GetGuildRaidBuffInfoResultParameter
  {
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public List<Numeric32> actGuildRaidBuffList = new List<Numeric32>();
  }

  public class StartGuildRaidCombatRequestParameter : ClientProtocolGenenal
  {
    public int retry;
    public int guildIdx;
    public int floor;
    /// <summary>
    /// Because of the initializer, a request built without setting this field sends 1, not 0.
    /// </summary>
    public int usingTeamIdx = 1;//default idx
  }

  public class StartGuildRaidCombatResultParameter
  {
    public int trTicket;
    public string mapresname;
    public string awaken_mapresname;
    public string imageFileName;
    public int towertype;
    public int towerlv;
    public string winCode;
    public bool bBoss;
    public long myBossScore;
    public int myBossCombatCnt;
    public long guildScore;
    /// <summary>
    /// clearDoor is a short, while chooseDoorNo in the end request is an int and tryDoor holds
    /// Numeric32 values.
    /// </summary>
    public short clearDoor;
    public int bossSeqID;
    
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public GuildRaidFinance grFinance = new GuildRaidFinance();
    /// <summary>
    /// Same initializer as the request's field, so an unset result also reports 1.
    /// </summary>
    public int usingTeamIdx = 1;//default idx
    public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
    public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();
    public CameraNode manualCamera = new CameraNode();
    public CameraNode autoCamera = new CameraNode();
    /// <summary>
    /// monabillist and monlist are separate lists with different element types; they are not merged
    /// here.
    /// </summary>
    public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();
    public List<MonsterPointParameter> monlist = new List<MonsterPointParameter>();
    public List<BossSkillDesc> bossSkillList = new List<BossSkillDesc>();
    public List<BossHPTacticDesc> bossHPTacticList = new List<BossHPTacticDesc>();
    public List<TrapDesc> bossTrapList = new List<TrapDesc>();
    public List<Numeric32> tryDoor = new List<Numeric32>();
    /// <summary>
    /// Sent alongside the flat bossSkillList, bossHPTacticList and bossTrapList. The three Ex
    /// dictionaries below hold lists of the same element types, grouped under an int key.
    /// </summary>
    public List<BossSeqNode> bossAwakenIDSeqs = new List<BossSeqNode>();
    public Dictionary<int, List<BossSkillDesc>> bossSkillListEx = new Dictionary<int, List<BossSkillDesc>>();
    public Dictionary<int, List<BossHPTacticDesc>> bossHPTacticListEx = new Dictionary<int, List<BossHPTacticDesc>>();
    public Dictionary<int, List<TrapDesc>> bossTrapListEx = new Dictionary<int, List<TrapDesc>>();
  }

  public class EndGuildRaidCombatRequestParameter : ClientProtocolGenenal
  {
    /// <summary>
    /// Pairs a bossSeqID with a damageHP. The request also carries a single pair of the same names
    /// at top level, next to bossEngaList.
    /// </summary>
    public class BossEngagementDesc
    {
      public int bossSeqID;
      public int damageHP;
    }
    public int guildIdx;
    public int trTicket;
    public string winCode;
    public int towertype;
    public int towerlv;
    public bool bWin;
    public int chooseDoorNo;
    public bool bBoss;
    /// <summary>
    /// An int, whereas the boss and guild scores in the result types are long.
    /// </summary>
    public int damageHP;
    public int bossSeqID;
    public List<BossEngagementDesc> bossEngaList = new List<BossEngagementDesc>();
  }

  public class EndGuildRaidCombatResultParameter
  {
    public bool bWin;
    public bool bOkDoor;
    public bool bBoss;
    public long myBossScore;
    public int myBossCombatCnt;
    public long guildScore;
    public int towertype;
    public int towerlv;
    public GuildRaidSeasonDesc seasonInfo = new GuildRaidSeasonDesc();
    public List<RewardValueDesc> rewardlist=new List<RewardValueDesc>();
    public GuildRaidFinance grFinance = new GuildRaidFinance();
    public FinanceParameter finance = new FinanceParameter();
    public List<Numeric32> successMissionList=new List<Numeric32>();
  }

  public class RegisterGuildNoticetoGuildPublicChatMSGRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
    public long guildNotice_manIdx;
  }

  /// <summary>
  /// Has no fields of its own.
  /// </summary>
  public class RegisterGuildNoticetoGuildPublicChatMSGResultParameter
  {
  }

  public class SetGuildRaidDifficultyRequestParameter : ClientProtocolGenenal
  {
    public int guildIdx;
    public int difficulty;
  }

  /// <summary>
  /// Has no fields of its own.
  /// </summary>
  public class SetGuildRaidDifficultyResultParameter
  {
  }
}
