/*
 * Plain data classes for request and result messages: the request types add no fields to what they
 * inherit from ClientProtocolGenenal, and the result types hold the values returned. Every list
 * and nested descriptor in a result is created when the result is constructed. A fresh result
 * therefore has empty lists and zeroed sub-objects, never null ones.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Sockets;

using ServerCommon.WorldArena;
using ServerCommon.TowerRush;
using ServerCommon.Encryption;
using ServerCommon.CashProduct;
using ServerCommon.Runes;
using ServerCommon.Costume;
using ServerCommon.Pets;
using ServerCommon.Jewels;



namespace ServerCommon {
    public class DailyMissionDesc {
        public int doneMissionCnt;
        public int totMissionCnt;

        public int remainsec;
    }
    public class EventSceduleDesc {
        public string prefab;
        public string titles;

        public int remainsec;
        public int orderid;
        public int eventType;

    }
    public class HeroDungeonDesc {
        public int groupidx;

        public int remainsec;
    }

    public class GetContentsNavigationRequestParameter : ClientProtocolGenenal {
    }
    public class GetContentsNavigationResultParameter {

        /// <summary>
        /// Starts empty, so a navigation result with no scheduled events carries an empty list
        /// rather than null.
        /// </summary>
        public List<EventSceduleDesc> eventlist = new List<EventSceduleDesc>();

        public PlayerTowerRushStatus tower_status = new PlayerTowerRushStatus();

        public WorldArenaFinanceParameter arena_finance = new WorldArenaFinanceParameter();

        public DailyMissionDesc missionDesc = new DailyMissionDesc();

        public HeroDungeonDesc herodungeonDesc = new HeroDungeonDesc();

        /// <summary>
        /// Ticket state for the awakening dungeon, nested inside the navigation result and created
        /// along with it.
        /// </summary>
        public AwakeningDungeonState ADinfo = new AwakeningDungeonState();
        public class AwakeningDungeonState {
            public int curTicket;
            public int maxTicket;
            public int remainsecsRecharge;
        }
    }
    public class ProtocolDailyActiveLimitRequestParameter : ClientProtocolGenenal {
    }
    public class ProtocolDailyActiveLimitResultParameter {

        public bool bShopDailyBuyLimit;
        public int sdbl_RemainTimeSec;


        /// <summary>
        /// Created empty; the shop buy-limit flag and its remaining time sit beside it as separate
        /// fields.
        /// </summary>
        public List<ProtocolDailyActiveLimitContext> list = new List<ProtocolDailyActiveLimitContext>();
    }

    public class LimitGuestUser_GetRequestParameter : ClientProtocolGenenal {

    }
    public class LimitGuestUser_GetResultParameter {
        public int LimitGuestUserState;
        public bool bAccount;
        public bool bGuest;
    }
}
