/*
 * Animates one pet's level and experience gauge from a start (p_level, p_exp) to a target
 * (n_level, n_exp). The t_ fields hold the values currently shown; Start puts the object into
 * SETDATA, or straight into RESULTEND when b_blank is set. Update waits waitTime seconds, then
 * either draws the target directly or starts an iTween chain that fills the gauge one level at a
 * time. In CALCDATA it redraws each frame until the shown values equal the target. iTween calls
 * UpdateTweenValue, ReStartGaugeAni and SetHeroResultState by name, so those names must stay as
 * they are.
 */
using UnityEngine;

public class PetResult : MonoBehaviour 
{
    /// <summary>
    /// When true, the slot shows an empty label and gauge and never animates.
    /// </summary>
    public bool b_blank = false;

    public int hidx = 0;

    public int p_level = 1;

    public float p_exp = 0;

    public int n_level = 0;

    public float n_exp = 0;

    /// <summary>
    /// Level and exp currently drawn; they move from the p_ values toward the n_ values.
    /// </summary>
    public int t_level = 0;

    public float t_exp = 0;

    /// <summary>
    /// Value the running tween ends at, computed by GetMaxExp.
    /// </summary>
    public float t_exp_max = 0;

    public UILabel level;

    public UIProgressBar gauge;

    public GameObject levelup;    

    /// <summary>
    /// Delay in seconds before the gauge starts; Update counts it down to 0.
    /// </summary>
    public float waitTime = 2.5f;

    PetResultState State = PetResultState.IDLE;

    bool bStartGauge = false;

    /// <summary>
    /// Duration in seconds of each per-level tween.
    /// </summary>
    float timescale = 0.5f;

    public enum PetResultState { IDLE = 0, SETDATA = 1, CALCDATA = 2, RESULTEND = 3 }

	// Use this for initialization
	void Start () 
    {
        bStartGauge = false;

        if (b_blank)
        {
            level.text = string.Empty;
            gauge.value = 0;
            SetHeroResultState(PetResultState.RESULTEND);
        }
        else
        {            
            SetHeroResultState(PetResultState.SETDATA);
        }
        
	}

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {
            case PetResultState.SETDATA:
                {
                    if (bStartGauge == false)
                    {
                        waitTime -= Time.deltaTime;
                        if (waitTime <= 0.0f)
                        {
                            waitTime = 0.0f;
                            bStartGauge = true;
                        }
                    }
                    else
                    {
                        // If start and target are already equal, the final values are drawn and no
                        // tween runs.
                        if (CheckData() == true)
                        {
                            UpdateData();

                            SetHeroResultState(PetResultState.RESULTEND);
                        }
                        else
                        {
                            StartGaugeAni();

                            SetHeroResultState(PetResultState.CALCDATA);
                        }
                    }
                }
                break;

            case PetResultState.CALCDATA:
                {
                    // Redraws every frame from t_exp, which the tween updates; ends once both
                    // level and exp equal the target.
                    UpdateData();
                    if (CheckData() == true)
                    {
                        SetHeroResultState(PetResultState.RESULTEND);
                    }
                }
                break;

            case PetResultState.RESULTEND:
                {
                }
                break;
        }
    }

    /// <summary>
    /// True only when the shown level and exp exactly equal the target values.
    /// </summary>
    bool CheckData()
    {
        if (t_level != n_level)
            return false;

        if (t_exp != n_exp)
            return false;

        return true;
    }

    /// <summary>
    /// End value for the tween at the shown level: the target exp on the final level, otherwise the
    /// level's full requirement from HeroTable.GetNeedExp.
    /// </summary>
    float GetMaxExp()
    {
        float max = 0.0f;
        if (t_level == n_level)
        {
            max = n_exp;
        }
        else
        {
            int n_maxexp = 0;
            TableManagerCS.instance.HeroTable.GetNeedExp(hidx, t_level, ref n_maxexp);
            max = n_maxexp;
        }

        return max;
    }

    /// <summary>
    /// Ignores a request for the current state, so the copy of the p_ values in SETDATA runs only
    /// on first entry.
    /// </summary>
    public void SetHeroResultState(PetResultState state)
    {
        if (State == state)
            return;

        State = state;

        switch (state)
        {
            case PetResultState.SETDATA:
                {
                    t_level = p_level;
                    t_exp = p_exp;
                    t_exp_max = GetMaxExp();

                    UpdateData();
                }
                break;

            case PetResultState.CALCDATA:
                {
                }
                break;

            case PetResultState.RESULTEND:
                {
                }
                break;
        }
    }    

    /// <summary>
    /// On the final level the tween ends in RESULTEND; otherwise it ends in ReStartGaugeAni, which
    /// moves on to the next level.
    /// </summary>
    void StartGaugeAni()
    {
        if (t_level == n_level)
        {
            iTween.ValueTo(gameObject, iTween.Hash(
               "from", t_exp,
               "to", t_exp_max,
               "time", timescale,
               "onupdate", "UpdateTweenValue",
               "oncomplete", "SetHeroResultState",
               "oncompleteparams", PetResultState.RESULTEND));
        }
        else
        {
            iTween.ValueTo(gameObject, iTween.Hash(
               "from", t_exp,
               "to", t_exp_max,
               "time", timescale,
               "onupdate", "UpdateTweenValue",
               "oncomplete", "ReStartGaugeAni"));
        }
    }

    /// <summary>
    /// Example: from level 3 to 5, the first tween fills level 3; this call raises t_level to 4,
    /// plays the level-up sound and tweens level 4 from 0 to full; the next call raises it to 5,
    /// which equals n_level, so it calls itself and tweens 0 to n_exp before ending in RESULTEND.
    /// </summary>
    void ReStartGaugeAni()
    {
        if (t_level == n_level)
        {
            t_exp = 0;
            t_exp_max = GetMaxExp();
            
            iTween.ValueTo(gameObject, iTween.Hash(
               "from", t_exp,
               "to", t_exp_max,
               "time", timescale,
               "onupdate", "UpdateTweenValue",
               "oncomplete", "SetHeroResultState",
               "oncompleteparams", PetResultState.RESULTEND));

        }
        else
        {
            t_level++;

            SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE, 0.0f);
            levelup.SetActive(true);

            if (t_level == n_level)
            {
                ReStartGaugeAni();
            }
            else
            {
                t_exp = 0;
                t_exp_max = GetMaxExp();

                iTween.ValueTo(gameObject, iTween.Hash(
                   "from", t_exp,
                   "to", t_exp_max,
                   "time", timescale,
                   "onupdate", "UpdateTweenValue",
                   "oncomplete", "ReStartGaugeAni"));
            }
        }
    }

    void UpdateTweenValue(float value)
    {
        t_exp = value;
    }

    /// <summary>
    /// Draws t_level and the gauge fraction t_exp / max_exp, also as a rounded percentage in the
    /// sibling label named "per"; when both are zero, the gauge is shown full with a localized text
    /// instead.
    /// </summary>
    void UpdateData()
    {
        int max_exp = 0;
        TableManagerCS.instance.HeroTable.GetNeedExp(hidx, t_level, ref max_exp);

        level.text = t_level.ToString();
        if ((t_exp == 0.0f) && (max_exp == 0))
        {
            gauge.value = 1.0f;
            gauge.transform.parent.FindChild("per").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 4);
        }
        else
        {
            gauge.value = t_exp / max_exp;
            gauge.transform.parent.FindChild("per").GetComponent<UILabel>().text = Mathf.RoundToInt(gauge.value * 100) + "%";
        }
        
    }    
}
