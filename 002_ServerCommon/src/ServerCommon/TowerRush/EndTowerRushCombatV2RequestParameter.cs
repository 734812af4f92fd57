/*
 * Request a client sends to end a V2 tower rush battle: ticket, win flag and code, tower type and
 * level, and played and remaining seconds.
 */
namespace ServerCommon.TowerRush
{
    public class EndTowerRushCombatV2RequestParameter : ClientProtocolGenenal
    {
        public int trTicket;
        public bool bWin;
        public string winCode;
        public int towertype;
        public int towerlv;
        public int playingtimesecs;
        public int remaintimesecs;
    }
}
