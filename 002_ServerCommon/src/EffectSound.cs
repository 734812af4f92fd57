using UnityEngine;
using ServerCommon;

/// <summary>
/// Plays SoundNum once each time TargetObj becomes active. The flag re-arms when the object is
/// disabled, so the next activation plays the sound again.
/// </summary>
public class EffectSound : MonoBehaviour {
	public int SoundNum;
	public GameObject TargetObj;

	/// <summary>
	/// Stays true until the sound has played during the current active period.
	/// </summary>
	bool bSound;//안써도되는 if를 돌아서 bool값으로 한번만 겨우게.
	// Use this for initialization
	void Awake () {
		bSound = true;
	}
	
	// Update is called once per frame
	void Update () {
		// TargetObj must be assigned, because it is read every frame.
		if(TargetObj.activeSelf)
		{
			if(bSound)
			{
				SoundPlay.instance.Play(SoundNum, SOUND_TYPE.EFFECT_TYPE);
				bSound = false;
			}
		}
		else
		{
			if(!TargetObj.activeSelf && !bSound)
			{
				bSound = true;
			}
		}
	}
}
