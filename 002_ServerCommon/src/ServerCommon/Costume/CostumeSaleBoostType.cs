namespace ServerCommon.Costume
{
	public enum CostumeSaleBoostType
	{
		/// <summary>
		/// Default 0 is Normal, so an unset boost shows no special label.
		/// </summary>
		Normal = 0,
		Popular = 1,
		New = 2,	// 신칙
		TimeLimit = 3, 	 //시간 한정
	}
}
