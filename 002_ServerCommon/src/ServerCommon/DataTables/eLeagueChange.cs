/*
 * League change outcome: None, Up or Down, numbered 0 to 2.
 */
namespace ServerCommon.DataTables
{
	// 리그 변동상황
	public enum eLeagueChange
	{
		None	= 0,
		Up		= 1,
		Down	= 2,
	}
}
