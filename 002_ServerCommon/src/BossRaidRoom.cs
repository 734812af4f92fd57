/*
 * Plain data holders for a boss raid room: the room's boss type, state, cinema and AI flags, its
 * description, and one entry per user with account, hero, slot, role, ready and master flags,
 * stats and raid skills.
 */
using System.Collections.Generic;
using ServerCommon.BossRaid;
using ServerCommon.Enums;
using ServerCommon;
using ServerCommon.DataTables;

public class BossRaidRoom
{
    public int                          nBossType;

    public BossRaidRoomState            BossRaidRoomState;

    public bool                         bCinema;
    public bool                         bAIbtn;

    public BossRaidRoomDesc             RoomDesc = new BossRaidRoomDesc();
    public List<BossRaidUser>           UserDataList = new List<BossRaidUser>();
}

public class BossRaidUser
{
    public PlayerState playerState;
    public long accidx = 0;
    public int heroIdx = 0;
    public int costidx = 0;
    public int roomslot = 0;
    public BossRaidRoleType roleType;
    public int roleLevel = 0;
    public int roleExp = 0;

    public bool bMaster = false;
    public bool bReady = false;

    public string nickname;
    public int level = 0;
    public int atkPW = 0;
    public int defPW = 0;

    public int maxHP = 0;

    public bool bAIUnit;

    /// <summary>
    /// Active and passive raid skills are kept in separate lists, and both start empty.
    /// </summary>
    public List<BossRaidSkillTable.ListInfo> raidActiveSkillList = new List<BossRaidSkillTable.ListInfo>();
    public List<BossRaidSkillTable.ListInfo> raidPassiveSkillList = new List<BossRaidSkillTable.ListInfo>();
}
