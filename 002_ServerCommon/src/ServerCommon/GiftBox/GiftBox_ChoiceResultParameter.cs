/*
 * Result in which reward starts null but GiftBoxState is created non-null.
 */
namespace ServerCommon.GiftBox
{
    public class GiftBox_ChoiceResultParameter
    {
        public RewardValueDesc reward;
        public GiftBoxState GiftBoxState = new GiftBoxState();
    }
}
