/*
 * Reward entry of a RewardType plus three plain ints.
 */
namespace ServerCommon
{
    public class RewardDropNodeDesc
    {
        public RewardType type;
        public int v1;
        public int v2;
        public int v3;
    }
}
