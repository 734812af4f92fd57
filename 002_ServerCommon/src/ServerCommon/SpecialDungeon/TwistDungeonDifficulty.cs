/*
 * Lists twist dungeon difficulties from one: Normal 1, Hard 2, Hell 3.
 */
namespace ServerCommon.SpecialDungeon
{
    public enum TwistDungeonDifficulty
    {
        Normal = 1,
        Hard,
        Hell
    }
}
