/*
 * Arena enums: playing steps, and world states from play to waiting for a new season.
 */
namespace ServerCommon.Arena
{
	public enum ArenaPlayingStep
	{
		None = 0,
		Ready,
		End
	}

	public enum ArenaWorldState
	{
		InPlay = 0,					// 음... 정확하게는 '시즌 진행이벤트'
		EndAsWaitReport,
		EndAsInReport,
		EndAsWaitNewSeason
	}
}
