using System;


namespace ServerCommon.Tutorials
{
	/// <summary>
	/// 인게임에서..특정 튜토리얼 중의 하나를 시작하는 패킷 입니다..2번 튜토이얼 15
	/// </summary>
	public class StartTouchHeroAndEquipButtonRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Tutorial index sent to the server for this tutorial.
		/// </summary>
		public Int32 tuto_idx = 15;
	}

	public class StartTouchHeroAndEquipButtonResultParameter
	{
		public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
	}
}
