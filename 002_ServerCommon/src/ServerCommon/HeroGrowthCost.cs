/*
 * Holds the ticket cost, required seconds and a result reward that starts non-null.
 */
namespace ServerCommon
{
    public class HeroGrowthCost
    {
        //사용될 재화
        public int ticket = 0;

        //필요시간
        public int timesec = 0;

        //결과
        public RewardValueDesc fin = new RewardValueDesc();
    }
}
