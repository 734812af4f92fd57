/*
 * Plain data holder tying an AudioSource to its sound type, number and loop timing.
 */
using UnityEngine;

public class SoundResource
{
	public	AudioSource		_SoundSource;

	public SOUND_TYPE _SoundType;
	public int _SoundNumber;
	
	public bool _IsLoopType;
	public float _LoopStartTime;
	public float _LoopTime;
}
