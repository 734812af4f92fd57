/*
 * Plays looping background music through a single AudioSource on a singleton object. instance
 * finds an existing component in the scene or creates one, and makes sure it has a source. Play
 * applies the mute and volume saved in PlayerPrefs and unloads the previous clip. It then loads
 * the new clip through ManagerCS asset data and records its name so that Resume can play it again.
 * Most other methods return early when there is no source.
 */
using UnityEngine;

public class SoundAnnounce : UnityEngine.MonoBehaviour
{
    AudioSource SoundSource;
    /// <summary>
    /// -1 means stopped; Play sets 10000, and the value is only compared against -1 in Resume.
    /// </summary>
    int NowSoundNumber;
    string NowSoundName;
    string SoundLocationText;

    static SoundAnnounce s_Instance = null;

    public static SoundAnnounce instance
    {
        get
        {
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(SoundAnnounce)) as SoundAnnounce;
                // A component found in the scene gets a source only if it has none yet.
                if (s_Instance != null && s_Instance.SoundSource == null)
                    s_Instance.initSound();
            }

            if(s_Instance == null)
            {
                GameObject goSigleton = new GameObject("SoundBGM");
                s_Instance = goSigleton.AddComponent(typeof(SoundAnnounce)) as SoundAnnounce;
                // A created instance runs initSound here; one found in the scene gets its
                // AudioSource above.
                s_Instance.initSound();
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit() 
    {
        SoundSource = null;
        // Clears the static reference so any later access searches or creates again.
        s_Instance = null;
    }

    /// <summary>
    /// Adds a new AudioSource on every call, so it relies on the callers in instance to run it only
    /// when none is set.
    /// </summary>
    void initSound()
    {
        SoundSource = this.gameObject.AddComponent<AudioSource>();
        SoundSource.volume = 1.0f;
        NowSoundNumber = -1;
        SoundLocationText = "Assets/8_AssetBundle/Sound/BGM/";
    }

    // BGM 재생자
    public void Play(string _SoundName)
    {
        // 음소거 예외처리
        if (PlayerPrefs.GetString("GameBgmMute", "False") == "True")
            SoundSource.volume = 0;
        else
        {
            // A saved volume of 0 or below plays silently, and 0.7 is used when no value is saved.
            if (PlayerPrefs.GetFloat("GameBgmVolume", 0.7f) <= 0)
                SoundSource.volume = 0;
            else
                SoundSource.volume = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
        }
        // BGM Unload
        if (SoundSource.clip != null)
            Resources.UnloadAsset(SoundSource.clip);

        AudioClip NewClip = LoadClip
                            (
                                        ASSET_TYPE.SOUND_BGM            // 사운드 BGM은 사운드 리소스에서 검색
                                        ,SoundLocationText              // BGM 리소스의 폴더위치
                                        ,_SoundName                     // BGM 리소스 File 이름
                                        ,"wav"                          // 리소스 파일 타입
                            );

        if(NewClip == null)
        {
            Debug.Log(_SoundName + ":: BGM LOAD ERROR!!!");
            return;
        }
            
        
        // 사운드 출력
        SoundSource.clip = NewClip;
        SoundSource.loop = true;                // 반복
        SoundSource.Play();           // 재생
        NowSoundNumber = 10000;
        NowSoundName = _SoundName;

    }
    
    
    // BGM 사운드 출력 중지
    public void Stop()
    {
        if (SoundSource == null)
            return;
        SoundSource.Stop();
        NowSoundNumber = -1;
    }

    // BGM 사운드 출력 상태 확인
    public bool IsPlaying()
    {
        if (SoundSource == null)
            return false;
        return SoundSource.isPlaying;
    }
    

    // BGM 사운드 일시 정지
    public void Pause()
    {
        if (SoundSource == null)
            return;
        SoundSource.Pause();
    }


    // BGM 사운드 일시 정지 후 재시작
    public void Resume()
    {
        if (SoundSource == null)
            return;
        // Resume goes through Play, which loads the clip again and starts it from the beginning.
        if(NowSoundNumber > -1)
            Play(NowSoundName); 
    }

 

    // 볼륨 조절
    public void SetVolume(float _VolumeNumber)
    {        
        // Ignored while mute is saved as on, and the new volume is not written to PlayerPrefs.
        if(PlayerPrefs.GetString("GameBgmMute", "False") == "False")
            SoundSource.volume = _VolumeNumber;
    }


    // 볼륨 끄기
    public void SetMute(bool bmute)
    {
        // Unmuting restores the saved volume, not the one last passed to SetVolume.
        SoundSource.volume = bmute ? 0f : PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
    }

    public float GetVolume()
    {
        return SoundSource.volume;
    }
    

    // 리소스에서 클립 로딩
    protected AudioClip LoadClip(ASSET_TYPE _assettype ,string _directory, string _path, string _extension = "wav")    
    {
        AudioClip NewClip = null;
        NewClip = ManagerCS.instance.Asset_Datas[(int)_assettype].Load( _path ) as AudioClip ;

        return NewClip;
    }
}
