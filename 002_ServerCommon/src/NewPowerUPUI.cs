/*
 * Runs an NGUI screen where the player picks material heroes from a scrolling grid to enchant one
 * target hero, previews the exp, level and gold cost, sends the request to the server and plays a
 * staged result animation. Init builds the grid and the material slots, then PowerIconBtn and
 * DetachIcon fill and empty slots, each followed by CalcExp to refresh the preview. PowerUPBtn
 * checks the cost and shows a confirmation popup, PowerUpBtnDlg sends the packet, and PowerUpDlg
 * only stores the reply. Update then passes the reply through PowerUpReceiveUpdate and the
 * PowerUpAniUpdate step machine. Label texts, slot active flags and a few bool fields carry state
 * between these methods.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewPowerUPUI : MonoBehaviour
{
	[HideInInspector]
	public UIController _uiController;

	public GameObject HeroIconLoad;

	/// <summary>
	/// Indexed in parallel with PowerUPIcons, PowerUpEffect and EquipArray. Each card is hidden
	/// when its slot flips and shown again at animation step 4.
	/// </summary>
	public GameObject[] CardIcons;

	/// <summary>
	/// Material slots. Init replaces each element with a copy of HeroIconLoad created under it. A
	/// slot counts as filled exactly when its object is active, and CalcExp, PowerUpBtnDlg and the
	/// animation all read that flag.
	/// </summary>
	public List<GameObject> PowerUPIcons;

	public CharModelViewUI ModelView;

	/// <summary>
	/// The hero being enchanted. basesData is its HeroTable row; its grade picks the star sprite
	/// and is compared against material grades in PowerUPBtn.
	/// </summary>
	public HeroCompanion companionData;
	public HeroBases basesData;

	public UILabel PowerLevelLabel;
	public UILabel PowerExpLabel;
	public UILabel ExpectLabel;
	public UILabel MoneyLabel;

	public GameObject DiscountTooltip;
	public GameObject ExpectArrow;
	public UISlider ExpBar;

	/// <summary>
	/// Filled by the network callback PowerUpDlg, then read by PowerUpReceiveUpdate and by
	/// animation steps 2 and 4.
	/// </summary>
	EnchantingHeroResultParameter EnchantingHeroResult;

	/// <summary>
	/// Set by PowerUpDlg and cleared on the next Update, so the server reply is handled once and
	/// inside the frame loop.
	/// </summary>
	bool bPowerUp = false;
	/// <summary>
	/// While true, slot taps and detaches are ignored and PowerUpAniUpdate advances iAniStep
	/// through 0 to 4.
	/// </summary>
	bool bAniStart = false;
	int iAniStep = 0;

	/// <summary>
	/// Active from the moment the request is sent until the reply or the animation finishes, so
	/// input under it is blocked.
	/// </summary>
	public GameObject HoldCollider;

	public UISprite Star;

	public powerUpEff[] PowerUpEffect;
	public HeroResultInPowerUP HeroInfo;
	public AnimationClip CardAnimation;

	public TweenAlpha[] EquipArray;

	public UIReuseGrid HeroGrid;

	public Transform SortArrow;
	public GameObject HeroSortObj;
	public GameObject[] HeroSortUnObj;
	public UIButton HeroSortBtn;
	/// <summary>
	/// false sorts by descending key and true by ascending key (see CompareTo); SortArrow is
	/// flipped vertically when true.
	/// </summary>
	bool bSortDirection = false;

	/// <summary>
	/// Copy of the lobby hero list. It is sorted here and rebuilt after an enchant, so the lobby
	/// list's own order is left alone.
	/// </summary>
	List<HeroCompanion> _Heroes;
	/// <summary>
	/// 0 means no grade preference. Any other value is a grade that CompareTo lifts to the top, and
	/// it also indexes HeroSortUnObj.
	/// </summary>
	public int SelectSortHeroGrade = 0;

	/// <summary>
	/// Cached by CalcExp: the predicted step gain, the total material exp and the cost. PowerUPBtn
	/// reads explv and expexp for the confirmation popup.
	/// </summary>
	int explv;
	int expexp;
	int expmoney;

	/// <summary>
	/// manidx values kept out of the grid. Filled in Init and checked again whenever SelectSortHero
	/// rebuilds the grid.
	/// </summary>
	List<long> ignoreList = new List<long>();

	void Awake()
	{
		// Runs before Start and before any Init call, so Init can rely on _uiController.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	void Start()
	{
		// Coroutine so the back button is rebound one frame later (see SetBackBtn).
		StartCoroutine(SetBackBtn());
	}

	/// <summary>
	/// Must be called once after the object is active. It gathers the excluded heroes, fills the
	/// grid, wires buttons, builds the slots and draws the first preview.
	/// </summary>
	public void Init(HeroCompanion companion)
	{
		companionData = companion;
		basesData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == companion.idx);

		_Heroes = new List<HeroCompanion>(_uiController.GetEnterLobby.heroes);
		// The target cannot be its own material.
		ignoreList.Add(companion.manidx);
		for (int i = 0; i < _Heroes.Count; i++)
		{
			if(_Heroes[i].idx == 6109)//낭만러 기본수치 떄문에 제외
			{
				ignoreList.Add(_Heroes[i].manidx);
			}
			else if(_Heroes[i].idx == 6312) // 구 체리 삭제
			{
				ignoreList.Add(_Heroes[i].manidx);
			}
			else if (_Heroes[i].c_state != 0)
			{
				if (_Heroes[i].c_state != -1)
				{
					ignoreList.Add(_Heroes[i].manidx);
				}
			}
			else if (_Heroes[i].c_lock == 1)
			{
				ignoreList.Add(_Heroes[i].manidx);
			}
            else if (ManagerCS.instance.CheckGrowingHero(_Heroes[i].manidx))
            {
                ignoreList.Add(_Heroes[i].manidx);
            }

		}

		// Clears the grid without refreshing it; UpdateAllCellData below redraws once everything
		// is added.
		HeroGrid.ClearItem(false);

		//기존 UI의 Set에서 정렬하던 방식을 옮김.
		_uiController.SortHero();
		// Highlights the current grade choice in the sort panel.
		HeroSortUnObj[SelectSortHeroGrade].SetActive(true);

		for (int i = 0; i < _Heroes.Count; i++)
		{
			if (ignoreList.Contains(_Heroes[i].manidx))//위에서 순환하면서 넣었지만 외부에서 숨어있던 데이터가 있을 수 있으니 외부 참조자도 추가
				continue;

            ItemCellData api = new ItemCellData();
			api.heroCompanionData = _Heroes[i];
			// Index is the hero's position in _Heroes, not in the grid, so it skips numbers
			// wherever a hero was ignored.
			api.Index = i;
			HeroGrid.AddItem(api, false);
		}

		// During the enchant tutorial the first two grid cells are tagged as tutorial targets.
		// This assumes at least two selectable heroes are present.
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.EnchatingHero)
		{
			HeroGrid.CellListData[0].gameObject.tag = "TUTORIAL";
			HeroGrid.CellListData[0].gameObject.AddComponent<TutorialObject>();
			HeroGrid.CellListData[0].gameObject.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.NONE;
			HeroGrid.CellListData[0].gameObject.GetComponent<TutorialObject>().idx = string.Format("powerupicon1");
			HeroGrid.CellListData[1].gameObject.tag = "TUTORIAL";
			HeroGrid.CellListData[1].gameObject.AddComponent<TutorialObject>();
			HeroGrid.CellListData[1].gameObject.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.NONE;
			HeroGrid.CellListData[1].gameObject.GetComponent<TutorialObject>().idx = string.Format("powerupicon2");
		}

		HeroGrid.UpdateAllCellData();

		// Every grid cell button gets PowerIconBtn, bound after UpdateAllCellData so the cells
		// exist.
		UIButton[] btnList = HeroGrid.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < btnList.Length; i++)
		{
			EventDelegate.Set(btnList[i].onClick, new EventDelegate.Callback(PowerIconBtn));
		}
		// Bound on the HeroIconLoad template before the loop below copies it into each slot, so
		// every slot icon calls DetachIcon.
		EventDelegate.Set(HeroIconLoad.GetComponent<UIButton>().onClick, new EventDelegate.Callback(DetachIcon));
		
		for (int i = 0; i < PowerUPIcons.Count; i++)
		{
			// AddChild returns the new icon and the list now points at it. The original slot
			// object stays as its parent, whose name DetachIcon parses as a one-based slot number.
			PowerUPIcons[i] = NGUITools.AddChild(PowerUPIcons[i], HeroIconLoad);
			PowerUPIcons[i].SetActive(false);
			PowerUPIcons[i].AddComponent<Animation>();
			// The clip is registered as "card" so the CardEffect coroutines can play it by that
			// name.
			PowerUPIcons[i].GetComponent<Animation>().AddClip(CardAnimation, "card");
		}


		ModelView.MakeSimpleModel(companionData.idx, companionData.costidx, companionData.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		Star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, companionData.maxlv, basesData.grade);
		Star.MakePixelPerfect();
		
		//get dc
		ManagerCS.instance.SetDiscountEventInfo(ServerCommon.DiscountCategory.HERO, ServerCommon.PacketType.EnchantingHeroRequestParameter);

		//Ui
		ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);
		
		ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);

		// First preview with every slot empty.
		CalcExp();
	}
	
	
	
	public IEnumerator SetBackBtn()
	{
		// Waits one frame so this handler replaces whatever was bound to the back button during
		// the first frame; Clear drops all previous handlers.
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SelectBackBtn)));
	}
	
	/// <summary>
	/// On leaving, any hero still sitting in a slot has its lobby c_state reset to 0 before the
	/// screen is popped.
	/// </summary>
	public void SelectBackBtn()
	{
		for (int i = 0; i < PowerUPIcons.Count; i++)
		{
			if (PowerUPIcons[i].activeInHierarchy)
			{
				_uiController.GetEnterLobby.heroes.Find(row => row.manidx == PowerUPIcons[i].GetComponent<NewIconManage>().heroManidx).c_state = 0;
			}
		}
		GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
		_uiController.PopUI();
	}

	void Update()
	{
		// Receive runs before the animation, so a reply accepted this frame starts animation step
		// 0 in the same frame.
		PowerUpReceiveUpdate();
		PowerUpAniUpdate();
	}

	/// <summary>
	/// Step machine driven from Update while bAniStart is set. Step 0 starts the card flips, step 1
	/// waits for the slot effects, step 2 loads HeroInfo, step 3 waits for it, and step 4 applies
	/// the result and unlocks input. The else-if chain runs at most one step per frame.
	/// </summary>
	void PowerUpAniUpdate()
	{
		if (bAniStart)
		{
			#region complete
			if (iAniStep == 4)
			{
				//전체 레벨업 POPUP
				if (EnchantingHeroResult.hero_previnfo.entStep != EnchantingHeroResult.hero_postinfo.entStep)
				{
					PopupManager.instance.MakePowerUPPopup(EnchantingHeroResult.hero_previnfo, EnchantingHeroResult.hero_postinfo);
				}
				else
				{
					ManagerCS.instance.RenewalGuideQuestUpdate();
					ManagerCS.instance.MissionNoticePopup();
				}
				
				//UIController의 reheroes 중  manidx가 동일한 hero를 찾아서 강화가 끝난 Hero(hero_p)로 강화에 사용된 재료는 제외하고 데이터를 변경
				//변경되지 않은 데이터가 있다면 강화에 사용된 재료들을 지움.
				_uiController.SetHero(EnchantingHeroResult.hero_previnfo.manidx, EnchantingHeroResult.hero_postinfo);

				// Each material the server erased is dropped from the controller and from the
				// grid.
				for(int i = 0; i < EnchantingHeroResult.erasedheromanidxlist.Count; i++)
				{
					_uiController.RemoveHeros(EnchantingHeroResult.erasedheromanidxlist[i].value);
					HeroGrid.RemoveItem(HeroGrid.DataList.Find(row => row.heroCompanionData.manidx == EnchantingHeroResult.erasedheromanidxlist[i].value));
				}
				
				// Re-copied so later sorts see the list after SetHero and RemoveHeros.
				_Heroes = new List<HeroCompanion>(_uiController.GetEnterLobby.heroes);
				HeroGrid.UpdateAllCellData();

				PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, EnchantingHeroResult.hero_postinfo.entStep, TableManagerCS.instance.HeroTable.GetMaxEnchantStep(companionData.idx));
				_uiController.SetHero(EnchantingHeroResult.hero_postinfo.manidx, EnchantingHeroResult.hero_postinfo);
				
				// Cleared so step 1 of the next enchant waits for fresh effect completion.
				for (int i = 0; i < PowerUpEffect.Length; i++)
				{
					PowerUpEffect[i].bFinished = false;
				}
				
				int _MaxExp = 0;
				TableManagerCS.instance.HeroTable.GetNeedEnchantExp(EnchantingHeroResult.hero_postinfo.idx, EnchantingHeroResult.hero_postinfo.entStep, ref _MaxExp);
				PowerExpLabel.text = EnchantingHeroResult.hero_postinfo.entExp + "/" + _MaxExp;
				
				ExpBar.value = (float)EnchantingHeroResult.hero_postinfo.entExp / (float)_MaxExp;
				
				// At the table's maximum step the bar is forced full and the label shows the
				// heroInfo 4 text. PowerIconBtn and PowerUPBtn compare against that same text to
				// detect a maxed hero.
				if (TableManagerCS.instance.HeroTable.GetMaxEnchantStep(EnchantingHeroResult.hero_postinfo.idx) == EnchantingHeroResult.hero_postinfo.entStep)
				{
					PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
					ExpBar.value = 1;
				}
				
				ExpectArrow.gameObject.SetActive(false);
				ExpectLabel.gameObject.SetActive(false);
				
				bAniStart = false;
				
				_uiController.BackBtnHold = false;
				
				_uiController.TopUIBtnHold = false;
				
				// Empties the slot data and shows the card backs again. PowerUPBtn treats a null
				// heroCompanionData as an empty slot.
				for (int i = 0; i < PowerUPIcons.Count; i++)
				{
					PowerUPIcons[i].GetComponent<NewIconManage>().heroCompanionData = null;
					CardIcons[i].SetActive(true);
				}
				
				HoldCollider.SetActive(false);
				
				// Releases the global lock taken in PowerUpBtnDlg; iAniStep returns to 0 for the
				// next run.
				ManagerCS.instance.IsLock = false;
				
				iAniStep = 0;
			}
			#endregion
			#region effect2
			else if (iAniStep == 3)
			{
				// Stays on step 3 each frame until HeroInfo reports its animation done, then
				// resets and disables it.
				if (HeroInfo.CompleteAnimaition())
				{
					iAniStep++;

					HeroInfo.Init();
					HeroInfo.enabled = false;

					// A "0/0" label means the table gave a max exp of 0, which is shown as the
					// maxed state.
					if (PowerExpLabel.text == "0/0")
					{
						PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
						ExpBar.value = 1;
					}
				}
			}
			#endregion
			#region effect1
			else if (iAniStep == 2)
			{
				// Runs in a single frame: loads before and after step and exp into HeroInfo,
				// starts it, and moves straight to step 3.
				HeroInfo.enabled = true;
				HeroInfo.hidx = EnchantingHeroResult.hero_previnfo.idx;
				HeroInfo.p_level = EnchantingHeroResult.hero_previnfo.entStep;
				HeroInfo.p_exp = EnchantingHeroResult.hero_previnfo.entExp;
				HeroInfo.n_level = EnchantingHeroResult.hero_postinfo.entStep;
				HeroInfo.n_exp = EnchantingHeroResult.hero_postinfo.entExp;
				
				HeroInfo.SetHeroResultState(HeroResultInPowerUP.HeroResultState.SETDATA);
				HeroInfo.Lucky_Eff_load((ExpMulResult)EnchantingHeroResult.mulresult);
				
				
				iAniStep++;
			}
			#endregion
			#region Invoke
			else if (iAniStep == 1)
			{
				// Called every frame of step 1 to keep the labels in their no-material state while
				// the effects play.
				CalcExp2();
				
				bool _Finish = true;
				
				// Only filled slots are waited on. With no filled slot the check passes on the
				// first frame.
				for (int i = 0; i < PowerUPIcons.Count; i++)
				{
					if (PowerUPIcons[i].activeInHierarchy)
					{
						if (!PowerUpEffect[i].bFinished)
						{
							_Finish = false;
						}
					}
				}
				
				// Once all effects are done the filled slots are hidden. Their data stays until
				// step 4 clears it.
				if (_Finish)
				{
					for (int i = 0; i < PowerUPIcons.Count; i++)
					{
						if (PowerUPIcons[i].activeInHierarchy)
						{
							PowerUPIcons[i].SetActive(false);
						}
					}
					iAniStep++;
				}
			}
			#endregion
			#region Ready
			else if (iAniStep == 0)
			{
				//Icon Flip
				for (int i = 0; i < PowerUPIcons.Count; i++)
				{
					if (PowerUPIcons[i].activeInHierarchy)
					{
						if (i == 0)
						{
							StartCoroutine(CardEffect1(i * 0.2f));
						}
						else if (i == 1)
						{
							StartCoroutine(CardEffect2(i * 0.2f));
						}
						else if (i == 2)
						{
							StartCoroutine(CardEffect3(i * 0.2f));
						}
						else if (i == 3)
						{
							StartCoroutine(CardEffect4(i * 0.2f));
						}
						else if (i == 4)
						{
							StartCoroutine(CardEffect5(i * 0.2f));
						}
						else if (i == 5)
						{
							StartCoroutine(CardEffect6(i * 0.2f));
						}
					}
				}
				iAniStep++;
			}
			#endregion
		}
	}

	/// <summary>
	/// Each CardEffect waits its delay, then plays that slot's effect and "card" clip and hides its
	/// card back. The six differ only in the index.
	/// </summary>
	IEnumerator CardEffect1(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[0].Play();
		PowerUPIcons[0].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[0].SetActive(false);
	}
	IEnumerator CardEffect2(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[1].Play();
		PowerUPIcons[1].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[1].SetActive(false);
	}
	IEnumerator CardEffect3(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[2].Play();
		PowerUPIcons[2].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[2].SetActive(false);
	}
	IEnumerator CardEffect4(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[3].Play();
		PowerUPIcons[3].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[3].SetActive(false);
	}
	IEnumerator CardEffect5(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[4].Play();
		PowerUPIcons[4].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[4].SetActive(false);
	}
	IEnumerator CardEffect6(float sec)
	{
		yield return new WaitForSeconds(sec);
		PowerUpEffect[5].Play();
		PowerUPIcons[5].gameObject.GetComponent<Animation>().Play("card");
		CardIcons[5].SetActive(false);
	}

	/// <summary>
	/// Grid cell handler. A cell already in a slot is removed from that slot. Otherwise, unless the
	/// target is maxed, the hero goes into the first empty slot. CalcExp refreshes the preview in
	/// every case except the early returns.
	/// </summary>
	public void PowerIconBtn()
	{
		if(bAniStart == true)
		{
			return;
		}
		NewIconManage _NewIconMagage = UIButton.current.GetComponent<NewIconManage>();
		
		// A cell that is not in state None is matched to its slot by heroManidx. If no slot
		// matches, the code falls through and adds it like a fresh pick.
		if (_NewIconMagage._State != IconState.None)
		{
			for (int i = 0; i < PowerUPIcons.Count; i++)
			{
				if (PowerUPIcons[i].GetComponent<NewIconManage>().heroManidx == _NewIconMagage.heroManidx)
				{
					EquipArray_ActiveFalse(i);
					PowerUPIcons[i].SetActive(false);
					_NewIconMagage.SetState(IconState.None);
					
					CalcExp();
					return;
				}
			}
		}		
		
		// The max-level text in PowerExpLabel means the target is maxed, so no material is
		// accepted.
		if (PowerExpLabel.text == SSLocalization.Format("heroInfo", 4))
		{
			return;
		}
		
		for (int i = 0; i < PowerUPIcons.Count; i++)
		{
			if (!PowerUPIcons[i].activeInHierarchy)
			{
				NewIconManage _PowerUpIcon = PowerUPIcons[i].GetComponent<NewIconManage>();
				
				PowerUPIcons[i].SetActive(true);
				// Resets the transform so a slot reused after the card animation starts from its
				// rest pose.
				PowerUPIcons[i].transform.localPosition = Vector3.zero;
				PowerUPIcons[i].transform.localScale = Vector3.one;
				PowerUPIcons[i].transform.localRotation = Quaternion.identity;
				
				_NewIconMagage.SetState(IconState.PowerUP);
				_PowerUpIcon.SetHero(_NewIconMagage.heroCompanionData, 0f, false, true);
				
				
				// Heroes wearing any weapon, armor or accessory play that slot's equipment tween.
				if (_NewIconMagage.heroCompanionData.wpnidx() != 0 || _NewIconMagage.heroCompanionData.amridx() != 0 || _NewIconMagage.heroCompanionData.asr1idx() != 0)
				{
					EquipArray[i].ResetToBeginning();
					EquipArray[i].PlayForward();
				}
				// Only the first empty slot is filled. When all slots are full nothing is placed
				// and only CalcExp runs.
				break;
			}
		}
		CalcExp();
	}
	
	
	/// <summary>
	/// Slot icon handler. The slot index comes from the parent's name, e.g. parent "3" gives index
	/// 2. The hero's lobby c_state goes back to 0, the grid is redrawn and the slot is emptied.
	/// </summary>
	public void DetachIcon()
	{
		if (bAniStart != true)
		{
			// Read before the icon is deactivated below.
			long idx = UIButton.current.gameObject.GetComponent<NewIconManage>().heroCompanionData.manidx;

			int _num = int.Parse(UIButton.current.transform.parent.name) - 1;
			EquipArray_ActiveFalse(_num);
			_uiController.GetEnterLobby.heroes.Find(row => row.manidx == idx).c_state = 0;
			HeroGrid.UpdateAllCellData();
			UIButton.current.gameObject.SetActive(false);
			CalcExp();
		}
	}
	
	/// <summary>
	/// Checks run in this order: maxed target with nothing to pay, tutorial bypass, zero cost, not
	/// enough gold. Only then is the confirmation popup built. The cost is parsed back from
	/// MoneyLabel, so CalcExp must have run since the last slot change.
	/// </summary>
	public void PowerUPBtn()
	{
		if (PowerExpLabel.text == SSLocalization.Format("heroInfo", 4) && MoneyLabel.text == "0")
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroUpgrade", 26), null, null, UIButton.current.transform.position + new Vector3(0f, 0.2f, 0f), 5f, -1);
			return;
		}
		
		// In the tutorial the gold check and the confirmation are skipped and the request is sent
		// at once.
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.EnchatingHero)//튜토리얼
		{
			PowerUpBtnDlg();
			return;
		}

		
		
		if (MoneyLabel.text == "0")
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroUpgrade", 8), null, null, UIButton.current.transform.position + new Vector3(0f, 0.2f, 0f), 5f, -1);
			return;
		}
		
		if (_uiController._FinaceObject._Finance.gold < int.Parse(MoneyLabel.text))
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 22), new delegatePopupMessage(ShopDlg));
			return;
		}

        // Set when any material outranks the target's grade, which appends the heroUpgrade 16
        // warning line.
        bool _grade = false;

        for (int i = 0; i < PowerUPIcons.Count; i++)
        {
            NewIconManage _PowerUpIcon = PowerUPIcons[i].GetComponent<NewIconManage>();

            if (_PowerUpIcon.heroCompanionData != null)
            {
                if (_PowerUpIcon.heroBaseData.grade > basesData.grade)
                {
                    _grade = true;
                }
            }          
        }

        string _sprite = SSLocalization.Format("heroUpgrade", 13, basesData.heroname);

        if (_grade)
        {
            _sprite = _sprite + "\n" + SSLocalization.Format("heroUpgrade", 16);
        }

        // The popup takes this list by position: step gain, exp text, message, attack, defense and
        // HP lines, cost, then three fixed strings.
        List<string> Sprite = new List<string>();
		
		Sprite.Add(explv.ToString());
		Sprite.Add(SSLocalization.Format("heroUpgrade", 12, expexp));
		Sprite.Add(_sprite);
		// The JSON round trip makes a separate copy, so raising entStep below leaves the stored
		// hero unchanged.
		HeroCompanion _beforeData = JsonConvert.DeserializeObject<HeroCompanion>(JsonConvert.SerializeObject(_uiController.GetHeroList.heroes.Find(row => row.manidx == companionData.manidx)));
		
		ServerCommon.CombatUnitAbilities _hero_normal_out = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _equip_normal_out = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _set_normal_out = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _jewel_normal_out = new CombatUnitAbilities();
		SupportPassiveBuff _supportBuff = new SupportPassiveBuff();
		
		TableManagerCS.instance.HeroTable.GetAbility(_beforeData, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _hero_normal_out, _equip_normal_out, _set_normal_out, _uiController.GetEnterLobby.runes, _jewel_normal_out, _supportBuff);
		
		// Abilities are computed at the current step and again at the step plus the predicted
		// gain, and the difference is shown.
		_beforeData.entStep += explv;
		
		ServerCommon.CombatUnitAbilities _hero_normal_out2 = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _equip_normal_out2 = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _set_normal_out2 = new CombatUnitAbilities();
		ServerCommon.CombatUnitAbilities _jewel_normal_out2 = new CombatUnitAbilities();
		SupportPassiveBuff _supportBuff2 = new SupportPassiveBuff();
		
		TableManagerCS.instance.HeroTable.GetAbility(_beforeData, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _hero_normal_out2, _equip_normal_out2, _set_normal_out2, _uiController.GetEnterLobby.runes, _jewel_normal_out2, _supportBuff2);
                
		// NGUI color tags; e.g. atkPW 120 before and 135 after gives "120(+15)" with the gain in
		// green.
		Sprite.Add("[FFEFE8]" + _hero_normal_out.atkPW + "[-][8BDE2A](+" + (_hero_normal_out2.atkPW - _hero_normal_out.atkPW) + "[-])");
		Sprite.Add("[FFEFE8]" + _hero_normal_out.defPW + "[-][8BDE2A](+" + (_hero_normal_out2.defPW - _hero_normal_out.defPW) + "[-])");
		Sprite.Add("[FFEFE8]" + _hero_normal_out.maxHp + "[-][8BDE2A](+" + (_hero_normal_out2.maxHp - _hero_normal_out.maxHp) + "[-])");
		
		Sprite.Add(MoneyLabel.text);
		Sprite.Add(SSLocalization.Format("heroUpgrade", 19));
		Sprite.Add(SSLocalization.Format("heroUpgrade", 20));
		Sprite.Add(SSLocalization.Format("heroUpgrade", 21));

        
        // Set when any material's stored entStep exceeds its own table maximum; passed to the
        // popup as a flag.
        bool _isGlorious = false;
        for (int i = 0; i < PowerUPIcons.Count; i++)
        {
            NewIconManage _icon = PowerUPIcons[i].GetComponent<NewIconManage>();
            if (_icon.heroCompanionData != null && _uiController.GetHeroList.heroes.Find(row => row.manidx == _icon.heroCompanionData.manidx).entStep > TableManagerCS.instance.HeroTable.GetMaxEnchantStep(_icon.heroBaseData.uidx))
            {
                _isGlorious = true;
            }
        }
		
		PopupManager.instance.MakePrePowerUPPopup(Sprite, _isGlorious, PowerUpBtnDlg);
	}
	
	void ShopDlg()
	{
		// If the gem pick tutorial is not done and the roster has room, that tutorial starts.
		// Otherwise the shop opens on the gold tab.
		if(TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
		{
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem);
		}
		else
		{
			_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
			_uiController.ChangeUI2(UIState.Shop, false);
		}
	}
	
	/// <summary>
	/// Sends the enchant request. Team and pet slots are compared with the snapshot from team
	/// management, so changed teams can be sent with the same packet.
	/// </summary>
	void PowerUpBtnDlg()
	{
		//팀의 서버 동기화
		_uiController.bTeamManagementBackKeyNetworkCheck = false;

		//For hero losung
		for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
		{
			for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
			{
				// break leaves only the inner loop. The outer loop keeps going, but the flag stays
				// true.
				if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
				{
					_uiController.bTeamManagementBackKeyNetworkCheck = true;
					break;
				}
			}
		}

		// Pets are compared only when no hero slot differed.
		for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
		{
			if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
				break;

			for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
			{
				if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
				{
					_uiController.bTeamManagementBackKeyNetworkCheck = true;
					break;
				}
			}
		}
		
		//For using team idx
		if (_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) == false && 
			_uiController.bTeamManagementBackKeyNetworkCheck == false && 
			_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
		{
			_uiController.bTeamManagementBackKeyNetworkCheck = true;
		}
		
		// Packet payload by position: target manidx, teams-changed flag, team list or null, active
		// team index, then one manidx per filled slot in slot order.
		List<object> _List = new List<object>();
		
		_List.Add(companionData.manidx);
		
		if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
		{
			_List.Add(true);
			_List.Add(_uiController.GetEnterLobby.teams);
			_List.Add(_uiController.GetEnterLobby.usingTeamIdx);
		}
		else
		{
			_List.Add(false);
			_List.Add(null);
			_List.Add(_uiController.GetEnterLobby.usingTeamIdx);
		}
		
		for (int i = 0; i < PowerUPIcons.Count; i++)
		{
			if (PowerUPIcons[i].activeInHierarchy)
			{
				_List.Add(PowerUPIcons[i].GetComponent<NewIconManage>().heroManidx);
			}
		}
		
		// Input stays blocked until PowerUpReceiveUpdate or animation step 4 releases it.
		_uiController.BackBtnHold = true;
		_uiController.TopUIBtnHold = true;
		
		HoldCollider.SetActive(true);
		
		ManagerCS.instance.IsLock = true;
		
		NetworkCS.instance.Connect(PacketType.EnchantingHeroRequestParameter, _List, PowerUpDlg);
	}
	
	//enchantinghero -> hero powerup
	void PowerUpDlg(ref string p)
	{
		// Stores the reply and sets a flag. All UI work waits for the next Update.
		EnchantingHeroResult = JsonConvert.DeserializeObject<EnchantingHeroResultParameter>(p);
		bPowerUp = true;
	}
	
	/// <summary>
	/// Handles a stored reply once. On success with the discount in sync, the animation starts. If
	/// the discount is out of sync, the cost is repriced and input unlocked without animating. On a
	/// network error, input is simply unlocked.
	/// </summary>
	void PowerUpReceiveUpdate()
	{
		if (bPowerUp)
		{
			bPowerUp = false;
			
			if (NetworkCS.CheckNetworkError())
			{
				if(ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.EnchantingHeroRequestParameter, EnchantingHeroResult.bSync, EnchantingHeroResult.dfInfo) == true)
				{
					bAniStart = true;
					iAniStep = 0;
					ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, 0, 0);
				}
				else
				{
					// Reprices the cost shown in MoneyLabel with the refreshed discount, so the
					// player sees the new cost before trying again.
					int _oldValue = int.Parse(MoneyLabel.text);
					int _newValue = ManagerCS.instance.GetDiscountPrice(_oldValue);
					ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, _newValue, _oldValue);
					
					MoneyLabel.text = _newValue.ToString();
					
					_uiController.BackBtnHold = false;
					_uiController.TopUIBtnHold = false;
					
					HoldCollider.SetActive(false);
					
					ManagerCS.instance.IsLock = false;
				}
			}
			else
			{
				_uiController.BackBtnHold = false;
				_uiController.TopUIBtnHold = false;

				HoldCollider.SetActive(false);

				ManagerCS.instance.IsLock = false;
			}
		}
	}
	
	
	/// <summary>
	/// Recomputes the preview from the filled slots. It totals material exp, prices the cost and
	/// runs the exp through IncEnchantExp on a copy of the target, then sets the expect arrow, the
	/// exp bar and the labels.
	/// </summary>
	public void CalcExp()
	{
		List<HeroCompanion> _CardHero = new List<HeroCompanion>();
		
		for (int i = 0; i < PowerUPIcons.Count; i++)
		{
			if (PowerUPIcons[i].activeInHierarchy)
			{
				long idx = PowerUPIcons[i].GetComponent<NewIconManage>().heroManidx;
				
				for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
				{
					if (idx == _uiController.GetHeroList.heroes[j].manidx)
					{
						// Materials are looked up in GetHeroList by the slot's heroManidx. A slot
						// whose hero is not found adds no exp and no cost.
						_CardHero.Add(_uiController.GetHeroList.heroes[j]);
					}
				}
			}
		}
		
		int _exp = TableManagerCS.instance.HeroTable.CalcHeroEnchantExpAsNormal(ref _CardHero);
		
		HeroCompanion _HeroData = new HeroCompanion();
		HeroCompanion _OriginHeroData = new HeroCompanion();
		
		for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			if (companionData.manidx == _uiController.GetHeroList.heroes[i].manidx)
			{
				// Two separate copies: _HeroData is handed to IncEnchantExp, while _OriginHeroData
				// keeps the current step and exp.
				string _LevelData = JsonConvert.SerializeObject(_uiController.GetHeroList.heroes[i]);
				
				_HeroData = JsonConvert.DeserializeObject<HeroCompanion>(_LevelData);
				_OriginHeroData = JsonConvert.DeserializeObject<HeroCompanion>(_LevelData);
				break;
			}
		}
		
		int _Price = 0;
		if (TableManagerCS.instance.HeroTable.GetNeedEnchantPrice(companionData.idx, _OriginHeroData.entStep, ref _Price))
		{
			// Cost is the table price at the current step times the material count. E.g. price 500
			// with 3 cards gives 1500 before the discount. A failed lookup shows "0", which
			// PowerUPBtn rejects.
			int _oldValue = _Price * _CardHero.Count;
			int _newValue = ManagerCS.instance.GetDiscountPrice(_oldValue);
			ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, _newValue, _oldValue);
			
			MoneyLabel.text = _newValue.ToString();
		}
		else
		{
			MoneyLabel.text = "0";
		}

		//강화 카드 리스트로 예상 강화 시 강화 레벨 변화치 파악 함수
		int _ChangedLevel = 0;
		int _ChangedExp = 0;
		int _MaxExp = 0;
		
		// Gives the step and leftover exp the target would reach with _exp added.
		TableManagerCS.instance.HeroTable.IncEnchantExp(_HeroData, _exp, ref _ChangedLevel, ref _ChangedExp);
		
		if (_ChangedLevel - _OriginHeroData.entStep > 0)
		{
			ExpectLabel.gameObject.SetActive(true);
			ExpectArrow.gameObject.SetActive(true);
			ExpectLabel.text = SSLocalization.Format("heroUpgrade", 4, _ChangedLevel - _OriginHeroData.entStep);
		}
		else
		{
			ExpectLabel.gameObject.SetActive(false);
			ExpectArrow.gameObject.SetActive(false);
		}
		// Gain in steps; e.g. step 3 reaching 5 stores 2. PowerUPBtn adds this to the copied hero
		// to preview abilities.
		explv = _ChangedLevel - _OriginHeroData.entStep;
		expexp = _exp;
		expmoney = int.Parse(MoneyLabel.text);
		
		// With no material exp, the current step is added to _ChangedLevel before it is used to
		// look up the next step's exp need.
		if (_exp == 0)
		{
			_ChangedLevel += _OriginHeroData.entStep;
		}
		
		// A failed lookup is shown as the maxed state.
		if (TableManagerCS.instance.HeroTable.GetNeedEnchantExp(_HeroData.idx, _ChangedLevel, ref _MaxExp))
		{
			PowerExpLabel.text = _ChangedExp + "/" + _MaxExp;
			
			ExpBar.value = (float)_ChangedExp / (float)_MaxExp;
		}
		else
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
			ExpBar.value = 1;
		}

		
		// With no material exp, the bar shows the hero's current entExp over the _MaxExp found
		// above.
		if (_exp == 0)
		{
			_ChangedExp = _HeroData.entExp;
			
			PowerExpLabel.text = _ChangedExp + "/" + _MaxExp;

			ExpBar.value = (float)_ChangedExp / (float)_MaxExp;
		}

		if (PowerExpLabel.text == "0/0")
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
			ExpBar.value = 1;
		}
		
		// A stepped hero whose computed level is 0 is shown as maxed.
		if (_OriginHeroData.entStep > 0  && _ChangedLevel == 0)
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
			ExpBar.value = 1;
		}
		
		// Shows the current step, not the predicted one, over the table maximum.
		PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, _OriginHeroData.entStep, TableManagerCS.instance.HeroTable.GetMaxEnchantStep(_HeroData.idx));
	}
	
	/// <summary>
	/// Same preview as CalcExp, but the exp is computed from an empty card list. With Count 0 the
	/// cost becomes 0 whether or not the price lookup succeeds, and the "0/0" and zero-level max
	/// checks are not applied. Used during animation step 1.
	/// </summary>
	public void CalcExp2()
	{
		List<HeroCompanion> _CardHero = new List<HeroCompanion>();
		
		int _exp = TableManagerCS.instance.HeroTable.CalcHeroEnchantExpAsNormal(ref _CardHero);
		
		HeroCompanion _HeroData = new HeroCompanion();
		HeroCompanion _OriginHeroData = new HeroCompanion();
		
		for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			if (companionData.manidx == _uiController.GetHeroList.heroes[i].manidx)
			{
				string _LevelData = JsonConvert.SerializeObject(_uiController.GetHeroList.heroes[i]);
				
				_HeroData = JsonConvert.DeserializeObject<HeroCompanion>(_LevelData);
				_OriginHeroData = JsonConvert.DeserializeObject<HeroCompanion>(_LevelData);
				break;
			}
		}
		
		int _Price = 0;
		if (TableManagerCS.instance.HeroTable.GetNeedEnchantPrice(companionData.idx, _OriginHeroData.entStep, ref _Price))
		{
			int _oldValue = _Price * _CardHero.Count;
			int _newValue = ManagerCS.instance.GetDiscountPrice(_oldValue);
			ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, _newValue, _oldValue);
			
			MoneyLabel.text = (_Price * _CardHero.Count).ToString();
		}
		else
		{
			MoneyLabel.text = "0";
		}
			
		//강화 카드 리스트로 예상 강화 시 강화 레벨 변화치 파악 함수
		int _ChangedLevel = 0;
		int _ChangedExp = 0;
		int _MaxExp = 0;
		
		TableManagerCS.instance.HeroTable.IncEnchantExp(_HeroData, _exp, ref _ChangedLevel, ref _ChangedExp);
		
		if (_ChangedLevel - _OriginHeroData.entStep > 0)
		{
			ExpectLabel.gameObject.SetActive(true);
			ExpectArrow.gameObject.SetActive(true);
			ExpectLabel.text = SSLocalization.Format("heroUpgrade", 4, _ChangedLevel - _OriginHeroData.entStep);
		}
		else
		{
			ExpectLabel.gameObject.SetActive(false);
			ExpectArrow.gameObject.SetActive(false);
		}
		explv = _ChangedLevel - _OriginHeroData.entStep;
		expexp = _exp;
		expmoney = int.Parse(MoneyLabel.text);
		
		if (_exp == 0)
		{
			_ChangedLevel += _OriginHeroData.entStep;
		}
		
		if (TableManagerCS.instance.HeroTable.GetNeedEnchantExp(_HeroData.idx, _ChangedLevel, ref _MaxExp))
		{
			PowerExpLabel.text = _ChangedExp + "/" + _MaxExp;
			
			ExpBar.value = (float)_ChangedExp / (float)_MaxExp;
		}
		else
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
			ExpBar.value = 1;
		}


		if (_exp == 0)
		{
			_ChangedExp = _HeroData.entExp;
			
			PowerExpLabel.text = _ChangedExp + "/" + _MaxExp;

			ExpBar.value = (float)_ChangedExp / (float)_MaxExp;
		}

		PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, _OriginHeroData.entStep, TableManagerCS.instance.HeroTable.GetMaxEnchantStep(_HeroData.idx));
	}

	/// <summary>
	/// Opens the grade panel and highlights the current choice.
	/// </summary>
	public void SelectSortGradeKindBtn()
	{
		HeroSortObj.SetActive(true);
		SortHeroUnObjActive(SelectSortHeroGrade);
	}

	public void CloseSortGradeKindBtn()
	{
		HeroSortObj.SetActive(false);
	}

	/// <summary>
	/// A button whose name parses as an integer picks that grade and resets the direction to
	/// descending; any other button toggles the direction. Either way the list is re-sorted and the
	/// grid is rebuilt without the ignored heroes.
	/// </summary>
	public void SelectSortHero()
	{
		int _grade;
		UISprite _sortSprite = HeroSortBtn.transform.FindChild("SortSprite").GetComponent<UISprite>();
		UILabel _sortLabel = HeroSortBtn.transform.FindChild("Background/Label").GetComponent<UILabel>();

		if (int.TryParse(UIButton.current.name, out _grade))
		{
			// An active highlight marks the grade already chosen, so picking it again does
			// nothing.
			if (HeroSortUnObj[_grade].activeSelf)
			{
				return;
			}

			SelectSortHeroGrade = _grade;
			bSortDirection = false;

			// Grade 0 shows the text label. Higher grades show that grade's star sprite scaled by
			// VECTOR_065.
			if (_grade > 0)
			{
				_sortSprite.gameObject.SetActive(true);
				_sortSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _grade);
				_sortSprite.MakePixelPerfect();
				_sortSprite.transform.localScale = DefineClass.VECTOR_065;
				_sortLabel.gameObject.SetActive(false);
			}
			else
			{
				_sortSprite.gameObject.SetActive(false);
				_sortLabel.gameObject.SetActive(true);
			}
		}
		else
		{
			bSortDirection = !bSortDirection;
		}

		_Heroes.Sort(CompareTo);

		if (SortArrow != null)
		{
			if (bSortDirection)
			{
				SortArrow.localScale = new Vector3(1f, -1f, 1f);
			}
			else
			{
				SortArrow.localScale = Vector3.one;
			}
		}

		// The panel closes only after a grade pick, not after a direction toggle.
		if (int.TryParse(UIButton.current.name, out _grade))
		{
			CloseSortGradeKindBtn();
		}

		List<IReuseCellData> _cellList = new List<IReuseCellData>();
		for (int i = 0; i < _Heroes.Count; i++)
		{
			if (ignoreList.Contains(_Heroes[i].manidx))
				continue;

			ItemCellData api = new ItemCellData();
			api.heroCompanionData = _Heroes[i];
			api.Index = i;
			_cellList.Add(api);
		}

		// Replaces the grid's data in one call; Index again refers to positions in _Heroes.
		HeroGrid.ChangeItem(_cellList);
		HeroGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Leaves exactly the entry at _Idx active and all others inactive.
	/// </summary>
	void SortHeroUnObjActive(int _Idx)
	{
		for (int i = 0; i < HeroSortUnObj.Length; i++)
		{
			if (i == _Idx)
			{
				HeroSortUnObj[_Idx].SetActive(true);
			}
			else
			{
				HeroSortUnObj[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Snaps the equipment tween to its end state. Out-of-range indices, such as the -1 DetachIcon
	/// gets from a parent named "0", are ignored.
	/// </summary>
	void EquipArray_ActiveFalse(int idx)
	{
		if (idx < 0 || idx >= EquipArray.Length)
		{
			return;
		}

		EquipArray[idx].tweenFactor = 1f;
		EquipArray[idx].Sample(EquipArray[idx].tweenFactor, false);
	}

	/// <summary>
	/// Builds one integer key per hero from weighted fields and compares the two keys. E.g. grade
	/// 5, lv 30, idx 1203, entStep 4 gives 500000000 + 30000000 + 120300 + 4 = 530120304. Equal
	/// keys are ordered by manidx.
	/// </summary>
	public int CompareTo(HeroCompanion CompareA, HeroCompanion CompareB)
	{
		int CompareAValue = 0;
		int CompareBValue = 0;

		if (SelectSortHeroGrade == 0)
		{
			if (CompareA.c_state != 0)
			{
				// The bonus applies except on the power-up, fusion, limit and pet limit-up
				// screens.
				if (_uiController.State != UIState.PowerUP && _uiController.State != UIState.Fusion && _uiController.State != UIState.LimitMenu && _uiController.State != UIState.PetLimitUp)
					CompareAValue += 1000000000;
			}
			CompareAValue += CompareA.c_grade * 100000000;

			CompareAValue += CompareA.lv * 1000000;
			CompareAValue += CompareA.idx * 100;
			CompareAValue += CompareA.entStep;

			if (CompareB.c_state != 0)
			{
				if (_uiController.State != UIState.PowerUP && _uiController.State != UIState.Fusion && _uiController.State != UIState.LimitMenu && _uiController.State != UIState.PetLimitUp)
					CompareBValue += 1000000000;
			}
			CompareBValue += CompareB.c_grade * 100000000;

			CompareBValue += CompareB.lv * 1000000;
			CompareBValue += CompareB.idx * 100;
			CompareBValue += CompareB.entStep;

			// idx 10001 and c_state -1 replace the whole key with 2000000000, which is below
			// int.MaxValue and above the other keys, so they sort first when descending.
			if (CompareA.idx == 10001)
				CompareAValue = 2000000000;

			if (CompareB.idx == 10001)
				CompareBValue = 2000000000;

			if (CompareA.c_state == -1)
				CompareAValue = 2000000000;

			if (CompareB.c_state == -1)
				CompareBValue = 2000000000;
		}
		else
		{
			// A hero of the chosen grade gets a grade weight one above MaxGrade, so it outranks
			// every other grade. The state bonus drops to 10000000 in this mode.
			if (CompareA.c_grade == SelectSortHeroGrade)
				CompareAValue += (DefineClass.MaxGrade + 1) * 100000000;
			else
				CompareAValue += CompareA.c_grade * 100000000;
			if (CompareB.c_grade == SelectSortHeroGrade)
				CompareBValue += (DefineClass.MaxGrade + 1) * 100000000;
			else
				CompareBValue += CompareB.c_grade * 100000000;

			if (CompareA.c_state != 0)
			{
				if (_uiController.State != UIState.PowerUP && _uiController.State != UIState.Fusion && _uiController.State != UIState.LimitMenu && _uiController.State != UIState.PetLimitUp)
					CompareAValue += 10000000;
			}
			if (CompareB.c_state != 0)
			{
				if (_uiController.State != UIState.PowerUP && _uiController.State != UIState.Fusion && _uiController.State != UIState.LimitMenu && _uiController.State != UIState.PetLimitUp)
					CompareBValue += 10000000;
			}

			CompareAValue += CompareA.lv * 1000000;
			CompareAValue += CompareA.idx * 100;
			CompareAValue += CompareA.entStep;

			CompareBValue += CompareB.lv * 1000000;
			CompareBValue += CompareB.idx * 100;
			CompareBValue += CompareB.entStep;
		}

		// Ascending puts the lower key first and, on a tie, the larger manidx first. Descending
		// reverses both.
		if (bSortDirection)
		{
			if (CompareAValue > CompareBValue)
				return 1;
			else if (CompareAValue < CompareBValue)
				return -1;
			else if (CompareA.manidx < CompareB.manidx)
				return 1;
			else if (CompareA.manidx > CompareB.manidx)
				return -1;
			else
				return 0;
		}
		else
		{
			if (CompareAValue > CompareBValue)
				return -1;
			else if (CompareAValue < CompareBValue)
				return 1;
			else if (CompareA.manidx < CompareB.manidx)
				return -1;
			else if (CompareA.manidx > CompareB.manidx)
				return 1;
			else
				return 0;
		}
	}
}
