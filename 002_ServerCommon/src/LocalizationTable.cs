/// <summary>
/// Alias string constants kept in a nested class; GuildRaidUI is the single alias, its value
/// matching its name.
/// </summary>
public static class LocalizationTable
{
	public static class Alias
	{
		public const string GuildRaidUI = "GuildRaidUI";
	}
}
