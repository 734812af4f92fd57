namespace MyServerLibCP4
{
	/// <summary>
	/// Return codes of connectSocket and postingSend, compared with their int results.
	/// </summary>
	public static class requesterror
	{
		public const int success = 0;
	}
}
