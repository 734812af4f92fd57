namespace ServerCommon.GuildConquest
{
	public enum GuildConquestState
	{
		// 음... 정확하게는 '시즌 진행이벤트'
		InPlay = 0,
		/// <summary>
		/// Implicit 1 to 3 in season-end order.
		/// </summary>
		EndAsWaitReport,
		EndAsInReport,
		EndAsWaitNewSeason,
	}

	public enum GuildRaidState
	{
		// 음... 정확하게는 '시즌 진행이벤트'
		InPlay = 0,					// 시즌 진행
		/// <summary>
		/// Implicit 1 to 3 after InPlay.
		/// </summary>
		EndAsWaitReport,            // 시즌 종료, 결과물 대기
		EndAsInReport,              // 이 아레나에 대해 결과보고 준비 후, 다음 시즌을 기다림
		EndAsWaitNewSeason
	}
}
