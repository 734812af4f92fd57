/*
 * Defense world enums: playing steps, world states, a score category (recent or high) and whether
 * a start is first or continued.
 */
namespace ServerCommon.DefenseWorld
{
	public enum DefensePlayingStep
	{
		None = 0,
		Ready,
		End
	}

	public enum DefenseWorldState
	{
		InPlay = 0,					
		EndAsWaitReport,
		EndAsInReport,
		EndAsWaitNewSeason
	}

	public enum ScoreCategory
	{
		Recent = 0,
		High
	}

	public enum StartType
	{
		StartFirst = 0,	//첫시작
		StartContinue  	//이어서 시작
	}
}
