/*
 * Holds chat rows as a flat list of ChatInfo records, each with one index and five text columns.
 */
namespace ServerCommon.DataTables
{
public class ChatTable
{
	public System.Collections.Generic.List<ChatInfo> chat = new System.Collections.Generic.List<ChatInfo>();
}

public class ChatInfo
{
	public int uidx;
	public string gap;
	public string name_1;
	public string honor;
	public string name_2;
	public string route;
}
}
