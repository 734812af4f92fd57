namespace ServerCommon.DataTables
{
	// 랭크 분기 상황
	public enum eWorldArenaGradeLimit
	{
		/// <summary>
		/// Values 0 to 3 are implicit by order.
		/// </summary>
		None = 0,			/// 미사용
		Unrank,				/// 언랭커 ( 던전 랭킹 제한 없음 )
		PointAndPercent,	/// N위대 까지 & 백분을 기준 분기
		PointAndRanking,	/// N위? 등 내부서열	
		NotCounting = None,	/// 미사용 rows (older name)
	}
}
