/// <summary>
/// Tower1 is 1: the tower number is also its name key in the GuildRaidUI table.
/// </summary>
public enum GuildTowerType
{
    Tower1 = 1,
    Tower2 = 2,
    Tower3 = 3,
    Tower4 = 4,
}
