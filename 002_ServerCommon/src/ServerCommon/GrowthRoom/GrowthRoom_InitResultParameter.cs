
namespace ServerCommon.GrowthRoom
{
    /// <summary>
    /// limit may be null; the other fields are created.
    /// </summary>
    public class GrowthRoom_InitResultParameter
    {
        //프로토콜 제한 상태
        public ProtocolDailyActiveLimitContext limit = null;

        //변경 한 정보
        public HeroCompanion update_hero = new HeroCompanion();

        public FinanceParameter finance = new FinanceParameter();
    }
}
