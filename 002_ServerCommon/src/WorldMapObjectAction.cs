/*
 * Shows a hero or pet model in the lobby or world map and keeps it animating. The Instane methods
 * dress this object with a skin, tag it LEADER, start an animation by lobby type, optionally apply
 * a toon texture and cubemap, and add a ShaderLoad component. They must run before SetActionStart,
 * which needs WorldMapObject. Update then restarts a run loop or the idle coroutine whenever the
 * recorded clip stops. SetActionStart plays one-off actions and blocks new ones until the clip
 * length has passed, unless immediate play is requested.
 */
using UnityEngine;
using System.Collections;

public class WorldMapObjectAction : MonoBehaviour
{
    /// <summary>
    /// The Instane methods set this to the component's own GameObject, and every animation call
    /// goes through that object's Animation component.
    /// </summary>
    GameObject WorldMapObject;
    string CurrentAnimationName = null;

    /// <summary>
    /// True while a SetActionStart clip is still within its length; WaitAction clears it.
    /// </summary>
    bool bActionNow = false;
    bool bAnimation_ImmediatelyPlay = false;

    void OnEnable()
    {
        // A re-enabled object starts with no action in progress and in the normal restart mode.
        bActionNow = false;
        bAnimation_ImmediatelyPlay = false;
    }

    void Update()
    {
        UpdateLobbyAnimation();
    }

    public void Instane_HeroAnimation(int _HeroIndex, int _CosIndex, LOBBY_ANIMATION_TYPE _anitype, Texture _toonTex = null)
    {
        GameObject Hero_Copy = ManagerCS.instance.GetHeroSkin(_HeroIndex, _CosIndex);

        WorldMapObject = this.gameObject;
        this.transform.tag = "LEADER";
  
        SetCostumeObject(Hero_Copy);
       
        // The first of these names found in the object's name sets the scale, so a name containing
        // Despair is scaled to 0.5. Other heroes keep their current scale.
        string[] heroNames = new string[4] { "Tyrant", "Despair", "Chaos", "Demolish" };
        float[] heroScales = new float[4] { 0.4f, 0.5f, 0.6f, 0.4f };
        for(int i = 0; i < heroNames.Length; i++)
        {
            if(WorldMapObject.name.Contains(heroNames[i]) == true)
            { 
                this.transform.localScale = Vector3.one * heroScales[i];
                break;
            }
        }


        switch (_anitype)
        {
            case LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE:
                // The coroutine is started by name so that StopCoroutine with the same name can
                // end it.
                StartCoroutine("CorutineLobbyIdleAnimation");
                break;

            case LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE:
                // Stops any pending switch to Idle so that it cannot replace the run loop.
                StopCoroutine("CorutineLobbyIdleAnimation");
                  SetAnimation("Run", WrapMode.Loop);
                break;

            case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE:
                SetAnimation("Battle_Idle", WrapMode.Loop);
                break;
        }


        Hero_Copy = null;
      
        //라이트맵 적용.
        if (_toonTex != null)
        {
            InitLobbyCubeMap(_toonTex);
        }

        WorldMapObject.AddComponent<ShaderLoad>();
    }

    public void Instane_PetAnimation(int _PetIdx, int _CosIndex, LOBBY_ANIMATION_TYPE _anitype, Texture _toonTex = null)
    {
        GameObject Pet_Copy = ManagerCS.instance.GetPetSkin(_PetIdx);

        WorldMapObject = this.gameObject;
        this.transform.tag = "LEADER";

        SetCostumeObject(Pet_Copy);

        switch (_anitype)
        {
            case LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE:
                StartCoroutine("CorutineLobbyIdleAnimation");
                break;

            case LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE:
                StopCoroutine("CorutineLobbyIdleAnimation");
                SetAnimation("Run", WrapMode.Loop);
                break;

            case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE:
                SetAnimation("Battle_Idle", WrapMode.Loop);
                break;
        }


        Pet_Copy = null;

        //라이트맵 적용.
        if (_toonTex != null)
        {
            InitLobbyCubeMap(_toonTex);
        }

        WorldMapObject.AddComponent<ShaderLoad>();
    }

    public void InitLobbyCubeMap(Texture _temTexture)
    {
        // Sets the toon light texture on the shared manager before each renderer's cubemap is
        // changed.
        ManagerCS.instance.setToonLightTexture(_temTexture);

        // GetComponentsInChildren includes this object itself, so its own renderer is changed too.
        Transform[] _meshs = this.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < _meshs.Length; i++)
        {
            if (_meshs[i].renderer != null)
            {
                ManagerCS.instance.ChangeCubemap(_meshs[i].gameObject);
            }
        }
    }

    IEnumerator CorutineLobbyIdleAnimation()
    {
        SetAnimation("Battle_Idle", WrapMode.Loop);
        // Plays Battle_Idle for a random 2 to 8 seconds, then plays Idle once; when Idle ends,
        // Update may start this coroutine again.
        float _Random = Random.Range(2.0f, 8.0f);
        yield return new WaitForSeconds(_Random);
        SetAnimation("Idle", WrapMode.Once);
    }

    void SetAnimation(string motionName, WrapMode motionWrap)
    {
        AnimationClip clip = WorldMapObject.animation.GetClip(motionName);
        // A missing clip leaves both the current animation and CurrentAnimationName unchanged.
        if (clip == null)
        {
            return;
        }

        WorldMapObject.animation.CrossFade(motionName, 0.2f);
        WorldMapObject.animation.wrapMode = motionWrap;
        WorldMapObject.animation[motionName].speed = 1.0f;
        // AlwaysAnimate keeps the clip running even when the object is off screen.
        WorldMapObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

        CurrentAnimationName = motionName;
    }

    public void SetActionStart(string motionName, WrapMode motionWrap, bool bImmediatelyPlay = false)
    {
        // The flag is stored before the busy check, so even a rejected call switches Update's
        // mode.
        bAnimation_ImmediatelyPlay = bImmediatelyPlay;
        if (bAnimation_ImmediatelyPlay == false && bActionNow == true)
        {
            return;
        }

        AnimationClip clip = WorldMapObject.animation.GetClip(motionName);
        if (clip == null)
        {
            return;
        }

        bActionNow = true;

        // Clears bActionNow one clip length from now. A looping wrap mode keeps playing after
        // that, but new actions are accepted again.
        StartCoroutine( WaitAction(clip.length) );

        WorldMapObject.animation.CrossFade(motionName, 0.2f);
        WorldMapObject.animation.wrapMode = motionWrap;
        WorldMapObject.animation[motionName].speed = 1.0f;
        WorldMapObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

        CurrentAnimationName = motionName;
    }

    IEnumerator WaitAction(float _AniLength)
    {
        yield return new WaitForSeconds(_AniLength);

        bActionNow = false;
    }

    public void SetCostumeObject(GameObject _CostumeResource)
    {
        // A null costume resource changes nothing.
        if (_CostumeResource != null)
        {
            ClothChangeCS _ClothChangeCS = WorldMapObject.GetComponentInChildren<ClothChangeCS>();

            if (_ClothChangeCS == null)
            {
                // When the hierarchy has no ClothChangeCS, a new child GameObject named after the
                // costume is created to hold one.
                _ClothChangeCS = new GameObject() { transform = { parent = WorldMapObject.transform }, name = _CostumeResource.name }.AddComponent<ClothChangeCS>();
            }
            else
            {
                _ClothChangeCS.transform.name = _CostumeResource.name;

            }

            _ClothChangeCS.SetHeroCostume(WorldMapObject, _CostumeResource);
        }
    }

    //로비 Animation 관련.
    void UpdateLobbyAnimation()
    {
        if (string.IsNullOrEmpty(CurrentAnimationName))
        {
            return;
        }

        // In the normal mode, Update acts only once the recorded clip has stopped. Note that
        // animation.clip is the component's default clip, not necessarily the clip that was last
        // played.
        if (bAnimation_ImmediatelyPlay == false)
        {
            if (WorldMapObject.animation.IsPlaying(CurrentAnimationName) == false)
            {
                if (WorldMapObject.animation.clip.name.Equals("Run") == true)
                {
                    //뛰고 있는 중이니까... 강제로 뛰어 다니는걸 실행시켜주자...
                    SetAnimation("Run", WrapMode.Loop);
                }
                else
                {
                    //재생된 클립이 계속된다...
                    StartCoroutine("CorutineLobbyIdleAnimation");
                }
            }

            return;
        }

        // In immediate mode, a default clip named Run is crossfaded again every frame; otherwise
        // the idle coroutine restarts once the recorded clip stops.
        if (WorldMapObject.animation.clip.name.Equals("Run") == true)
        {
            //뛰고 있는 중이니까... 강제로 뛰어 다니는걸 실행시켜주자...
            SetAnimation("Run", WrapMode.Loop);
        }
        else
        {
            if (WorldMapObject.animation.IsPlaying(CurrentAnimationName) == false)
            {
                StartCoroutine("CorutineLobbyIdleAnimation");
            }
        }
    }
}
