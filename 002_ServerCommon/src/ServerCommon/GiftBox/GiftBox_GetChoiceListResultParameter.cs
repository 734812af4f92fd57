/*
 * Result that sends remaining seconds, a first-time flag, the selectable catalog, the final taken
 * reward and display-only rewards together. Every list and the reward start non-null. Title,
 * prefab and icon use the same fixed defaults as GiftBoxState.
 */
using System.Collections.Generic;

namespace ServerCommon.GiftBox
{
    public class GiftBox_GetChoiceListResultParameter
    {
        //남은시간
        public int remaintimesec;

        public bool bFirst = false;

        //선택용 리스트
        public List<RewardValueDesc> cataloglist = new List<RewardValueDesc>();

        //최종레퍼
        public RewardValueDesc takeinfo = new RewardValueDesc();

        //연출용
        public List<RewardValueDesc> fakerewardlist = new List<RewardValueDesc>();


        public string title = "크리스마스 선물 상자 Test";

        public string prefab = "GiftBox";

        public string icon = "giftbox_i";
    }
}
