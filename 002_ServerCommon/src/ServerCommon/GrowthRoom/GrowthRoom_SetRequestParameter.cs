
namespace ServerCommon.GrowthRoom
{
    /// <summary>
    /// goal starts as an empty HeroGrowth, never null.
    /// </summary>
    public class GrowthRoom_SetRequestParameter : ClientProtocolGenenal
    {
        //셋팅할 캐릭터
        public long hero_manidx = 0;

        //셋팅할 슬롯
        public int slotno = 0;

        //프로토콜 제한 사용 플래그
        public bool bProtocolDailyActiveLimitOn = false;

        //목표
        public ServerCommon.HeroGrowth goal = new ServerCommon.HeroGrowth();
    }
}
