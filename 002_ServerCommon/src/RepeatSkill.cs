/*
 * Counts repeats of an active skill. SetSkill arms it and ignores calls while it is active.
 * AddRepeatCount ends it once the count reaches RepeatCount; for example, with 3 the third call
 * ends it.
 */
using UnityEngine;

public class RepeatSkill : MonoBehaviour {
	public bool DashMode;
	public int RepeatCount;
	[HideInInspector]
	public bool curActive;

	private int curCount;

	void Start () {	}
	
	void Update () {
		if (curActive == false) {
			return;
		}
	}
	public void SetSkill(){
		if (curActive) {
			return;
		}
		curActive = true;
		curCount = 0;
	}
	public bool GetCurRepeatSkill(){
		return curActive;
	}
	public void AddRepeatCount(){
		curCount++;
		if (curCount >= RepeatCount) {
			curActive = false;
		}
	}
}
