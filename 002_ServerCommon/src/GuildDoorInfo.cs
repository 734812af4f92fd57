/// <summary>
/// A guild door's season number and floor, kept as plain fields.
/// </summary>
public class GuildDoorInfo
{
	public int seasonNum;
	public int floor;
}
