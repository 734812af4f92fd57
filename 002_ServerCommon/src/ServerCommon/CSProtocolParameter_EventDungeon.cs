/*
 * Defines the parameters for an event dungeon festival: fetching the festival with its level list,
 * then starting and ending a run. The start and end results wrap the ordinary dungeon start and
 * end parameters. RemainTimeSec is computed on each read from enddate against the current local
 * time.
 */
using ServerCommon.Runes;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
    public class EventDungeonLevelInfo
    {
        public int difficult;
        public int didx;//dungeon 인덱스... 
        public string imageinfo;
    }

    public class EventDungeonFestInfo
    {
        public int evtidx;
        public string lobbyicon;
        public string titleimage;
        public DateTime startdate;
        public DateTime enddate;
        public int dailylimit;

        public int RemainTimeSec
        {
            get
            {
                // If enddate is 90.7 seconds ahead, the cast truncates toward zero and returns 90.
                // Once the end has passed, the value goes negative.
                return (int)(this.enddate - DateTime.Now).TotalSeconds;
            }
        }
    }
 
    //이벤트 정보
    public class GetEventDungeonFestInfoRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;
    }

    public class GetEventDungeonFestInfoResultParameter
    {
        public EventDungeonFestInfo eventinfo = new EventDungeonFestInfo();
        public List<EventDungeonLevelInfo> levelist = new List<EventDungeonLevelInfo>();

        public int remainDailyCount = 0;
    }

    //입장
    public class StartEventDungeonRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;
        public int evt_dungeon_idx;//해당 evt(event)의 dungeon 차례수.
        public int usingTeamIdx = 1;
    }

    public class StartEventDungeonResultParameter
    {
        /// <summary>
        /// Starts as null, unlike the end result, which is pre-allocated, so readers must check it
        /// before use.
        /// </summary>
        public StartDungeonResultParameter resultparam = null;
    }

    public class EndEventDungeonRequestParameter : ClientProtocolGenenal
    {
        public EndDungeonRequestParameter param = new EndDungeonRequestParameter();
    }

    public class EndEventDungeonResultParameter
    {
        public EndDungeonResultParameter resultparam = new EndDungeonResultParameter();
    }

}
