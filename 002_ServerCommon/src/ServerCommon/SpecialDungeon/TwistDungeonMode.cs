/*
 * Lists twist dungeon modes: plain modes numbered 1 to 6, then two named groups of four.
 */
namespace ServerCommon.SpecialDungeon
{
    public enum TwistDungeonMode
    {
        None = 0,
        TimeAttack = 1,
        Goblin = 2,
        Normal = 3,
        HighMonster = 4,
        Bat = 5,
        Bee = 6,

        N_Tyrant = 101, //폭군(기존)
        N_Despair = 102, //절망
        N_Chaos = 103, //박멸
        N_Demolish = 104, //파괴
        /// <summary>
        /// The A_ group repeats the N_ group's four names, each code 100 higher.
        /// </summary>
        A_Tyrant = 201, //폭군(어려움)
        A_Despair = 202, //절망
        A_Chaos = 203, //박멸
        A_Demolish = 204, //파괴
    }
}
