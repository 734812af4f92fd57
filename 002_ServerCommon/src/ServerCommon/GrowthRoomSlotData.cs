/*
 * Holds the growth state before and after, plus its cost; all three start non-null.
 */
namespace ServerCommon
{
    public class GrowthRoomSlotData
    {
        public HeroGrowth before = new HeroGrowth();

        public HeroGrowth after = new HeroGrowth();

        //비용
        public HeroGrowthCost cost = new HeroGrowthCost();

    }
}
