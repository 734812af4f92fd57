/*
 * Plays a timed set of effects and sounds once SetSkill is called. Update measures the time since
 * that call and starts each effect at its start time, then replays it once per second. It plays
 * each sound once when its start time is reached and stops all work at EndTime.
 */
using UnityEngine;

public class BuffSkill : MonoBehaviour {
	public AnimationEffectData[] EffectSetting;
	public SoundData[] SoundSetting;
	
	public float EndTime = 1.0f;
	
	private bool	IsStart;
	private float	StartTime;
	private float[]	EffectLoopStartTime;
	
	void Awake () {
		IsStart = false;
		
		// The loop-time array is sized once here from EffectSetting. SetSkill fills it with each
		// effect's start time.
		EffectLoopStartTime = new float[EffectSetting.Length];
	}

	void Update () {
		if(IsStart == false)
		{
			return;
		}

		float RunningTime = (Time.time - StartTime);

		for(int i = 0; i < EffectSetting.Length; i++)
		{
			if(EffectSetting[i].Effect_Data == null)
			{
				Debug.Log(i + " = EffectData Null!");
				continue;
			}

			if((RunningTime >= EffectLoopStartTime[i]) && (EffectSetting[i].isEffect == false) && (EffectSetting[i].Effect_Data.Effect_Object.renderer != null))
			{
 				EffectSetting[i].Effect_Data.setNormalEffect();
				EffectSetting[i].Effect_Data.SetEffectRotationLock();

				EffectSetting[i].isEffect = true;
			}
			else if(RunningTime >= EffectLoopStartTime[i])
			{
				EffectSetting[i].Effect_Data.setNormalEffect();
				// Each replay pushes the next one a second later. For example, with
				// Effect_StartTime 0.5 the effect starts at 0.5, replays on the following frame
				// and moves the time to 1.5, then replays at 1.5 and 2.5, and so on until EndTime.
				EffectLoopStartTime[i]++;
			}
		}
		
		
		for(int i = 0; i < SoundSetting.Length; i++)
		{
			if((RunningTime >= SoundSetting[i].Sound_StartTime) && (SoundSetting[i].isSoundOn == false))
			{
				SoundSetting[i].isSoundOn = true;
				
 				SoundPlay.instance.Play(SoundSetting[i].Sound_Number, SOUND_TYPE.EFFECT_TYPE, SoundSetting[i].Sound_LoopTime);
			}
		}
		
		if(RunningTime >= EndTime)
		{
			IsStart = false;
		}
	}
	
	public void SetSkill()
	{
		IsStart = true;
		
		StartTime = Time.time;
		
		for(int i = 0; i < EffectSetting.Length; i++)
		{
			EffectSetting[i].isEffect = false;
			EffectLoopStartTime[i] = EffectSetting[i].Effect_StartTime;
		}
		
		for(int i = 0; i < SoundSetting.Length; i++)
		{
 			SoundSetting[i].isSoundOn = false;
 		}
	}
}
