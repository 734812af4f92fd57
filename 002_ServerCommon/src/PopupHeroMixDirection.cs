/*
 * Plays the hero-mix result effect, driven by one timer in Update that only advances while the
 * explosion object is active. Quad effect meshes switch off one by one at fixed times, a mix sound
 * plays once after 1.2 seconds, and at five seconds the mixed hero's model, grade stars and name
 * are shown with a completion sound. Awake must run first to raise render queues and find the
 * model view.
 */
using UnityEngine;

public class PopupHeroMixDirection : MonoBehaviour
{
    float e_explosionTime;
    /// <summary>
    /// Shared clock for the quad, sound and reveal checks; it is reset to 0 at the reveal and then
    /// stays 0 because the explosion is switched off.
    /// </summary>
    float timer;

    public GameObject mixCompleteObj;

    public GameObject[] quadObj;
    public GameObject e_explosion;

    private CharModelViewUI characterView;
    private GameObject characterViewObj;
    private UIController _uiController;

    private Transform[] characterTrans;

    private bool bEffectSoundFirst = false;
    private bool bMixCompleteSoudFirst = false;

    /// <summary>
    /// Added to each effect material's existing renderQueue, so every effect draws one step later
    /// than its base value.
    /// </summary>
    private int RenderQueue = 1;  // 렌더큐 값

    /// <summary>
    /// Off times in seconds, indexed like quadObj, so quadObj needs at most six elements; all are
    /// below the 5-second reveal.
    /// </summary>
    private float[] quadDestroyTime = new float[6];

    private float EffectStartTime = 1.2f;


    /// <summary>
    /// Unity - Awake
    /// </summary>
    private void Awake()
    {
        #region Asset Find
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        #endregion

        #region quad Mesh ( 업그레이드 이팩트 )
        quadDestroyTime[0] = 3;
        quadDestroyTime[1] = 3.05f;
        quadDestroyTime[2] = 3.3f;
        quadDestroyTime[3] = 3.35f;
        quadDestroyTime[4] = 3.45f;
        quadDestroyTime[5] = 3.5f;

        for (int i = 0; i < quadObj.Length; i++)
        {
            quadObj[i].transform.renderer.material.renderQueue += RenderQueue;
        }
        #endregion

        #region 폭발 메쉬 (업그레이드 이팩트	)
        e_explosionTime = 5.0f;

        // 업그레이드 이펙트
        e_explosion.transform.renderer.material.renderQueue += this.RenderQueue;

        characterView = transform.Find("CharacterModelView/Camera/CharPosition").gameObject.GetComponent<CharModelViewUI>();
        characterViewObj = transform.Find("CharacterModelView").gameObject;
        #endregion
    }

    /// <summary>
    /// Unity - Start
    /// </summary>
    void Start()
    {
        ManagerCS.instance.RenewalGuideQuestUpdate();
        ManagerCS.instance.MissionNoticePopup();
    }

    private void StartMixEffectSound()
    {
        // Update calls this every frame once timer passes 1.2, so the flag makes sound 2029 play
        // once.
        if (bEffectSoundFirst)
            return;

        bEffectSoundFirst = true;

        SoundPlay.instance.Play(2029, SOUND_TYPE.EFFECT_TYPE);
    }

    /// <summary>
    /// Unity - Update
    /// </summary>
    void Update()
    {
        for (int i = 0; i < quadObj.Length; i++)
        {
            // Example: at timer 3.1 quads 0 and 1 (3, 3.05) are off while quads 2 to 5 still show.
            if (quadObj[i].gameObject.activeSelf == true && quadDestroyTime[i] < timer)
            {
                quadObj[i].SetActive(false);
            }
        }

        if (timer > EffectStartTime)
        {
            StartMixEffectSound();
        }

        if (true == e_explosion.gameObject.activeSelf)
        {
            timer += Time.deltaTime;

            if (e_explosionTime < timer)
            {
                characterView.MakeModel(_uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo.HeroMixSettingList.heroid, 0, 0L);
                characterTrans = characterView.GetComponentsInChildren<Transform>();
                // The root's layer is copied to every child Transform, and GetComponentsInChildren
                // also returns the root itself.
                characterView.transform.gameObject.layer = LayerMask.NameToLayer("UI");
                for (int i = 0; i < characterTrans.Length; i++)
                {
                    characterTrans[i].gameObject.layer = characterView.transform.gameObject.layer;
                }

                mixCompleteObj.SetActive(true);
                mixCompleteObj.transform.Find("grade_star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _uiController.heroMixLeftBoard_SaveInfo.saveHeroBases.grade);
                mixCompleteObj.transform.Find("grade_star").GetComponent<UISprite>().MakePixelPerfect();
                mixCompleteObj.transform.Find("heroname_back/hero_name").GetComponent<UILabel>().text = _uiController.heroMixLeftBoard_SaveInfo.saveHeroBases.heroname;
                MixCompleteSoudPlay();

                // 이팩트
                e_explosion.SetActive(false);

                // With e_explosion inactive, the timer no longer advances, so the reveal runs only
                // once.
                timer = 0.0f;
            }
        }
    }

    private void MixCompleteSoudPlay()
    {
        if (bMixCompleteSoudFirst)
            return;

        bMixCompleteSoudFirst = true;
        SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE);
    }

}
