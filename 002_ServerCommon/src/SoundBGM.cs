using UnityEngine;

public class SoundBGM : MonoBehaviour {
	private AudioSource SoundSource;
	private Transform SoundTransform;
	
	private int NowSoundNumber;
	private string NowSoundName;
	
	private bool Is3DSound;
	private Vector3 PlayPosition;
	private string SoundLocationText;
	
	
#if UNITY_WEBPLAYER && !UNITY_EDITOR
	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="_IsMusicPlaying")]
    static extern bool _IsMusicPlaying();
#endif

	static SoundBGM s_Instance = null;
    public static SoundBGM instance {
        get {
            if( s_Instance == null ) {
                s_Instance = FindObjectOfType(typeof(SoundBGM)) as SoundBGM;
            }
			
			if( s_Instance == null ) {
				GameObject container = new GameObject( "SoundBGM" );
				s_Instance = container.AddComponent( typeof( SoundBGM ) ) as SoundBGM;
				s_Instance.initSound();
			}
			
            return s_Instance;
        }
    }
	
	
	bool CheckMusicPlay() {
#if UNITY_WEBPLAYER && !UNITY_EDITOR
		return _IsMusicPlaying();
#else
		return false;
#endif
	}
	
	//어플종료시
	void OnApplicationQuit(){
		this.SoundSource = null;
		s_Instance = null;
	}
	
	void OnApplicationPause( bool _IsPause ) {
		if( _IsPause ) {
			if( CheckMusicPlay() && SoundSource != null ) {
				SoundSource.Stop();
			}
		} else {
			if( CheckMusicPlay() ) {
				if( SoundSource != null ) {
					SoundSource.Stop();
				}
			} else {
				if( NowSoundName != null ) {
					if( NowSoundName.Equals( "title_bg" ) ) {
						PlayResources( NowSoundName );
					} else {
						Resume();
					}
				} else {
					Resume();
				}
			}
		}
	}
	
	void initSound() {
		SoundSource = gameObject.AddComponent<AudioSource>();
		SoundSource.volume = 1.0f;
		SoundTransform = transform;
		NowSoundNumber = -1;
		Is3DSound = false;
		PlayPosition = Vector3.zero;
		SoundLocationText = "Assets/8_AssetBundle/Sound/BGM/";
	}
	
	public void Play( int _SoundNumber, Vector3 _PlayPosition ) {
		if( PlayerPrefs.GetString("GameBgmMute", "False").Equals("True") || PlayerPrefs.GetFloat("GameBgmVolume", 0.7f) <= 0 ) {
			SoundSource.volume = 0f;
		} else {
			SoundSource.volume = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
		}
		
		if( SoundSource.clip != null ) {
			Resources.UnloadAsset( SoundSource.clip );
		}
		
		AudioClip aClip = LoadClip( ASSET_TYPE.SOUND_BGM, SoundLocationText, ManagerCS.instance.BGM_Names[ _SoundNumber ] );
		if( aClip == null ) {
			if( ManagerCS.instance.BGM_Names[ _SoundNumber ].Contains("MapBGM_Special_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else if( ManagerCS.instance.BGM_Names[ _SoundNumber ].Contains("MapBGM_Event_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else {
				Debug.Log( _SoundNumber + ":" + ManagerCS.instance.BGM_Names[ _SoundNumber ] + ":: BGM LOAD ERROR!!!" );
				return;
			}
		}
		
		SoundSource.clip = aClip;
		SoundSource.loop = true;
		if( CheckMusicPlay() == false ) {
			SoundSource.Play();
		}
		
		SoundTransform.position = _PlayPosition;
		
		NowSoundNumber = _SoundNumber;
		NowSoundName = null;
		Is3DSound = true;
		PlayPosition = _PlayPosition;
	}
		
	public void Play( int _SoundNumber ) {
		if( PlayerPrefs.GetString("GameBgmMute", "False").Equals("True") || PlayerPrefs.GetFloat("GameBgmVolume", 0.7f) <= 0 ) {
			SoundSource.volume = 0f;
		} else {
			SoundSource.volume = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
		}
		if( SoundSource.clip != null ) {
			Resources.UnloadAsset( SoundSource.clip );
		}
		
		AudioClip aClip = LoadClip( ASSET_TYPE.SOUND_BGM, SoundLocationText, ManagerCS.instance.BGM_Names[ _SoundNumber ] );
		if( aClip == null ) {
			if( ManagerCS.instance.BGM_Names[ _SoundNumber ].Contains("MapBGM_Special_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else if( ManagerCS.instance.BGM_Names[ _SoundNumber ].Contains("MapBGM_Event_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else {
				Debug.Log( _SoundNumber + ":" + ManagerCS.instance.BGM_Names[ _SoundNumber ] + ":: BGM LOAD ERROR!!!" );
				return;
			}
		}
		
		SoundSource.clip = aClip;
		SoundSource.loop = true;
		if( CheckMusicPlay() == false ) {
			SoundSource.Play();
		}
		
		NowSoundNumber = _SoundNumber;
		NowSoundName = null;
		Is3DSound = false;
		PlayPosition = Vector3.zero;
	}
	
	public void Play( string _SoundName ) {
		if( NowSoundName == _SoundName ) {
			if( SoundSource != null && SoundSource.isPlaying == true ) {
				return;
			}
		}
		
		if( PlayerPrefs.GetString("GameBgmMute", "False").Equals("True") || PlayerPrefs.GetFloat("GameBgmVolume", 0.7f) <= 0 ) {
			SoundSource.volume = 0f;
		} else {
			SoundSource.volume = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
		}
		
		if( SoundSource.clip != null ) {
			Resources.UnloadAsset( SoundSource.clip );
		}
		
		AudioClip aClip = LoadClip( ASSET_TYPE.SOUND_BGM, SoundLocationText, _SoundName );
		if( aClip == null ) {
			if( _SoundName.Contains("MapBGM_Special_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else if( _SoundName.Contains("MapBGM_Event_Dungeon") ) {
				aClip = SetSpecialDungeonBGM();
			} else {
				Debug.Log( _SoundName + ":: BGM LOAD ERROR!!!" );
				return;
			}
		}
		
		SoundSource.clip = aClip;
		SoundSource.loop = true;
		if( CheckMusicPlay() == false ) {
			SoundSource.Play();
		}
		
		NowSoundNumber = 10000;
		NowSoundName = _SoundName;
		Is3DSound = false;
		PlayPosition = Vector3.zero;
	}
	
	
	public void PlayResources( string _SoundName ) {
		if( PlayerPrefs.GetString("GameBgmMute", "False").Equals("True") || PlayerPrefs.GetFloat("GameBgmVolume", 0.7f) <= 0 ) {
			SoundSource.volume = 0f;
		} else {
			SoundSource.volume = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
		}
		
		if( SoundSource.clip != null ) {
			Resources.UnloadAsset( SoundSource.clip );
		}
		
		AudioClip aClip = Resources.Load("Starter/" + _SoundName) as AudioClip;
		if( aClip == null ) {
			Debug.Log( _SoundName + ":: BGM LOAD ERROR!!!" );
			return;
		}
		
		SoundSource.clip = aClip;
		SoundSource.loop = true;
		if( CheckMusicPlay() == false ) {
			SoundSource.Play();
		}
		
		NowSoundNumber = 10000;
		NowSoundName = _SoundName;
		Is3DSound = false;
		PlayPosition = Vector3.zero;
	}
	
	public void Stop() {
		if( SoundSource == null ) {
			return;
		}
		
		SoundSource.Stop();
		NowSoundNumber = -1;
	}
	
	public bool IsPlaying() {
		if( SoundSource == null ) {
			return false;
		}
		
		return SoundSource.isPlaying;
	}
	
	public void Pause() {
		if( SoundSource == null ) {
			return;
		}
		
		SoundSource.Pause();
	}
	
	public void Resume() {
		if( SoundSource == null ) {
			return;
		}
		
		if( NowSoundNumber == 10000 ) {
			Play( NowSoundName );
		} else if( NowSoundNumber > -1 ) {
			if( Is3DSound == true ) {
				Play( NowSoundNumber, PlayPosition );
			} else {
				Play( NowSoundNumber );
			}
		}
	}
	
	public void SetVolume( float _VolumeNumber ) {
		if( PlayerPrefs.GetString("GameBgmMute", "False").Equals("False") ) {
			SoundSource.volume = _VolumeNumber;
		}
	}
	
	public void SetMute(bool bmute)
	{
		SoundSource.volume =  bmute ? 0.0f : PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
	}
	
	public float GetVolume() {
		return SoundSource.volume;
	}
	
	public int GetBgmNumber( string _MapName ) {
		int sIndex = 0;
		
		sIndex = _MapName.IndexOf("_boss");
		if( sIndex > -1 ) {
			Stop();
			return ManagerCS.instance.BGM_Names.Length - 1;
		}
		
		for( int i=0; i < ManagerCS.instance.MapFolders.Length; i ++ ) {
			sIndex = _MapName.IndexOf(ManagerCS.instance.MapFolders[i]);
			if( sIndex > -1 ) {
				return i;
			}
		}
		
		return 0;
	}
	
	AudioClip SetSpecialDungeonBGM() {
		int rInt = Random.Range(0, 6);
		
		AudioClip aClip = LoadClip( ASSET_TYPE.SOUND_BGM, SoundLocationText, ManagerCS.instance.BGM_Names[rInt] );
		
		return aClip;
	}
	
	AudioClip LoadClip( ASSET_TYPE _assettype, string _directory, string _path, string _extension = "wav" ) {
		AudioClip aClip = null;
	#if UNITY_EDITOR
		aClip = ManagerCS.instance.Asset_Datas[ (int)_assettype ].Load( _path ) as AudioClip;
	#else
		aClip = ManagerCS.instance.Asset_Datas[ (int)_assettype ].Load( _path ) as AudioClip;
	#endif
		
		return aClip;
	}
}
