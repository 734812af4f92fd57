namespace ServerCommon
{
	/// <summary>
	/// The tlock value of the lock-switch requests and results: 1 is locked.
	/// </summary>
	public enum HeroLock
	{
		UNLOCK = 0,
		LOCK = 1,
	}
}
