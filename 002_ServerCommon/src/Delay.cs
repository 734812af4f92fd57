using UnityEngine;

public class Delay : MonoBehaviour {
	public float delayTime = 1f;

	// Use this for initialization
	void Start(){
		
		// 일시정지
		gameObject.SetActiveRecursively (false);
		// 둘레이시간 후에 DelayFunc() 호출
		Invoke("DelayFunc",delayTime);
	}
	
	void DelayFunc(){
		gameObject.SetActiveRecursively (true);
	}
}
