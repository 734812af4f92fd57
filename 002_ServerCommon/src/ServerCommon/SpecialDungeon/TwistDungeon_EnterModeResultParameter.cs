/*
 * Twist dungeon entry result; its five fields repeat same-named, same-typed members of
 * EnterSpecialDungeonModeResultParameter, so the same data can fill either shape.
 */
using System.Collections.Generic;

namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_EnterModeResultParameter
    {
        public int remaintimesec = 0;
        public FinanceParameter finance = new FinanceParameter();

        public List<TwistDungeonDifficulty> activelist           = new List<TwistDungeonDifficulty>();
        public List<Numeric64>              twistheros          = new List<Numeric64>();
        public List<TeamSquadParameter>     settings            = new List<TeamSquadParameter>();
    }
}
