/*
 * Runs the pet power-up (enchant) screen. The player moves material pets from a scrolling grid
 * into a fixed set of slots, sees a projected step, exp and gold cost, confirms through a popup
 * and sends an enchant request. Init builds the grid and the slot clones and must run before any
 * button handler; CalcExp recomputes the projection after every slot change. PowerUpDlg only
 * stores the server reply and raises a flag; Update then applies it in PowerUpReceiveUpdate and
 * plays a five-step animation in PowerUpAniUpdate, which finally writes the result into the lobby
 * pet list shared through the UI controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon.Pets;
using ServerCommon.Tutorials;
using ServerCommon;
using ServerCommon.DataTables.Pets;

public class NewPetPowerUPUI : MonoBehaviour {
	
	[HideInInspector] public UIController _uiController;
	
	public GameObject IconLoad;
	/// <summary>
	/// Card art per slot, indexed like PowerUPIcons; a card is hidden when its slot's effect starts
	/// and shown again when the animation ends.
	/// </summary>
	public GameObject[] CardIcons;
	/// <summary>
	/// Slot parents set in the inspector; Init replaces each entry with a clone of IconLoad created
	/// under it, so after Init the list holds the clones. A slot is in use when its clone is
	/// active.
	/// </summary>
	public List<GameObject> PowerUPIcons;
	public CharModelViewUI ModelView;
	public PetCompanion companionData;
	public PetPrime basesData;
	public UILabel PowerLevelLabel;
	public UILabel PowerExpLabel;
	public UILabel ExpectLabel;
	public UILabel MoneyLabel;
	public GameObject DiscountTooltip;
	public GameObject ExpectArrow;
	public UISlider ExpBar;
	/// <summary>
	/// Last decoded enchant reply, written by PowerUpDlg and read by PowerUpReceiveUpdate and by
	/// every animation step.
	/// </summary>
	Pet_Enchant_Result EnchantingPetResult;
	/// <summary>
	/// Raised by the network callback and cleared on the next Update, so each reply is handled
	/// once.
	/// </summary>
	bool bEnchantingPetResult = false;
	/// <summary>
	/// True while the result animation runs; the slot and grid click handlers return early while it
	/// is set.
	/// </summary>
	bool bAniStart = false;
	/// <summary>
	/// Current animation step, 0 to 4; each frame runs the branch for one step.
	/// </summary>
	int iAniStep = 0;
	/// <summary>
	/// Shown while a request or the animation is in flight to block input; hidden on every
	/// completion path.
	/// </summary>
	public GameObject HoldCollider;
	
	public UISprite Star;
	
	/// <summary>
	/// Effect per slot, indexed like PowerUPIcons; step 1 reads bFinished for each active slot, so
	/// it needs at least as many entries as there are slots.
	/// </summary>
	public powerUpEff[] PowerUpEffect;
	/// <summary>
	/// Lobby pets never offered as material; built once in Init and reused when sortPetBtn rebuilds
	/// the grid.
	/// </summary>
	List<long> ignoreList = new List<long>();
	
	public PetResultInPowerUP PetInfo;
	
	public AnimationClip CardAnimation;
	
	public UIReuseGrid PetGrid;
	public Transform SortArrow;
	
	void Awake()
	{
		// Found by object name, so the scene needs an object named "UIObject" with a UIController
		// before Init or any handler runs.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
	
	void Start()
	{
		// SetBackBtn yields one frame before rebinding the back button, so it replaces any handler
		// set during the first frame.
		StartCoroutine(SetBackBtn());
	}
	
	/// <summary>
	/// Init adds to ignoreList and clones into PowerUPIcons without clearing either, so it is meant
	/// to run once per instance.
	/// </summary>
	public void Init(PetCompanion companion)
	{
		companionData = companion;
		
		basesData = TableManagerCS.instance.PetTable.FindPetBase(companion.idx);
		
		// The target pet can never be its own material.
		ignoreList.Add(companion.manidx);
		
		for(int i = 0 ; i<_uiController.GetEnterLobby.petList.Count ; i++)
		{
			// Pets with a nonzero c_state are excluded unless c_state is -1; a -1 pet skips the
			// lock and idx checks below yet still appears as a candidate.
			if(_uiController.GetEnterLobby.petList[i].c_state != 0)
			{
				if(_uiController.GetEnterLobby.petList[i].c_state != -1)
					ignoreList.Add(_uiController.GetEnterLobby.petList[i].manidx);
				
				continue;
			}
			
			if(_uiController.GetEnterLobby.petList[i].c_lock == 1)
			{
				ignoreList.Add(_uiController.GetEnterLobby.petList[i].manidx);
				continue;
			}
			
			// Pets of this one idx are excluded as material.
			if(_uiController.GetEnterLobby.petList[i].idx == 4921)
			{
				ignoreList.Add(_uiController.GetEnterLobby.petList[i].manidx);
			}
		}
		
		PetGrid.ClearItem();
		
		// Sorting before filling makes grid order follow the lobby list's sort; Index records each
		// pet's position in the full sorted list, not in the grid.
		_uiController.SortPet();

		for(int i=0; i<_uiController.GetEnterLobby.petList.Count; ++i)
		{
			if(!ignoreList.Contains(_uiController.GetEnterLobby.petList[i].manidx))
			{
				ItemCellData data = new ItemCellData();
				
				data.petCompanionData = _uiController.GetEnterLobby.petList[i];
				
				data.Index = i;
				
				PetGrid.AddItem(data);
			}
			
		}
		PetGrid.UpdateAllCellData();

		// Every button in the grid routes to PowerIconBtn, which finds the pressed cell through
		// UIButton.current.
		UIButton[] btns = PetGrid.GetComponentsInChildren<UIButton>();
		for(int i=0; i<btns.Length; ++i)
			EventDelegate.Set(btns[i].onClick, new EventDelegate.Callback(PowerIconBtn));

		EventDelegate.Set(IconLoad.GetComponent<UIButton>().onClick, new EventDelegate.Callback(DetachIcon));
		
		for(int i =0; i!=PowerUPIcons.Count; ++i)
		{
			// The clone becomes the slot; the original parent is dropped from the list.
			PowerUPIcons[i] = NGUITools.AddChild(PowerUPIcons[i], IconLoad);
			PowerUPIcons[i].SetActive(false);
			
			//card Animation
			PowerUPIcons[i].AddComponent<Animation>();
			// The shared clip is registered under the name "card", which the CardEffect coroutines
			// play by that name.
			PowerUPIcons[i].GetComponent<Animation>().AddClip(CardAnimation, "card");
		}
		
		ModelView.MakePetSimpleModel(companionData.idx, 0, 0, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		Star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, companionData.maxlv, basesData.grade);
		Star.MakePixelPerfect();
		
		ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.Pet_Enchant_Request);
		ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);
		ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip);
		
		// First projection, with every slot empty.
		CalcExp();
	}
	
	public IEnumerator SetBackBtn()
	{
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}
	
	/// <summary>
	/// Leaving the screen sets c_state back to None in the lobby list for each pet still in a slot,
	/// skipping any manidx the list no longer holds, then pops this UI.
	/// </summary>
	public void SelectBackBtn()
	{
		for(int i = 0  ; i!=PowerUPIcons.Count ; i++)
		{
			if(PowerUPIcons[i].activeInHierarchy)
			{
				PetCompanion p = _uiController.GetEnterLobby.petList.Find(row=>row.manidx == PowerUPIcons[i].GetComponent<NewIconManage>().petManidx);
				
				if(p != null)
					p.c_state = (int)IconState.None;
			}
		}
		
		GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
		_uiController.PopUI();
	}
	
	/// <summary>
	/// The reply check runs first, so a reply handled this frame starts step 0 in the same Update.
	/// </summary>
	void Update()
	{
		PowerUpReceiveUpdate();
		PowerUpAniUpdate();
	}
	/// <summary>
	/// Moves at most one step per frame: 0 starts the card effects, 1 waits for them, 2 feeds the
	/// before and after values to PetInfo, 3 waits for PetInfo, and 4 applies the result and
	/// unlocks the screen.
	/// </summary>
	void PowerUpAniUpdate()
	{
		if(bAniStart)
		{
			if(iAniStep == 4)
			{
				// A changed enchant step gets the level-up popup; otherwise the guide quest and
				// mission notice refresh run instead.
				if(EnchantingPetResult.pet_previnfo.entStep != EnchantingPetResult.pet_postinfo.entStep)
					PopupManager.instance.MakePetPowerUPPopup(EnchantingPetResult.pet_previnfo, EnchantingPetResult.pet_postinfo);
				else{
					ManagerCS.instance.RenewalGuideQuestUpdate();
					ManagerCS.instance.MissionNoticePopup();
				}
				
				// Writes the post-enchant data under the pre-enchant manidx; the same data is
				// written again under the post-enchant manidx after the consumed pets are removed.
				_uiController.SetPet(EnchantingPetResult.pet_previnfo.manidx, EnchantingPetResult.pet_postinfo);
				
				companionData = EnchantingPetResult.pet_postinfo;
				
				// Each consumed pet is removed by manidx from the lobby data and from the grid.
				for(int i = 0 ; i != EnchantingPetResult.erasedPetManidxList.Count ; ++i)
				{
					_uiController.RemoveUseManidxPet(EnchantingPetResult.erasedPetManidxList[i].value);
					
					PetGrid.RemoveItem(PetGrid.DataList.Find(row=>row.petCompanionData.manidx == EnchantingPetResult.erasedPetManidxList[i].value));
				}
				
				PetGrid.UpdateAllCellData();
				
				_uiController.SetPet(EnchantingPetResult.pet_postinfo.manidx, EnchantingPetResult.pet_postinfo);
				
				PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, EnchantingPetResult.pet_postinfo.entStep, TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(companionData.idx));
				
				for(int i = 0 ; i!=PowerUpEffect.Length ; i++)
					PowerUpEffect[i].bFinished = false;
				
				// max stays 0 when the table has no row for the next step.
				int max = 0;
	
				PetEnchantStats _stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(EnchantingPetResult.pet_postinfo.idx, EnchantingPetResult.pet_postinfo.entStep + 1);
				if(_stat != null)
					max = _stat.needExp;
				
				PowerExpLabel.text = EnchantingPetResult.pet_postinfo.entExp + "/" + max;
				ExpBar.value = (float)EnchantingPetResult.pet_postinfo.entExp / max;
				
				// At the pet's maximum enchant step the label shows the localized max text and a
				// full bar instead of a ratio.
				if(TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(EnchantingPetResult.pet_postinfo.idx) == EnchantingPetResult.pet_postinfo.entStep)
				{
					PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
					ExpBar.value = 1;
				}
				
				ExpectArrow.gameObject.SetActive(false);
				ExpectLabel.gameObject.SetActive(false);
				
				bAniStart = false;
				
				_uiController.BackBtnHold = false;
				_uiController.TopUIBtnHold = false;
				
				// Clearing slot data makes PowerUPBtn skip these slots; the card art hidden in
				// step 0 is shown again.
				for(int i = 0 ;i!=PowerUPIcons.Count ;i++)
				{
					PowerUPIcons[i].GetComponent<NewIconManage>().petCompanionData = null;
					
					//card Animation
					CardIcons[i].SetActive(true);
				}

				HoldCollider.SetActive(false);
				ManagerCS.instance.IsLock = false;
				
				// With bAniStart false and the step back at 0, nothing runs until the next reply.
				iAniStep = 0;
			}
			else if(iAniStep == 3)
			{
				if(PetInfo.CompleteAnimaition())
				{
					iAniStep++;
					PetInfo.Init();
					PetInfo.enabled = false;
					
					// "0/0" means no exp requirement was found, so the max text is shown instead.
					if(PowerExpLabel.text == "0/0")
					{
						PowerExpLabel.text = SSLocalization.Format("heroInfo", 4);
						ExpBar.value = 1;
					}
				}
			}
			else if(iAniStep == 2)
			{
				// PetInfo gets the previous and new step and exp, is set to its data state and
				// loads the lucky effect from the reply's multiplier result; step 3 then waits for
				// it.
				PetInfo.enabled = true;
				
				PetInfo.petidx = EnchantingPetResult.pet_previnfo.idx;
				PetInfo.p_level = EnchantingPetResult.pet_previnfo.entStep;
				PetInfo.p_exp = EnchantingPetResult.pet_previnfo.entExp;
				PetInfo.n_level = EnchantingPetResult.pet_postinfo.entStep;
				PetInfo.n_exp = EnchantingPetResult.pet_postinfo.entExp;

				PetInfo.SetPetResultState(PetResultInPowerUP.PetResultState.SETDATA);
				PetInfo.Lucky_Eff_load((ExpMulResult)EnchantingPetResult.mulresult);

				iAniStep++;
			}
			else if(iAniStep == 1)
			{
				// Runs every frame of this step with an empty material list, so the cost it
				// computes multiplies by zero materials.
				CalcExp2();
				
				// Advances only when every active slot's effect has bFinished; inactive slots are
				// not checked. Example: slots 0 and 2 active, slot 2 unfinished, so the step
				// repeats next frame.
				bool player = true;
				for(int i=0; i!=PowerUPIcons.Count ; ++i)
				{
					if(PowerUPIcons[i].activeInHierarchy)
						if(!PowerUpEffect[i].bFinished)
							player = false;
				}
				
				if(player)
				{
					// Hiding the slots means later projections count no materials.
					for(int i=0; i!=PowerUPIcons.Count ; ++i)
					{
						if(PowerUPIcons[i].activeInHierarchy)
							PowerUPIcons[i].SetActive(false);
					}
					
					iAniStep++;
					
				}
			}
			else if(iAniStep == 0)
			{
				// Starts one coroutine per active slot, delayed 0.2 seconds times the slot index
				// (slot 3 starts after 0.6 s). Only indices 0 to 5 have a coroutine. The step
				// advances at once without waiting for them.
				for(int i=0; i!=PowerUPIcons.Count; ++i)
				{
					if(PowerUPIcons[i].activeInHierarchy)
					{
						if(i == 0) 
						{
							StartCoroutine(CardEffect1(i*0.2f));
						}
						else if(i == 1)
						{
							StartCoroutine(CardEffect2(i*0.2f));
						}
						else if(i == 2)
						{
							StartCoroutine(CardEffect3(i*0.2f));
						}
						else if(i == 3)
						{
							StartCoroutine(CardEffect4(i*0.2f));
						}
						else if(i == 4)
						{
							StartCoroutine(CardEffect5(i*0.2f));
						}
						else if(i == 5)
						{
							StartCoroutine(CardEffect6(i*0.2f));
						}
					}
				}
				iAniStep++;
			}
		}
	}
	
	/// <summary>
	/// Each CardEffect coroutine waits its delay, then plays its slot's power-up effect and "card"
	/// clip and hides that slot's card art; the six differ only in the index.
	/// </summary>
	IEnumerator CardEffect1 (float sec)
	{
		yield return new WaitForSeconds(sec);
 		PowerUpEffect[0].Play();
		PowerUPIcons[0].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[0].SetActive(false);
	}
	
	IEnumerator CardEffect2 (float sec)
	{
		yield return new WaitForSeconds(sec);
		
 		PowerUpEffect[1].Play();
		PowerUPIcons[1].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[1].SetActive(false);
	}
	
	IEnumerator CardEffect3 (float sec)
	{
		yield return new WaitForSeconds(sec);
 		PowerUpEffect[2].Play();
		PowerUPIcons[2].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[2].SetActive(false);
	}
	
	IEnumerator CardEffect4 (float sec)
	{
		yield return new WaitForSeconds(sec);
 		PowerUpEffect[3].Play();
		PowerUPIcons[3].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[3].SetActive(false);
	}
	
	IEnumerator CardEffect5 (float sec)
	{
		yield return new WaitForSeconds(sec);
 		PowerUpEffect[4].Play();
		PowerUPIcons[4].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[4].SetActive(false);
	}
	
	IEnumerator CardEffect6 (float sec)
	{
		yield return new WaitForSeconds(sec);
 		PowerUpEffect[5].Play();
		PowerUPIcons[5].gameObject.GetComponent<Animation>().Play("card");
		
		CardIcons[5].SetActive(false);
	}
	/// <summary>
	/// A click on a marked pet takes it out of its slot; otherwise the pet goes into the first free
	/// slot. Either way the projection is recomputed.
	/// </summary>
	public void PowerIconBtn()
	{
		if(bAniStart == true)
			return;
		
		NewIconManage target = UIButton.current.GetComponent<NewIconManage>();
		
		// If the pet is marked but no slot holds its manidx, the code falls through and places it
		// again.
		if(target._State != IconState.None)
		{
			for(int i = 0 ; i != PowerUPIcons.Count ; i++)
			{
				if(PowerUPIcons[i].GetComponent<NewIconManage>().petManidx == target.petManidx)
				{
					PowerUPIcons[i].SetActive(false);
					
					target.SetState(IconState.None);
					
					CalcExp();
					
					return;
				}
			}
		}
		
		// No material is added while the exp label shows the max text, which CalcExp writes when
		// the projection reaches the top.
		if(PowerExpLabel.text == SSLocalization.Format("heroInfo", 4).ToString())
			return;
		
		// With every slot active, nothing is placed and the pet keeps its state, but CalcExp still
		// runs.
		for(int i = 0 ; i!=PowerUPIcons.Count ; i++)
		{
			if(!PowerUPIcons[i].activeInHierarchy)
			{
				NewIconManage _Manage = PowerUPIcons[i].GetComponent<NewIconManage>();
				
				PowerUPIcons[i].SetActive(true);
				// The local transform is reset so a reused slot starts from its rest position even
				// if the "card" clip moved it.
				PowerUPIcons[i].transform.localPosition = Vector3.zero;
				PowerUPIcons[i].transform.localScale =new Vector3(1,1,1);
				PowerUPIcons[i].transform.localRotation = Quaternion.identity;
				
				target.SetState(IconState.PowerUP);
				_Manage.SetPet(target.petCompanionData, 0);
				
				break;
			}
		}
		
		CalcExp();
	}
	
	/// <summary>
	/// A slot click resets the shown pet's c_state in the lobby list, refreshes the grid cells,
	/// hides the slot and recomputes. The slot must hold pet data whose manidx is in the lobby
	/// list.
	/// </summary>
	public void DetachIcon()
	{
		if(bAniStart == true)
			return;
		
		GameObject target = UIButton.current.gameObject;
		
		long manidx = target.GetComponent<NewIconManage>().petCompanionData.manidx;
		
		_uiController.GetEnterLobby.petList.Find(row=>row.manidx == manidx).c_state = (int)IconState.None;
	
		PetGrid.UpdateAllCellData();

		UIButton.current.gameObject.SetActive(false);
		
		CalcExp();
	}
	
	/// <summary>
	/// Checks rely on the label text that CalcExp wrote. The popup values go in this order: step
	/// gain, exp text, confirmation text, attack power, attack speed and crit before and after,
	/// cost, then three fixed texts. Confirming calls PowerUpBtnDlg.
	/// </summary>
	public void PowerUPBtn()
	{
		// Max text with a zero cost gets one message; any other zero cost gets another.
		if(PowerExpLabel.text == SSLocalization.Format("heroInfo", 4).ToString() && MoneyLabel.text.ToString() == "0")
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP,SSLocalization.Format("heroUpgrade", 26),null,null,UIButton.current.transform.position + new Vector3(0,0.2f,0),5.0f);
			return;
		}
		
		if(MoneyLabel.text == "0")
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP,SSLocalization.Format("heroUpgrade", 8),null,null,UIButton.current.transform.position + new Vector3(0,0.2f,0),5.0f);
			return;
		}
		
		// The label holds the discounted cost; when gold is short, the popup's confirm leads to
		// ShopDlg.
		if(_uiController._FinaceObject._Finance.gold < int.Parse(MoneyLabel.text))
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroUpgrade", 22), ShopDlg);
			return;
		}
		
		bool IsPetGradeUp = false;
		
		// A warning line is added when any slotted material has a higher grade than the target.
		for(int i = 0 ; i!=PowerUPIcons.Count ; ++i)
		{
			NewIconManage _icon = PowerUPIcons[i].GetComponent<NewIconManage>();
			
			if(_icon.petCompanionData == null)
				continue;
			
			if(_icon.petBaseData.grade > basesData.grade)
				IsPetGradeUp = true;
		}

		string temp = SSLocalization.Format("heroUpgrade", 13, basesData.name);
		
		if(IsPetGradeUp)
			temp += ("\n" + SSLocalization.Format("heroUpgrade", 16));
		

		List<string> Value = new List<string>();
		
		Value.Add(explv.ToString());
		Value.Add(SSLocalization.Format("heroUpgrade", 12, expexp));
		Value.Add(temp);

		// The JSON round trip yields a separate object, so raising entStep by explv below leaves
		// companionData unchanged.
		PetCompanion petData = JsonConvert.DeserializeObject<PetCompanion>(JsonConvert.SerializeObject(companionData));
		CombatUnitAbilities ability = new CombatUnitAbilities();
		
		if(!TableManagerCS.instance.PetTable.GetAbility(petData, ability))
			return;
		
		petData.entStep += explv;
		
		CombatUnitAbilities ability2 = new CombatUnitAbilities();
		
		if(!TableManagerCS.instance.PetTable.GetAbility(petData, ability2))
			return;
					
		// Shows the current value, then the gain in parentheses, each wrapped in NGUI color tags;
		// atkPW 120 rising to 150 reads 120(+30).
		Value.Add("[FFEFE8]" + ability.atkPW + "[-]" + "[8BDE2A](" + "+" + (ability2.atkPW -ability.atkPW) + "[-]" + ")");
		
		Value.Add("[FFEFE8]" + ability.atkSPD + "[-]" + "[8BDE2A](" + "+" + (ability2.atkSPD -ability.atkSPD) + "[-]" + ")");
		
		Value.Add("[FFEFE8]" + ability.criC + "[-]" + "[8BDE2A](" + "+" + (ability2.criC -ability.criC) + "[-]" + ")");
		
		Value.Add(MoneyLabel.text);
		Value.Add(SSLocalization.Format("heroUpgrade", 41));
		Value.Add(SSLocalization.Format("heroUpgrade", 42));
		Value.Add(SSLocalization.Format("heroUpgrade", 43));
		
		
		bool bMedalIndexChange = false;
		
		for(int i = 0 ; i!=PowerUPIcons.Count ; ++i)
		{
			NewIconManage icon = PowerUPIcons[i].GetComponent<NewIconManage>();
		
			if(icon.petCompanionData != null)
			{
				int petLV = _uiController.GetEnterLobby.petList.Find(row => row.manidx == icon.petCompanionData.manidx).entStep;
				
				if(petLV > TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(icon.petBaseData.uidx))
				{
					bMedalIndexChange = true;
				}
			}
		}
		
		PopupManager.instance.MakePetPrePowerUPPopup(Value, PowerUpBtnDlg);
	}
	
	void ShopDlg()
	{
		// While that tutorial is not done and there is room for another hero, the tutorial starts
		// instead of the shop.
		if(!TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
		{
			TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem);
			
			return;
		}
		
		_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
		
		_uiController.ChangeUI2(UIState.Shop);
	}
	
	/// <summary>
	/// Parameters go in a fixed order: target manidx, team-changed flag, teams or null, using team
	/// index, then each slotted pet's manidx. Input stays locked until PowerUpReceiveUpdate or the
	/// last animation step releases it.
	/// </summary>
	void PowerUpBtnDlg()
	{
		List<object> Param = new List<object>();
		
		Param.Add(companionData.manidx);
		
		_uiController.bTeamManagementBackKeyNetworkCheck = false;
		
		// Compares each hero slot's hsidx with the snapshot taken before team management, which
		// must have at least as many teams and slots; the break leaves only the inner loop.
		for(int i = 0 ; i < _uiController.GetEnterLobby.teams.Count ; ++i)
		{
			for(int j = 0 ; j < _uiController.GetEnterLobby.teams[i].herolist.Count ; ++j)
			{
				if(_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != 
					_uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
				{
					_uiController.bTeamManagementBackKeyNetworkCheck = true;
					break;
				}
			}
		}
		
		// Pet slots are compared only while no hero change has been found.
		for(int i = 0 ; i < _uiController.GetEnterLobby.teams.Count ; ++i)
		{
			if(_uiController.bTeamManagementBackKeyNetworkCheck)
				break;
			
			for(int j = 0 ; j < _uiController.GetEnterLobby.teams[i].petList.Count ; ++j)
			{
				if(_uiController.GetEnterLobby.teams[i].petList[j].hsidx != 
					_uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
				{
					_uiController.bTeamManagementBackKeyNetworkCheck = true;
					break;
				}
			}
		}
		
		// A snapshot index of -1 skips this check; otherwise a different using team also counts as
		// a change.
		if(!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1))
		{
			if(!_uiController.bTeamManagementBackKeyNetworkCheck)
			{
				if(_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
				{
					_uiController.bTeamManagementBackKeyNetworkCheck = true;
				}
			}
		}
		
		if(_uiController.bTeamManagementBackKeyNetworkCheck)
		{
			Param.Add(true);
			Param.Add(_uiController.GetEnterLobby.teams);
			Param.Add(_uiController.GetEnterLobby.usingTeamIdx);
		}
		else
		{
			Param.Add(false);
			Param.Add(null);
			Param.Add(_uiController.GetEnterLobby.usingTeamIdx);
		}
		
		for(int i = 0 ; i!=PowerUPIcons.Count ; i++)
		{
			if(PowerUPIcons[i].activeInHierarchy)
				Param.Add(PowerUPIcons[i].GetComponent<NewIconManage>().petManidx);
		}
		
		_uiController.BackBtnHold = true;
		_uiController.TopUIBtnHold = true;
		HoldCollider.SetActive(true);
		ManagerCS.instance.IsLock = true;
		
		NetworkCS.instance.Connect(PacketType.Pet_Enchant_Request, Param, PowerUpDlg);
	}
	
	/// <summary>
	/// Only stores the reply and raises the flag; Update applies it.
	/// </summary>
	void PowerUpDlg(ref string p)
	{
		EnchantingPetResult = JsonConvert.DeserializeObject<Pet_Enchant_Result>(p);
		
		bEnchantingPetResult = true;
	}
	
	void PowerUpReceiveUpdate()
	{
		if(bEnchantingPetResult)
		{
			bEnchantingPetResult = false;
			
			if(NetworkCS.CheckNetworkError())
			{
				// When the reply's discount info matches the local event, the animation starts
				// from step 0 and the cost label is reset. Otherwise the cost is re-discounted and
				// the screen unlocks without animating or applying the result.
				if(ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.Pet_Enchant_Request, EnchantingPetResult.bSync, EnchantingPetResult.dfInfo))
				{
					bAniStart = true;
					iAniStep = 0;
					ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, 0, 0);
				}
				else
				{
					int tempInt = int.Parse(MoneyLabel.text);
					int tempDC = ManagerCS.instance.GetDiscountPrice(tempInt);
					ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, tempDC, tempInt);
					MoneyLabel.text = tempDC.ToString();
					
					_uiController.BackBtnHold = false;
					_uiController.TopUIBtnHold = false;
					HoldCollider.SetActive(false);
					ManagerCS.instance.IsLock = false;
				}
			}
			else
			{
				// When CheckNetworkError returns false, only the locks are released.
				_uiController.BackBtnHold = false;
				_uiController.TopUIBtnHold = false;
				HoldCollider.SetActive(false);
				ManagerCS.instance.IsLock = false;
			}
		}
	}
	
	/// <summary>
	/// Projection results from CalcExp and CalcExp2: explv is the step gain, expexp the total
	/// material exp and expmoney the cost parsed from MoneyLabel; PowerUPBtn reads explv and
	/// expexp.
	/// </summary>
	int explv = 0;
	int expexp = 0;
	int expmoney = 0;
	
	public void CalcExp()
	{
		List<PetCompanion> _List = new List<PetCompanion>();
		
		// Materials are the lobby pets whose manidx matches an active slot.
		for(int i = 0 ; i != PowerUPIcons.Count ; ++i)
		{
			if(PowerUPIcons[i].activeInHierarchy)
			{
				long manidx = PowerUPIcons[i].GetComponent<NewIconManage>().petManidx;
				
				for(int j = 0 ; j < _uiController.GetEnterLobby.petList.Count ; ++j)
				{
					if(manidx == _uiController.GetEnterLobby.petList[j].manidx)
					{
						_List.Add(_uiController.GetEnterLobby.petList[j]);
					}
				}
			}
		}
		
		int TotalExpAddVal = TableManagerCS.instance.PetEnchantTable.CalcPetEnchantExpAsNormal(ref _List);
		
		PetCompanion Origin = new PetCompanion();
		PetCompanion Copy = new PetCompanion();
		
		// Origin and Copy are separate copies of the target; Copy keeps the current entStep for
		// comparison while Origin goes to IncEnchantExp. If the target is missing, both stay
		// default objects.
		for(int i = 0 ; i != _uiController.GetEnterLobby.petList.Count ; ++i)
		{
			if(companionData.manidx == _uiController.GetEnterLobby.petList[i].manidx)
			{
				string temp = JsonConvert.SerializeObject(_uiController.GetEnterLobby.petList[i]);
				Origin = JsonConvert.DeserializeObject<PetCompanion>(temp);
				Copy = JsonConvert.DeserializeObject<PetCompanion>(temp);
				break;
			}
		}
		
		// Cost is the next step's sp_value times the material count, then discounted: sp_value 500
		// with 3 materials is 1500 before discount. With no row for the next step it is 0.
		PetEnchantStats _stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(companionData.idx, Copy.entStep + 1);
		if(_stat != null)
		{
			int TotalMoney = _stat.sp_value * _List.Count;
			int tempInt = TotalMoney;
			int tempDC = ManagerCS.instance.GetDiscountPrice(tempInt);
			ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, tempDC, tempInt);
			MoneyLabel.text = tempDC.ToString();
		}
		else
		{
			MoneyLabel.text = "0";
		}

		int LVUp =0, RestExp =0 ;
		
		// LVUp and RestExp receive the resulting step and the leftover exp. Example: entStep 2 and
		// LVUp 4 give explv 2, and the expect label shows 2.
		TableManagerCS.instance.PetEnchantTable.IncEnchantExp(Origin, TotalExpAddVal, ref LVUp, ref RestExp);
		
		if(LVUp - Copy.entStep > 0)
		{
			ExpectLabel.gameObject.SetActive(true);
			ExpectArrow.gameObject.SetActive(true);
			ExpectLabel.text = SSLocalization.Format("heroUpgrade", 4, LVUp - Copy.entStep);
		}
		else
		{
			ExpectLabel.gameObject.SetActive(false);
			ExpectArrow.gameObject.SetActive(false);
		}
		
		explv = LVUp - Copy.entStep;
		expexp = TotalExpAddVal;
		expmoney = (int)double.Parse(MoneyLabel.text);
		
		// With no exp added, the current step is added to LVUp, so the lookup below targets the
		// next step when LVUp came back as 0.
		if(TotalExpAddVal == 0)
			LVUp += Copy.entStep;

		int max = 0;
		
		// The bar shows leftover exp over the next step's requirement; with no row for that step
		// it shows the max text.
		PetEnchantStats _stat2 = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(Origin.idx, LVUp + 1);
		if(_stat2 != null)
		{
			max = _stat2.needExp;
			PowerExpLabel.text = RestExp + "/" + max;
			ExpBar.value = (float)RestExp / max;
		}
		else
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4).ToString();
			ExpBar.value = 1;
		}
		
		// With no exp added, the bar shows the pet's own exp. If no row was found, max is 0, so
		// the text becomes the exp over 0.
		if(TotalExpAddVal == 0)
		{
			RestExp = Origin.entExp;
			PowerExpLabel.text = RestExp + "/" + max;
			ExpBar.value = (float)RestExp / max;
		}
		
		// A "0/0" result, no exp against no requirement, is shown as max.
		if(PowerExpLabel.text.Equals("0/0"))
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4).ToString();
			ExpBar.value = 1;
		}
		
		// A pet above step 0 whose projected step is 0 is shown as max.
		if(Copy.entStep > 0 && LVUp == 0)
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4).ToString();
			ExpBar.value = 1;
		}
		
		// The level label shows the current step, not the projected one.
		PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, Copy.entStep, TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(Origin.idx));
	}
	
	/// <summary>
	/// The same projection as CalcExp, but with an empty material list and without the "0/0" and
	/// zero-step corrections.
	/// </summary>
	public void CalcExp2()
	{
		List<PetCompanion> _List = new List<PetCompanion>();

		int TotalExpAddVal = TableManagerCS.instance.PetEnchantTable.CalcPetEnchantExpAsNormal(ref _List);
		
		PetCompanion Origin = new PetCompanion();
		PetCompanion Copy = new PetCompanion();
		
		for(int i = 0 ; i != _uiController.GetEnterLobby.petList.Count ; ++i)
		{
			if(companionData.manidx == _uiController.GetEnterLobby.petList[i].manidx)
			{
				string temp = JsonConvert.SerializeObject(_uiController.GetEnterLobby.petList[i]);
				Origin = JsonConvert.DeserializeObject<PetCompanion>(temp);
				Copy = JsonConvert.DeserializeObject<PetCompanion>(temp);
				break;
			}
		}
		
		PetEnchantStats _stat = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(companionData.idx, Copy.entStep + 1);
		if(_stat != null)
		{
			int TotalMoney = _stat.sp_value * _List.Count;
			int tempInt = TotalMoney;
			int tempDC = ManagerCS.instance.GetDiscountPrice(tempInt);
			ManagerCS.instance.SetDiscountEventLabel(MoneyLabel, tempDC, tempInt);
			MoneyLabel.text = tempDC.ToString();
		}
		else
		{
			MoneyLabel.text = "0";
		}

		int LVUp =0, RestExp =0 ;
		
		TableManagerCS.instance.PetEnchantTable.IncEnchantExp(Origin, TotalExpAddVal, ref LVUp, ref RestExp);
		
		if(LVUp - Copy.entStep > 0)
		{
			ExpectLabel.gameObject.SetActive(true);
			ExpectArrow.gameObject.SetActive(true);
			ExpectLabel.text = SSLocalization.Format("heroUpgrade", 4, LVUp - Copy.entStep);
		}
		else
		{
			ExpectLabel.gameObject.SetActive(false);
			ExpectArrow.gameObject.SetActive(false);
		}
		
		explv = LVUp - Copy.entStep;
		expexp = TotalExpAddVal;
		expmoney = (int)double.Parse(MoneyLabel.text);
		
		if(TotalExpAddVal == 0)
			LVUp += Copy.entStep;
		
		int max = 0;
		
		PetEnchantStats _stat2 = TableManagerCS.instance.PetEnchantTable.GetUsePetIdxEnchantStat(Origin.idx, LVUp + 1);
		if(_stat2 != null)
		{
			max = _stat2.needExp;
			PowerExpLabel.text = RestExp + "/" + max;
			ExpBar.value = (float)RestExp / max;
		}
		else
		{
			PowerExpLabel.text = SSLocalization.Format("heroInfo", 4).ToString();
			ExpBar.value = 1;
		}
		
		if(TotalExpAddVal == 0)
		{
			RestExp = Origin.entExp;
			PowerExpLabel.text = RestExp + "/" + max;
			ExpBar.value = (float)RestExp / max;
		}
			
		PowerLevelLabel.text = SSLocalization.Format("heroUpgrade", 1, Copy.entStep, TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(Origin.idx));
	}
	
	/// <summary>
	/// Flips the sort direction, re-sorts the lobby list and rebuilds the grid with the same
	/// ignoreList filter as Init.
	/// </summary>
	public void sortPetBtn()
	{
		_uiController.bSortPetDirection = !_uiController.bSortPetDirection;
		
		_uiController.SortPet();
		
		List<IReuseCellData> aList = new List<IReuseCellData>();
		
		for(int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
		{
			if(!ignoreList.Contains(_uiController.GetEnterLobby.petList[i].manidx))
			{
				ItemCellData data = new ItemCellData();
				
				data.petCompanionData = _uiController.GetEnterLobby.petList[i];
				
				data.Index = i;
				
				aList.Add(data);
			}
		}
		
		PetGrid.ChangeItem(aList);
		PetGrid.UpdateAllCellData();
		
		// The arrow is flipped vertically for one direction.
		if(SortArrow != null)
		{
			if(_uiController.bSortPetDirection == true)
				SortArrow.localScale = new Vector3(1,-1,1);
			else
				SortArrow.localScale = new Vector3(1,1,1);
		}	
	}
}
