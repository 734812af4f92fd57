/*
 * Each frame, advances the attached counter and, if a label is set, shows its minutes and seconds
 * as "M : S".
 */
using UnityEngine;

public class FriendManage : MonoBehaviour {
	public int grade = 0;
	public int level = 0;
	public int time = 0;
	public long accidx = 0;
	public CountRef TimeRef;
	
	public UILabel TimeLabel;

	void Start () {
	}

	void Update()
	{
		if (TimeRef != null)
		{
			TimeRef.CounterUpdate();
			if(TimeLabel != null)
				TimeLabel.text = TimeRef.Minutes +" : "+ TimeRef.Seconds;
		}
	}
}
