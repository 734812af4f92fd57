/*
 * Animates a player's level and experience gauge on a result screen, from the start values
 * (p_level, p_exp) to the target values (n_level, n_exp). Start either blanks the display or
 * enters SETDATA. Update then counts down waitTime and either shows the target at once or starts
 * an iTween value tween. Tweens write t_exp through UpdateTweenValue, and ReStartGaugeAni steps
 * t_level up for each level crossed. CALCDATA redraws every frame until t_level and t_exp match
 * the targets.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class PlayerResult : MonoBehaviour
{
	public enum PlayerResultState
	{
		IDLE,
		SETDATA,
		CALCDATA,
		RESULTEND,
	}


	//플레이어 레벨, 경험치, progressbar 튜닝시 필요 변수
	public bool b_blank = false;
	public float waitTime = 0f;
	public int p_level;
	public float p_exp;
	public int n_level;
	public float n_exp;


	public int t_level = 0;
	public float t_exp = 0f;
	public float t_exp_max = 0f;
	
	public UILabel level;
	public UIProgressBar gauge;

	/// <summary>
	/// State changes only through SetPlayerResultState, except on Start's blank path, which sets
	/// RESULTEND directly.
	/// </summary>
	PlayerResultState State = PlayerResultState.IDLE;
	bool bStartGauge = false;
	float timescale = 0.5f;

	public GameObject levelup;

	void Start()
	{
		bStartGauge= false;
		if(b_blank)
		{
			level.text = string.Empty;
			gauge.value = 0;
			State = PlayerResultState.RESULTEND;

		}
		else
			SetPlayerResultState( PlayerResultState.SETDATA );
	}
	
	void Update()
	{
		switch(State)
		{
		case PlayerResultState.SETDATA:
			if(!bStartGauge)
			{
				waitTime -= Time.deltaTime; 
				if(waitTime <= 0f)
				{
					waitTime = 0f;
					bStartGauge = true;
				}
			}
			else 
			{
				// If the start values already equal the targets, no tween runs and the final
				// values are drawn at once.
				if(CheckData())
				{
					UpdateData();
					SetPlayerResultState( PlayerResultState.RESULTEND );
				}
				else
				{
					StartGaugeAni();
					SetPlayerResultState( PlayerResultState.CALCDATA );
				}

			}
			break;

		case PlayerResultState.CALCDATA:

			UpdateData();
			if( CheckData())
				SetPlayerResultState( PlayerResultState.RESULTEND );

			break;
		}
	}
	
	bool CheckData()
	{
		// The exact float match works because the last tween ends at t_exp_max, which GetMaxExp
		// sets to n_exp on the target level.
		if(t_level != n_level) return false;
		
		if(t_exp != n_exp) return false;
		
		return true;
	}
	
	/// <summary>
	/// Gives the tween end value: n_exp on the target level, otherwise needExp of the row for
	/// t_level+1, or 0 if no row exists; e.g. t_level 3 with n_level 5 uses the level 4 row.
	/// </summary>
	float GetMaxExp()
	{
		float t_exp_max = 0f;
		if(t_level == n_level)
			t_exp_max = n_exp;
		else
		{
			int needexp = 0;

			int MaxLevel = TableManagerCS.instance.PlayerStatusTable.MaxLevel;

			var plstatus = TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == t_level+1);

			if (plstatus != null)
			{
				needexp = plstatus.needExp;
			}

			t_exp_max = (float)needexp;
		}
		return t_exp_max;
	}
	
	public void SetPlayerResultState(PlayerResultState state)
	{
		// Re-entering the current state is ignored, so iTween's later RESULTEND callback does
		// nothing after CALCDATA has already ended.
		if(State == state)
			return;
		
		State = state;
		
		switch(state)
		{
		case PlayerResultState.SETDATA:
			t_level = p_level;
			t_exp = p_exp;
			t_exp_max = GetMaxExp();
			UpdateData();

			break;
		case PlayerResultState.CALCDATA:

			break;
		case PlayerResultState.RESULTEND:
			UpdateData();
			break;
		}
	}
	
	
	
	void StartGaugeAni()
	{

			// On the same level, one 0.3s tween to n_exp ends in RESULTEND; otherwise a 0.15s fill
			// to the level cap chains into ReStartGaugeAni.
			if(t_level == n_level)
				iTween.ValueTo( gameObject, iTween.Hash( "from", t_exp, "to", t_exp_max, "time", 0.3f,
				                                        "onupdate", "UpdateTweenValue", "oncomplete", "SetPlayerResultState", "oncompleteparams", PlayerResultState.RESULTEND) );
			else
				iTween.ValueTo( gameObject, iTween.Hash( "from", t_exp, "to", t_exp_max, "time", 0.15f,
				                                        "onupdate", "UpdateTweenValue", "oncomplete", "ReStartGaugeAni" ));

	}

	
	void ReStartGaugeAni()
	{
			// Reached after the previous call raised t_level to n_level: the gauge refills from 0
			// up to n_exp.
			if(t_level == n_level)
			{
				t_exp = 0f;
				t_exp_max = GetMaxExp();
				
				iTween.ValueTo( gameObject, iTween.Hash( "from", t_exp, "to", t_exp_max, "time", 0.3f,
			                                             "onupdate", "UpdateTweenValue", "oncomplete", "SetPlayerResultState", "oncompleteparams", PlayerResultState.RESULTEND) );
			}
			else
			{
				// Example: from 3 to 5, level 3 fills, then this raises it to 4, level 4 fills, it
				// raises it to 5, and the recursive call fills 0 to n_exp.
				t_level++;

				SoundPlay.instance.Play(2027, SOUND_TYPE.EFFECT_TYPE, 0f);

				if(levelup != null) levelup.SetActive(true);
				if(t_level == n_level) 
				{
					ReStartGaugeAni();
				}
				else
				{
					t_exp = 0;
					t_exp_max = GetMaxExp();
					
					iTween.ValueTo( gameObject, iTween.Hash( "from", t_exp, "to", t_exp_max, "time", 0.15f,
				                                             "onupdate", "UpdateTweenValue", "oncomplete", "ReStartGaugeAni") );
				}
			}



	}
	
	/// <summary>
	/// Called by iTween on each update; the CALCDATA branch of Update draws the new value.
	/// </summary>
	void UpdateTweenValue(float value)
	{
		t_exp = value;
	}
	
	void UpdateData()
	{
		int needexp = 0;

		int MaxLevel = TableManagerCS.instance.PlayerStatusTable.MaxLevel;

		var plstatus = TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == t_level+1);

		if (plstatus != null)
		{
			needexp = plstatus.needExp;
		}
		
		level.text = t_level.ToString();
		// The gauge shows as full with localized text at or beyond MaxLevel, or when both the
		// experience and the requirement are zero.
		if ( ( t_exp == 0 && needexp == 0) || t_level>= MaxLevel)  //max level exception

		{
			gauge.value = 1f;
			gauge.transform.parent.FindChild("per").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 4);
		}
		else
		{
			float value = (float)t_exp / (float)needexp;
			gauge.value = value;
			
			// The percentage is truncated, so 0.456 shows as 45%.
			gauge.transform.parent.FindChild("per").GetComponent<UILabel>().text = ((int)(value*100)).ToString() + "%";
		}
	}

}
