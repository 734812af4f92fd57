namespace ServerCommon.AlwaysEvent
{
	public enum ALWAYS_EVENTTYPE	{
		/// <summary>
		/// Implicit values 0, 1 and 2 follow declaration order, so reordering changes stored event
		/// types.
		/// </summary>
		HOUR_EVENT	, ////상시이벤트 시간적용
		PERIOD_EVENT				,	//////상시이벤트 기간적용
		SEASON_EVENT				,	//////상시이벤트 주기적용
	}
}
