/*
 * Animates a jewel's enchant experience gauge from the previous level and experience to the new
 * ones, using the same state machine as the hero result. SetData loads the values and enters
 * SETDATA. Update then either draws the final values, or starts an iTween run and redraws from
 * t_exp while in CALCDATA. iTween callbacks chain one full-bar tween per level gained until the
 * state becomes RESULTEND. The need for each level is looked up for t_level + 1, and a level-up
 * only plays a sound.
 */
using UnityEngine;


public class JewelEnchantResult : MonoBehaviour
{
    
	bool b_blank;
	int jidx;

	int p_level;
	float p_exp;

	int n_level;
	float n_exp;
	
	int t_level;
	float t_exp;
	float t_exp_max;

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

	private JewelEnchantResultState State = JewelEnchantResultState.IDLE;
	private float gaugeTime = 1.0f;

	public enum JewelEnchantResultState
	{
		IDLE,
		SETDATA,
		CALCDATA,
		RESULTEND
	}

	void Start()
	{
		// With b_blank set, the labels are cleared and the result ends without a tween.
		if(b_blank)
		{
			level.text = string.Empty;
			percentage.text = string.Empty;
			gauge.value = 0f;
			SetJewelEnchantResultState(JewelEnchantResultState.RESULTEND);
		}
		else
		{
            // If SetData has already entered SETDATA, the same-state guard makes this call do
            // nothing.
            SetJewelEnchantResultState(JewelEnchantResultState.SETDATA);        
		}
	}

	void Update()
	{
		switch(State)
		{
            case JewelEnchantResultState.SETDATA:
                if (CheckData())
		        {
				    UpdateData();
				    SetJewelEnchantResultState(JewelEnchantResultState.RESULTEND);
                }
                else
                {
				    StartGaugeAni();
				    SetJewelEnchantResultState(JewelEnchantResultState.CALCDATA);
                }
                break;
            case JewelEnchantResultState.CALCDATA:
                // Redraws from the value the tween writes. Both the end check and the tween's
                // oncomplete can set RESULTEND, and the guard ignores the second one.
                UpdateData();
                if (CheckData())
                {
                    SetJewelEnchantResultState(JewelEnchantResultState.RESULTEND);
                }           
                break;
		}
	}

	/// <summary>
	/// Polled by the caller; once finished, it stops the gauge particles and returns true.
	/// </summary>
	public bool CompleteAnimaition()
	{
		if(State == JewelEnchantResultState.RESULTEND)
		{
			eff_exp.GetComponent<ParticleSystem>().enableEmission = false;
			return true;
		}
		return false;
	}

	public void Init()
	{
		State = JewelEnchantResultState.IDLE;
		t_level = 0;
		t_exp_max = 0;
		t_exp = 0;
		jidx = 0;
		p_level = 0;
		p_exp = 0;
		n_level = 0;
		n_exp = 0;
	}

	/// <summary>
	/// Experience arrives as int and is stored as float for the tween. The SETDATA transition
	/// copies these values into the t_ fields, but it is skipped while the state is already
	/// SETDATA; Init avoids this by resetting to IDLE.
	/// </summary>
	public void SetData(int _jidx, int _pLevel, int _pExp, int _nLevel, int _nExp)
	{
		jidx = _jidx;

		p_level = _pLevel;
        p_exp = (float)_pExp;

		n_level = _nLevel;
        n_exp = (float)_nExp;
		
        SetJewelEnchantResultState(JewelEnchantResultState.SETDATA);
    }

	bool CheckData()
	{
		if(t_level != n_level) return false;
		if(t_exp != n_exp) return false;

		return true;
	}

	/// <summary>
	/// On the final level the tween stops at n_exp; otherwise it stops at the need looked up for
	/// t_level + 1, which is a full bar.
	/// </summary>
	float GetMaxExp()
	{
		float maxExp = 0.0f;

		if(t_level == n_level)
		{
			maxExp = n_exp;
		}
		else
		{
			
			int needExp = 0;						
            needExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(jidx, t_level + 1);
			maxExp = (float)needExp;
		}
		return maxExp;
	}

	public void SetJewelEnchantResultState(JewelEnchantResultState state)
	{
		if(State == state) return;
		State = state;
		switch(state)
		{
		case JewelEnchantResultState.SETDATA:
			t_level = p_level;
			t_exp = p_exp;
            t_exp_max = GetMaxExp();
			UpdateData();
			break;
		case JewelEnchantResultState.CALCDATA:
			break;
		}
	}

	void StartGaugeAni()
	{
		//eff보이게 
		eff_exp.SetActive(true);
		eff_exp.GetComponent<ParticleSystem>().enableEmission = true;
		
		int needExp = 0;
        needExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(jidx, t_level + 1);

		// Duration as a share of a full bar: with a need of 400, going from 100 to 400 gives 1.0 *
		// 300 / 400 = 0.75 seconds.
		float time = gaugeTime * Mathf.Abs(t_exp - t_exp_max) / needExp;

		if(t_level == n_level)
		{
			// Already on the final level, so on completion iTween calls SetJewelEnchantResultState
			// by name with RESULTEND.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", t_exp, 
				"to", t_exp_max, 
				"time", time, 
				"onupdate", "UpdateTweenValue",
				"oncomplete", "SetJewelEnchantResultState",
				"oncompleteparams", JewelEnchantResultState.RESULTEND));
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
	/// Below the final level, this raises t_level and tweens the next bar from 0. On reaching
	/// n_level it recurses into the first branch, which tweens from 0 to n_exp and finishes.
	/// </summary>
	void ReStartGaugeAni()
	{
		if(t_level == n_level)
		{
			t_exp = 0.0f;
			t_exp_max = GetMaxExp();

			int needExp = 0;
            needExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(jidx, t_level + 1);
			
			float time = gaugeTime * Mathf.Abs(t_exp - t_exp_max) / needExp;

			iTween.ValueTo(gameObject, iTween.Hash(
				"from", t_exp, 
				"to", t_exp_max, 
				"time", time,
				"onupdate", "UpdateTweenValue",
				"oncomplete", "SetJewelEnchantResultState",
				"oncompleteparams", JewelEnchantResultState.RESULTEND));
		}
		else
		{
			t_level++;
			// Plays only a level-up sound; no effect objects are spawned here.
			SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE, 0.0f);

			if(t_level == n_level)
			{
				ReStartGaugeAni();
			}
			else
			{
				t_exp = 0.0f;
				t_exp_max = GetMaxExp();

                int needExp = 0;
                needExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(jidx, t_level + 1);
				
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

	void UpdateTweenValue(float value)
	{
		t_exp = value;
	}
    void UpdateData()
    {

        int needExp = 0;
        needExp = TableManagerCS.instance.JewelTable.GetNeedEnchantExp(jidx, t_level + 1);

        // Shows t_level over the constant maximum enchant step.
        level.text = string.Format("{0}/{1}", t_level, ServerCommon.GameConstraints.Jewel_MaxEnchantStep);

        percentage.text = Mathf.CeilToInt(t_exp).ToString() + "/" + needExp.ToString();

        // A need of zero is drawn as a full bar instead of being divided by.
        if (needExp == 0) gauge.value = 1f;
        else gauge.value = t_exp / needExp;

        // Places the trailing effect at the filled end of the bar: width 300 at value 0.25 gives x
        // 75.
        float w = gauge.backgroundWidget.width * gauge.value;
        eff_exp.transform.localPosition = Vector3.right * w;
    }
}
