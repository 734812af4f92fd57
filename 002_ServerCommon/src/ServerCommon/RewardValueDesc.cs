/*
 * Reward entry of a RewardType and three ints. The int constructor casts its type to RewardType
 * without range checking, and v3 defaults to zero.
 */
namespace ServerCommon
{
    public class RewardValueDesc
    {
        public RewardType type;
        public int v1;
        public int v2;
        public int v3;

        public RewardValueDesc()
        {
        }

        public RewardValueDesc(int _type, int _v1, int _v2, int _v3 = 0)
        {
            type = (RewardType)_type;
            v1 = _v1;
            v2 = _v2;
            v3 = _v3;
        }
    }
}
