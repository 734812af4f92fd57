/// <summary>
/// Where the boss raid's opening stands: the room's start-combat notice, then the combat itself.
/// </summary>
public enum MO_IntroState
{
    START_INGAME_COMBAT = 0,
    PROGRESS_COMBAT = 1,
}
