/*
 * Runs a popup that spends experience potions on the hero or pet open in the detail screen. It
 * previews each use locally, animates the gauge, and sends the accumulated uses to the server when
 * the popup closes. Init chooses hero or pet mode from the current detail popup, copies that
 * companion into a working copy, and fills in the level, potion counts and button blinds. Each
 * OnUseEP call advances the working copy and records the use. ConnectBeforeClose sends the record.
 * The response callback only stores the result and raises a flag, and Update applies the result on
 * a later frame and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables;


public class EXPPotionUI : BaseUI
{
	[SerializeField]
	private UILabel lbTitle, lbLV, lbEXP;
	[SerializeField]
	private UILabel[] lbPtCount;
	[SerializeField]
	private UISprite[] spBTNBlind;	// 경험치 포션 버튼 비활성화 처리
	[SerializeField]
	private UIProgressBar gaugeBar;

	private UIController uiController;

	private NewCharactorDetail characterDetail;	// hero info 들고 있음
	private HeroCompanion heroInfo;
	/// <summary>
	/// Working copy that OnUseEP levels up locally; heroInfo is left untouched until the server's
	/// result replaces it.
	/// </summary>
	private HeroCompanion tempHeroInfo;
	/// <summary>
	/// Set by the response callback and read by HeroExpPotion_UseResultUpdate once
	/// bHeroExpPotion_UseResult is raised.
	/// </summary>
	private HeroExpPotion_UseResultParameter HeroExpPotion_UseResult;
	
/// Pet +
	private PetDetail petDetail = null;
	private PetCompanion petInfo = null;
	private PetCompanion tempPetInfo = null;
	private Pet_HeroExpPotion_Use_Result PetExpPotion_UseResult;
/// Pet -

	private List<HeroExpPotionUseInfo> liUseEXP; // 서버에 보낼 포션 사용 정보

	/// <summary>
	/// Holds the same list object as the lobby's ConsumeItemCabinetList, so the in-place merges in
	/// the result handlers change that shared list too.
	/// </summary>
	private List<ItemArticle> liItemInfo;
	
	private const int iEXPPtStartIdx = 5000200;	// 타 클래스 상수
	private float fChargeEXPSpeed = 0.015f;
	/// <summary>
	/// Seconds of gauge animation per level covered; GetChargeEXP multiplies it by the number of
	/// levels spanned.
	/// </summary>
	private float fChargeTime = 0.1f;
	
	private const int iPtValueLocalizeKey = 64;
	private const int iPtNumLocalizeKey = 59;
	private const int iPotionCount = 3;		// 경험치 포션 종류 갯수

	/// <summary>
	/// Indexed 0 to 2 for potion buttons 1 to 3; it is filled once from the cabinet and then
	/// decremented locally on each use.
	/// </summary>
	private int[] iArEXPCount;	// 각각의 포션 보유 개수
	private int iMaxLV;			// 최대 레벨 수
	private int iCurrentLV;		// 현재 레벨
	/// <summary>
	/// Fraction from 0 to 1 of the final level's bar that the animation stops at.
	/// </summary>
	private float fTargetEXP;	// 목표 경험치
	private float fChargeValue; // 현제 경험치
	private float chargeEXP;
	private bool bIsChargeEXP;
	private bool bHeroExpPotion_UseResult;
	private bool bPetExpPotion_UseResult;


	void Update()
	{
		// Both checks run every frame, so a stored server response is applied on the first Update
		// after its callback raises the flag.
		HeroExpPotion_UseResultUpdate();
		PetExpPotion_UseResultUpdate();
		
		// Escape is ignored during a tutorial or when the guide quest forbids it. If the chat
		// consumed the key, only that chat flag is cleared. Otherwise Escape submits the recorded
		// uses, just like closing the popup.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
				return;

			if(ManagerCS.instance.bGuideQuestEscapePossible() == false)
				return;

			if(uiController != null && uiController.GetChatUIEscapeFlag())
			{
				uiController.SetChatUIEscapeFlag(false);
				return;
			}

			ConnectBeforeClose();
		}
	}

	protected override void Init()
	{
		if(uiController == null )
		{
			uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}

		// Potion counts come from this cabinet list, so it must be assigned before InitPotion
		// runs.
		liItemInfo = uiController.GetEnterLobby.ConsumeItemCabinetList;
		
		liUseEXP = new List<HeroExpPotionUseInfo >();

		/// Pet +
		switch (uiController.UIStorageObject.CurDetailPopup)
		{
			case DetailPopupState.CharacterDetail:
				lbTitle.text = SSLocalization.Format("heroInfo", 58);	// 경험치 포션을 사용
				if( characterDetail == null )
					characterDetail = uiController.UIStorageObject.CharactorDetail.GetComponent<NewCharactorDetail>();
				
				heroInfo = characterDetail.GetHeroCompanion();
				tempHeroInfo = new HeroCompanion();
				// Only exp, lv, idx and manidx are copied, which are the fields this popup reads
				// and advances.
				tempHeroInfo.CopyFrom2(heroInfo);
				
				if( characterDetail != null )
				{
					InitLV();
					// InitPotion must run before InitBTN, because InitBTN reads iArEXPCount.
					InitPotion();
					InitBTN();
				}
				else
					Debug.LogError("Character Detail 스크립트가 붙어있지 않습니다.");
				break;
			case DetailPopupState.PetDetail:
				lbTitle.text = SSLocalization.Format("heroInfo", 91);	// 경험치 포션을 사용
				if( petDetail == null )
					petDetail = uiController.UIStorageObject.PetDetail.GetComponent<PetDetail>();
				petInfo = petDetail.GetPetCompanion();
				tempPetInfo = new PetCompanion();
				copyFromExpPotion(tempPetInfo, petInfo);
				if(petDetail != null )
				{
					InitLV();
					InitPotion();
					InitBTN();
				}
				else
					Debug.LogError("Pet Detail 스크립트가 붙어있지 않습니다.");
				break;
		}
		
	}

	private void InitLV()
	{
		int needEXP = 0;
		int EXP = 0;

		switch (uiController.UIStorageObject.CurDetailPopup)
		{
			case DetailPopupState.CharacterDetail:
				iMaxLV = TableManagerCS.instance.HeroTable.GetHeroMaxLv(tempHeroInfo.idx);
				// The companion's own maxlv overrides the table value whenever the companion is
				// present.
				if(heroInfo != null)
					iMaxLV = heroInfo.maxlv;
				
				lbLV.text = SSLocalization.Format("heroInfo", 83, tempHeroInfo.lv.ToString());
				TableManagerCS.instance.HeroTable.GetNeedExp(tempHeroInfo.idx, tempHeroInfo.lv, ref needEXP);
				EXP = tempHeroInfo.exp;
				// At or past the cap, needEXP is forced to 0, which selects the full gauge and the
				// max-level text below.
				if((tempHeroInfo != null) && (heroInfo != null))
					if(tempHeroInfo.lv >= heroInfo.maxlv)
						needEXP = 0;
				break;
			case DetailPopupState.PetDetail:
				iMaxLV = TableManagerCS.instance.PetTable.FindPetBase(tempPetInfo.idx).maxLV;
				if(petInfo != null)
					iMaxLV = petInfo.maxlv;

				lbLV.text = SSLocalization.Format("heroInfo", 83, tempPetInfo.lv.ToString());
				TableManagerCS.instance.PetTable.GetNeedExp(tempPetInfo.idx, tempPetInfo.lv, ref needEXP);
				EXP = tempPetInfo.exp;
				if((tempPetInfo != null) && (petInfo != null))
					if(tempPetInfo.lv >= petInfo.maxlv)
						needEXP = 0;
				break;
		}

		if (0 == needEXP)			// MAX 레벨에 도달하여 need exp 가 0이 된 상황.
		{
			SetEXPProgress(1.0f);
		}
		else
		{
			// Truncated to whole percent: with 37 exp of 120 needed, this gives 30.83, then 30, so
			// the gauge shows 0.30.
			int progress = (int)((float)EXP / (float)needEXP * 100f);
			SetEXPProgress( progress / 100f );
		}

		if (0 == needEXP)			// MAX 레벨에 도달하여 need exp 가 0이 된 상황.
		{
			// Replaces the "100 %" text that SetEXPProgress has just written.
			lbEXP.text = SSLocalization.Format("mainlobby", 4);	// "최고 레벨에 도달 하였습니다."
		}
	}

	private void InitBTN()
	{
		int needEXP = 0;

		switch (uiController.UIStorageObject.CurDetailPopup)
		{
			case DetailPopupState.CharacterDetail:
				TableManagerCS.instance.HeroTable.GetNeedExp(tempHeroInfo.idx, tempHeroInfo.lv, ref needEXP);
				if((tempHeroInfo != null) && (heroInfo != null))
					if(tempHeroInfo.lv >= heroInfo.maxlv)
						needEXP = 0;
				break;
			case DetailPopupState.PetDetail:
				TableManagerCS.instance.PetTable.GetNeedExp(tempPetInfo.idx, tempPetInfo.lv, ref needEXP);
				if((tempPetInfo != null) && (petInfo != null))
					if(tempPetInfo.lv >= petInfo.maxlv)
						needEXP = 0;
				break;
		}

		for(int i=0; i<spBTNBlind.Length; i++)
		{
			// A slot is blinded when the companion is at its cap or that potion's count has
			// reached 0.
			if(needEXP == 0 || iArEXPCount[i] == 0)
			{
				spBTNBlind[i].gameObject.SetActive(true);
			}
			else
			{
				spBTNBlind[i].gameObject.SetActive(false);
			}
		}
	}

	private void InitPotion()
	{
		if( uiController != null )
		{
			if( iArEXPCount == null )
			{
				iArEXPCount = new int[iPotionCount];

				// Each EXP enum value is an item idx. Subtracting the start index and 1 gives its
				// slot, so start+1 maps to slot 0 and start+3 to slot 2.
				foreach( EXP exp in Enum.GetValues(typeof(EXP)))
				{
					int count = (int)exp % iEXPPtStartIdx - 1;		// 각 포션의 수량을 저장할 배열의 index
					Item item = TableManagerCS.instance.ItemTable.Find((int)exp);
					int tempEXPValue = 0;
					int.TryParse(item.explains, out tempEXPValue);
					
					ItemArticle itemArtc = liItemInfo.Find(o => o.idx == (int)exp );

					// A potion that is missing from the cabinet counts as 0.
					if(null == itemArtc)
						iArEXPCount[count] = 0;
					else
						iArEXPCount[count] = itemArtc.cnt;
				}
			}

			// Labels are refreshed on every call. After the first call, the counts shown are the
			// locally decremented ones, not a fresh read of the cabinet.
			for(int i = 0; i <  iArEXPCount.Length; i++)
			{
				lbPtCount[i].text = SSLocalization.Format("heroinfo", iPtNumLocalizeKey, iArEXPCount[i]);
			}
		}
	}

	private void SetEXPProgress(float exp)
	{
		if(gaugeBar == null)
		{
			Debug.LogError("tInGauge 가 null임");
		}

		gaugeBar.value = exp;
		// Shows the fraction as a whole percent, so 0.42 becomes "42 %".
		lbEXP.text = string.Format( "{0:f0} %", (exp * 100f) );
	}

	 // 차지할 exp 비율을 반환. 포션을 사용하면 EXP가 차지되는 연출만 바뀐다.
	private float GetChargeEXP(int bLV, int cLV, float bEXP, float cEXP)
	{
		float chargeEXP = 0f;

		// Distance is measured in bars, where one whole level counts as 1. From level 3 at 0.4 to
		// level 5 at 0.2, the distance is 0.6 + 1 + 0.2 = 1.8, spread over 0.1 × 3 = 0.3 seconds.
		// That makes each frame's step 6 × deltaTime.
		if (bLV == cLV)
		{
			chargeEXP = cEXP - bEXP;
		}
		else if (cLV - bLV > 1)
		{
			chargeEXP = 1 - bEXP + (cLV - bLV - 1) + cEXP;
		}
		else if (cLV - bLV == 1)
		{
			chargeEXP = 1 - bEXP + cEXP;
		}

		float time = fChargeTime * (cLV - bLV + 1);
		return chargeEXP * Time.deltaTime / time;
	}

///// Hero +
	private HeroCompanion GetUseEXPHero(HeroCompanion heroInfo, int EXindex )
	{
		HeroCompanion returnHero = null;
		
		if(this.heroInfo != null)
		{
			returnHero = new HeroCompanion();
			returnHero.CopyFrom2(heroInfo);

			int EXValue = 0;
			// The potion's exp value is parsed from the item's explains text; if the parse fails,
			// it adds 0.
			int.TryParse(TableManagerCS.instance.ItemTable.Find(iEXPPtStartIdx + EXindex).explains, out EXValue);

			returnHero.exp += EXValue;

			// Spends accumulated exp one level at a time and stops at iMaxLV. For example, from
			// level 4 at 50 exp, a potion worth 200 gives 250. Level 4 needs 100, so the result is
			// level 5 at 150, which stays there if level 5 needs 180.
			while(1>0)
			{
				int needEXP = 0;
				TableManagerCS.instance.HeroTable.GetNeedExp(heroInfo.idx, returnHero.lv, ref needEXP);
				
				if(returnHero.exp >= needEXP)
				{
					returnHero.lv++;
					returnHero.exp -= needEXP;

					if(returnHero.lv == iMaxLV)
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
		}
		
		if(null == returnHero)
			ContinuityLog.LogWarning("heroinfo is null in EXPPotionUI.cs");

		return returnHero;
	}
///// Hero -

/// Pet +
	private PetCompanion GetUseEXPPet(PetCompanion _petInfo, int _EXindex)
	{
		PetCompanion returnPet = null;
		
		if (petInfo != null)
		{
			returnPet = new PetCompanion();
			// Builds a fresh copy, so the caller decides whether to write the result back into
			// tempPetInfo.
			copyFromExpPotion(returnPet, _petInfo);

			int EXValue = 0;
			int.TryParse(TableManagerCS.instance.ItemTable.Find(iEXPPtStartIdx + _EXindex).explains, out EXValue);

			returnPet.exp += EXValue;

			while (1 > 0)
			{
				int needEXP = 0;
				TableManagerCS.instance.PetTable.GetNeedExp(_petInfo.idx, returnPet.lv, ref needEXP);

				if (returnPet.exp >= needEXP)
				{
					returnPet.lv++;
					returnPet.exp -= needEXP;

					if (returnPet.lv == iMaxLV)
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
		}

		if (null == returnPet)
			ContinuityLog.LogWarning("petinfo is null in EXPPotionUI.cs");

		return returnPet;
	}
/// Pet -

	// 포션을 사용하고 포션 보유량 갱신
	private void AddEXP(List<HeroExpPotionUseInfo> liUseEXP, int idx, int count)
	{
		// One entry per item uidx. A new entry starts at count, and a repeat adds one to the
		// existing entry.
		var liHEUInfo = liUseEXP.Find(o => o.itemidx == idx);

		if(liHEUInfo == null)
		{
			liHEUInfo = new HeroExpPotionUseInfo();
			liHEUInfo.itemidx = idx;
			liHEUInfo.cnt = count;
			liUseEXP.Add(liHEUInfo);
		}
		else
			liHEUInfo.cnt++;
	}

	
	public void OnUseEP(int EPindex)	// Experience Potion 1~3
	{
		// Ignores presses while the gauge is animating, so the animation always starts from a
		// settled state.
		if(bIsChargeEXP == true)
			return;
		
		int EXValue = 0;

		iArEXPCount[EPindex - 1]--;		// 해당 포션의 갯수 -1
		Item item = TableManagerCS.instance.ItemTable.Find(iEXPPtStartIdx + EPindex);	
		int.TryParse(item.explains, out EXValue);	// 회복 값 갱신

		// Recorded under the item's uidx, which is the value sent to the server.
		AddEXP(liUseEXP, item.uidx, 1);		// 보낼 정보를 추가
		
		// The current gauge fraction is the animation's start point.
		float fBeforeEXP = gaugeBar.value;
		int iBeforeLV = 0, iAfterLV = 0, needEXP = 0, AftetEXP = 0;
		
		switch (uiController.UIStorageObject.CurDetailPopup)
		{
			case DetailPopupState.CharacterDetail:
				iBeforeLV = tempHeroInfo.lv;
				tempHeroInfo.CopyFrom2(GetUseEXPHero(tempHeroInfo, EPindex));
				TableManagerCS.instance.HeroTable.GetNeedExp(tempHeroInfo.idx, tempHeroInfo.lv, ref needEXP);
				iAfterLV = tempHeroInfo.lv;
				// The level the animation targets is capped at the companion's maxlv.
				if(tempHeroInfo.lv >= heroInfo.maxlv)
					iAfterLV = heroInfo.maxlv;
				
				AftetEXP = tempHeroInfo.exp;
				break;
			case DetailPopupState.PetDetail:
				iBeforeLV = tempPetInfo.lv;
				copyFromExpPotion(tempPetInfo, GetUseEXPPet(tempPetInfo, EPindex));
				TableManagerCS.instance.PetTable.GetNeedExp(tempPetInfo.idx, tempPetInfo.lv, ref needEXP);
				iAfterLV = tempPetInfo.lv;
				if (tempPetInfo.lv >= petInfo.maxlv)
					iAfterLV = petInfo.maxlv;

				AftetEXP = tempPetInfo.exp;
				break;
		}

		if (needEXP == 0)
		{
			fTargetEXP = 1f;						// 경험치가 풀.
		}
		else
		{
			// For example, 150 exp toward 180 needed gives a target of about 0.83.
			fTargetEXP = ((float)AftetEXP / (float)needEXP);
		}
		
		if(bIsChargeEXP == false )
		{
			StartCoroutine(ChargeGauge(iBeforeLV, fBeforeEXP, iAfterLV));
		}

		// Re-blinds a slot whose count has reached 0 or all slots at max level, and relabels the
		// counts.
		InitBTN();
		InitPotion();
	}

	public void EXPSPotionBtn()
	{
		OnUseEP(1);
	}

	public void EXPMPotionBtn()
	{
		OnUseEP(2);
	}

	public void EXPBPotionBtn()
	{
		OnUseEP(3);
	}

	public void CloseUI()
	{
		Popup pop = this.transform.root.GetComponent<Popup>();
		if(pop != null)
			pop.PressCLRBtn();
		else
			ContinuityLog.LogWarning("pop up 없음");
	}
	
	/// <summary>
	/// Each frame, the coroutine adds the fixed step from GetChargeEXP to the bar. When the bar
	/// fills before the target level, it bumps the level label and restarts the bar at 0. It ends
	/// at the target fraction on the target level, or at iMaxLV, and then InitLV redraws from the
	/// working copy.
	/// </summary>
	private IEnumerator ChargeGauge(int bLV, float bEXP, int aLV)
	{
		int iBeforeLV = bLV, iAfterLV = aLV;
		float fBeforeEXP = bEXP;

		bIsChargeEXP = true;

		float increasedEXP = GetChargeEXP(bLV, aLV, bEXP, fTargetEXP);

		while(1 > 0)
		{
			// When the level does not change and the start is already past the target, the step is
			// negative, so the animation stops without moving the bar.
			if (bLV == aLV && bEXP > fTargetEXP && increasedEXP < 0)
			{
				break;
			}

			fBeforeEXP += increasedEXP;
			// Clamped so overshoot within a frame never draws past a full or empty bar.
			SetEXPProgress(Mathf.Clamp(fBeforeEXP, 0f, 1f));

			if (fBeforeEXP >= 1f && iBeforeLV != iAfterLV)
			{
				iBeforeLV++;
				fBeforeEXP = 0f;
				lbLV.text =  SSLocalization.Format("heroInfo", 83, iBeforeLV.ToString());
			}

			if( (fBeforeEXP >= fTargetEXP && iBeforeLV == iAfterLV)
			   || (iBeforeLV == iMaxLV) )
			{
				bIsChargeEXP = false;
				InitLV();
				break;
			}
			{
				// Advances one step per frame.
				yield return new WaitForEndOfFrame();
			}
		}
	}
	
	// 경험치 포션창이 쥑는부분
	public void ConnectBeforeClose()											// 서버에 통신하고 창 닫기.
	{
		// If no potion was used, the popup closes with no request. Otherwise the companion's
		// manidx and the per-item use list are sent, and the reply is handled through the matching
		// callback.
		if (liUseEXP.Count != 0)
		{
			switch (uiController.UIStorageObject.CurDetailPopup)
			{
				case DetailPopupState.CharacterDetail:
					List<object> liRequest = new List<object >();
					liRequest.Add(tempHeroInfo.manidx);
					liRequest.Add(liUseEXP);
					
					NetworkCS.instance.Connect(PacketType.HeroExpPotion_UseRequestParameter, liRequest, HeroExpPotion_UseResultDlg, false);
					break;
				case DetailPopupState.PetDetail:
					List<object> liRequest2 = new List<object>();
					liRequest2.Add(tempPetInfo.manidx);
					liRequest2.Add(liUseEXP);

					NetworkCS.instance.Connect(PacketType.Pet_HeroExpPotion_Use_Request, liRequest2, PetExpPotion_UseResultDlg, false);
					break;
			}
		}
		else
			CloseUI();
	}

#region network

	private void HeroExpPotion_UseResultDlg(ref string p)
	{
		// Only stores the parsed result and raises the flag; HeroExpPotion_UseResultUpdate does
		// the actual work.
		HeroExpPotion_UseResult  = Newtonsoft.Json.JsonConvert.DeserializeObject<HeroExpPotion_UseResultParameter  >(p);
		bHeroExpPotion_UseResult = true;
	}

	private void HeroExpPotion_UseResultUpdate()
	{
		if (bHeroExpPotion_UseResult)
		{
			bHeroExpPotion_UseResult = false;

			// The result is applied only when NetworkCS.CheckNetworkError() returns true;
			// otherwise the flag is cleared and the popup stays open.
			if (NetworkCS.CheckNetworkError())
			{
				heroInfo = HeroExpPotion_UseResult.updateHeroInfo;
				
				if (HeroExpPotion_UseResult.bFirstFullLv)
				{
					Numeric64 heroManidx = new Numeric64(HeroExpPotion_UseResult.updateHeroInfo.manidx);
				
					ManagerCS.instance.firstFullLvHeroManidxList.Add(heroManidx);
				}
				
				uiController.SetHero(heroInfo.manidx, heroInfo);
				
				// 업데이트 된 정보로 최신화 후, 서버에서 재계산한 금고 정보로 다시 갱신
				List<ItemArticle> liItem = HeroExpPotion_UseResult.ConsumeItemCabinetList;
				// Replaces existing cabinet entries whose idx matches a returned entry. Returned
				// items with no existing entry are not added.
				for (int i = 0; i < liItemInfo.Count; i++)
				{
					for (int j = 0; j < liItem.Count; j++)
					{
						if (liItemInfo[i].idx == liItem[j].idx)
						{
							liItemInfo[i] = liItem[j];
						}
					}
				}
				
				// The detail screen is updated from the server's record, not from the local
				// preview.
				characterDetail.SetHeroCompanion(heroInfo);
				
				characterDetail.SetUniqueData(false);
				uiController.ReCalcUseHero();
				
				CloseUI();
				
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			}
		}
	}
	
/// Hero -

/// Pet +
	private void PetExpPotion_UseResultDlg(ref string p)
	{
		PetExpPotion_UseResult = Newtonsoft.Json.JsonConvert.DeserializeObject<Pet_HeroExpPotion_Use_Result>(p);
		bPetExpPotion_UseResult = true;
	}

	private void PetExpPotion_UseResultUpdate()
	{
		if (bPetExpPotion_UseResult)
		{
			bPetExpPotion_UseResult = false;

			if (NetworkCS.CheckNetworkError())
			{
				// The server's pet record replaces the local one and drives every update that
				// follows.
				petInfo = PetExpPotion_UseResult.updatePetInfo;
				
				if (PetExpPotion_UseResult.bFirstFullLv)
				{
					Numeric64 petManidx = new Numeric64(petInfo.manidx);

					ManagerCS.instance.firstFullLvPetManidxList.Add(petManidx);
				}
				
				uiController.SetPet(petInfo.manidx, petInfo);
				
				
				// 업데이트 된 정보로 최신화 후, 서버에서 재계산한 금고 정보로 다시 갱신
				List<ItemArticle> liItem = PetExpPotion_UseResult.ConsumeItemCabinetList;
				// Same in-place merge as the hero path: only entries whose idx already exists are
				// replaced.
				for (int i = 0; i < liItemInfo.Count; i++)
				{
					for (int j = 0; j < liItem.Count; j++)
					{
						if (liItemInfo[i].idx == liItem[j].idx)
						{
							liItemInfo[i] = liItem[j];
						}
					}
				}

				petDetail.SetPetCompanion(petInfo);

				petDetail.SetUniqueData(false);
				uiController.ReCalcUsePet();
				
				petDetail.CheckButtons();
				CloseUI();
				
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			}
		}
	}

#endregion

	/// <summary>
	/// Copies only idx, manidx, lv and exp, the fields this popup reads and advances.
	/// </summary>
	private void copyFromExpPotion(PetCompanion left, PetCompanion right)
	{
		left.idx = right.idx;
		left.manidx = right.manidx;
		left.lv = right.lv;
		left.exp = right.exp;
	}
}

public static class HeroCompanionEnhance
{
	/// <summary>
	/// Copies the same four fields onto heroinfo, leaving its other fields as they were.
	/// </summary>
	public static void CopyFrom2(this HeroCompanion heroinfo, HeroCompanion copyInfo)
	{
		heroinfo.exp = copyInfo.exp;
		heroinfo.lv = copyInfo.lv;
		heroinfo.idx = copyInfo.idx;
		heroinfo.manidx = copyInfo.manidx;
	}

}
