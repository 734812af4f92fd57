using System;

namespace ServerCommon.CashProduct
{
    /// <summary>
    /// Event sale window with both absolute dates and a countdown in seconds. imageurl defaults to
    /// a built-in name when the server sends none.
    /// </summary>
    public class EventCashProductSaleDesc
    {
        public int evtidx;
        /// <summary>The older name of evtidx.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public int idx { get { return evtidx; } set { evtidx = value; } }
        public DateTime startdate;
        public DateTime enddate;
        public int remaintimesec;

        public EventCashProductSaleType types;
        public int buymax;
        public int my_buycnt;
        public string titles = string.Empty;

        public string imageurl = "event_guerilla_1";
    }
}
