public class VortexDangeonLobbyUI
{
	public class VortexDangeonLobbyDataInfo
	{
	}
}
