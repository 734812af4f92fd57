
/*
 * Request that names a hero by its long hero_manidx and carries the daily-limit flag.
 */
namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_InitRequestParameter : ClientProtocolGenenal
    {
        public long hero_manidx = 0;

        //프로토콜 제한 사용 플래그
        public bool bProtocolDailyActiveLimitOn = false;
    }
}
