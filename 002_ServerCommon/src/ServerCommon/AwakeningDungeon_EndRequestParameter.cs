/*
 * Request ending an awakening dungeon run with dticket, bclear, clrcode, clrtimesecs, gainGold and
 * a DefeatMonsterID list; clrcode defaults to null and the list to empty.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class AwakeningDungeon_EndRequestParameter : ClientProtocolGenenal
    {
        public long				dticket			= 0;
        public bool				bclear			= false;
        public string			clrcode			= null;

        public int				clrtimesecs		= 0;
        public int				gainGold		= 0;
        public List <EndDungeonRequestParameter.DefeatMonsterID> slaymonsterlist = new List <EndDungeonRequestParameter.DefeatMonsterID>();
    }
}
