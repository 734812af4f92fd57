/*
 * Shows an arena pet's details: Init stores the parent popup, the pet's table row and its team
 * node, then fills in the name, level, upgrade step, combat stats from the pet table, skill icons
 * and a model. Skill tooltips are separate prefab instances, one per skill slot: two below the
 * awaken grade and four at or above it. OpenSkillBtn shows the tooltip for the clicked slot and
 * arms a timer, which Update uses to hide it after HideTime seconds. CloseSkillBtn hides all of
 * them. Init must run before any button handler, because the handlers index SkillPopup.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.WorldArena;
using System.Collections;
using System.Collections.Generic;

public class PopupArenaPetInfo : MonoBehaviour
{
	// 메세지 전송
	private List<object> packet = new List<object>();

	// 캐릭터 표시
	public CharModelViewUI ModelView;
	public Transform Panel;
	public UILabel LevelLabel;
	public UILabel UpgradeLabel;
	/// <summary>
	/// Tooltip instances, one per skill slot, where element n belongs to the grid child named n+1;
	/// setPetInfo creates them and SelectCloseBtn destroys them.
	/// </summary>
	private GameObject[] SkillPopup;

	// 닫기
	private bool bActive;
	/// <summary>
	/// Counts seconds while bActive is set; CloseSkillBtn resets it to zero, so each newly opened
	/// tooltip gets the full HideTime.
	/// </summary>
	private float fTimerForHide;
	public float HideTime = 3;
	private Popup Popup;                // 부모 팝업
	
	// 공통 저장
	private UIController _uiController;

	public void SelectCloseBtn()
	{
		CloseSkillBtn();

		// The tooltips are instantiated without a parent, so closing the parent popup would leave
		// them in the scene; each one is destroyed here first.
		for(int n = 0; n < SkillPopup.Length; n++)
		{
			Destroy(SkillPopup[n]);
		}
		
		// 팝업닫기
		Popup.PressCloseBtn();
	}
	
	private PetPrime petBases;
	private ServerCommon.WorldArena.WorldArenaTeamOverviewNode petNode;

	string RevParam;
	/// <summary>
	/// Stores the received parameter; networkRev keeps waiting until this field is non-null.
	/// </summary>
	private void RevDelegate(ref string param)
	{
		this.RevParam = param;
	}

	/// <summary>
	/// Skips one frame, then polls once per frame until RevDelegate has set RevParam; a nonzero
	/// NetworkCS.ResultValue goes to the error check.
	/// </summary>
	IEnumerator networkRev(ServerCommon.PacketType _pType)
	{
		yield return null;

		while(RevParam == null) {
			yield return null;
		}

		if(NetworkCS.ResultValue != 0)
		{
			NetworkCS.CheckNetworkError(null);
		}
		
		// Clearing the field makes the next wait block until a new value arrives.
		RevParam = null;
	}
	
	private void Awake()
	{
		// If no object named UIObject exists, Find returns null and GetComponent throws; the empty
		// catch leaves _uiController null.
		try {
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		} catch {}
	}

	private void Update()
	{
		if(bActive)
		{
			fTimerForHide += Time.deltaTime;
			// With HideTime at 3, an open tooltip hides on the first frame after more than 3
			// seconds have accumulated.
			if(fTimerForHide > HideTime)
			{
				CloseSkillBtn();
			}
		}
	}

	/// <summary>
	/// The node supplies per-team values (level, upgrade step, index); the PetPrime row supplies
	/// table values (grade, skills, name, model).
	/// </summary>
	public void Init(Popup _popup, PetPrime _petbases, WorldArenaTeamOverviewNode _node)
	{
		Popup = _popup;
		petBases = _petbases;
		petNode = _node;

		setPetInfo();
	}

	void setPetInfo()
	{
		// 각 스킬용 창 생성
		GameObject temp = Resmanager.Load("UI/Popup/New_HeroMonthSkillPopup", "prefab") as GameObject;
		// The array length matches the grid slots enabled further down: slots 1–2 always, and 3–4
		// only at the awaken grade or above.
		if(petBases.grade < GameConstraints.Pet_AwakenGrade)
		{
			SkillPopup = new GameObject[2];
		}else
		{
			SkillPopup = new GameObject[4];
		}
		for(int n = 0; n < SkillPopup.Length; n++)
		{
			// Each copy starts hidden; OpenSkillBtn activates only the one it needs.
			SkillPopup[n] = Instantiate(temp) as GameObject;
			SkillPopup[n].SetActive(false);
		}

		// 펫 이름
		Panel.FindChild("name").GetComponent<UILabel>().text = petBases.name;

		// Level and upgrade step come from the team node, so they show this player's pet rather
		// than table defaults.
		LevelLabel.text = SSLocalization.Format ("Arena", 190, petNode.lv);
		UpgradeLabel.text = SSLocalization.Format ("Arena", 189, petNode.entstep);

		
		// 펫 능력치
		ServerCommon.Pets.PetCompanion _company = new ServerCommon.Pets.PetCompanion ();
		// Filling a companion from the node lets PetTable.GetAbility compute the stats for this
		// level and upgrade step into returnValue.
		_company.idx = petNode.heroidx;
		_company.lv = petNode.lv;
		_company.entStep = petNode.entstep;


		CombatUnitAbilities returnValue = new CombatUnitAbilities();
		TableManagerCS.instance.PetTable.GetAbility(_company, returnValue);

		Panel.FindChild("Data/Att").GetComponent<UILabel>().text = returnValue.atkPW.ToString();
		Panel.FindChild("Data/AttSpeed").GetComponent<UILabel>().text = returnValue.atkSPD.ToString();
		Panel.FindChild("Data/Cri").GetComponent<UILabel>().text = returnValue.criC.ToString();

		// When there is no primary skill, slot 1 keeps the prefab's own texture; slot 2 instead
		// gets the default icon in that case.
		if(petBases.skillprimary != 0)
		{
			// 스킬
			PetAbilityPrime tempP = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(petBases.skillprimary);
			Texture2D tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, tempP.g_index) as Texture2D;
			UITexture texTiru = Panel.FindChild("Skill/Grid/1").GetComponent<UITexture>();
			texTiru.mainTexture = tex;
		}


		if(petBases.skillsecondary != 0)
		{
			// 스킬
			PetAbilityPrime tempP = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(petBases.skillsecondary);
			Texture2D tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, tempP.g_index) as Texture2D;
			UITexture texTiru = Panel.FindChild("Skill/Grid/2").GetComponent<UITexture>();
			texTiru.mainTexture = tex;
		}else
		{
			Texture2D tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default") as Texture2D;
			UITexture texTiru = Panel.FindChild("Skill/Grid/2").GetComponent<UITexture>();
			texTiru.mainTexture = tex;
		}

		// Hiding slots 3 and 4 below the awaken grade means they can't be clicked, and
		// OpenSkillBtn would otherwise index past the two-element array.
		if(petBases.grade >= GameConstraints.Pet_AwakenGrade)
		{
			// 각성 활성화
			Panel.FindChild("Skill/Grid/3").gameObject.SetActive(true);
			Panel.FindChild("Skill/Grid/4").gameObject.SetActive(true);
			
			Texture2D tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default") as Texture2D;
			UITexture texTiru = Panel.FindChild("Skill/Grid/3").GetComponent<UITexture>();
			UITexture texTiru1 = Panel.FindChild("Skill/Grid/4").GetComponent<UITexture>();
			texTiru.mainTexture = tex;
			texTiru1.mainTexture = tex;
		}else
		{
			Panel.FindChild("Skill/Grid/3").gameObject.SetActive(false);
			Panel.FindChild("Skill/Grid/4").gameObject.SetActive(false);
		}

		// 펫 모델링
		ModelView.DestroyModel();
		// The previous model is destroyed first, so calling Init again does not leave two models
		// in the view.
		ModelView.MakePetSimpleModel(petBases.uidx,0,0,LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
	}

	public void OpenSkillBtn()
	{
		// Closing first hides any other open tooltip and restarts the hide timer.
		CloseSkillBtn();

		// The clicked object's name is its 1-based slot number: clicking "Skill/Grid/3" parses to
		// 3 and uses SkillPopup[2].
		int skillIdx = int.Parse(UIEventTrigger.current.name);

		SkillPopup[skillIdx - 1].SetActive(true);

		// Puts the panel at the clicked slot's x and y, keeps the tooltip's own z, and shifts it 1
		// unit left and 0.2 up.
		SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x, UIEventTrigger.current.transform.position.y, SkillPopup[skillIdx - 1].transform.position.z) + new Vector3(-1, 0.2f, 0);

		if(skillIdx == 1)
		{
			// With no primary skill, the tooltip is activated but its contents are left as the
			// prefab has them.
			if(petBases.skillprimary != 0)
			{
				// 스킬
				PetAbilityPrime tempP = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(petBases.skillprimary);
				
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
				
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = tempP.title;
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(petBases.skillprimary);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = string.Empty;

			}
		}else if(skillIdx == 2)
		{
			if(petBases.skillsecondary != 0)
			{
				// 스킬
				PetAbilityPrime tempP = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(petBases.skillsecondary);
				
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);

				
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = tempP.title;
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(petBases.skillsecondary);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = string.Empty;

			}else
			{
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(false);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(true);
				SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/none/Explain").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 95);
				
			}
		}else
		{
			// Slots 3 and 4 always show the same localized title and explanation, not a specific
			// skill.
			string temp_explain = SSLocalization.Format ("mainlobby", 528);
			string temp_Title = SSLocalization.Format ("mainlobby", 527);
			string temp_label = " ";
			
			SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
			SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
			
			SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = temp_Title;
			SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = temp_explain;
			SkillPopup[skillIdx - 1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = temp_label;
			
		}
		
		// Set last, so Update starts counting only once the tooltip is filled in.
		bActive = true;
	}

	public void CloseSkillBtn()
	{
		fTimerForHide = 0;

		bActive = false;
		
		for(int n = 0; n < SkillPopup.Length; n++)
		{
			SkillPopup[n].SetActive(false);
		}
		
	}


}
