/*
 * Request a client sends when a twist dungeon run ends, carrying the clear flag, clear code, clear
 * time in seconds and kill reports keyed by round and spawn position.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.SpecialDungeon;

namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_EndRequestParameter : ClientProtocolGenenal
    {
       public Boolean bclear;
       public string clrcode;
       public int clrtimesecs;
       public List<ServerCommon.SpecialDungeon.TwistDungeonSlayMonsterInfo> slaymonsterlist =
              new List<ServerCommon.SpecialDungeon.TwistDungeonSlayMonsterInfo>();
    }
}
