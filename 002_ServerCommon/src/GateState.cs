/// <summary>
/// DevilGate door states: CreateGate resets each door to STAY, and OpenGate refuses ENTER on locked
/// doors.
/// </summary>
public enum GateState
{
    STAY = 0,
    ACCESS = 1,
    ENTER = 2,
    AWAY = 3,
}
