/*
 * Plain holder for one defense run's phase, round, defense time, combo and score.
 */
using System.Collections.Generic;


public class DefenseRecord_InGame
{
	public int phase;
	public int round;
	public int deftime;
	public int combo;
	public int scores;
}
