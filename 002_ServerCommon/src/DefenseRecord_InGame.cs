/// <summary>
/// The defense game's record while it is played: phase and round (both from 1), time held, best combo
/// and score, taken from the server's DefensePlayScoreRecord when the game starts.
/// </summary>
public class DefenseRecord_InGame
{
	public int phase;
	public int round;
	public int deftime;
	public int combo;
	public int scores;
}
