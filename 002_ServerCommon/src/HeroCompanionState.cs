/// <summary>
/// A hero's c_state code. NewIconManage casts codes 16 to 20 straight to IconState, so a boss raid team member
/// (StoryDungeon01 + team index - 1) reads as IconState.BossRaidTeam1 to 3 and BossRaidSupporter as IconState.BossRaidSupporters.
/// </summary>
public enum HeroCompanionState
{
    Normal = 0,
    StoryDungeon01 = 17,
    BossRaidSupporter = 20,
}
