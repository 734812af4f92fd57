/*
 * Holds the reward actually taken plus a separate list of display-only rewards; both start
 * non-null.
 */
using System.Collections.Generic;

namespace ServerCommon.GiftBox
{
    public class GiftBoxSaveData
    {
        //획득 값
        public RewardValueDesc takeinfo = new RewardValueDesc();

        //연출용
        public List<RewardValueDesc> fakerewardlist = new List<RewardValueDesc>();
    }
}
