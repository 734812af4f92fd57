/*
 * After Sound_StartTime seconds, plays SoundSetting's sound as an effect-type sound with its loop
 * time; nothing plays when SoundSetting is null.
 */
using UnityEngine;
using System.Collections;

public class EffectPlaySound : MonoBehaviour {
	
	public SoundData SoundSetting;
	
	// Use this for initialization
	void Awake () {
		if(SoundSetting != null)
			StartCoroutine(CorutineSoundPlay());
	}
	
	IEnumerator CorutineSoundPlay()
	{
		yield return new WaitForSeconds(SoundSetting.Sound_StartTime);	
		SoundPlay.instance.Play(SoundSetting.Sound_Number, SOUND_TYPE.EFFECT_TYPE, SoundSetting.Sound_LoopTime);
	}
}
