namespace ServerCommon.DataTables
{
	/// <summary>
	/// 적용하는 PlayerBuff 타입
	/// </summary>
	public enum PlayerBuff
	{
		/// <summary>
		/// All = 0 applies to every buff; MAX is 3 and bounds the list.
		/// </summary>
		All = 0,
		HeroExpPotion,
		PlayerExpPotion,
		MAX
	}
}
