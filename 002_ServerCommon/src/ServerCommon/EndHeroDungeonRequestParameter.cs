/*
 * Request ending a hero dungeon run; its fields and defaults match the ExHero and awakening end
 * requests, and clrcode starts null.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class EndHeroDungeonRequestParameter : ClientProtocolGenenal
    {
        public long				dticket		    = 0;
        public bool				bclear		    = false;
        public string			clrcode		    = null;
        public int				clrtimesecs	    = 0;
        public int				gainGold	    = 0;
        public List <EndDungeonRequestParameter.DefeatMonsterID> slaymonsterlist = new List <EndDungeonRequestParameter.DefeatMonsterID>();
    }
}
