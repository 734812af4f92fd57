namespace ServerCommon
{
	// GuildBuffProcessor holds one; no caller reads a member of it.
	public class RewardBuffModifier
	{
	}
}
