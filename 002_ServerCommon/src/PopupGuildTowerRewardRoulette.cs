/*
 * Plays the slot-machine reveal for a claimed guild tower reward. setUI titles the popup from the
 * reply's grade, fills the slot grid with that grade's reward boxes, and through
 * startRewardRoulette picks the winning slot and a random crawl time. The next Update starts the
 * UpdateRoulette coroutine. That coroutine scrolls the slots each frame and slows them in steps.
 * It stops once the winning slot lines up, then opens the result popup and closes this one.
 * bRouletteStart hands the start from setup to Update, and bRouletteMove keeps the coroutine
 * looping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.GuildConquest;
using static ServerCommon.DataTables.GuildRaidTable;

public class PopupGuildTowerRewardRoulette : MonoBehaviour 
{
	public UIScrollView SlotScrollView;
	public UIGrid SlotGrid;
	public UIWrapContent SlotWrapContent;
	public UILabel TitleLabel;
	public GameObject EffectPanel;
	
	private GameObject tIconGuildTowerRewardRoulette = null;
	
	private Popup popup = null;
	private UIController _uiController = null;
	
	private TakeGuildRaidRewardResultParameter TakeGuildRaidRewardResult = null;
	private int nDifficult = 0;

	/// <summary>
	/// Reward boxes shown as slots, one per grid child.
	/// </summary>
	private List<GuildRewardBoxBoardList> BoxRewardList = new List<GuildRewardBoxBoardList>();
	/// <summary>
	/// One entry per slot, refreshed each frame with the slot's y position negated.
	/// </summary>
	private List<float> RoulettePositionList = new List<float>();
	private float fRouletteSpeed = 0f;
	/// <summary>
	/// Crawl speed recorded once slowing ends; it sets the width of the stop and tick windows.
	/// </summary>
	private float fRouletteMiddleSpeed = 0f;
	/// <summary>
	/// Slot number of the won reward, counted from 1, taken from the reply's order id.
	/// </summary>
	private int nRouletteReward = 0;
	private float fRouletteEndSpeed = 0f;
	private bool bRouletteMove = false;
	private bool bRouletteStart = false;
	
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
	
	void Update()
	{
		// Runs once, because the flag is cleared before the coroutine starts; the slots spin fast
		// for 2.5 seconds before slowing.
		if (bRouletteStart)
		{
			bRouletteStart = false;
			bRouletteMove = true;
			StartCoroutine (UpdateRoulette (2.5f, fRouletteEndSpeed));
		}
	}
	
	public void Init(Popup _popup, TakeGuildRaidRewardResultParameter _res, int _difficult)
	{
		popup = _popup;
		TakeGuildRaidRewardResult = _res;
		nDifficult = _difficult;
		
		setUI ();
	}
	
	private void setUI()
	{
		SoundPlay.instance.Play (117, SOUND_TYPE.EFFECT_TYPE);
		switch ((GuildTowerRewardGrade)TakeGuildRaidRewardResult.rewardIdx)
		{
		case GuildTowerRewardGrade.Master:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 139));//Master 등급
			break;
		case GuildTowerRewardGrade.SSS:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 91));//SSS 등급
			break;
		case GuildTowerRewardGrade.SS:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 92));//SS 등급
			break;
		case GuildTowerRewardGrade.S:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 93));//S 등급
			break;
		case GuildTowerRewardGrade.A:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 94));//A 등급
			break;
		case GuildTowerRewardGrade.B:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 95));//B 등급
			break;
		case GuildTowerRewardGrade.C:
			TitleLabel.text = SSLocalization.Format ("GuildRaidUI", 167, SSLocalization.Get ("GuildRaidUI", 96));//C 등급
			break;
		}

		createRewardList (TakeGuildRaidRewardResult.rewardIdx, nDifficult);
		startRewardRoulette ();
	}
	
	private void createRewardList(int _rewardIdx, int _difficult)
	{
		if(tIconGuildTowerRewardRoulette == null)
		{
			tIconGuildTowerRewardRoulette = Resmanager.Load("UI/Icon/IconGuildTowerRewardRoulette", "prefab") as GameObject;
		}
		
		BoxRewardList = TableManagerCS.instance.GuildRaidTable.GetTowerBoxBoardList (_rewardIdx, _difficult);
		for (int i = 0; i < BoxRewardList.Count; i ++)
		{
			// Placeholder values; UpdateRoulette overwrites them with real positions each frame.
			RoulettePositionList.Add (i);
			
			GameObject ts = NGUITools.AddChild (SlotGrid.gameObject, tIconGuildTowerRewardRoulette);
			
			string iconName = BoxRewardList[i].iconname;
			if (BoxRewardList[i].RewardType == (int)RewardType.Hero)
			{
				// Hero icons drop "_i" from the table's icon name.
				iconName = iconName.Replace("_i", string.Empty);
			}
			
			ts.transform.FindChild ("icon").GetComponent<UISprite> ().spriteName = iconName;
			ts.transform.FindChild ("Label").GetComponent<UILabel> ().text = TableManagerCS.instance.GuildRaidTable.GetRewardBoxBoardTitleCSV(BoxRewardList[i].title_csv);
		}
		
		SlotWrapContent.SortBasedOnScrollMovement ();
		SlotScrollView.ResetPosition ();
	}
	
	private void startRewardRoulette()
	{
		for(int i = 0; i < TakeGuildRaidRewardResult.rewardsEx.Count; i ++)
		{
			// Only the last entry's order id is kept.
			nRouletteReward = TakeGuildRaidRewardResult.rewardsEx [i].orderid;
		}
		
		// With five or more slots the crawl lasts 0 to 0.5 seconds before stopping may begin; with
		// fewer it lasts 1 to 1.5 seconds.
		if (BoxRewardList.Count >= 5)
		{
			fRouletteEndSpeed = Random.Range (0f, 0.5f);
		}
		else
		{
			fRouletteEndSpeed = Random.Range (1f, 1.5f);
		}
		
		bRouletteStart = true;
	}
	
	IEnumerator UpdateRoulette (float _SlowTime, float _EndTime)
	{
		float[] Range = {70f,80f,90f,100f};
		// Random.Range with ints excludes the upper bound, so the starting speed is 70, 80 or 90.
		fRouletteSpeed = Range [Random.Range (0, 3)];
		
		float fsTime = 0f;
		float fcTime = 0f;
		
		while (bRouletteMove)
		{
			fsTime += Time.deltaTime;
			// The speed is applied per frame and is not scaled by frame time.
			SlotScrollView.MoveRelative (Vector3.down * fRouletteSpeed);
			
			for(int i = 0; i < SlotGrid.transform.childCount; i ++)
			{
				// Renaming by child index makes child i the slot that nRouletteReward i+1 refers
				// to.
				SlotGrid.transform.GetChild (i).name = (i + 1).ToString();
				
				RoulettePositionList [i] = SlotGrid.transform.GetChild (i).localPosition.y * -1f;
			}
			
			// During the crawl, a tick sounds for each slot whose offset from the scroll view is
			// above -10 and at most 10 below the crawl speed.
			if (fRouletteSpeed <= 4f)
			{
				for(int i = 0; i < RoulettePositionList.Count; i ++)
				{
					float fnum = RoulettePositionList[i] - SlotScrollView.transform.localPosition.y;
					if (fnum > -10f && fnum <= fRouletteMiddleSpeed - 10f)
					{
						SoundPlay.instance.Play (118, SOUND_TYPE.EFFECT_TYPE);
					}
				}
			}

			// Before _SlowTime the speed drops 0.5 per frame until it is below 8, so 70 stops at
			// 7.5. After _SlowTime it drops 0.5 per frame down to 3.5, then 0.2 per frame to about
			// 3.3, 3.1 and 2.9. There it stays, and the crawl timer starts running.
			if (fsTime > _SlowTime)
			{
				if (fRouletteSpeed >= 4f)
				{
					fRouletteSpeed -= 0.5f;
				}
				else if (fRouletteSpeed >= 3f)
				{
					fRouletteSpeed -= 0.2f;
				}
				else
				{
					fRouletteMiddleSpeed = fRouletteSpeed;
					fcTime += Time.deltaTime;
				}
			}
			else
			{
				if (fRouletteSpeed >= 8f)
				{
					fRouletteSpeed -= 0.5f;
				}
			}
			
			if (fcTime > _EndTime)
			{
				// Stops only when the winning slot's offset is above 0 and within one frame's
				// movement at crawl speed, so the slot halts within one step of alignment.
				float sum = RoulettePositionList [nRouletteReward - 1] - SlotScrollView.transform.localPosition.y;
				if (sum > 0 && sum <= fRouletteMiddleSpeed)
				{
					fRouletteSpeed = 0f;
					bRouletteMove = false;
					
					EffectPanel.SetActive (true);
					
					SoundPlay.instance.Stop ();
					SoundPlay.instance.Play (119, SOUND_TYPE.EFFECT_TYPE);
					// The win effect and sound get 1.75 seconds before the result popup opens.
					yield return new WaitForSeconds(1.75f);
					
					PopupManager.instance.MakeGuildTowerRewardRouletteOkPopup (TakeGuildRaidRewardResult);
					
					fsTime = 0f;
					fcTime = 0f;
					
					popup.PressCloseBtn ();
				}
			}
			
			yield return null;
		}
	}
}
