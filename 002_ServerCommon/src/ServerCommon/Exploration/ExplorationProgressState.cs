/*
 * Exploration progress states, numbered implicitly from Idle at 0 to WaitReturn at 2.
 */
namespace ServerCommon.Exploration
{
	public enum ExplorationProgressState
	{		
		Idle,
		InExploration,
		WaitReturn,
	}
}
