/*
 * Keeps one AudioSource per sound number, created by GetSource from Resources under "Sound/SE/"
 * plus the number; Play restarts that source, and a positive loop time records the number in
 * LoopTimes and NextPlayTimes, which Update polls each frame to replay what is due. The instance
 * property finds or creates the component and runs initSound when SoundSources is null, so the
 * dictionaries exist before any call made through it. Stop and SetMute clear the loop schedule.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound effects, the counterpart of SoundBGM: one singleton object that keeps an AudioSource per
/// sound number, with its own volume and mute settings ("GameSeVolume", "GameSeMute") as the
/// configuration screen saves them. A loop time repeats the sound at that interval until it is
/// stopped.
/// </summary>
public class SoundPlay : MonoBehaviour {
	/// <summary>
	/// An entry is added only once its clip has loaded, so any key here can be indexed by
	/// PlaySource.
	/// </summary>
	private Dictionary<int, AudioSource> SoundSources;
	/// <summary>
	/// Both dictionaries hold the same looping numbers; Update reads LoopTimes for each key due in
	/// NextPlayTimes, so they are added and removed together.
	/// </summary>
	private Dictionary<int, float> LoopTimes;
	private Dictionary<int, float> NextPlayTimes;
	private float SoundVolume;
	private bool IsMute;
	private string SoundLocationText;

	// The button click (SoundBtn's default clip).
	private const int BtnSoundNumber = 2024;

	static SoundPlay s_Instance = null;
	public static SoundPlay instance {
		get {
			// Reuses a SoundPlay already in the scene before creating a new GameObject for one.
			if( s_Instance == null ) {
				s_Instance = FindObjectOfType(typeof(SoundPlay)) as SoundPlay;
			}

			if( s_Instance == null ) {
				GameObject container = new GameObject( "SoundPlay" );
				s_Instance = container.AddComponent( typeof( SoundPlay ) ) as SoundPlay;
			}

			// A null SoundSources marks an instance not yet set up, including one found in the
			// scene.
			if( s_Instance.SoundSources == null ) {
				s_Instance.initSound();
			}

			return s_Instance;
		}
	}

	//어플종료시
	void OnApplicationQuit(){
		SoundSources = null;
		s_Instance = null;
	}

	void initSound() {
		SoundSources = new Dictionary<int, AudioSource>();
		LoopTimes = new Dictionary<int, float>();
		NextPlayTimes = new Dictionary<int, float>();
		SoundVolume = PlayerPrefs.GetFloat("GameSeVolume", 0.7f);
		// Any stored text other than "True" reads as not muted.
		IsMute = PlayerPrefs.GetString("GameSeMute", "False").Equals("True");
		SoundLocationText = "Sound/SE/";
	}

	void Update() {
		if( LoopTimes == null || LoopTimes.Count == 0 ) {
			return;
		}

		// Due numbers are gathered first because NextPlayTimes is changed in the next loop, and
		// changing a Dictionary while enumerating it can throw.
		List<int> due = new List<int>();
		foreach( KeyValuePair<int, float> next in NextPlayTimes ) {
			if( Time.time >= next.Value ) {
				due.Add( next.Key );
			}
		}

		for( int i = 0; i < due.Count; i++ ) {
			PlaySource( due[i] );
			// The next time counts from now, not from the missed time: loop 2s, due at 10.0, frame
			// at 10.3 gives 12.3, so a late frame shifts the schedule instead of playing twice.
			NextPlayTimes[ due[i] ] = Time.time + LoopTimes[ due[i] ];
		}
	}

	public void Play( int _SoundNumber ) {
		Play( _SoundNumber, SOUND_TYPE.EFFECT_TYPE, 0f );
	}

	public void Play( int _SoundNumber, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		// Muted or silent calls return before loading anything, so no source is made and no loop
		// is recorded.
		if( IsMute || SoundVolume <= 0f ) {
			return;
		}

		AudioSource source = GetSource( _SoundNumber );
		// A missing clip yields null here, which keeps PlaySource's dictionary index from failing.
		if( source == null ) {
			return;
		}

		PlaySource( _SoundNumber );

		// A zero or negative loop time plays once and leaves any loop already scheduled for this
		// number in place.
		if( _LoopTime > 0f ) {
			LoopTimes[ _SoundNumber ] = _LoopTime;
			NextPlayTimes[ _SoundNumber ] = Time.time + _LoopTime;
		}
	}

	public void Play( uint _SoundNumber, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		Play( (int)_SoundNumber, _SoundType, _LoopTime );
	}

	public void Play( SOUND_LIST _Sound, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		Play( (int)_Sound, _SoundType, _LoopTime );
	}

	public void Play( SoundList _Sound, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		Play( (int)_Sound, _SoundType, _LoopTime );
	}

	public void Play( eSoundTable _Sound, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		Play( (int)_Sound, _SoundType, _LoopTime );
	}

	public void Play( SND_EFFECT _Sound, SOUND_TYPE _SoundType, float _LoopTime = 0f ) {
		Play( (int)_Sound, _SoundType, _LoopTime );
	}

	public void BtnSoundPlay() {
		Play( BtnSoundNumber, SOUND_TYPE.EFFECT_TYPE, 0f );
	}

	public void Stop() {
		if( SoundSources == null ) {
			return;
		}

		foreach( AudioSource source in SoundSources.Values ) {
			source.Stop();
		}
		LoopTimes.Clear();
		NextPlayTimes.Clear();
	}

	public void Stop( int _SoundNumber ) {
		if( SoundSources == null ) {
			return;
		}

		AudioSource source;
		if( SoundSources.TryGetValue( _SoundNumber, out source ) ) {
			source.Stop();
		}
		// Removing an absent key is allowed, so stopping a sound that never looped just stops its
		// source.
		LoopTimes.Remove( _SoundNumber );
		NextPlayTimes.Remove( _SoundNumber );
	}

	public void SetVolume( float _VolumeNumber ) {
		SoundVolume = _VolumeNumber;
		// While muted only the stored value changes; SetMute(false) applies it later.
		if( IsMute ) {
			return;
		}

		foreach( AudioSource source in SoundSources.Values ) {
			source.volume = _VolumeNumber;
		}
	}

	public void SetMute( bool bmute ) {
		IsMute = bmute;

		foreach( AudioSource source in SoundSources.Values ) {
			source.volume = bmute ? 0.0f : SoundVolume;
			if( bmute ) {
				source.Stop();
			}
		}
		// Muting stops every source and drops all loops, so unmuting does not resume them.
		if( bmute ) {
			LoopTimes.Clear();
			NextPlayTimes.Clear();
		}
	}

	void PlaySource( int _SoundNumber ) {
		AudioSource source = SoundSources[ _SoundNumber ];
		source.volume = SoundVolume;
		// Stopping first restarts a clip that is already playing from its start rather than
		// ignoring the call.
		source.Stop();
		source.Play();
	}

	// The source prepared for a sound number; the clip is loaded the first time it is played.
	AudioSource GetSource( int _SoundNumber ) {
		AudioSource source;
		if( SoundSources.TryGetValue( _SoundNumber, out source ) ) {
			return source;
		}

		// The path is the folder plus the decimal number, so BtnSoundNumber loads "Sound/SE/2024".
		AudioClip aClip = Resources.Load( SoundLocationText + _SoundNumber ) as AudioClip;
		if( aClip == null ) {
			Debug.Log( _SoundNumber + ":: SE LOAD ERROR!!!" );
			return null;
		}

		source = gameObject.AddComponent<AudioSource>();
		source.clip = aClip;
		// Looping is driven by Update with its own interval, so the source itself never loops.
		source.loop = false;
		SoundSources[ _SoundNumber ] = source;
		return source;
	}
}
