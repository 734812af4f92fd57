/*
 * Defines the shared data shapes for boss raid requests and results: season state, team and pet
 * slots, character levels, skills and their equip slots, rooms, support slots and shop entries.
 * Objects refer to one another by long manidx values rather than by object references. For
 * example, a BossRaidSkillSlot ties a character to an equipped skill through role_manidx and
 * equip_skill_manidx. BossPlayerData gathers the per-player pieces and BossRaidRoleDesc the
 * per-character pieces. Every list field starts as an empty list, so a new instance never holds a
 * null collection.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.BossRaid
{
    public class BossRaidSeason
    {
        /// <summary>
        /// One season's number, state code, boss type and remaining seconds, all kept as plain ints
        /// rather than enum types.
        /// </summary>
        public int seasonNo;
        public int statecode;
        public int bosstype;
        public int remainSecs;
    }

    //팀 슬롯 정보
    public class BossRaidTeamSlot
    {
        public long manidx;
        public int slotidx;
        public long heromanidx;//NO_MANIDXX == Empty
    }

    //팀 구성 정보
    public class BossRaidTeamInfo
    {
        /// <summary>
        /// Heroes and pets share the BossRaidTeamSlot shape but are kept in the separate teamlist
        /// and petlist collections.
        /// </summary>
        public long team_manidx;
        public int selectRoleType; //사용하지 않음
        public int teamidx;

        public List<BossRaidTeamSlot> teamlist = new List<BossRaidTeamSlot>();

        public List<BossRaidTeamSlot> petlist = new List<BossRaidTeamSlot>();
    }

    //캐릭 정보
    public class BossRaidRoleInfo
    {
        public long manidx;
        public int roleType;
        public int curlv;
        public int curexp;
    }

    //스킬 정보
    public class BossRaidSkill
    {
        public long manidx;
        public int skill_idx;
        public int skill_lv;
        public int skill_exp;
        public int skill_roletype;
    }

    //스킬 슬롯 정보
    public class BossRaidSkillSlot
    {
        /// <summary>
        /// slot_manidx identifies this slot row; role_manidx is the value GetSkillSlotByRoleType in
        /// the enter result matches against.
        /// </summary>
        public long slot_manidx;
        public long role_manidx;
        public int slotno;
        /// <summary>
        /// slotType holds a HeroSkillType as an int, so the enum value is cast on both sides.
        /// </summary>
        public int slotType; //HeroSkillType
        public long equip_skill_manidx;
    }

    //팀구성 정보
    public class BossRaidTeamDesc
    {
        public int teamidx;
        public List<BossRaidTeamSlot> slotlist = new List<BossRaidTeamSlot>();
    }

    public class BossPlayerData
    {
        public int curTicket;
        public int maxTicket;
        public int nextChargeRemainSesc;
        public int lastUsingTeamidx;

        /// <summary>
        /// These lists repeat the shape of the lists in BossRaid_EnterBossRaidResultParameter,
        /// except there is no skill inventory or support list.
        /// </summary>
        public List<BossRaidTeamInfo> teamlist = new List<BossRaidTeamInfo>();
        public List<BossRaidRoleInfo> roleInfolist = new List<BossRaidRoleInfo>();
        public List<BossRaidSkillSlot> skillSlotlist = new List<BossRaidSkillSlot>();
    }

    public class BossRaidRoleDesc
    {
        public BossRaidRoleInfo roleInfo = new BossRaidRoleInfo();
        public List<BossRaidSkillSlot> slotlist = new List<BossRaidSkillSlot>();
    }
    
    /// <summary>
    /// Describes a created or joined room, holding the endpoint, room type, difficulty and
    /// private-room password.
    /// </summary>
    public class BossRaidRoomDesc
    {
        public long roomidx;

        //클라이언트의 RaidPoint
        public int roomServerPort;
        public string roomServerIp;

        //방 상태 정보
        public int roomType; //  BossRaidRoomType
        /// <summary>
        /// difficult is the same int used by the create and quick-join requests and by
        /// DifficultDesc.
        /// </summary>
        public int difficult;
        public bool bPrivateRoom;
        public string password;
    }
    
    //지원 슬롯 정보
    public class BossRaidSupports
    {
        public long manidx;
        public int slotidx;
        public long heromanidx;

    }

    public class RaidShopInfo
    {
        public int pidx;
        public int shopidx;
        public int orderid; //전단계 프로덕트 리스트 ui sort를 위한 order

        /// <summary>
        /// Each shop entry pairs what the player receives with what it costs, both as
        /// RewardValueDesc.
        /// </summary>
        public RewardValueDesc exchange_val = new RewardValueDesc();
        public RewardValueDesc spend_val = new RewardValueDesc();
    }

    //클라이언트 정보 조회용
    public class BossRaidPrimeDesc
    {
        public int curTicket;
        public int paidTicket; //현재 미사용
        public int maxTicket;
        public int nextChargeRemainSec;
        public int lastUsingTeamIdx;
        /// <summary>
        /// The only DateTime in these shapes; every other timer here is a remaining-seconds int.
        /// </summary>
        public DateTime recentChargeTtime;
        public long manidx;
    }
}
