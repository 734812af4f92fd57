namespace ServerCommon.DataTables
{
    /// <summary>
    /// The new tutorial's table: the basic-play tutorial's dungeon, which the client builds in place
    /// of the server's start answer (BasicTutorialDungeonData). combatdata is that answer's content
    /// (StartInGameBasicPlayTutorialResultParameter.combatdata): the stages with their maps and
    /// monster points, the monsters' stats and the team lent to the player; boss is the stats of its
    /// boss, which the monsters' list does not carry.
    /// </summary>
    public class NewTutorial
    {
        public StartDungeonResultParameter combatdata = new StartDungeonResultParameter();
        public CombatUnitAbilities boss = new CombatUnitAbilities();
    }
}
