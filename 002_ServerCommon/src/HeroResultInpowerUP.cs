/*
 * Animates a hero's experience gauge on a power-up result, moving from the previous level and
 * experience (p_level, p_exp) to the new ones (n_level, n_exp). Start enters SETDATA, which copies
 * the previous values into the working t_ fields. Update then either draws the final values at
 * once, or starts an iTween run and redraws each frame from t_exp while in CALCDATA. iTween
 * callbacks chain one tween per level gained, raising t_level and spawning level-up effects, until
 * the last tween ends in RESULTEND, which callers detect through CompleteAnimaition.
 */
using UnityEngine;
using System.Collections;


public class HeroResultInPowerUP : MonoBehaviour
{
    
	/// <summary>
	/// When set, Start clears the labels and gauge and ends without animating.
	/// </summary>
	public bool b_blank;
	public int hidx;

	public int p_level;
	public float p_exp;

	public int n_level;
	public float n_exp;
	
	/// <summary>
	/// Working values drawn on screen; t_exp is moved by the tween, and t_exp_max is where the
	/// current tween stops.
	/// </summary>
	public int t_level;
	public float t_exp;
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

	private HeroResultState State = HeroResultState.IDLE;
	/// <summary>
	/// Seconds one tween takes to fill a whole bar; shorter spans take a proportional share.
	/// </summary>
	private float gaugeTime = 1.0f;

	public enum HeroResultState
	{
		IDLE,
		SETDATA,
		CALCDATA,
		RESULTEND
	}

	void Start()
	{
		if(b_blank)
		{
			level.text = string.Empty;
			percentage.text = string.Empty;
			gauge.value = 0f;
			SetHeroResultState(HeroResultState.RESULTEND);
		}
		else
		{
            // hidx and the p_ and n_ fields must already be set here, because the SETDATA
            // transition copies them.
            SetHeroResultState(HeroResultState.SETDATA);        
		}
	}

	void Update()
	{
		switch(State)
		{
            case HeroResultState.SETDATA:
                // Already at the target level and experience, so the final values are drawn and no
                // tween is started.
                if (CheckData())
		        {
				    UpdateData();
				    SetHeroResultState(HeroResultState.RESULTEND);
                }
                else
                {
				    StartGaugeAni();
				    SetHeroResultState(HeroResultState.CALCDATA);
                }
                break;
            case HeroResultState.CALCDATA:
                // The running tween writes t_exp, so the display is redrawn each frame. The end
                // check can finish here, and the same-state guard then ignores the tween's later
                // oncomplete call.
                UpdateData();
                if (CheckData())
                {
                    SetHeroResultState(HeroResultState.RESULTEND);
                }           
                break;
		}
	}

	/// <summary>
	/// Polled by the caller; once finished, it stops the trailing particle emission and returns
	/// true.
	/// </summary>
	public bool CompleteAnimaition()
	{
		if(State == HeroResultState.RESULTEND)
		{
			eff_exp.GetComponent<ParticleSystem>().enableEmission = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resetting to IDLE keeps a later SETDATA transition from being skipped by the same-state
	/// guard; the labels are left untouched.
	/// </summary>
	public void Init()
	{
		State = HeroResultState.IDLE;
		t_level = 0;
		t_exp_max = 0;
		t_exp = 0;
		hidx = 0;
		p_level = 0;
		p_exp = 0;
		n_level = 0;
		n_exp = 0;
	}

	bool CheckData()
	{
		if(t_level != n_level) return false;
		if(t_exp != n_exp) return false;

		return true;
	}

    /// <summary>
    /// On the final level the tween stops at n_exp; otherwise it stops at the full need for
    /// t_level, which fills the bar.
    /// </summary>
    float GetMaxExp()
    {
        float maxExp = 0.0f;

        if (t_level == n_level)
        {
            maxExp = n_exp;
        }
        else
        {

            int needExp = 0;
            TableManagerCS.instance.HeroTable.GetNeedEnchantExp(hidx, t_level, ref needExp);
            maxExp = (float)needExp;
        }
        return maxExp;
    }

	public void SetHeroResultState(HeroResultState state)
	{
		// Re-entering the current state does nothing.
		if(State == state) return;
		State = state;
		switch(state)
		{
		case HeroResultState.SETDATA:
			t_level = p_level;
			t_exp = p_exp;
            t_exp_max = GetMaxExp();
			UpdateData();
			break;
		case HeroResultState.CALCDATA:
			break;
		}
	}

	void StartGaugeAni()
	{
		//eff보이게 
		eff_exp.SetActive(true);
		eff_exp.GetComponent<ParticleSystem>().enableEmission = true;
		
		int needExp = 0;
		TableManagerCS.instance.HeroTable.GetNeedEnchantExp(hidx, t_level, ref needExp);

		// Duration is the share of a full bar to cover: with a need of 200, going from 50 to 200
		// takes 1.0 * 150 / 200 = 0.75 seconds.
		float time = gaugeTime * Mathf.Abs(t_exp - t_exp_max) / needExp;

		if(t_level == n_level)
		{
			// iTween calls UpdateTweenValue by name with each interpolated value, and on
			// completion calls SetHeroResultState with RESULTEND.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", t_exp, 
				"to", t_exp_max, 
				"time", time, 
				"onupdate", "UpdateTweenValue",
				"oncomplete", "SetHeroResultState",
				"oncompleteparams", HeroResultState.RESULTEND));
		}
		else
		{
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", t_exp, 
				"to", t_exp_max, 
				"time", time, 
				"onupdate", "UpdateTweenValue",
				"oncomplete", "ReStartGaugeAni"));
		}
	}

	/// <summary>
	/// Runs when a tween ends below the final level. With p_level 3 and n_level 5, level 3 fills,
	/// t_level becomes 4 and fills from 0, then becomes 5 and recurses into the first branch, which
	/// tweens from 0 to n_exp and ends.
	/// </summary>
	void ReStartGaugeAni()
	{
		if(t_level == n_level)
		{
            t_exp = 0.0f;
            t_exp_max = GetMaxExp();

            int needExp = 0;
            TableManagerCS.instance.HeroTable.GetNeedEnchantExp(hidx, t_level, ref needExp);
			
			float time = gaugeTime * Mathf.Abs(t_exp - t_exp_max) / needExp;

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", t_exp, 
				"to", t_exp_max, 
				"time", time,
				"onupdate", "UpdateTweenValue",
				"oncomplete", "SetHeroResultState",
				"oncompleteparams", HeroResultState.RESULTEND));
		}
		else
		{
			t_level++;
			LeveUp_Eff_load(false);

			if(t_level == n_level)
			{
				ReStartGaugeAni();
			}
			else
			{
				t_exp = 0.0f;
				t_exp_max = GetMaxExp();
                int needExp = 0;
                TableManagerCS.instance.HeroTable.GetNeedEnchantExp(hidx, t_level, ref needExp);
				
				float time = gaugeTime * Mathf.Abs(t_exp - t_exp_max) / needExp;
				
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", t_exp, 
					"to", t_exp_max, 
					"time", time,
					"onupdate", "UpdateTweenValue",
					"oncomplete", "ReStartGaugeAni"));
			}
		}
	}

	/// <summary>
	/// Rare spawns eff_lucky and Supper spawns eff_big_lucky; any other result spawns nothing.
	/// </summary>
	public void Lucky_Eff_load(ServerCommon.ExpMulResult res)
	{
		Debug.Log("------"+res);
		if(res == ServerCommon.ExpMulResult.Rare)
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
		//사운드
		SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE, 0.0f);

		//이펙트
		if(ApplicationData.loginIndex != 4)
		{
			// Not spawned when ApplicationData.loginIndex is 4; the sound and the bar effect still
			// play.
			Eff_load(eff_level);
		}

		// Switching the bar effect off and on restarts it from the beginning.
		eff_bar.SetActive(false);
		eff_bar.SetActive(true);
	}

	/// <summary>
	/// Clones an effect template under eff_levelup and removes the clone after two seconds.
	/// </summary>
	void Eff_load(GameObject eff)
	{
		Vector3 pos = eff.transform.localPosition;
		Vector3 scale = eff.transform.localScale;
		GameObject go = (GameObject)Instantiate(eff);
		go.transform.parent = eff_levelup.transform;
		// Reparenting keeps the world position, so the template's local position and scale are
		// copied back afterwards.
		go.transform.localPosition = pos; 
		go.transform.localScale = scale;
		StartCoroutine(LevelUp_Eff_remove(go));
	}

	IEnumerator LevelUp_Eff_remove(GameObject obj)
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(obj);
	}

	void UpdateTweenValue(float value)
	{
		t_exp = value;
	}

	void UpdateData()
	{
        int needExp = 0;
        TableManagerCS.instance.HeroTable.GetNeedEnchantExp(hidx, t_level, ref needExp);

		level.text = SSLocalization.Format("heroUpgrade", 1, t_level, TableManagerCS.instance.HeroTable.GetMaxEnchantStep(hidx));

        // Experience is rounded up for display, so 12.3 shows as 13.
        percentage.text = Mathf.CeilToInt(t_exp).ToString() + "/" + needExp.ToString();
	
		// A need of zero is drawn as a full bar.
		if (needExp == 0) gauge.value = 1f;
		else gauge.value = t_exp / needExp;

		// Moves the trailing effect to the filled end of the bar: a 300-wide background at value
		// 0.5 puts it at x 150.
		float w = gauge.backgroundWidget.width * gauge.value;
		eff_exp.transform.localPosition = Vector3.right * w;
	}
}
