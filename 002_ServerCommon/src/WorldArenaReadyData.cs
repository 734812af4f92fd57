/// <summary>
/// One side of an arena battle as the ready screen and the battle show it: the opponent's team
/// (matchManidx, its team overview) or the player's own (no team overview).
/// </summary>
public class WorldArenaReadyData
{
	public long matchManidx;
	public int userlv;
	public string countryCode;
	public int serverid;
	public string nickname;
	public int rankpoint;
	public string teamoverview_Json;

	public void CopyFromData(long _matchManidx, int _userlv, string _countryCode, int _serverid, string _nickname, int _rankpoint, string _teamoverview_Json)
	{
		matchManidx = _matchManidx;
		userlv = _userlv;
		countryCode = _countryCode;
		serverid = _serverid;
		nickname = _nickname;
		rankpoint = _rankpoint;
		teamoverview_Json = _teamoverview_Json;
	}
}
