using System;


namespace ServerCommon.Tutorials
{
	/// <summary>
	/// 인게임에서..특정 튜토리얼 중의 하나를 시작하는 패킷 입니다..2번 튜토이얼 17
	/// </summary>
	public class StartScenarioTouchLeadRequestParamete : ClientProtocolGenenal
	{
		/// <summary>
		/// Tutorial index sent to the server for this tutorial.
		/// </summary>
		public Int32 tuto_idx = 17;
	}

	public class StartScenarioTouchLeadResultParameter
	{
		public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
	}
}
