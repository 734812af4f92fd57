/*
 * Shows how a pet's level and experience change after a power-up, animating the displayed level, a
 * gauge and a percentage label from a starting value (p_ fields) to a final value (n_ fields).
 * Update drives a small state machine: SETDATA copies the start into the t_ fields, then either
 * draws the final result at once or starts iTween animations that write into t_exp every frame
 * while Update redraws the widgets. When a level is crossed, iTween's completion callback chains
 * ReStartGaugeAni, which raises t_level and plays level-up effects until the final level is
 * reached. Callers set the p_ and n_ fields before Start runs and poll CompleteAnimaition to learn
 * when the animation has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetResultInPowerUP : MonoBehaviour {

    /// <summary>
    /// When true, Start clears the widgets and jumps straight to RESULTEND, so no animation runs.
    /// </summary>
    [HideInInspector]
       public bool b_blank = false;

    [HideInInspector]
        public int petidx;
    [HideInInspector]
        public int p_level;
    [HideInInspector]
        public float p_exp;
    [HideInInspector]
        public int n_level;
    [HideInInspector]
        public float n_exp;

    /// <summary>
    /// The t_ fields hold the level and experience currently on screen; the tween moves t_exp
    /// toward t_exp_max, which is either the next level's need or the final n_exp.
    /// </summary>
    [HideInInspector]
        public int t_level;
    [HideInInspector]
        public float t_exp;
    [HideInInspector]
        public float t_exp_max;

    public UILabel name;
    public UILabel level;
    public UILabel percentage;
    public UISlider gauge;
    public GameObject levelup;

    public GameObject eff_exp;
    public GameObject eff_bar;
    public GameObject eff_levelup;
    public GameObject eff_lucky;
    public GameObject eff_big_lucky;
    public GameObject eff_level;
    

    public enum PetResultState
    {
        IDLE,
        SETDATA,
        CALCDATA,
        RESULTEND
    };

    PetResultState State;
    /// <summary>
    /// Seconds a full gauge takes to fill; each tween's duration is scaled by the share of the
    /// gauge it covers.
    /// </summary>
    private float gaugeTime = 1.0f;

    void Start()
    {
        if (b_blank)
        {
            level.text = string.Empty;
            percentage.text = string.Empty;
            gauge.value = 0f;
            SetPetResultState(PetResultState.RESULTEND);
        }
        else
            SetPetResultState(PetResultState.SETDATA);
    }

    void Update()
    {
        // In SETDATA, if start and target already match, the result is drawn once with no tween;
        // otherwise the tween starts and CALCDATA redraws every frame until t_ matches n_ or the
        // tween's completion callback sets RESULTEND.
        switch (State)
        {
            case PetResultState.SETDATA:
                if (CheckData())
                {
                    UpdateData();
                    SetPetResultState(PetResultState.RESULTEND);
                }
                else
                {
                    StartGaugeAni();
                    SetPetResultState(PetResultState.CALCDATA);
                }
                break;
            case PetResultState.CALCDATA:
                UpdateData();
                if (CheckData())
                    SetPetResultState(PetResultState.RESULTEND);
                break;
        }
    }

    /// <summary>
    /// Besides reporting completion, this turns off the experience particle emission, so polling it
    /// after the end also stops that effect.
    /// </summary>
    public bool CompleteAnimaition()
    {
        if (State == PetResultState.RESULTEND)
        {
            eff_exp.GetComponent<ParticleSystem>().enableEmission = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resetting State to IDLE lets a later SetPetResultState(SETDATA) run its setup again, because
    /// SetPetResultState ignores a state equal to the current one.
    /// </summary>
    public void Init()
    {
        State = PetResultState.IDLE;

        t_level = 0;
        t_exp_max = 0f;
        t_exp = 0f;
        petidx = 0;
        p_level = 0;
        p_exp = 0f;
        n_level = 0;
        n_exp = 0f;
    }

    private bool CheckData()
    {
        if (t_level != n_level)
            return false;
        if (t_exp != n_exp)
            return false;
        return true;
    }

    /// <summary>
    /// On the final level the tween target is n_exp; otherwise it is the experience needed for the
    /// next level (t_level + 1), or 0 when the table has no such row.
    /// </summary>
    private float GetMaxExp()
    {
        float maxExp = 0;
        if (t_level == n_level)
            maxExp = n_exp;
        else
        {
            int maxexp = 0;
            ServerCommon.DataTables.Pets.PetEnchantStats stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(petidx, t_level + 1);
            if (stat != null)
                maxexp = (int)stat.needExp;
            maxExp = maxexp;
        }
        return maxExp;
    }

    /// <summary>
    /// Returning early on an unchanged state keeps SETDATA from resetting t_ back to the start
    /// values while an animation is running.
    /// </summary>
    public void SetPetResultState(PetResultState state)
    {
        if (State == state)
            return;

        State = state;

        switch (state)
        {
            case PetResultState.SETDATA:
                t_level = p_level;
                t_exp = p_exp;
                t_exp_max = GetMaxExp();
                UpdateData();
                break;
            case PetResultState.CALCDATA:
                break;
        }
    }

    void StartGaugeAni()
    {
        eff_exp.SetActive(true);
        eff_exp.GetComponent<ParticleSystem>().enableEmission = true;
        int maxexp = 0;
        ServerCommon.DataTables.Pets.PetEnchantStats stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(petidx, t_level + 1);
        if (stat != null)
            maxexp = (int)stat.needExp;
        // Duration is the distance to cover divided by the next level's full need, times
        // gaugeTime; for example 30 to 100 with a need of 100 takes 0.7 seconds.
        float aniTime = Mathf.Abs(t_exp - t_exp_max) / maxexp * gaugeTime;
        // On the same level the tween ends the result directly; otherwise it fills the bar and
        // then hands over to ReStartGaugeAni for the level-up chain.
        if (t_level == n_level)
            iTween.ValueTo(gameObject, iTween.Hash("from", t_exp,
                                     "to", t_exp_max,
                                     "time", aniTime,
                                     "onupdate", "UpdateTweenValue",
                                     "oncomplete", "SetPetResultState",
                                     "oncompleteparams", PetResultState.RESULTEND));
        else
            iTween.ValueTo(gameObject, iTween.Hash("from", t_exp,
                                     "to", t_exp_max,
                                     "time", aniTime,
                                     "onupdate", "UpdateTweenValue",
                                     "oncomplete", "ReStartGaugeAni"));
    }

    /// <summary>
    /// Example: from level 3 to level 5 with n_exp 40, the first tween fills level 3's bar, this
    /// raises to 4 and fills to the need for level 5, then raises to 5, recurses into the first
    /// branch and tweens 0 to 40 before RESULTEND.
    /// </summary>
    private void ReStartGaugeAni()
    {
        if (t_level == n_level)
        {
            t_exp = 0;
            t_exp_max = GetMaxExp();
            int maxexp = 0;
            ServerCommon.DataTables.Pets.PetEnchantStats stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(petidx, t_level + 1);
            if (stat != null)
                maxexp = (int)stat.needExp;
            float aniTime = Mathf.Abs(t_exp - t_exp_max) / maxexp * gaugeTime;
            iTween.ValueTo(gameObject, iTween.Hash("from", t_exp,
                                    "to", t_exp_max,
                                    "time", aniTime,
                                    "onupdate", "UpdateTweenValue",
                                    "oncomplete", "SetPetResultState",
                                    "oncompleteparams", PetResultState.RESULTEND));
        }
        else
        {
            // Each pass through here counts as one level gained and plays one level-up effect.
            t_level++;
            LeveUp_Eff_load(false);
            if (t_level == n_level)
            {
                ReStartGaugeAni();
            }
            else
            {
                t_exp = 0;
                t_exp_max = GetMaxExp();
                int maxexp = 0;
                ServerCommon.DataTables.Pets.PetEnchantStats stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(petidx, t_level + 1);
                if (stat != null)
                    maxexp = (int)stat.needExp;
                float aniTime = Mathf.Abs(t_exp - t_exp_max) / maxexp * gaugeTime;
                iTween.ValueTo(gameObject, iTween.Hash("from", t_exp,
                                         "to", t_exp_max,
                                         "time", aniTime,
                                         "onupdate", "UpdateTweenValue",
                                         "oncomplete", "ReStartGaugeAni"));
            }
        }
    }
    /// <summary>
    /// Only Rare and Supper spawn an effect; any other result only writes the log line.
    /// </summary>
    public void Lucky_Eff_load(ServerCommon.ExpMulResult res)
    {
        Debug.Log ("------" + res);
        if (res == ServerCommon.ExpMulResult.Rare)
        {
            Eff_load(eff_lucky);
        }
        else if(res == ServerCommon.ExpMulResult.Supper)
        {
            Eff_load(eff_big_lucky);
        }
       
    }
    void LeveUp_Eff_load(bool big_lucky)
    {
        SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE);
        Eff_load(eff_level);

        // Turning the bar effect off and on again makes it go through enabling once more, so it
        // replays on each level-up.
        eff_bar.SetActive(false);
        eff_bar.SetActive(true);
    }
    
    /// <summary>
    /// The template's local position and scale are read first and written back after reparenting,
    /// because setting transform.parent keeps the clone's world placement rather than its local
    /// values.
    /// </summary>
    void Eff_load(GameObject eff)
    {
        Vector3 v3_eff_pos = eff.transform.localPosition;
        Vector3 v3_eff_scale = eff.transform.localScale;
        GameObject obj_eff = (GameObject)Instantiate(eff);
        obj_eff.transform.parent = eff_levelup.transform;

        obj_eff.transform.localPosition = v3_eff_pos;
        obj_eff.transform.localScale = v3_eff_scale;
        // Each clone is destroyed two seconds after it is spawned, so repeated level-ups do not
        // pile up objects.
        StartCoroutine(LevelUp_Eff_remove(obj_eff));
    }
    System.Collections.IEnumerator LevelUp_Eff_remove(GameObject obj)
    {
        yield return new WaitForSeconds(2.0f);
        Destroy(obj);
    }
    /// <summary>
    /// iTween's onupdate target: it only stores the value, and Update's redraw shows it.
    /// </summary>
    void UpdateTweenValue(float value)
    {
        t_exp = value;
    }

    private void UpdateData()
    {
        int maxexp = 0;
        ServerCommon.DataTables.Pets.PetEnchantStats stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(petidx, t_level + 1);
        if (stat != null)
            maxexp = (int)stat.needExp;

        level.text = SSLocalization.Format("heroUpgrade", 1, t_level, TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel (petidx));
        percentage.text = Mathf.CeilToInt(t_exp).ToString() + "/" + maxexp.ToString();
        // A need of 0 (no row for the next level) shows a full gauge instead of dividing by zero.
        if (maxexp == 0)
            gauge.value = 1f;
        else
            gauge.value = t_exp / maxexp;
        // The experience effect rides along the bar: with a background width of 300 and a gauge of
        // 0.5 it sits at x = 150.
        float temp = gauge.backgroundWidget.width * gauge.value;

        eff_exp.transform.localPosition = Vector3.right * temp;
    }
}
