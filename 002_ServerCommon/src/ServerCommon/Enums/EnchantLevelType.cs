namespace ServerCommon.Enums
{
	// 인챈트 단계에 대한 정보도 여기에 추가한다.
	// ex) 일반 인챈트는 카운트가 3부터, 레이드 인챈트는 카운트가 12부터... 등
	public enum EnchantLevelType
	{
		/// <summary>
		/// Both values are explicit; per the comment above, level thresholds per type live
		/// elsewhere.
		/// </summary>
		NORMAL_ENCHANT_LEVEL = 0,
		TRANSCEND_ENCHANT_LEVEL = 1,
	}
}
