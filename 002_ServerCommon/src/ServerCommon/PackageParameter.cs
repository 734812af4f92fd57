using System.Collections.Generic;
using ServerCommon.Runes;

namespace ServerCommon
{
	/// <summary>
	/// Request for a roulette spin at the given shopidx.
	/// </summary>
	public class PickRubyShopRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// 룰렛 인덱스 shopidx
		/// </summary>
		public int shopidx;
	}

    /// <summary>
    /// PickRubyShopGetAck -> PickRubyShopResultParameter
    /// </summary>
    public class PickRubyShopResultParameter
    {
        /// <summary>
        /// Initialised so the result always carries a finance object, even when none is filled in.
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 룰렛 대기 시간
        /// </summary>
        public int coolTimeSec;
                
        /// <summary>
        /// 즉시회수가능여부
        /// </summary>
        public bool bDirectGet = false;

        /// <summary>
        /// 뽑은 영웅 코드
        /// </summary>
        public int pickHeroidx = 0;
        /// <summary>
        /// Null unless the pick produced a hero; pickHeroidx stays 0 in that case.
        /// </summary>
        public HeroCompanion addHero=null;

        /// <summary>
        /// 뽑은 아티팩트 코드
        /// </summary>
        public int pickItemidx = 0;
        /// <summary>
        /// Null unless the pick produced an item; pickItemidx stays 0 in that case.
        /// </summary>
        public EquipItemContext addItem = null;

        /// <summary>
        /// 뽑은 룬 코드
        /// </summary>
        public int pickRuneidx = 0;
        /// <summary>
        /// Null unless the pick produced a rune; pickRuneidx stays 0 in that case.
        /// </summary>
        public RuneArticle addRune = null;

		/// <summary>
		/// 성공 드로우 이벤트 리스트
		/// </summary>
		public List<Numeric32> successMissionList = new List<Numeric32>();

        /// <summary>
        /// 작업플레이어가 스위핑을 한경우 스윕 복구를 위한 틱정보
        /// </summary>
        public long sweepTick = 0;
    }
}
