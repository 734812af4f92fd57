using UnityEngine;

//사운드방법을 랜덤할 수 있게 하는 구조체

//원하는 사운드 클립을 재생함
[System.Serializable]
public class SoundData{
	[HideInInspector]
	public bool isSoundOn;

	/// <summary>
	/// Index of the prepared source to play with PlayAt.
	/// </summary>
	public  int    Sound_Number; 			 //playAt형식으로 재생하는 사운드는 모두 소스를 구비하여 원하는 인덱스씨로 재생한다.
	public  float  Sound_StartTime; 		 //사운드시작딜레이
	/// <summary>
	/// Repeat interval counted after the sound starts.
	/// </summary>
	public  float  Sound_LoopTime; 		     //사운드시작후 반복시간
}
