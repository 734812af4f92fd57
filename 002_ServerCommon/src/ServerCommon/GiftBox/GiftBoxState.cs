/*
 * Holds one gift box event's index, date range, remaining seconds and taken flag. The title,
 * prefab and icon fall back to fixed strings when they are not assigned.
 */
using System;

namespace ServerCommon.GiftBox
{
    public class GiftBoxState
    {
        public int evtidx = 0;

        public DateTime startdate;

        public DateTime enddate;

        public int remaintimesec;

        public bool bTake = false;

        public string title = "크리스마스 선물 상자 Test";

        public string prefab = "GiftBox";

        public string icon = "giftbox_i";
    }
}
