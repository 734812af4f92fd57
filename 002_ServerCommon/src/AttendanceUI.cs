/*
 * Drives an attendance reward window with three layouts: a daily attendance board, and 7-day or
 * 14-day popups for returning users and for new users. Init stores the server's daily-connect
 * result and hides every panel. The Set methods then fill grid cells whose GameObject names are
 * day numbers, matching each cell to the reward row with the same cnt and picking an icon and
 * caption from the reward count and type. Closing a returning-user or new-user popup either moves
 * on to the attendance board, when DailyInfo.bOkReward is set, or starts CloseUI. Tapping a popup
 * cell fills a shared name box, which Update hides after DestoryTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using Attendance = ServerCommon.Attendance;

public class AttendanceUI : MonoBehaviour {
	/// <summary>
	/// Callback type for packageDel, which the close coroutine invokes at most once, just before
	/// the window is destroyed.
	/// </summary>
	public delegate void CheckOpenPackagePopupDel();

	private CheckOpenPackagePopupDel packageDel = null;

	/// <summary>
	/// Root of the daily attendance board; SetAttendance and SetLocalAttendance activate it.
	/// </summary>
	public GameObject Attendance = null;
	/// <summary>
	/// ComeBackUser and NewUser are indexed by eAttendType, so each needs at least DAY_MAX (2)
	/// entries; Init and both close methods deactivate every entry up to that count.
	/// </summary>
	public GameObject[] ComeBackUser = null;
	public GameObject[] NewUser = null;
	/// <summary>
	/// Set by Init and read by every Set, Close and name-box method, so Init must run before any of
	/// them or they throw a NullReferenceException.
	/// </summary>
	private CheckDailyConnectResultParameter cDailyConnectParameter = null;

	/// <summary>
	/// Children of both grids must be named with their day number, because the fill loops run
	/// int.Parse on the name and throw a FormatException otherwise.
	/// </summary>
	public GameObject gridNormal = null;
	public GameObject gridWeekend = null;

	/// <summary>
	/// Parallel to ComeBackUser and NewUser: the same eAttendType index selects the popup and the
	/// grid inside it.
	/// </summary>
	public GameObject[] gridComeBackGift = null;
	public GameObject[] gridNewUserGift = null;

	/// <summary>
	/// Used only as array indexes; DAY_MAX equals 2, the number of layouts.
	/// </summary>
	private enum eAttendType {
		DAY_7 = 0,
		DAY_14,
		DAY_MAX,
	}

	/// <summary>
	/// Thresholds compared against the number of reward rows; 14 or more rows selects the 14-day
	/// layout.
	/// </summary>
	private enum eDay {
		DAY_7 = 7,
		DAY_14 = 14,
	}

	/// <summary>
	/// Taken from whichever popup SetComeBackUser or SetNewUser last showed, and null until then,
	/// which is why HideNameBox checks it.
	/// </summary>
	private UILabel RewardNameBox;
	/// <summary>
	/// The hide timer runs only while bActive is true, and every open or hide resets fTimerForHide
	/// to zero.
	/// </summary>
	private bool bActive = false;
	private float fTimerForHide = 0;
	private float DestoryTime = 3f;

	/* public functions */

	public void Init(CheckDailyConnectResultParameter data) {

		// Hides the attendance board and both popup layouts before storing data, so that only the
		// Set method the caller invokes next makes anything visible.
		Attendance.SetActive(false);

		for(int i=0; i<(int)eAttendType.DAY_MAX; i++) {
			ComeBackUser[i].SetActive(false);
			NewUser[i].SetActive(false);
		}

		cDailyConnectParameter = data;
	}

	/// <summary>
	/// Counts time from the last name-box open. With DestoryTime at 3, the box hides on the first
	/// frame after 3 seconds have passed; a new tap resets the count.
	/// </summary>
	public void Update() {
		if(bActive) {
			fTimerForHide += Time.deltaTime;
			if(fTimerForHide > DestoryTime) {
				HideNameBox();
			}
		}
	}

	/// <summary>
	/// Fills the board from the stored DailyInfo. The normal and weekend grids run the same steps
	/// and differ only in the icon child name and size.
	/// </summary>
	public void SetAttendance() {

		Attendance.SetActive(true);

		GameObject child = null;

		int day = 0;
		DailyConnectRewardDesc curData = null;
		string strIconName = string.Empty;
		string strRewardName = string.Empty;

		for(int i=0; i<gridNormal.transform.childCount; i++) {

			child = gridNormal.transform.GetChild(i).gameObject;
			day = int.Parse(child.name);
			// List.Find returns the first row whose cnt matches, or null, so a duplicate cnt is
			// ignored after its first row.
			curData = cDailyConnectParameter.DailyInfo.dailyrewardinfo.Find(row => row.cnt == day);

			if(curData == null) {
				child.SetActive(false);
				continue;
			}

			// No rewards hides the cell. One reward takes its icon from the table manager and its
			// text from getAttendanceRewardText. Several rewards use the row's own iconname and a
			// caption localized by csvidx.
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {
				strIconName = TableManagerCS.instance.FindIconName(curData.reward[0], false);
				
				strRewardName = getAttendanceRewardText(curData.reward[0]);
			}
			else if(curData.reward.Count > 1) {
				strIconName = curData.iconname;
				strRewardName = SSLocalization.Get("dailyCheck", curData.csvidx);
			}

			UISprite sprite = child.transform.FindChild("Sprite").GetComponent<UISprite>();
			sprite.spriteName = strIconName;
			sprite.localSize.Set(80, 80);
			child.transform.FindChild("Label").GetComponent<UILabel>().text = strRewardName;
			child.transform.FindChild("day").GetComponent<UILabel>().text = string.Format("[b]{0}", day);
			
			// Both branches show the check mark, so every day up to DailyInfo.count is checked;
			// with count 5, days 1 through 5 are marked.
			if(day < cDailyConnectParameter.DailyInfo.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
			else if(day == cDailyConnectParameter.DailyInfo.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
		}

		// Weekend cells use an "Icon" child sized 100 instead of a "Sprite" child sized 80;
		// otherwise the matching and captions match the normal grid.
		for(int i=0; i<gridWeekend.transform.childCount; i++) {

			child = gridWeekend.transform.GetChild(i).gameObject;
			day = int.Parse(child.name);
			curData = cDailyConnectParameter.DailyInfo.dailyrewardinfo.Find(row => row.cnt == day);
			
			if(curData == null) {
				child.SetActive(false);
				continue;
			}
			
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {
				strIconName = TableManagerCS.instance.FindIconName(curData.reward[0], false);
				strRewardName = getAttendanceRewardText(curData.reward[0]);
			}
			else if(curData.reward.Count > 1) {
				strIconName = curData.iconname;
				strRewardName = SSLocalization.Get("dailyCheck", curData.csvidx);
			}
			
			UISprite sprite = child.transform.FindChild("Icon").GetComponent<UISprite>();
			sprite.spriteName = strIconName;
			sprite.localSize.Set(100, 100);
			child.transform.FindChild("Label").GetComponent<UILabel>().text = strRewardName;
			child.transform.FindChild("day").GetComponent<UILabel>().text = string.Format("[b]{0}", day);
			
			if(day < cDailyConnectParameter.DailyInfo.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
			else if(day == cDailyConnectParameter.DailyInfo.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
		}

		// remainsec is a number of seconds, and only whole days are shown; 200000 seconds gives
		// timeSpan.Days = 2.
		TimeSpan timeSpan = new TimeSpan(0,0,cDailyConnectParameter.DailyInfo.remainsec);
		Attendance.transform.FindChild("bg/time/Label").GetComponent<UILabel>().text = SSLocalization.Format("dailyCheck", 25, timeSpan.Days);
	}

	/// <summary>
	/// Teardown runs in a coroutine so it can first wait one frame.
	/// </summary>
	public void CloseUI() {
		StartCoroutine(CoroutineCloseObj());
	}

	private IEnumerator CoroutineCloseObj() {

		// Lets the current frame finish before the name box is hidden and the object is destroyed.
		yield return null;

		HideNameBox();

		// The package callback runs before Destroy, while this component is still alive.
		if (packageDel != null) {
			packageDel();
		}
		
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Builds the returning-user popup from ComeBackInfo, picks the 7-day or 14-day layout, fills
	/// each day cell, and binds the tap handlers that open the name box.
	/// </summary>
	public void SetComeBackUser() {

		GameObject curPopup = null;
		GameObject gridGift = null;

		// With 10 reward rows this selects the 7-day popup; with 14 or more rows it selects the
		// 14-day popup.
		if(cDailyConnectParameter.ComeBackInfo.comebackuserrewardinfo.Count >= (int)eDay.DAY_14) {
			curPopup = ComeBackUser[(int)eAttendType.DAY_14];
			gridGift = gridComeBackGift[(int)eAttendType.DAY_14];
		}
		else {
			curPopup = ComeBackUser[(int)eAttendType.DAY_7];
			gridGift = gridComeBackGift[(int)eAttendType.DAY_7];
		}

		curPopup.SetActive(true);

		int day = 0;
		GameObject child = null;

		ComeBackUserRewardDesc curData = null;
		string strForUseIconName = string.Empty;
		string strRewardName = string.Empty;

		RewardValueDesc rewardValue = null;
		HeroBases heroBaseData = null;
		PetPrime petPrime = null;
		EquipItemAbility equipData = null;

		// The shared name box is switched to this popup's label, so taps and HideNameBox act on
		// the popup shown most recently.
		RewardNameBox = curPopup.transform.FindChild("RewardNameBox").GetComponent<UILabel>();

		for(int i=0; i<gridGift.transform.childCount; i++) {

			child = gridGift.transform.GetChild(i).gameObject;

			day = int.Parse(child.name);

			// All three visuals are hidden first, so a reused cell never shows leftovers from an
			// earlier fill; the branches below turn on only the ones they need.
			child.transform.FindChild("Reward").gameObject.SetActive(false);
			child.transform.FindChild("Reward1").gameObject.SetActive(false);
			child.transform.FindChild("Explain").gameObject.SetActive(false);

			curData = cDailyConnectParameter.ComeBackInfo.comebackuserrewardinfo.Find(row => row.cnt == day);
			
			if(curData == null) {
				child.SetActive(false);
				continue;
			}
			
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {

				rewardValue = curData.reward[0];

				// Hero, pet and equip rewards load a texture into the UITexture "Reward1", using
				// the item icon asset type for equipment and the 128 icon type otherwise. Every
				// other type gets a sprite name for the UISprite "Reward" from FindIconName.
				switch(rewardValue.type) {
				case RewardType.Hero:
					heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(rewardValue.v1);

					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroBaseData.g_index);
					break;
				case RewardType.Pet:
					petPrime = TableManagerCS.instance.PetTable.FindPetBase(rewardValue.v1);
					
					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petPrime.g_index);
					break;
				case RewardType.Equip:
					equipData = TableManagerCS.instance.EquipItemTable.FindAbility(rewardValue.v1);

					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, equipData.g_index);
					break;
					// 랜덤 쿠폰
				// 다른 종류 쿠폰 
				case RewardType.RandomCoupon:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				case RewardType.OptionalCouponGroup:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				default:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				}

				// For a single reward, the caption comes from getEtcRewardText, which returns an
				// empty string for types it does not list.
				child.transform.FindChild("Explain").gameObject.SetActive(true);
				child.transform.FindChild("Explain").GetComponent<UILabel>().text = getEtcRewardText(rewardValue);
			}
			else if(curData.reward.Count > 1) {
				child.transform.FindChild("Reward").gameObject.SetActive(true);
				child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = curData.iconname;
				child.transform.FindChild("Explain").gameObject.SetActive(true);
				child.transform.FindChild("Explain").GetComponent<UILabel>().text = SSLocalization.Get("dailyCheck", curData.csvidx);
			}
			
			// Handlers are bound only for cells that passed the row and reward checks.
			// EventDelegate.Set replaces any existing handler, so calling this method again does
			// not stack callbacks.
			EventDelegate.Set(child.GetComponent<UIEventTrigger>().onClick, CombackUser_OpenNameBox);
			EventDelegate.Set(child.GetComponent<UIEventTrigger>().onDeselect, HideNameBox);
			
			// Checks every day up to and including ComeBackUserDayCount.
			if(day <= cDailyConnectParameter.ComeBackInfo.ComeBackUserDayCount) {
				child.transform.FindChild("Check").gameObject.SetActive(true);
			}

			// DayCntLabel is optional in the popup; when present it shows the returning-user day
			// count.
			Transform dayCntLabel = curPopup.transform.FindChild("DayCntLabel");

			if(dayCntLabel != null) {
				dayCntLabel.GetComponent<UILabel>().text = SSLocalization.Format("dailyCheck", 49, cDailyConnectParameter.ComeBackInfo.ComeBackUserDayCount);
			}
		}
	}

	/// <summary>
	/// Hides both returning-user layouts, then either shows the attendance board when today's daily
	/// reward is available or closes the whole window.
	/// </summary>
	public void CloseCombackUser() {
		for(int i=0; i<(int)eAttendType.DAY_MAX; i++) {
			ComeBackUser[i].SetActive(false);
		}

		if(cDailyConnectParameter.DailyInfo.bOkReward) {
			SetAttendance();
		}
		else {
			CloseUI();
		}
	}

	/// <summary>
	/// Mirrors SetComeBackUser, but reads NewUserInfo, uses the NewUser popups and gift grids, and
	/// binds NewUser_OpenNameBox.
	/// </summary>
	public void SetNewUser() {

		GameObject curPopup = null;
		GameObject gridGift = null;

		// The same threshold rule applies: 14 or more new-user rows select the 14-day layout.
		if(cDailyConnectParameter.NewUserInfo.newuserrewardinfo.Count >= (int)eDay.DAY_14) {
			curPopup = NewUser[(int)eAttendType.DAY_14];
			gridGift = gridNewUserGift[(int)eAttendType.DAY_14];
		}
		else {
			curPopup = NewUser[(int)eAttendType.DAY_7];
			gridGift = gridNewUserGift[(int)eAttendType.DAY_7];
		}

		curPopup.SetActive(true);

		int day = 0;
		GameObject child = null;
		
		NewUserRewardDesc curData = null;
		string strForUseIconName = string.Empty;
		string strRewardName = string.Empty;
		
		RewardValueDesc rewardValue = null;
		HeroBases heroBaseData = null;
		PetPrime petPrime = null;
		EquipItemAbility equipData = null;
		
		RewardNameBox = curPopup.transform.FindChild("RewardNameBox").GetComponent<UILabel>();
		
		for(int i=0; i<gridGift.transform.childCount; i++) {
			
			child = gridGift.transform.GetChild(i).gameObject;
			
			day = int.Parse(child.name);
			
			child.transform.FindChild("Reward").gameObject.SetActive(false);
			child.transform.FindChild("Reward1").gameObject.SetActive(false);
			child.transform.FindChild("Explain").gameObject.SetActive(false);
			
			curData = cDailyConnectParameter.NewUserInfo.newuserrewardinfo.Find(row => row.cnt == day);
			
			if(curData == null) {
				child.SetActive(false);
				continue;
			}
			
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {
				
				rewardValue = curData.reward[0];
				
				switch(rewardValue.type) {
				case RewardType.Hero:
					heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(rewardValue.v1);
					
					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroBaseData.g_index);
					break;
				case RewardType.Pet:
					petPrime = TableManagerCS.instance.PetTable.FindPetBase(rewardValue.v1);
					
					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petPrime.g_index);
					break;
				case RewardType.Equip:
					equipData = TableManagerCS.instance.EquipItemTable.FindAbility(rewardValue.v1);
					
					child.transform.FindChild("Reward1").gameObject.SetActive(true);
					child.transform.FindChild("Reward1").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, equipData.g_index);
					break;
					// 랜덤 쿠폰
				// 다른 종류 쿠폰 
				case RewardType.RandomCoupon:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				case RewardType.OptionalCouponGroup:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				default:
					child.transform.FindChild("Reward").gameObject.SetActive(true);
					child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(rewardValue.type, rewardValue.v1, rewardValue.v2, 0, false);
					break;
				}
				
				child.transform.FindChild("Explain").gameObject.SetActive(true);
				child.transform.FindChild("Explain").GetComponent<UILabel>().text = getEtcRewardText(rewardValue);
			}
			else if(curData.reward.Count > 1) {
				child.transform.FindChild("Reward").gameObject.SetActive(true);
				child.transform.FindChild("Reward").GetComponent<UISprite>().spriteName = curData.iconname;
				child.transform.FindChild("Explain").gameObject.SetActive(true);
				child.transform.FindChild("Explain").GetComponent<UILabel>().text = SSLocalization.Get("dailyCheck", curData.csvidx);
			}
			
			EventDelegate.Set(child.GetComponent<UIEventTrigger>().onClick, NewUser_OpenNameBox);
			EventDelegate.Set(child.GetComponent<UIEventTrigger>().onDeselect, HideNameBox);
			
			// Checks every day up to and including NewUserDayCount.
			if(day <= cDailyConnectParameter.NewUserInfo.NewUserDayCount) {
				child.transform.FindChild("Check").gameObject.SetActive(true);
			}
			
			Transform dayCntLabel = curPopup.transform.FindChild("DayCntLabel");
			
			if(dayCntLabel != null) {
				dayCntLabel.GetComponent<UILabel>().text = SSLocalization.Format("dailyCheck", 49, cDailyConnectParameter.NewUserInfo.NewUserDayCount);
			}
		}
	}

	/// <summary>
	/// Same hand-off as CloseCombackUser, applied to the new-user popups.
	/// </summary>
	public void CloseNewUser() {
		for(int i=0; i<(int)eAttendType.DAY_MAX; i++) {
			NewUser[i].SetActive(false);
		}
		
		if(cDailyConnectParameter.DailyInfo.bOkReward) {
			SetAttendance();
		}
		else {
			CloseUI();
		}
	}

	/// <summary>
	/// Fills the board like SetAttendance, but takes the rows, count and remaining seconds from the
	/// reward result passed in. It does not update the stored parameter, and it also hides every
	/// returning-user and new-user popup.
	/// </summary>
	public void SetLocalAttendance(GetDailyConnectRewardResultParameter res) {

		Attendance.SetActive(true);

		for(int i=0; i<(int)eAttendType.DAY_MAX; i++) {
			ComeBackUser[i].SetActive(false);
			NewUser[i].SetActive(false);
		}
		
		GameObject child = null;
		
		int day = 0;
		DailyConnectRewardDesc curData = null;
		string strIconName = string.Empty;
		string strRewardName = string.Empty;
		
		for(int i=0; i<gridNormal.transform.childCount; i++) {
			
			child = gridNormal.transform.GetChild(i).gameObject;
			day = int.Parse(child.name);
			curData = res.dailyrewardinfo.Find(row => row.cnt == day);
			
			if(curData == null) {
				child.SetActive(false);
				continue;
			}
			
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {
				strIconName = TableManagerCS.instance.FindIconName(curData.reward[0], false);
				
				strRewardName = getAttendanceRewardText(curData.reward[0]);
			}
			else if(curData.reward.Count > 1) {
				strIconName = curData.iconname;
				strRewardName = SSLocalization.Get("dailyCheck", curData.csvidx);
			}
			
			UISprite sprite = child.transform.FindChild("Sprite").GetComponent<UISprite>();
			sprite.spriteName = strIconName;
			sprite.localSize.Set(80, 80);
			child.transform.FindChild("Label").GetComponent<UILabel>().text = strRewardName;
			child.transform.FindChild("day").GetComponent<UILabel>().text = string.Format("[b]{0}", day);
			
			// Days up to and including res.count get the check mark.
			if(day < res.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
			else if(day == res.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
		}
		
		for(int i=0; i<gridWeekend.transform.childCount; i++) {
			
			child = gridWeekend.transform.GetChild(i).gameObject;
			day = int.Parse(child.name);
			curData = res.dailyrewardinfo.Find(row => row.cnt == day);
			
			if(curData == null) {
				child.SetActive(false);
				continue;
			}
			
			if(curData.reward.Count == 0) {
				child.SetActive(false);
				continue;
			}
			else if(curData.reward.Count == 1) {
				strIconName = TableManagerCS.instance.FindIconName(curData.reward[0], false);
				strRewardName = getAttendanceRewardText(curData.reward[0]);
			}
			else if(curData.reward.Count > 1) {
				strIconName = curData.iconname;
				strRewardName = SSLocalization.Get("dailyCheck", curData.csvidx);
			}
			
			UISprite sprite = child.transform.FindChild("Icon").GetComponent<UISprite>();
			sprite.spriteName = strIconName;
			sprite.localSize.Set(100, 100);
			child.transform.FindChild("Label").GetComponent<UILabel>().text = strRewardName;
			child.transform.FindChild("day").GetComponent<UILabel>().text = string.Format("[b]{0}", day);
			
			if(day < res.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
			else if(day == res.count) {
				child.transform.FindChild("check").gameObject.SetActive(true);
			}
		}
		
		// As in SetAttendance, only whole days of res.remainsec are shown.
		TimeSpan timeSpan = new TimeSpan(0,0,res.remainsec);
		Attendance.transform.FindChild("bg/time/Label").GetComponent<UILabel>().text = SSLocalization.Format("dailyCheck", 25, timeSpan.Days);
	}

	/// <summary>
	/// Builds the short caption under an attendance board cell. Any reward type without a case here
	/// returns an empty string.
	/// </summary>
	private string getAttendanceRewardText(RewardValueDesc _desc) {

		string tmpStrValue = string.Empty;

		switch(_desc.type) {
		case RewardType.Hero:
			tmpStrValue = TableManagerCS.instance.HeroTable.GetHeroName(_desc.v1);
			break;
		case RewardType.Equip:
			tmpStrValue = TableManagerCS.instance.EquipItemTable.FindAbility(_desc.v1).names;
			break;
			
		case RewardType.Gold:
			tmpStrValue = SSLocalization.Format("attendance", 1, _desc.v1 );
			break;
		case RewardType.DPlayPoint:
			tmpStrValue = SSLocalization.Format("attendance", 3, _desc.v1 );
			break;
		case RewardType.Gems:
			tmpStrValue = SSLocalization.Format("attendance", 4, _desc.v1 );
			break;
		case RewardType.Clover:
			tmpStrValue = SSLocalization.Format("attendance", 2, _desc.v1 );
			break;
			
		case RewardType.RandomCoupon:
			// Coupon text is chosen by offsetting v1 by 8, so v1 = 2 reads entry 10 of the
			// attendance table.
			tmpStrValue = SSLocalization.Format("attendance", _desc.v1+8 );
			break;

		case RewardType.OptionalCouponGroup:
			tmpStrValue = SSLocalization.Format("optionalCoupon", _desc.v1);
			break;

		// v2 is a duration in seconds. Values of one day or more show whole days, and shorter
		// values show whole hours: 172800 gives 2 days, 7200 gives 2 hours, and 5400 gives 1 hour
		// because of integer division.
		case RewardType.PlayerBuffProducts: {
			string strBuffName = TableManagerCS.instance.PlayerBuffTable.GetBuffPotionInfo(_desc.v1).names;
			if(_desc.v2 >= 86400) {
				int day = _desc.v2/86400;
				tmpStrValue = SSLocalization.Format("dailyCheck", 56, strBuffName, day);
			}
			else {
				int hour = (_desc.v2/3600);
				tmpStrValue = SSLocalization.Format("dailyCheck", 57, strBuffName, hour);
			}
			break;
		}

		case RewardType.Ruby:
			tmpStrValue = SSLocalization.Format("dailyCheck", 44, _desc.v1);
			break;
			
		// For consumable items the shown amount is v2, not v1.
		case RewardType.ConsumableItem:
			tmpStrValue = SSLocalization.Format("dailyCheck", 46, _desc.v2);
			break;
			
		case RewardType.SweepTicket:
			tmpStrValue = SSLocalization.Format("dailyCheck", 45, _desc.v1);
			break;
			
		case RewardType.HeroMaterial:
			tmpStrValue = TableManagerCS.instance.ItemTable.Find(_desc.v1).itmnames;
			break;
		}		

		return tmpStrValue;
	}

	/// <summary>
	/// Builds popup captions and name-box lines. Currencies use dailyCheck entries, and hero, pet
	/// and equip rewards show grade plus name through one shared format.
	/// </summary>
	private string getEtcRewardText(RewardValueDesc _desc) {

		string tmpStrValue = string.Empty;

		switch(_desc.type) {
		case RewardType.Gold:
			tmpStrValue = SSLocalization.Format("dailyCheck", 4, _desc.v1);
			break;
			
		case RewardType.Clover:
			tmpStrValue = SSLocalization.Format("dailyCheck", 47, _desc.v1);
			break;
			
		case RewardType.DPlayPoint:
			tmpStrValue = SSLocalization.Format("dailyCheck", 6, _desc.v1);
			break;
			
		case RewardType.Gems:
			tmpStrValue = SSLocalization.Format("dailyCheck", 5, _desc.v1);
			break;
			
		case RewardType.Hero:
			HeroBases heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_desc.v1);

			// If the table lookup returns null, the caption stays empty instead of failing.
			if(heroBase != null) {
				tmpStrValue = SSLocalization.Format("dailyCheck", 48, heroBase.grade, heroBase.heroname);
			}
			break;
			
		case RewardType.Pet:
			PetPrime petPrime = TableManagerCS.instance.PetTable.FindPetBase(_desc.v1);

			if(petPrime != null) {
				tmpStrValue = SSLocalization.Format("dailyCheck", 48, petPrime.grade, petPrime.name);
			}
			break;
			
		case RewardType.Equip:
			EquipItemAbility equipData = TableManagerCS.instance.EquipItemTable.FindAbility(_desc.v1);

			if(equipData != null) {
				tmpStrValue = SSLocalization.Format("dailyCheck", 48, equipData.grade, equipData.names);
			}
			break;

		case RewardType.RandomCoupon:
			tmpStrValue = SSLocalization.Format("attendance", _desc.v1+8 );
			break;

		case RewardType.OptionalCouponGroup:
			tmpStrValue = SSLocalization.Format("optionalCoupon", _desc.v1);
			break;

		case RewardType.Ruby:
			tmpStrValue = SSLocalization.Format("dailyCheck", 44, _desc.v1);
			break;
			
		case RewardType.ConsumableItem:
			tmpStrValue = SSLocalization.Format("dailyCheck", 46, _desc.v2);
			break;
			
		case RewardType.SweepTicket:
			tmpStrValue = SSLocalization.Format("dailyCheck", 45, _desc.v1);
			break;
			
		case RewardType.HeroMaterial:
			tmpStrValue = TableManagerCS.instance.ItemTable.Find(_desc.v1).itmnames;
			break;
			
		case RewardType.PlayerBuffProducts: {
			string strBuffName = TableManagerCS.instance.PlayerBuffTable.GetBuffPotionInfo(_desc.v1).names;
			if(_desc.v2 >= 86400) {
				int day = _desc.v2/86400;
				tmpStrValue = SSLocalization.Format("dailyCheck", 56, strBuffName, day);
			}
			else {
				int hour = (_desc.v2/3600);
				tmpStrValue = SSLocalization.Format("dailyCheck", 57, strBuffName, hour);
			}
			break;
		}
		}

		return tmpStrValue;
	}

	/// <summary>
	/// Tap handler for returning-user cells; it lists every reward of the tapped day in the name
	/// box and starts the auto-hide timer.
	/// </summary>
	private void CombackUser_OpenNameBox() {

		UIEventTrigger collider = UIEventTrigger.current;

		// UIEventTrigger.current is the cell that fired, and its name is the day number.
		int day = int.Parse(collider.name);
		// Handlers are bound only to cells whose row was found, so for those cells this lookup
		// finds a row.
		List<RewardValueDesc> valueList = cDailyConnectParameter.ComeBackInfo.comebackuserrewardinfo.Find(row => row.cnt == day).reward;

		// Places the cell in a 7-wide row to keep the box on screen. Day 6 gives index 5, which
		// pivots right; day 9 gives 1, which pivots left; day 4 gives 3, which centers.
		int gridIndex = (day - 1) % 7;

		if(gridIndex >= 5) {
			RewardNameBox.pivot = UIWidget.Pivot.Right;
		}
		else if(gridIndex <= 1) {
			RewardNameBox.pivot = UIWidget.Pivot.Left;
		}
		else {
			RewardNameBox.pivot = UIWidget.Pivot.Center;
		}
		
		// Moves the box to the cell's world position, then shifts it up 58 local units.
		RewardNameBox.transform.position = collider.transform.position;
		RewardNameBox.transform.localPosition += new Vector3(0f, 58f, 0f);
		
		RewardNameBox.text = string.Empty;

		// Joins one line per reward, with a newline only between lines; three rewards give two
		// newlines and none at the end.
		int count = 0;
		while(count < valueList.Count) {
			RewardNameBox.text += getEtcRewardText(valueList[count]);

			if(++count < valueList.Count){
				RewardNameBox.text += "\n";
			}
		}
		
		// Showing the box and zeroing the timer starts a new countdown for Update.
		RewardNameBox.gameObject.SetActive(true);
		fTimerForHide = 0;
		bActive = true;
	}

	/// <summary>
	/// Same as CombackUser_OpenNameBox, but reads the new-user reward rows.
	/// </summary>
	private void NewUser_OpenNameBox() {

		UIEventTrigger collider = UIEventTrigger.current;
		
		int day = int.Parse(collider.name);
		List<RewardValueDesc> valueList = cDailyConnectParameter.NewUserInfo.newuserrewardinfo.Find(row => row.cnt == day).reward;
		
		int gridIndex = (day - 1) % 7;
		
		if(gridIndex >= 5) {
			RewardNameBox.pivot = UIWidget.Pivot.Right;
		}
		else if(gridIndex <= 1) {
			RewardNameBox.pivot = UIWidget.Pivot.Left;
		}
		else {
			RewardNameBox.pivot = UIWidget.Pivot.Center;
		}
		
		RewardNameBox.transform.position = collider.transform.position;
		RewardNameBox.transform.localPosition += new Vector3(0f, 58f, 0f);
		
		RewardNameBox.text = string.Empty;
		
		int count = 0;
		while(count < valueList.Count) {
			RewardNameBox.text += getEtcRewardText(valueList[count]);
			
			if(++count < valueList.Count){
				RewardNameBox.text += "\n";
			}
		}
		
		RewardNameBox.gameObject.SetActive(true);
		fTimerForHide = 0;
		bActive = true;
	}

	/// <summary>
	/// Safe to call before any popup assigned the box. It also stops the timer, so Update does
	/// nothing until the next tap.
	/// </summary>
	private void HideNameBox() {
		if(RewardNameBox != null) {
			RewardNameBox.gameObject.SetActive(false);
			fTimerForHide = 0;
			bActive = false;
		}
	}

	/// <summary>
	/// Replaces any earlier callback; passing null means closing runs no callback.
	/// </summary>
	public void SetPackageDelegate(CheckOpenPackagePopupDel _del) {
		packageDel = _del;
	}
}
