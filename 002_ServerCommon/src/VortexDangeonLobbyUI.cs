/// <summary>
/// Holder of the vortex dungeon lobby data type that UIController keeps (spelt as UIController spells it).
/// </summary>
public class VortexDangeonLobbyUI
{
	public class VortexDangeonLobbyDataInfo
	{
	}
}
