using UnityEngine;

/// <summary>
/// One side of a world arena match as the ready screen shows it (the player or the opponent).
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

	public void CopyFromData(long _manidx, int _userlv, string _countryCode, int _serverid, string _nickname, int _rankpoint, string _teamoverview_Json)
	{
		matchManidx = _manidx;
		userlv = _userlv;
		countryCode = _countryCode;
		serverid = _serverid;
		nickname = _nickname;
		rankpoint = _rankpoint;
		teamoverview_Json = _teamoverview_Json;
	}
}
