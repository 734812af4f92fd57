/*
 * Super awakening end request; field names, types and defaults match
 * AwakeningDungeon_EndRequestParameter, with clrcode null until set.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class SuperAwakeningDungeon_EndRequestParameter : ClientProtocolGenenal
    {
        public long dticket = 0;
        public bool bclear = false;
        public string clrcode = null;

        public int clrtimesecs = 0;
        public int gainGold = 0;
        public List<EndDungeonRequestParameter.DefeatMonsterID> slaymonsterlist = new List<EndDungeonRequestParameter.DefeatMonsterID>();
    }
}
