/*
 * A list row in the guild treasure-hunter UI that renders one of three modes: a dungeon the player
 * can register, the player's own registration, or a guildmate's registration. Init_FindDungeon,
 * Init_MyRegDungeon or Init_GuildRegDungeon must run first. The last two share Init_RegDungeon.
 * Each stores the table data, the registration descriptor, the tab type and the callbacks, then
 * SetButton picks which buttons are visible. Each UpdateTime call compares RegDesc dates with
 * ManagerCS.instance.ServerTime, moves Progress to Done or calls RemoveDel when time is up, and
 * refreshes the countdown text. The button handlers only forward RegDesc.manidx, plus a message
 * for Advertise, to the stored delegates.
 */
using UnityEngine;
using System;
using ServerCommon.Guild;
using ServerCommon;
using ServerCommon.DataTables;

public class GuildTreasureHunterListItem : MonoBehaviour {
	/// <summary>
	/// Callbacks handed in by the Init methods; the row invokes them from its button handlers and
	/// from UpdateTime but sends nothing itself.
	/// </summary>
	public delegate void RegistDelegate(int _tidx, long _idx);
	public delegate void AdvertiseDelegate(long _manidx, string _msg);
	public delegate void TakeRewardDelegate(long _manidx);
	public delegate void HelpDelegate(long _manidx);
	public delegate void RemoveDelegate(long _idx);

	private ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo DungeonTableData;
	private GuildTreasureRegDesc RegDesc;

	/// <summary>
	/// Selects the branch taken by SetButton, UpdateTime, SetProgressText and RewardInfoPopup.
	/// </summary>
	private GuildTreasureHunterUI.TabType type;

	/// <summary>
	/// In FindDungeon mode this holds the _idx passed to Init_FindDungeon; in the registered modes
	/// it holds RegDesc.manidx. It is passed as the second argument of RegistDel.
	/// </summary>
	private long index;

	[HideInInspector]
	public bool bIsFreeReg = false;
	[HideInInspector]
	public int regcnt = 0;
	[HideInInspector]
	public int helpcnt = 0;

	//둘러보기 탭의 요청할 수 있는 보물사냥 던전 리스트
	///////////////////////////////////////////////////////////////////////
	//
	//	FindDungeonTab
	//
	///////////////////////////////////////////////////////////////////////
	
    public UISprite BackImg;
    public UISprite BackFrame;
	public UISprite DungeonIcon;
	public UISprite RewardIcon;
    public UILabel DungeonName;
    public UILabel WaitTimeText;
    public UILabel TreasureHuntTimeText;

    public UILabel CommonTimeText;
	public UILabel NickNameText;

	public GameObject RegistBtn;

	///////////////////////////////////////////////////////////////////////
	//
	//	MyDungeonTab
	//
	///////////////////////////////////////////////////////////////////////
	
	public GameObject AdvertiseBtn;

	public GameObject RewardBtn;

	///////////////////////////////////////////////////////////////////////
	//
	//	OtherDungeonTab
	//
	///////////////////////////////////////////////////////////////////////
	
	public GameObject HelpBtn;

	RegistDelegate RegistDel;

	AdvertiseDelegate AdvertiseDel;
	TakeRewardDelegate TakeRewardDel;
	HelpDelegate HelpDel;
	RemoveDelegate RemoveDel;

	/// <summary>
	/// Only UpdateTime uses this, to hold the time left until RegDesc.nextchatdate.
	/// </summary>
	System.TimeSpan UpdateTimeCalc;

	public ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo tableData { get { return DungeonTableData; } }
	public GuildTreasureRegDesc regDesc{ get { return RegDesc; } }
	public long idx{ get { return index; } }

	/// <summary>
	/// RegDesc is not set here and SetProgressText is not called, and no FindDungeon branch reads
	/// RegDesc. RewardInfoPopup shows owner_rewards for this mode.
	/// </summary>
	public void Init_FindDungeon (ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo _tabledata, int _idx, bool _bIsFreeReg, int _regcnt, RegistDelegate _regDel) {
		
		DungeonTableData = _tabledata;
		type = GuildTreasureHunterUI.TabType.FindDungeon;

		index = _idx;
		bIsFreeReg = _bIsFreeReg;
		regcnt = _regcnt;

		RegistDel = _regDel;

		BackImg.color = GetBackColor(_tabledata.gradeNum);
		BackFrame.color = GetFrameColor(_tabledata.gradeNum);
		RewardIcon.spriteName = GetRewardIconName(_tabledata.gradeNum);

		WaitTimeText.gameObject.SetActive(true);
		TreasureHuntTimeText.gameObject.SetActive(true);
		
		DungeonName.text = _tabledata.name;
		CommonTimeText.gameObject.SetActive(false);
		NickNameText.gameObject.SetActive(false);

		ServerCommon.DataTables.GuildTreasureHunterTable.GradeInfo grade = TableManagerCS.instance.GuildTreasureHunterTable.GetGradeInfo(_tabledata.gradeNum);
		// Only the hours component of the TimeSpan is shown, so 7200 s displays 2 and 90000 s (1
		// day 1 hour) displays 1.
		TimeSpan ts = new TimeSpan(0,0,grade.waitsec);
		WaitTimeText.text = SSLocalization.Format("GuildUI", 292, ts.Hours);
		ts = new TimeSpan(0,0,grade.progresssec);
        TreasureHuntTimeText.text = SSLocalization.Format("GuildUI", 293, ts.Hours);

		// SetButton activates RegistBtn and fills in the price first; RefreshRequestBtn then
		// chooses between its "free" and "buy" children.
		SetButton ();
		RefreshRequestBtn ();
	}

	public void RefreshRequestBtn () {
		RegistBtn.transform.FindChild ("free").gameObject.SetActive (bIsFreeReg);
		RegistBtn.transform.FindChild ("buy").gameObject.SetActive (!bIsFreeReg);
	}

	/// <summary>
	/// _type is cast straight to TabType in Init_RegDungeon, so the later branches follow the value
	/// passed in, not which Init method was called.
	/// </summary>
	public void Init_MyRegDungeon (ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo _tabledata, GuildTreasureRegDesc _data, int _type, AdvertiseDelegate _adDel, TakeRewardDelegate _takeRwdDel, RemoveDelegate _removeDel) {

		AdvertiseDel = _adDel;
		TakeRewardDel = _takeRwdDel;
		RemoveDel = _removeDel;

		Init_RegDungeon (_tabledata, _data, _type);
	}

	public void Init_GuildRegDungeon (ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo _tabledata, GuildTreasureRegDesc _data, int _type, int _helpcnt, HelpDelegate _helpDel, RemoveDelegate _removeDel) {

		// Set before Init_RegDungeon because SetButton, called from there, reads helpcnt to decide
		// the help button's "un" overlay.
		helpcnt = _helpcnt;

		HelpDel = _helpDel;
		RemoveDel = _removeDel;

		Init_RegDungeon (_tabledata, _data, _type);
	}

	public void Init_RegDungeon (ServerCommon.DataTables.GuildTreasureHunterTable.DungeonInfo _tabledata, GuildTreasureRegDesc _data, int _type) {

		DungeonTableData = _tabledata;
		RegDesc = _data;
		type = (GuildTreasureHunterUI.TabType)_type;

		index = _data.manidx;

        BackImg.color = GetBackColor(_tabledata.gradeNum);
        BackFrame.color = GetFrameColor(_tabledata.gradeNum);
        RewardIcon.spriteName = GetRewardIconName(_tabledata.gradeNum);
		
		GuildTreasureHunterTable.GradeInfo grade = TableManagerCS.instance.GuildTreasureHunterTable.GetGradeInfo(_tabledata.gradeNum);
		
		WaitTimeText.gameObject.SetActive(false);
        TreasureHuntTimeText.gameObject.SetActive(false);

		CommonTimeText.gameObject.SetActive(true);
		// The nickname label is active only for guild registrations; activeSelf reflects that
		// choice, so the text is written only when it will be visible.
		NickNameText.gameObject.SetActive(type == GuildTreasureHunterUI.TabType.GuildRegDungeon);

		if(NickNameText.gameObject.activeSelf) {
			NickNameText.text = _data.nickname;
		}

		DungeonName.text = _tabledata.name;

		// SetProgressText and SetButton both read RegDesc.state and type, which must already be
		// assigned above.
		SetProgressText ();
		SetButton ();
	}


	/// <summary>
	/// Hides all four buttons first so that a reused row keeps none from an earlier mode, then
	/// enables them by type and state. UpdateTime calls it again when a Progress entry becomes
	/// Done.
	/// </summary>
	void SetButton() {

		RegistBtn.SetActive (false);
		AdvertiseBtn.SetActive (false);
		RewardBtn.SetActive (false);
		HelpBtn.SetActive (false);

		switch (type) {
		case GuildTreasureHunterUI.TabType.FindDungeon:

			RegistBtn.SetActive (true);
			UISprite icon = RegistBtn.transform.FindChild ("buy/icon").GetComponent<UISprite> ();
			icon.spriteName = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)GameConstraints.GuildTreasureHunter_RegCostType);
			icon.MakePixelPerfect ();
			icon.transform.localScale = Vector3.one * 0.8f;
			RegistBtn.transform.FindChild ("buy/price").GetComponent<UILabel> ().text = GameConstraints.GuildTreasureHunter_RegCostV1.ToString();
			// The click lambda reads DungeonTableData and idx when clicked, so re-initialising the
			// row changes what the existing handler sends.
			RegistBtn.GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set(RegistBtn.GetComponent<UIButton>().onClick, () => {
				RegistDel(DungeonTableData.tidx, idx);
			});
			break;

		case GuildTreasureHunterUI.TabType.MyRegDungeon:

			// Wait shows the advertise button; Progress shows the reward button with its "un"
			// overlay; Done shows it without. Any other state leaves all buttons hidden.
			switch(RegDesc.state) {
			case GuildTreasureRegState.Wait :
				AdvertiseBtn.SetActive(true);
				break;
			case GuildTreasureRegState.Progress :
				RewardBtn.SetActive(true);
                RewardBtn.transform.FindChild("un").gameObject.SetActive(true);
                break;
			case GuildTreasureRegState.Done :
				RewardBtn.SetActive(true);
				RewardBtn.transform.FindChild("un").gameObject.SetActive(false);
				break;
			}
			break;

		case GuildTreasureHunterUI.TabType.GuildRegDungeon:
			HelpBtn.SetActive (true);
			// The help button is overlaid with "un" when the hunt is Done, the daily help count
			// has reached MaxHelpPerDay, or this player already helped (bhelp).
			HelpBtn.transform.FindChild ("un").gameObject.SetActive (RegDesc.state==GuildTreasureRegState.Done || helpcnt >= GameConstraints.GuildTreasureHunter_MaxHelpPerDay || RegDesc.bhelp==true);
			break;
		}
	}

	public void Advertise() {
		// The chat message is built locally from the dungeon name; the delegate receives it with
		// the registration id.
		AdvertiseDel(RegDesc.manidx, SSLocalization.Format("chat", 62, DungeonTableData.name) );
	}

	public void TakeReward() {
		TakeRewardDel (RegDesc.manidx);
	}

	/// <summary>
	/// Help is refused with a popup when the seconds left are at or below TimeGapProtect. In Wait
	/// the count is to expiredate, and in Progress to donedate. For example, with TimeGapProtect 10
	/// and 8 s left, no HelpDel call is made. Done and other states go straight to HelpDel.
	/// </summary>
	public void Help() {

		switch(RegDesc.state) {
		case GuildTreasureRegState.Wait :
			if((RegDesc.expiredate - ManagerCS.instance.ServerTime).TotalSeconds <= (double)GameConstraints.GuildTreasureHunter_TimeGapProtect) {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 322, GameConstraints.GuildTreasureHunter_TimeGapProtect), null, null, default(Vector3), 3f);
				return;
			}
			break;
		
		case GuildTreasureRegState.Progress :
			if((RegDesc.donedate - ManagerCS.instance.ServerTime).TotalSeconds <= (double)GameConstraints.GuildTreasureHunter_TimeGapProtect) {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 322, GameConstraints.GuildTreasureHunter_TimeGapProtect), null, null, default(Vector3), 3f);
				return;
			}
			break;
		}

		HelpDel (RegDesc.manidx);
	}

    public void UpdateTime () {

		switch (type) {
		case GuildTreasureHunterUI.TabType.FindDungeon:

			RefreshRequestBtn ();
			// The "un" overlay on the register button turns on once regcnt reaches MaxRegPerDay,
			// e.g. 3 of 3.
			RegistBtn.transform.FindChild ("un").gameObject.SetActive (regcnt >= GameConstraints.GuildTreasureHunter_MaxRegPerDay);
			break;

		case GuildTreasureHunterUI.TabType.MyRegDungeon:

			switch(RegDesc.state) {
			case GuildTreasureRegState.Wait :
				
				// An expired Wait entry is handed to RemoveDel and the method returns, skipping
				// SetProgressText for a row that is being removed.
				if((RegDesc.expiredate - ManagerCS.instance.ServerTime).TotalSeconds <= 0) {
					RemoveDel( RegDesc.manidx );
					return;
				}

				UpdateTimeCalc = RegDesc.nextchatdate - ManagerCS.instance.ServerTime;

				if(UpdateTimeCalc.TotalSeconds <= 0) {
					AdvertiseBtn.transform.FindChild ("icon").gameObject.SetActive(true);
					AdvertiseBtn.transform.FindChild ("Label").gameObject.SetActive(true);
					AdvertiseBtn.transform.FindChild ("un").gameObject.SetActive (false);
				}
				else {

					AdvertiseBtn.transform.FindChild ("icon").gameObject.SetActive(false);
					AdvertiseBtn.transform.FindChild ("Label").gameObject.SetActive(false);
					AdvertiseBtn.transform.FindChild ("un").gameObject.SetActive (true);
					// At one minute or more, only the Minutes component is shown, so 90 s left
					// displays 1; below a minute the seconds are shown.
					if(UpdateTimeCalc.TotalMinutes >= 1) {
						AdvertiseBtn.transform.FindChild ("un/time").GetComponent<UILabel> ().text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 297, UpdateTimeCalc.Minutes));
					}
					else if(UpdateTimeCalc.TotalSeconds > 0) {
						AdvertiseBtn.transform.FindChild ("un/time").GetComponent<UILabel> ().text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 298, UpdateTimeCalc.Seconds));
					}
					else {
						AdvertiseBtn.transform.FindChild ("un/time").GetComponent<UILabel> ().text = SSLocalization.Format("GuildUI", 308, SSLocalization.Format("GuildUI", 298, 0));
					}
				}

				break;
			
			case GuildTreasureRegState.Progress :
				if((RegDesc.donedate - ManagerCS.instance.ServerTime).TotalSeconds <= 0) {
					// The state is changed locally when donedate passes; SetButton then shows the
					// reward button without its "un" overlay.
					RegDesc.state = GuildTreasureRegState.Done;
					SetButton();
				}
				break;
			}
			SetProgressText ();
			break;

		case GuildTreasureHunterUI.TabType.GuildRegDungeon:

			switch(RegDesc.state) {
			case GuildTreasureRegState.Wait :
				if((RegDesc.expiredate - ManagerCS.instance.ServerTime).TotalSeconds <= 0) {
					RemoveDel( RegDesc.manidx );
					return;
				}
				break;
			
			case GuildTreasureRegState.Progress :
				if((RegDesc.donedate - ManagerCS.instance.ServerTime).TotalSeconds <= 0) {
					// A finished guildmate entry stays only if this player helped (bhelp),
					// switching to Done; otherwise it is removed through RemoveDel.
					if(RegDesc.bhelp == true) {
						RegDesc.state = GuildTreasureRegState.Done;
						SetButton();
					}
					else {
						RemoveDel( RegDesc.manidx );
						return;
					}
				}
				break;
			}
			SetProgressText ();
			break;
		}
	}

	/// <summary>
	/// Wait counts down to expiredate inside string 306; Progress counts down to donedate inside
	/// 307. Above an hour it shows hours and minutes, e.g. 3725 s gives 1 and 2. Above a minute it
	/// shows minutes and seconds, otherwise seconds, and 0 once time has passed. Done shows 309 on
	/// the player's own row and 310 otherwise.
	/// </summary>
	void SetProgressText () {

		switch(RegDesc.state) {
		case GuildTreasureRegState.Wait :

			TimeSpan remain = (RegDesc.expiredate - ManagerCS.instance.ServerTime);

			if(remain.TotalHours >= 1) {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 306, SSLocalization.Format("GuildUI", 295, remain.Hours, remain.Minutes));
			}
			else if(remain.TotalMinutes >= 1) {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 306, SSLocalization.Format("GuildUI", 296, remain.Minutes, remain.Seconds));
            }
			else if(remain.TotalSeconds > 0){
                CommonTimeText.text = SSLocalization.Format("GuildUI", 306, SSLocalization.Format("GuildUI", 298, remain.Seconds));
			}
			else {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 306, SSLocalization.Format("GuildUI", 298, 0));
			}
			break;

		case GuildTreasureRegState.Progress :
			
			remain = (RegDesc.donedate - ManagerCS.instance.ServerTime);
			
			if(remain.TotalHours >= 1) {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 307, SSLocalization.Format("GuildUI", 295, remain.Hours, remain.Minutes));
			}
			else if(remain.TotalMinutes >= 1) {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 307, SSLocalization.Format("GuildUI", 296, remain.Minutes, remain.Seconds));
			}
			else if(remain.TotalSeconds > 0){
                CommonTimeText.text = SSLocalization.Format("GuildUI", 307, SSLocalization.Format("GuildUI", 298, remain.Seconds));
            }
			else {
                CommonTimeText.text = SSLocalization.Format("GuildUI", 307, SSLocalization.Format("GuildUI", 298, 0));
			}
			break;

		case GuildTreasureRegState.Done :
			CommonTimeText.text = SSLocalization.Get("GuildUI", (type == GuildTreasureHunterUI.TabType.MyRegDungeon) ? 309 : 310);
			break;
		}
	}

	/// <summary>
	/// Guildmate rows show the helper rewards; the other two modes show the owner rewards of the
	/// same dungeon.
	/// </summary>
	public void RewardInfoPopup()
	{
		if( type != GuildTreasureHunterUI.TabType.GuildRegDungeon)
			PopupManager.instance.MakeGuildTreasureHunterRewardPopup(DungeonTableData.owner_rewards);
		else
			PopupManager.instance.MakeGuildTreasureHunterHelperRewardPopup(DungeonTableData.helper_rewards);
	}
	
	/// <summary>
	/// Grades 1 to 4 map to fixed RGBA colors; any other grade falls back to white. GetFrameColor
	/// below follows the same pattern.
	/// </summary>
	Color GetBackColor(int _grade) {
		switch(_grade) {
		case 1 : return DefineClass.getColor((byte)185, (byte)218, (byte)192, (byte)255);
		case 2 : return DefineClass.getColor((byte)251, (byte)234, (byte)167, (byte)255);
		case 3 : return DefineClass.getColor((byte)232, (byte)232, (byte)232, (byte)255);
		case 4 : return DefineClass.getColor((byte)216, (byte)179, (byte)156, (byte)255);
		}

		return Color.white;
	}

	Color GetFrameColor(int _grade) {
		switch(_grade) {
		case 1 : return DefineClass.getColor((byte)161, (byte)241, (byte)190, (byte)255);
		case 2 : return DefineClass.getColor((byte)255, (byte)226, (byte)124, (byte)255);
		case 3 : return DefineClass.getColor((byte)210, (byte)224, (byte)232, (byte)255);
		case 4 : return DefineClass.getColor((byte)203, (byte)154, (byte)99, (byte)255);
		}

		return Color.white;
	}

	/// <summary>
	/// Grade order is the reverse of the sprite suffix; unknown grades get the same sprite as grade
	/// 1.
	/// </summary>
	string GetRewardIconName(int _grade) {
		switch(_grade) {
		case 1 : return "MileageBox4";
		case 2 : return "MileageBox3";
		case 3 : return "MileageBox2";
		case 4 : return "MileageBox1";
		}

		return "MileageBox4";
	}
}
