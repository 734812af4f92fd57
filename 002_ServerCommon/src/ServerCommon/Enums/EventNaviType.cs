namespace ServerCommon.Enums
{
	/// <summary>
	/// 이벤트 Navigation
	/// </summary>
	public enum EventNaviType
	{
		/// <summary>
		/// None = 0 means no navigation target.
		/// </summary>
		None = 0,				// 없음
		MercuryEvent = 1,		// 상시이벤트
		EventMission = 2,		// 이벤트미션
		EventDungeon = 3,		// 이벤트던전
	}
}
