/// <summary>
/// What one spawn point makes: the stage's spawn row (MonsterCreateData, or TwistMonsterData in
/// the twist dungeon) and the monster's stats.
/// </summary>
public class MonsterSpawnInfo
{
    public int StageNo;
    public ServerCommon.MonsterPointParameter MonsterCreateData;
    public ServerCommon.SpecialDungeon.TwistMonsterPointParameter TwistMonsterData;
    public ServerCommon.CombatUnitAbilities MonsterStatData;
}
