using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables.Pets;

/// <summary>
/// The pet fusion screen, opened by UIController (UIState.PetFusion) with the pet PetDetail chose, for what
/// UIController.PetFusionState names: the player picks one material pet of the same grade at its maximum level and
/// enchant step (as PetDetail asks of the chosen pet); a fusion (Pet_Fusion_Request) consumes both pets for a new
/// one, an evolution (Pet_Evolution_Request) consumes the material and evolves the chosen pet, each sent from its
/// ready popup's OK. The result goes into the lobby's pet list, its popup shows the resulting pet and the screen
/// goes on with it.
/// </summary>
public class PetFusionUI : MonoBehaviour
{
	public GameObject FusionIcon;		// the material's slot (a pet icon), shown while a material is picked
	public PetCompanion SelectedPet;

	public UIReuseGrid PetGrid;
	public CharModelViewUI ModelView;
	public GameObject HoldCollider;

	UIController _uiController;
	NewIconManage MaterialIcon;			// the grid cell of the material picked, or null
	bool bHold = false;					// a request is out

	Pet_Fusion_Result FusionResult;
	bool bFusionResult = false;
	Pet_Evolution_Result EvolutionResult;
	bool bEvolutionResult = false;

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	void Start()
	{
		StartCoroutine(SetBackBtn());
	}

	public void Init(PetCompanion _pet)
	{
		SelectedPet = _pet;
		MaterialIcon = null;
		FusionIcon.SetActive(false);
		int grade = TableManagerCS.instance.PetTable.FindPetBase(_pet.idx).grade;

		PetGrid.ClearItem(false);
		_uiController.SortPet();
		List<PetCompanion> pets = _uiController.GetEnterLobby.petList;
		for (int i = 0; i < pets.Count; i++)
		{
			if (!IsMaterial(pets[i], grade))
				continue;

			ItemCellData data = new ItemCellData();
			data.petCompanionData = pets[i];
			data.Index = i;
			PetGrid.AddItem(data, false);
		}
		PetGrid.UpdateAllCellData();

		UIButton[] btns = PetGrid.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < btns.Length; ++i)
			EventDelegate.Set(btns[i].onClick, FusionIconBtn);

		ModelView.DestroyModel();
		ModelView.MakePetSimpleModel(_pet.idx, 0, 0, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		if (_uiController.PetFusionState == PetFusionState.Evolution)
			ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.Pet_Evolution_Request);
	}

	// Another pet of the grade, free (in no team, not picked elsewhere, not locked), at its maximum level and step.
	bool IsMaterial(PetCompanion _pet, int _grade)
	{
		if (_pet.manidx == SelectedPet.manidx || _pet.c_lock == 1)
			return false;
		if (_pet.c_state != 0 && _pet.c_state != -1)
			return false;

		PetPrime bases = TableManagerCS.instance.PetTable.FindPetBase(_pet.idx);
		return bases.grade == _grade && _pet.lv >= bases.maxLV
			&& _pet.entStep >= TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(_pet.idx);
	}

	public IEnumerator SetBackBtn()
	{
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		if (MaterialIcon != null)
			MaterialIcon.SetState(IconState.None);

		_uiController.PopUI();
	}

	/// <summary>
	/// A tap on a pet of the grid: it becomes the material (a second tap puts it back).
	/// </summary>
	public void FusionIconBtn()
	{
		if (bHold)
			return;

		NewIconManage target = UIButton.current.GetComponent<NewIconManage>();
		if (MaterialIcon != null)
			MaterialIcon.SetState(IconState.None);

		if (MaterialIcon == target)
		{
			MaterialIcon = null;
			FusionIcon.SetActive(false);
			return;
		}

		MaterialIcon = target;
		MaterialIcon.SetState(IconState.PowerUP);
		FusionIcon.SetActive(true);
		FusionIcon.GetComponent<NewIconManage>().SetPet(target.petCompanionData, 0f, false, true);
	}

	/// <summary>
	/// Opens the ready popup of the fusion or the evolution of the chosen pet with the material.
	/// </summary>
	public void FusionBtn()
	{
		bool bEvolution = _uiController.PetFusionState == PetFusionState.Evolution;
		if (MaterialIcon == null)
		{
			PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("heroCombine", bEvolution ? 17 : 12), null, null, UIButton.current.transform.position + new Vector3(0, 0.2f, 0), 5);
			return;
		}

		if (bEvolution)
			PopupManager.instance.MakePetEvolutionReadyPopup(SelectedPet, MaterialIcon.petCompanionData, FusionPopDlg);
		else
			PopupManager.instance.MakePetFusionReadyPopup(SelectedPet, MaterialIcon.petCompanionData, FusionPopDlg);
	}

	/// <summary>
	/// The ready popup's OK: sends the fusion or the evolution, and the teams when they were edited and not saved yet.
	/// </summary>
	void FusionPopDlg()
	{
		bool bEvolution = _uiController.PetFusionState == PetFusionState.Evolution;
		_uiController.bTeamManagementBackKeyNetworkCheck = TeamsChanged();

		List<object> param = new List<object>();
		List<long> pets = new List<long>();
		if (bEvolution)
			param.Add(SelectedPet.manidx);
		else
			pets.Add(SelectedPet.manidx);
		pets.Add(MaterialIcon.petManidx);
		param.Add(pets);
		param.Add(_uiController.bTeamManagementBackKeyNetworkCheck);
		param.Add(_uiController.GetEnterLobby.usingTeamIdx);
		param.Add(_uiController.bTeamManagementBackKeyNetworkCheck ? _uiController.GetEnterLobby.teams : null);

		Hold(true);
		if (bEvolution)
			NetworkCS.instance.Connect(PacketType.Pet_Evolution_Request, param, EvolutionDlg);
		else
			NetworkCS.instance.Connect(PacketType.Pet_Fusion_Request, param, FusionDlg);
	}

	// Whether a team (its heroes, its pets) or the team in use changed since the team screen kept them.
	bool TeamsChanged()
	{
		List<TeamSquadParameter> teams = _uiController.GetEnterLobby.teams;
		List<TeamSquadParameter> before = _uiController.teamManagementBeforeTeamSquad;
		for (int i = 0; i < teams.Count; i++)
		{
			for (int j = 0; j < teams[i].herolist.Count; j++)
				if (teams[i].herolist[j].hsidx != before[i].herolist[j].hsidx)
					return true;
			for (int j = 0; j < teams[i].petList.Count; j++)
				if (teams[i].petList[j].hsidx != before[i].petList[j].hsidx)
					return true;
		}
		return _uiController.teamManagementBeforeUsingTeamIdx != -1 && _uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx;
	}

	// Input is held while a request is out.
	void Hold(bool _hold)
	{
		bHold = _hold;
		_uiController.BackBtnHold = _hold;
		_uiController.TopUIBtnHold = _hold;
		HoldCollider.SetActive(_hold);
		ManagerCS.instance.IsLock = _hold;
	}

	void FusionDlg(ref string p)
	{
		FusionResult = JsonConvert.DeserializeObject<Pet_Fusion_Result>(p);
		bFusionResult = true;
	}

	void EvolutionDlg(ref string p)
	{
		EvolutionResult = JsonConvert.DeserializeObject<Pet_Evolution_Result>(p);
		bEvolutionResult = true;
	}

	void Update()
	{
		if (bFusionResult)
		{
			bFusionResult = false;
			Hold(false);
			if (NetworkCS.CheckNetworkError())
				ApplyResult(FusionResult.resultPet, FusionResult.erasedPetManidxList);
		}

		if (bEvolutionResult)
		{
			bEvolutionResult = false;
			Hold(false);
			if (NetworkCS.CheckNetworkError() && ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.Pet_Evolution_Request, EvolutionResult.bSync, EvolutionResult.dfInfo))
				ApplyResult(EvolutionResult.resultPet, EvolutionResult.erasedPetManidxList);
		}
	}

	// The consumed pets leave the lobby's list and the result comes in (a new pet added, a kept one updated); its
	// popup shows it (its OK updates the guide quest and the mission notice) and the screen goes on with it once the
	// popup is closed, as the pet detail the player goes back to shows it.
	void ApplyResult(PetCompanion _result, List<Numeric64> _erased)
	{
		for (int i = 0; i < _erased.Count; i++)
			_uiController.RemoveUseManidxPet(_erased[i].value);

		if (_uiController.GetEnterLobby.petList.Find(row => row.manidx == _result.manidx) != null)
			_uiController.SetPet(_result.manidx, _result);
		else
			_uiController.GetPet(_result);

		_uiController.DetailPetManIdx = _result.manidx;
		PopupManager.instance.MakePetFusionPopup(_result.idx, delegate { Init(_result); });
	}
}
