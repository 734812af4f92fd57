using System;


namespace ServerCommon.Tutorials
{
	/// <summary>
	/// 인게임에서..특정 튜토리얼 중의 하나를 시작하는 패킷 입니다..메가티 튜토이얼 2
	/// </summary>
	public class StartArenaOverallTutorialRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Tutorial index sent to the server for this tutorial.
		/// </summary>
		public Int32 tuto_idx = 13;
	}

	public class StartArenaOverallTutorialResultParameter
	{
		public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
	}
}
