namespace ServerCommon.DataTables
{
	public enum eSkinType
	{
		/// <summary>
		/// The default 0 is the general skin.
		/// </summary>
		general = 0,
		costume = 1,
		/// <summary>Older name of general.</summary>
		basic = general,
	}
}
