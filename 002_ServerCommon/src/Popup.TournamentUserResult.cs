/*
 * Drives two arena tournament popups: cheering for a player, and showing a match's per-round
 * results. The cheer flow starts from a button whose name holds an index and a display name. On OK
 * in the confirm popup the index is sent to the server; the response callback stores the parsed
 * result and raises bSelectCheer, which UpdateArenaTournamentSelectCheer consumes once to raise
 * the counters on the topmost popup and the pressed button. ArenaTournamentCheerManIdx and
 * TournamentCurButton carry state between those steps. SetBasicOKCLRPopup and
 * SetArenaTourmentEnterUserResultPopup both stack the popup by z depth and register it in
 * PopupManager.CurrentPops. The result popup then fills two player slots and wires round1/round2
 * buttons that switch between per-round hero details.
 */
using UnityEngine;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.ArenaTournament;
using System;
using System.Text.RegularExpressions;

public partial class Popup : MonoBehaviour 
{
	/// <summary>
	/// Handles a press on a cheer button by asking the player to confirm before anything is sent to
	/// the server.
	/// </summary>
	void CheckArenaTournamentCheer()
	{
		// The pressed button's name is split on '_': info[0] must parse as a long index and
		// info[1] is shown in the message, so a name without an underscore leaves info[1] out of
		// range.
		string[] info = UIButton.current.name.Split('_');

		string popupStr = SSLocalization.Format("Arena", 276, info[1], GameConstraints.ArenaTournament_CheerGold);

		// Remembered so UpdateArenaTournamentSelectCheer can later find this button's sibling
		// "cheer/number" and "select" widgets.
		TournamentCurButton = UIButton.current;
		// The request is only sent from the OK delegate; the null second delegate means the other
		// button just closes with no request.
		PopupManager.instance.MakeBasicOKCLRPopup(PopupType.OKCLR, popupStr, delegate ()
		{
			List<object> list = new List<object>();
			// Parsed only after OK, so a malformed name fails at this point rather than when the
			// popup opens.
			long idx = long.Parse(info[0]);
			// Stored before the request so the success path can report which index was cheered,
			// and the failure path can reset it to -1.
			ArenaTournamentCheerManIdx = idx;
			list.Add(idx);
			// 누른 아이디 정보의 응원
			NetworkCS.instance.Connect(PacketType.ArenaTournamentCheerRequestParameter, list, CheckArenaTournamentSelectCheer);
		}, null);
    }

    /// <summary>
    /// Sets up a two-button popup with a message, one delegate per button, and optional literal
    /// button captions, then registers it as the newest open popup.
    /// </summary>
    public void SetBasicOKCLRPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, string leftBtnMsg = "", string rightBtnMsg = "", bool bDestroy = false)
	{
		// Depth is computed before this popup is added to CurrentPops, so with two popups already
		// open z becomes (2 + 1) * -5 = -15, a more negative z than earlier popups got.
		this.transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		_PType = type;

		if (this.PopupText != null)
		{
			this.PopupText.text = msg;
		}
		// Btn1Dlg and Btn2Dlg hold the delegates for the two buttons; either may be null.
		Btn1Dlg = okdlg;
		Btn2Dlg = clrdlg;

		// The parameter is named bDestroy but is stored in bDontDestroy as is, so passing true
		// sets bDontDestroy to true.
		bDontDestroy = bDestroy;

		// An empty caption keeps the label's default text; otherwise the label's SSLocalize
		// component is disabled first and then the literal caption is written. SetInfo serves as
		// the left button here.
		if (leftBtnMsg != string.Empty && SetInfo != null)
		{
			SetInfo.transform.FindChild("Label").GetComponent<SSLocalize>().enabled = false;
			SetInfo.transform.FindChild("Label").GetComponent<UILabel>().text = leftBtnMsg;
		}

		if (rightBtnMsg != string.Empty && RightBtn != null)
		{
			RightBtn.transform.FindChild("Label").GetComponent<SSLocalize>().enabled = false;
			RightBtn.transform.FindChild("Label").GetComponent<UILabel>().text = rightBtnMsg;
		}

		// Order matters: small popups are removed, this popup is appended, and only then is the
		// sort step run, so the sort sees this popup in CurrentPops.
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();
	}

	/// <summary>
	/// Network callback for the cheer request: it only parses the JSON reply and raises a flag,
	/// leaving all UI changes to UpdateArenaTournamentSelectCheer.
	/// </summary>
	void CheckArenaTournamentSelectCheer(ref string p)
	{
		ArenaTournamentSelectCheerParam = Newtonsoft.Json.JsonConvert.DeserializeObject<ArenaTournamentCheerResultParameter>(p);
		bSelectCheer = true;
	}

	/// <summary>
	/// Consumes a pending cheer result once and, on success, raises the shown totals locally
	/// instead of reloading them.
	/// </summary>
	void UpdateArenaTournamentSelectCheer()
	{
		if (bSelectCheer)
		{
			// Cleared first so the result is processed only once, even though the branches below
			// may return without touching the UI.
			bSelectCheer = false; 
			// A false result is the failure case handled in the else branch, where the cheered
			// index is cleared.
			if(NetworkCS.CheckNetworkError(null))
			{
				int sortIdx = -1;

				// The last entry in CurrentPops is the most recently opened popup; its SubText
				// labels hold the totals being updated.
				if (PopupManager.CurrentPops.Count > 0)
				{
					sortIdx = PopupManager.CurrentPops.Count - 1;
				}

				if (sortIdx > -1)
				{
					Popup popup = PopupManager.CurrentPops[sortIdx].GetComponent<Popup>();

					if (popup != null)
					{
						int cheerCount = 0;
						// SubText[0] must hold a plain integer; for example "12" becomes "13".
						// Otherwise an error is logged and the label is left as is.
						bool check = int.TryParse(popup.SubText[0].text, out cheerCount);
						GameObject arenaChampionshipObj = GameObject.Find("New_ArenaTournament(Clone)").gameObject;

						if (arenaChampionshipObj != null)
						{
							// 총 응원 인원
							if (check)
							{
								popup.SubText[0].text = (cheerCount + 1).ToString();
								// The first of two calls to SetEnterArenaTournamentCheerInfo: it
								// passes the cheered index with an empty name. The second call,
								// below, passes -1 with the button name.
								arenaChampionshipObj.GetComponent<ArenaChampionship>().SetEnterArenaTournamentCheerInfo(ArenaTournamentCheerManIdx, string.Empty);
							}
							else
							{
								Debug.LogError("총 응원 인원의 Text가 상이합니다");
							}

							// 총 응원 골드 
							int goldCount = 0;
							// SubText[1] is raised by the fixed cheer cost; for example "500"
							// becomes 500 + ArenaTournament_CheerGold.
							bool check1 = int.TryParse(popup.SubText[1].text, out goldCount);

							if (check1)
							{
								popup.SubText[1].text = (goldCount + GameConstraints.ArenaTournament_CheerGold).ToString();
							}
							else
							{
								Debug.LogError("총 응원 골드의 Text가 상이합니다");
							}

							// 개인 응원 인원
							if (popup.TournamentCurButton != null)
							{
								// Reads the per-player count shown next to the pressed button.
								string personalCheerman = popup.TournamentCurButton.transform.parent.FindChild("cheer/number").GetComponent<UILabel>().text;
								// Every non-digit is stripped so a formatted label reduces to its
								// number; for example "x 7" becomes "7", and the label is then
								// rewritten through the localized format with 8.
								personalCheerman = Regex.Replace(personalCheerman, @"\D", "");
								int personalCheerManCount = 0;
								bool check2 = int.TryParse(personalCheerman, out personalCheerManCount);
								if (check2)
								{
									popup.TournamentCurButton.transform.parent.FindChild("cheer/number").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 274, personalCheerManCount + 1);
									// Turns on the pressed button's "select" marker to show this
									// player was cheered.
									popup.TournamentCurButton.transform.parent.FindChild("select").gameObject.SetActive(true);
									arenaChampionshipObj.GetComponent<ArenaChampionship>().SetEnterArenaTournamentCheerInfo(-1, TournamentCurButton.name);
								}
								else
								{
									Debug.LogError("개인 응원 인원의 Text가 상이합니다");
								}
							}
						}
					}
				}

				Debug.LogError("응원 완료");
			}
			else
			{
				// On failure the index remembered in CheckArenaTournamentCheer is reset to -1.
				ArenaTournamentCheerManIdx = -1;
			}
		}
	}

	/// <summary>
	/// Fills the match result popup for two players: title, per-player score and identity, win or
	/// lose markers, per-round hero HP details, and round buttons that switch between those
	/// details.
	/// </summary>
	public void SetArenaTourmentEnterUserResultPopup(List<ArenaTournamentEndCombatDesc> playerList, ArenaTournamentRound SelectRound, int groupIdx)
	{
		// Same stacking as SetBasicOKCLRPopup: depth from the count before adding, then remove
		// small popups, add, and sort. Both button delegates are cleared.
		this.transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		Btn1Dlg = null;
		Btn2Dlg = null;

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();

		// Hidden per-round hero detail objects are collected here per side in round order, and the
		// round buttons later index into these lists.
		List<GameObject> LeftRoundObj = new List<GameObject>();
		List<GameObject> RightRoundObj = new List<GameObject>();

		GameObject TournamentRoundHeroPortraits;
		GameObject HeroDetailObj;

		TournamentRoundResult roundResult;
		UsedRoundCombatHero usedHero;

		int roundIdx = 0;

		// Maps the round to an offset from 0 (Round32) to 5 (Final); any other value keeps 0.
		switch (SelectRound)
		{
			case ArenaTournamentRound.Round32:
				roundIdx = 0;
				break;

			case ArenaTournamentRound.Round16:
				roundIdx = 1;
				break;

			case ArenaTournamentRound.Round8:
				roundIdx = 2;
				break;

			case ArenaTournamentRound.Round4:
				roundIdx = 3;
				break;

			case ArenaTournamentRound.Semifinal:
				roundIdx = 4;
				break;

			case ArenaTournamentRound.Final:
				roundIdx = 5;
				break;
		}

		// The title joins the round text, found at key 205 + roundIdx (for example Round8 gives
		// 207), with the group text formatted from groupIdx.
		transform.FindChild("Camera/Anchor/Panel/board/title").GetComponent<UILabel>().text = string.Format("{0} {1}", SSLocalization.Format("Arena", 205 + roundIdx), SSLocalization.Format("Arena", 295, groupIdx));
		// Slot i in SetItemPos and SubText belongs to playerList[i], so the slot arrays need at
		// least as many entries as players.
		for (int i = 0; i < playerList.Count; i++)
		{
			// The "user" child of each slot holds the portrait widgets: flag, icon, level,
			// nickname and the win, lose and invalid markers.
			TournamentRoundHeroPortraits = SetItemPos [i].transform.FindChild ("user").gameObject;
			// First case: this player gave up, so the score shows 0 and the lose-side marker "un"
			// is turned on.
			if (playerList[i].rstate == ArenaTournamentRoundResult.GiveUp)
			{
				// 빈 상대방
				if (playerList[i].result.srvid <= 0 && playerList[i].result.accidx <= 0)
				{
					// 점수 >> 0
					SubText[i].text = SSLocalization.Format("Arena", 283, "0");
					// 국기 x
					TournamentRoundHeroPortraits.transform.FindChild("flag").gameObject.SetActive(false);
					// Hero Icon Disable Off
					TournamentRoundHeroPortraits.transform.FindChild("icon").gameObject.SetActive(false);
					// 레벨 아이템 삭제
					TournamentRoundHeroPortraits.transform.FindChild("level").gameObject.SetActive(false);
					// 닉네임 삭제
					TournamentRoundHeroPortraits.transform.FindChild("nickname").gameObject.SetActive(false);

					TournamentRoundHeroPortraits.transform.FindChild ("un").gameObject.SetActive (true);

					TournamentRoundHeroPortraits.transform.FindChild ("invalidity").gameObject.SetActive (true);

					SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
					SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 292);
					SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 313);
					continue;
				}
				// 기권 기본
				SubText[i].text = SSLocalization.Format("Arena", 283, "0");
                // The leader hero's grade picks the icon background colour, and its costume picks
                // the icon texture.
                int grade = TableManagerCS.instance.HeroTable.FindHeroBase(playerList[i].leader_hidx).grade;
				TournamentRoundHeroPortraits.transform.FindChild("icon").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
				string iconName = ManagerCS.instance.GetHeroCostumeIcon(playerList[i].leader_hidx, playerList[i].leader_costidx);
				TournamentRoundHeroPortraits.transform.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);

				UITexture UiFlag1 = TournamentRoundHeroPortraits.transform.FindChild("flag").GetComponent<UITexture>();
				UITexture UiFlag2 = TournamentRoundHeroPortraits.transform.FindChild("flag/flag").GetComponent<UITexture>();
				// Two coroutines are started on ManagerCS, one for the outer flag texture and one
				// for the inner flag texture, so the flags can fill in after this method returns.
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag1));
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag2));
				TournamentRoundHeroPortraits.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, playerList[i].result.userlv);
				TournamentRoundHeroPortraits.transform.FindChild("nickname").GetComponent<UILabel>().text = playerList[i].result.nickname;
				TournamentRoundHeroPortraits.transform.FindChild ("un").gameObject.SetActive (true);
				SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
				SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 292);
				SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 313);
			}
			else
			{
				// 좌측 먼저 들어온 사람
				if (i == 0 && playerList[i+1].rstate == ArenaTournamentRoundResult.GiveUp)
				{
					// 빈 상대방
					if (playerList[i].result.srvid <= 0 && playerList[i].result.accidx <= 0)
					{
						// An empty slot here still gets the winning score and the win marker, but
						// its identity widgets are hidden, as in the first case.
						SubText[i].text = SSLocalization.Format("Arena", 283, ServerCommon.GameConstraints.ArenaTournamentMaxWinScore);
						// 국기 x
						TournamentRoundHeroPortraits.transform.FindChild("flag").gameObject.SetActive(false);
						// Hero Icon Disable Off
						TournamentRoundHeroPortraits.transform.FindChild("icon").gameObject.SetActive(false);
						// 레벨 아이템 삭제
						TournamentRoundHeroPortraits.transform.FindChild("level").gameObject.SetActive(false);
						// 닉네임 삭제
						TournamentRoundHeroPortraits.transform.FindChild("nickname").gameObject.SetActive(false);

						TournamentRoundHeroPortraits.transform.FindChild ("un").gameObject.SetActive (true);

						TournamentRoundHeroPortraits.transform.FindChild ("invalidity").gameObject.SetActive (true);

						// 승리
						TournamentRoundHeroPortraits.transform.FindChild ("win").gameObject.SetActive (true);

						// 기권승
						SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
						SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 291);
						SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 314);

						continue;
					}
					// 기권 기본
					SubText[i].text = SSLocalization.Format("Arena", 283, ServerCommon.GameConstraints.ArenaTournamentMaxWinScore);
                    int grade = TableManagerCS.instance.HeroTable.FindHeroBase(playerList[i].leader_hidx).grade;
					TournamentRoundHeroPortraits.transform.FindChild("icon").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
					string iconName = ManagerCS.instance.GetHeroCostumeIcon(playerList[i].leader_hidx, playerList[i].leader_costidx);
					TournamentRoundHeroPortraits.transform.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);

					UITexture UiFlag1 = TournamentRoundHeroPortraits.transform.FindChild("flag").GetComponent<UITexture>();
					UITexture UiFlag2 = TournamentRoundHeroPortraits.transform.FindChild("flag/flag").GetComponent<UITexture>();
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag1));
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag2));
					TournamentRoundHeroPortraits.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, playerList[i].result.userlv);
					TournamentRoundHeroPortraits.transform.FindChild("nickname").GetComponent<UILabel>().text = playerList[i].result.nickname;
					TournamentRoundHeroPortraits.transform.FindChild ("win").gameObject.SetActive (true);
					SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
					SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 291);
					SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 314);
				}
				// 우측 먼저 들어온 사람
				else if (i == 1 && playerList[i-1].rstate == ArenaTournamentRoundResult.GiveUp)
				{
					// 빈 상대방
					if (playerList[i].result.srvid <= 0 && playerList[i].result.accidx <= 0)
					{
						SubText[i].text = SSLocalization.Format("Arena", 283, ServerCommon.GameConstraints.ArenaTournamentMaxWinScore);
						// 국기 x
						TournamentRoundHeroPortraits.transform.FindChild("flag").gameObject.SetActive(false);
						// Hero Icon Disable Off
						TournamentRoundHeroPortraits.transform.FindChild("icon").gameObject.SetActive(false);
						// 레벨 아이템 삭제
						TournamentRoundHeroPortraits.transform.FindChild("level").gameObject.SetActive(false);
						// 닉네임 삭제
						TournamentRoundHeroPortraits.transform.FindChild("nickname").gameObject.SetActive(false);

						TournamentRoundHeroPortraits.transform.FindChild ("un").gameObject.SetActive (true);

						TournamentRoundHeroPortraits.transform.FindChild ("invalidity").gameObject.SetActive (true);

						// 승리
						TournamentRoundHeroPortraits.transform.FindChild ("win").gameObject.SetActive (true);

						// 기권승
						SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
						SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 291);
						SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 314);
						continue;
					}
					// 기권 기본
					SubText[i].text = SSLocalization.Format("Arena", 283, ServerCommon.GameConstraints.ArenaTournamentMaxWinScore);
                    int grade = TableManagerCS.instance.HeroTable.FindHeroBase(playerList[i].leader_hidx).grade;
					TournamentRoundHeroPortraits.transform.FindChild("icon").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
					string iconName = ManagerCS.instance.GetHeroCostumeIcon(playerList[i].leader_hidx, playerList[i].leader_costidx);
					TournamentRoundHeroPortraits.transform.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);

					UITexture UiFlag1 = TournamentRoundHeroPortraits.transform.FindChild("flag").GetComponent<UITexture>();
					UITexture UiFlag2 = TournamentRoundHeroPortraits.transform.FindChild("flag/flag").GetComponent<UITexture>();
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag1));
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag2));
					TournamentRoundHeroPortraits.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, playerList[i].result.userlv);
					TournamentRoundHeroPortraits.transform.FindChild("nickname").GetComponent<UILabel>().text = playerList[i].result.nickname;
					TournamentRoundHeroPortraits.transform.FindChild ("win").gameObject.SetActive (true);
					SetItemPos [i].transform.FindChild ("result").gameObject.SetActive (true);
					SetItemPos[i].transform.FindChild("result/text").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 291);
					SetItemPos [i].transform.FindChild ("result/Label").GetComponent<UILabel> ().text = SSLocalization.Format("Arena", 314);
				}
				else
				{
					// 승패
					if (playerList[i].rstate == ArenaTournamentRoundResult.Win)
					{
						TournamentRoundHeroPortraits.transform.FindChild ("win").gameObject.SetActive (true);
					}
					else if (playerList[i].rstate == ArenaTournamentRoundResult.Lose)
					{
						TournamentRoundHeroPortraits.transform.FindChild ("un").gameObject.SetActive (true);
					}
					SubText[i].text = SSLocalization.Format("Arena", 283, playerList[i].result.winPoint);

                    int grade = TableManagerCS.instance.HeroTable.FindHeroBase(playerList[i].leader_hidx).grade;
                    TournamentRoundHeroPortraits.transform.FindChild("icon").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(grade);
					string iconName = ManagerCS.instance.GetHeroCostumeIcon(playerList[i].leader_hidx, playerList[i].leader_costidx);
					TournamentRoundHeroPortraits.transform.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
					UITexture UiFlag1 = TournamentRoundHeroPortraits.transform.FindChild("flag").GetComponent<UITexture>();
					UITexture UiFlag2 = TournamentRoundHeroPortraits.transform.FindChild("flag/flag").GetComponent<UITexture>();
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag1));
					ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(playerList[i].result.contrycode, UiFlag2));
					TournamentRoundHeroPortraits.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, playerList[i].result.userlv);
					TournamentRoundHeroPortraits.transform.FindChild("nickname").GetComponent<UILabel>().text = playerList[i].result.nickname;

					// A player with no finished rounds gets the "progressing" marker instead of
					// round details.
					if (playerList[i].result.combatRound.Count <= 0)
					{
						SetItemPos [i].transform.FindChild ("progressing").gameObject.SetActive (true);
					}
					else
					{
						for (int idx = 0; idx < playerList [i].result.combatRound.Count; ++idx)
						{
							roundResult = playerList [i].result.combatRound [idx];
							// Round idx uses the child named "Round{idx+1}HeroInfo", so the slot
							// needs one such child per round received.
							HeroDetailObj = SetItemPos [i].transform.FindChild (string.Format ("Round{0}HeroInfo", idx + 1)).gameObject;

							for (int x = 0; x < roundResult.usedheros.Count; ++x)
							{
								usedHero = roundResult.usedheros [x];
								// The hero index is written into the child's name so the round
								// button handlers can later parse it back and check it against the
								// hero table.
								HeroDetailObj.transform.GetChild (x).name = usedHero.heroidx.ToString ();

								string imgName = ManagerCS.instance.GetHeroCostumeIcon (usedHero.heroidx, usedHero.costidx);
								HeroDetailObj.transform.GetChild (x).GetComponent<UITexture> ().mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, imgName);

								HeroDetailObj.transform.GetChild (x).FindChild ("gauge/gauge_value").GetComponent<UILabel> ().text = string.Format ("{0}/{1}", roundResult.usedheros [x].remainHP, roundResult.usedheros [x].maxHP);
								// Fill ratio is remaining over max HP; for example 30/120 gives
								// 0.25.
								HeroDetailObj.transform.GetChild (x).FindChild ("gauge").GetComponent<UIProgressBar> ().value = (float)roundResult.usedheros [x].remainHP / (float)roundResult.usedheros [x].maxHP;
							}

							// Each round object starts hidden; the round button handlers decide
							// which one is visible.
							HeroDetailObj.gameObject.SetActive (false);
							if (i == 0)
							{
								LeftRoundObj.Add (HeroDetailObj);
							} else if (i == 1)
							{
								RightRoundObj.Add (HeroDetailObj);
							}
						}
					}
				}
			}
		}

		// Each side gets its "round1" and "round2" buttons, in that order, so button j pairs with
		// the round object at index j.
		System.Collections.Generic.List<UIButton> LeftRoundBtns = new System.Collections.Generic.List<UIButton>();
		System.Collections.Generic.List<UIButton> RightRoundBtns = new System.Collections.Generic.List<UIButton>();

		for (int i = 0;i < SetItemPos.Length;++i)
		{
			if (i == 0)
			{
				for (int j = 1; j < 3; ++j)
				{
					LeftRoundBtns.Add (SetItemPos [i].transform.FindChild (string.Format ("round{0}", j)).GetComponent<UIButton>());
				}
			} else if (i == 1)
			{
				for (int j = 1; j < 3; ++j)
				{
					RightRoundBtns.Add (SetItemPos [i].transform.FindChild (string.Format ("round{0}", j)).GetComponent<UIButton>());
				}
			}
		}

		// Captured by reference in both click handlers, so the change to false at the end of this
		// method affects every later click.
		bool bFirst = true;
		for (int i = 0; i < 2; ++i)
		{
			// The left-side handler shows the chosen round's hero details and hides the other
			// rounds.
			EventDelegate.Add (LeftRoundBtns [i].onClick, delegate()
			{
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch (UIButton.current, null));
				// With no round objects (an in-progress match or a give-up case), clicks do
				// nothing.
				if (LeftRoundObj.Count == 0)
				{
					return;
				}

				// Finds which left button was clicked; a click from any other button gives -1,
				// which is ignored below.
				int index = LeftRoundBtns.FindIndex (row => row == UIButton.current);

				// During the initial Execute calls, UIButton.current need not be one of these
				// buttons, so round 1 is forced.
				if (bFirst)
				{
					index = 0;
				}

				if (index == -1)
					return;

				for (int j = 0; j < LeftRoundBtns.Count; ++j)
				{
					if (j == index)
					{
						// The selected button drops its "un" marker while every other button gets
						// it back in the else branch.
						LeftRoundBtns [j].transform.FindChild ("un").gameObject.SetActive (false);
						LeftRoundObj [j].gameObject.SetActive (true);
						for (int x = 0; x < LeftRoundObj [j].transform.childCount; ++x)
						{
							int heroidx;
							// Only children whose name parses as an int and is found in the hero
							// table are shown, so only slots holding a known hero index stay
							// visible.
							bool bcheck = int.TryParse (LeftRoundObj [j].transform.GetChild (x).name, out heroidx);
							if (bcheck)
							{
								if (TableManagerCS.instance.HeroTable.FindHeroBase (heroidx) != null)
								{
									LeftRoundObj [j].transform.GetChild (x).gameObject.SetActive (true);
								} else
								{
									LeftRoundObj [j].transform.GetChild (x).gameObject.SetActive (false);
								}
							} else
							{
								LeftRoundObj [j].transform.GetChild (x).gameObject.SetActive (false);
							}
						}
					} else
					{
						LeftRoundBtns [j].transform.FindChild ("un").gameObject.SetActive (true);
						LeftRoundObj [j].gameObject.SetActive (false);
					}
				}
			});

			// Same behaviour as the left handler, applied to the right player's buttons and round
			// objects.
			EventDelegate.Add (RightRoundBtns [i].onClick, delegate ()
			{
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch (UIButton.current, null));
				if (RightRoundObj.Count == 0)
				{
					return;
				}
				int index = RightRoundBtns.FindIndex (row => row == UIButton.current);

				if (bFirst)
				{
					index = 0;
				}
				if (index == -1)
					return;

				for (int j = 0; j < RightRoundBtns.Count; ++j)
				{
					if (j == index)
					{
						RightRoundBtns [j].transform.FindChild ("un").gameObject.SetActive (false);
						RightRoundObj [j].gameObject.SetActive (true);
						for (int x = 0; x < RightRoundObj [j].transform.childCount; ++x)
						{
							int heroidx;
							bool bcheck = int.TryParse (RightRoundObj [j].transform.GetChild (x).name, out heroidx);
							if (bcheck)
							{
								if (TableManagerCS.instance.HeroTable.FindHeroBase (heroidx) != null)
								{
									RightRoundObj [j].transform.GetChild (x).gameObject.SetActive (true);
								} else
								{
									RightRoundObj [j].transform.GetChild (x).gameObject.SetActive (false);
								}
							} else
							{
								RightRoundObj [j].transform.GetChild (x).gameObject.SetActive (false);
							}
						}
					} else
					{
						RightRoundBtns [j].transform.FindChild ("un").gameObject.SetActive (true);
						RightRoundObj [j].gameObject.SetActive (false);
					}
				}
			});
		}

		// Runs both handlers once so each side opens on its first round; bFirst is still true
		// here.
		EventDelegate.Execute (LeftRoundBtns [0].onClick);
		EventDelegate.Execute (RightRoundBtns [0].onClick);

		// Cleared after the forced first selection, so from now on clicks use the index of the
		// button actually pressed.
		bFirst = false;
	}
}
