using System;


namespace ServerCommon.Tutorials
{
	/// <summary>
	/// 인게임에서 처음으로 특정 컨텐츠에 진입할 때 확인하는 튜토리얼 입니다. 난이도 시스템 튜토리얼입니다.. 튜토리얼..14
	/// </summary>
	public class StartExplainTowerRushTutorialRequestParameter : ClientProtocolGenenal
	{
		/// <summary>
		/// Tutorial index sent to the server for this tutorial.
		/// </summary>
		public Int32 tuto_idx = 14;
	}

	public class StartExplainTowerRushTutorialResultParameter
	{
		public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
	}
}
