namespace ServerCommon.BossRaid
{
	/// <summary>
	/// The raid room's state on the room server, as RefreshInGameResponse.roomstate reports it.
	/// </summary>
	public enum BossRaidRoomState
	{
		ENTERING_FIELD = 0,
		GAME_READY,
		GAME_RUNNING,
		GAME_TIMER_EXPIRE_READY,
		GAME_ENDING
	}
}
