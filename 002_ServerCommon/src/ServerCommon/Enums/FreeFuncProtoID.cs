namespace ServerCommon.Enums
{
	public enum FreeFuncProtoID
	{
		 /// <summary>
		 /// Pick IDs 1 to 7 are explicit and not grouped by currency, so High and Normal do not
		 /// sort together.
		 /// </summary>
		 None = 0
		,PickHero_High = 1		//골드로 소환
		,PickHero_Medium = 2	//드컨으로 소환
		,PickHero_Normal = 3	//친구신청으로 소환
		,PickEquip_High = 4		//골드로 장비상자 오픈
		,PickEquip_Normal = 5	//드컨으로 장비상자 오픈
		,PickRune_Normal = 6   //드컨으로 생성
		,PickRune_High = 7		//골드로 생성
	}
}
