/*
 * Pairs a group number with a RewardValueDesc that starts non-null.
 */
namespace ServerCommon.GiftBox
{
    public class GiftBoxChoiceNode
    {
        //그룹번호
        public int groupidx = 0;

        //레퍼
        public RewardValueDesc reward = new RewardValueDesc();
    }
}
