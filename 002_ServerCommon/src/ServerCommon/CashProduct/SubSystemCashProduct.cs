namespace ServerCommon.CashProduct
{
	public enum BeforeEventPriceType : int
	{
		 /// <summary>
		 /// Values start at 1; 0 names no price type.
		 /// </summary>
		 Guarrila = 1
		,Premium = 2
	}

	public enum CashProductCategory : int
	{	//	CashType=None
		None = 0,

		//	CashType=Ruby
		Basic = 1,	//구 Step
		/// <summary>
		/// Value 2 is unused between Basic and Premium.
		/// </summary>
		Premium = 3, //구 Premium
		NewUserCash = 4,
		AwakeningCash = 5,

		SpecialCash = 6, // 던전 입장 캐쉬 상품 패키지

		GrowthCash = 7, //육성의 샘 패키지 //

		CommonShopCashPackage = 8, // 광장상점의 삽입 상품 카테고리
		 
		AwakeHeroCashPackage = 9, // '각성 영웅증서' 캐쉬 상품

		DokiDokiCashPackage = 10,

		MonthlyCashPackage = 11, // 30일 패키지 캐쉬 상품

		/// <summary>
		/// GrowthCash2 is a separate category from GrowthCash, not a renumbering of it.
		/// </summary>
		GrowthCash2 = 12,

		SixStarHeroCashPackage = 13,

	}

	public enum EventCashProductSaleType	//editor script 공용.
	{
		/// <summary>
		/// The 3-way limit sits at 2 while the guerrilla types jump to 200, so sale-type checks
		/// cannot assume a contiguous range.
		/// </summary>
		TotalBuyCountLimit = 0
		,OneLimitPerSubProduct = 1 // 하나를 안사면 다른 하나를 못 사는 것
		,TotalBuyCountLimit_3Way = 2

		,SpecialGuarrila = 200
		,WeekGuarrila = 201 /// 주간 게릴라 고정 가격 변경
		,ItemBuyCountLimit = TotalBuyCountLimit // 구매 횟수 제한 (older name)
	}

	public enum PremiumTypes	//editor script enum 공용.
	{
		 SubScription = 1
		 , PackageProduct = 2
	}

	public enum PurchaseStateCode
	{
		/// <summary>
		/// None is the default state, so an uninitialized purchase reads as unclear payment, not as
		/// done.
		/// </summary>
		None = 0,			//지불 정보가 애매할때 
		Prepare = 1,		//지불 중일 때
		Done = 2,			//지불 완료
		Cancel = 3,			//처음 구매 거부
		HiveFail = 4,		//Hive 결제 실패
	}

	public enum SpecialCashProductType
	{
		 /// <summary>
		 /// Types start at 1 and run contiguously to 7.
		 /// </summary>
		 Adventure3 = 1 // 세종류 일반 던전 랜덤 입장
		,Resource1 = 2 // 3개 랜덤 수급
		,Rune1 = 3 // 4성 결정
		,EquipCoupon1 = 4
		,Hatzling3 = 5 // 하츨링 -> 펫으로 대체
		,Heroes3 = 6 //영웅 3명
		,AwakeningHeroCash = 7 // 각성 영웅 증서 패키지 캐쉬

		,Max = 8 // 수정 금지 인거여.
	}
}
