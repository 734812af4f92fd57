/*
 * An empty request and a result that carries an initially empty list of VortexDungeonGroupDesc
 * entries.
 */
using System.Collections.Generic;


namespace ServerCommon.VortexDungeon
{
	public class VortexDungeon_GetGroupListRequestParameter : ClientProtocolGenenal
	{
	}

	public class VortexDungeon_GetGroupListResultParameter
	{
		public List<VortexDungeonGroupDesc> glist = new List<VortexDungeonGroupDesc>();
	}
}
