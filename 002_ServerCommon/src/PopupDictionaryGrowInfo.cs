/*
 * A dictionary popup that shows a hero's growth chain. It looks up the next hero in the awakening
 * rules, then feeds that result into the super-awakening rules. When both steps exist it fills the
 * ToEightObj panel, and when only the first exists it fills the ToSevenObj panel. Each step gets a
 * model, star sprite and name, a material icon chosen by synastry and grade, and a grid of
 * required hero materials whose detail panel toggles on click. The lookups write AwakeMaterialIdx
 * and SuperAwakeMaterialIdx, and GrowInfo is set before the panel builders run, because the
 * material setup reads all three. Closing hides any material panels and re-shows whichever popup
 * or popups opened this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon;

public class PopupDictionaryGrowInfo : MonoBehaviour
{
	public GameObject ToSevenObj;
	public GameObject ToEightObj;
	public UIButton BackBtn;

	/// <summary>
	/// Index of the hero last built. Re-initialising with the same index skips the rebuild and
	/// leaves both panels as they were.
	/// </summary>
	private int HeroIdx;
	private GameObject HeroPopup;
	private List<GameObject> HeroPopups;

	/// <summary>
	/// Cost-row keys found by the two rule lookups; -1 means no matching rule, which makes the
	/// material builders skip their work.
	/// </summary>
	private int AwakeMaterialIdx;
	private int SuperAwakeMaterialIdx;

	/// <summary>
	/// Material detail panels remembered by the builders so CloseBtn can hide whichever ones were
	/// shown.
	/// </summary>
	private GameObject ToSevenAwakenMaterialObj;
	private GameObject ToEightAwakenMaterialObj;
	private GameObject ToEightSuperAwakenMaterialObj;
	
	/// <summary>
	/// Records which panel the last build chose; SettingAwakeMaterial reads it to decide which
	/// field stores its detail panel.
	/// </summary>
	private MaxGrowInfo GrowInfo = MaxGrowInfo.None;

	private enum MaxGrowInfo
	{
		None,
		Awake,
		SuperAwake
	}

	private void Start()
	{
		// The back button is bound one frame after Start; EventDelegate.Set replaces any handlers
		// already on its onClick.
		StartCoroutine(selectBackBtn());
	}

	private IEnumerator selectBackBtn()
	{
		yield return null;
		EventDelegate.Set(this.BackBtn.onClick, this.CloseBtn);
	}


	public void CloseBtn()
	{
		// Collapses any open material detail panels so the next opening starts with them hidden.
		if (ToSevenAwakenMaterialObj != null ) ToSevenAwakenMaterialObj.SetActive(false);
		if (ToEightAwakenMaterialObj != null) ToEightAwakenMaterialObj.SetActive(false);
		if (ToEightSuperAwakenMaterialObj != null) ToEightSuperAwakenMaterialObj.SetActive(false);

		// Opened from a single popup: re-show it, hide this popup, and clear the reference so a
		// later close skips this branch.
		if (HeroPopup != null)
		{
			HeroPopup.SetActive(true);
			this.gameObject.SetActive(false);
			HeroPopup = null;
		}

		// Opened from several popups: show them all and hide this popup's parent, then clear the
		// reference so a later close does not enter this branch again.
		if (HeroPopups != null)
		{
			for (int i = 0; i < HeroPopups.Count; i++)
			{
				HeroPopups[i].SetActive(true);
			}

			transform.parent.gameObject.SetActive(false);
			HeroPopups = null;
		}
	}

	/// <summary>
	/// Overload for a single calling popup. Only HeroPopup is set here, so CloseBtn restores that
	/// popup alone unless HeroPopups is still set from an earlier call.
	/// </summary>
	public void InitGrowInfoDetail(int _uIdx, GameObject _HeroPopup = null)
	{
		HeroPopup = null;
		HeroPopup = _HeroPopup;

		// The caller reference is updated before this check, so an early return still lets close
		// restore the new caller. HeroIdx starts at 0, so a first call with index 0 also returns
		// here.
		if (HeroIdx == _uIdx) return;
		ToSevenObj.SetActive(false);
		ToEightObj.SetActive(false);

		HeroIdx = _uIdx;

		// The super-awakening lookup is keyed by the awakened hero, not the base hero. For
		// example, rules 10→11 and 11→12 give awake 11 and superAwake 12, so ToEightObj is shown.
		// With only 10→11, superAwake is -1 and ToSevenObj is shown. With neither rule, both
		// panels stay hidden and GrowInfo keeps its earlier value.
		int awake = IsAwakenNextHeroIdx(_uIdx, ref AwakeMaterialIdx);
		int superAwake = IsSuperAwakenNextHeroIdx(awake, ref SuperAwakeMaterialIdx);

		if (superAwake > -1)
		{
			// GrowInfo must be set before the panel builder runs, because SettingAwakeMaterial
			// branches on it.
			GrowInfo = MaxGrowInfo.SuperAwake;
			SetToEightObj(_uIdx, awake, superAwake);
		}
		else
		{
			if (awake > -1)
			{
				GrowInfo = MaxGrowInfo.Awake;
				SetToSevenObj(_uIdx, awake);
			}
		}
	}

	/// <summary>
	/// Overload for a group of calling popups; otherwise it follows the same steps as the
	/// single-popup version.
	/// </summary>
	public void InitGrowInfoDetail(int _uIdx, List<GameObject> _HeroPopups = null)
	{
		HeroPopups = new List<GameObject>();
		HeroPopups = _HeroPopups;

		if (HeroIdx == _uIdx) return;
		ToSevenObj.SetActive(false);
		ToEightObj.SetActive(false);

		HeroIdx = _uIdx;

		int awake = IsAwakenNextHeroIdx(_uIdx, ref AwakeMaterialIdx);
		int superAwake = IsSuperAwakenNextHeroIdx(awake, ref SuperAwakeMaterialIdx);

		if (superAwake > -1)
		{
			GrowInfo = MaxGrowInfo.SuperAwake;
			SetToEightObj(_uIdx, awake, superAwake);
		}
		else
		{
			if (awake > -1)
			{
				GrowInfo = MaxGrowInfo.Awake;
				SetToSevenObj(_uIdx, awake);
			}
		}
	}

	/// <summary>
	/// Fills the two-step panel. The base hero and the awakened hero each go into the child slot
	/// named after their grade.
	/// </summary>
	private void SetToSevenObj(int _uIdx, int _AwakenUIdx)
	{
		ToSevenObj.SetActive(true);

		HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_uIdx);
		if (hero != null) { SettingHero(ToSevenObj, hero, _uIdx); }

		hero = TableManagerCS.instance.HeroTable.FindHeroBase(_AwakenUIdx);
		GameObject AwakeMaterialObj = ToSevenObj.transform.FindChild("Material/Material1").gameObject;
		if (hero != null)
		{ 
			// SettingAwakeIcon has to run before SettingAwakeMaterial, which copies the icon's
			// label text into the detail panel title.
			SettingAwakeIcon(AwakeMaterialObj, hero, _AwakenUIdx);
			SettingHero(ToSevenObj, hero, _AwakenUIdx);
			SettingAwakeMaterial(AwakeMaterialObj);
		}
	}

	/// <summary>
	/// Fills the three-step panel. The awakened step uses Material1 with the awakening costs, and
	/// the super-awakened step uses Material2 with the super-awakening costs.
	/// </summary>
	private void SetToEightObj(int _uIdx, int _AwakenUIdx, int _SuperAwakenUIdx)
	{
		ToEightObj.SetActive(true);
		HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_uIdx);
		if (hero != null) { SettingHero(ToEightObj, hero, _uIdx); }

		hero = TableManagerCS.instance.HeroTable.FindHeroBase(_AwakenUIdx);
		GameObject AwakeMaterialObj = ToEightObj.transform.FindChild("Material/Material1").gameObject;
		if (hero != null)
		{
			SettingAwakeIcon(AwakeMaterialObj, hero, _AwakenUIdx);
			SettingHero(ToEightObj, hero, _AwakenUIdx);
			SettingAwakeMaterial(AwakeMaterialObj);
		}

		hero = TableManagerCS.instance.HeroTable.FindHeroBase(_SuperAwakenUIdx);
		GameObject SuperAwakeMaterialObj = ToEightObj.transform.FindChild("Material/Material2").gameObject;
		if (hero != null)
		{
			SettingAwakeIcon(SuperAwakeMaterialObj, hero, _SuperAwakenUIdx);
			SettingHero(ToEightObj, hero, _SuperAwakenUIdx);
			SettingSuperAwakeMaterial(SuperAwakeMaterialObj);
		}
	}

	/// <summary>
	/// Picks the material sprite and label from the hero's synastry and grade. Any other synastry,
	/// or a grade matching neither constant, leaves both strings empty, which blanks the sprite and
	/// label.
	/// </summary>
	private void SettingAwakeIcon(GameObject _MaterialObj, HeroBases _Bases, int _UIdx)
	{
		string spriteName = string.Empty;
		string labelText = string.Empty;

		switch ((SYNASTRY_KIND)_Bases.hero_synastry)
		{
			case SYNASTRY_KIND.NORMAL_CREATION_TYPE:
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					spriteName = "AwakeningMaterial1";
					labelText = SSLocalization.Get("heroInfo", 154);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial4";
					labelText = SSLocalization.Get("heroInfo", 155);
				}
				break;
			case SYNASTRY_KIND.NORMAL_PEACE_TYPE:
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					spriteName = "AwakeningMaterial9";
					labelText = SSLocalization.Get("heroInfo", 156);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial12";
					labelText = SSLocalization.Get("heroInfo", 157);
				}
				break;
			case SYNASTRY_KIND.NORMAL_DESTRUCTION_TYPE:
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					spriteName = "AwakeningMaterial5";
					labelText = SSLocalization.Get("heroInfo", 158);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial8";
					labelText = SSLocalization.Get("heroInfo", 159);
				}
				break;
			case SYNASTRY_KIND.DEVILRAID_JUSTICE_TYPE:
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					spriteName = "AwakeningMaterial17";
					labelText = SSLocalization.Get("heroInfo", 160);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial20";
					labelText = SSLocalization.Get("heroInfo", 161);
				}
				break;
			case SYNASTRY_KIND.DEVILRAID_FEITH_TYPE:
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					spriteName = "AwakeningMaterial17";
					labelText = SSLocalization.Get("heroInfo", 162);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial18";
					labelText = SSLocalization.Get("heroInfo", 163);
				}
				break;
			case SYNASTRY_KIND.DEVILRAID_DAVIL_TYPE:	// 데빌로 엮여있다
				if (_Bases.grade == DefineClass.AwakenGrade)
				{
					// At awaken grade the sprite depends on the specific hero index; an index
					// outside these cases leaves the sprite empty, but the label is still set
					// below.
					switch ((BossHeroIdxType)_UIdx)
					{	//// 타락2
						case BossHeroIdxType.Tyrant_Awaken: spriteName = "AwakeningMaterial13"; break;
						//// 혼돈2
						case BossHeroIdxType.Chaos_Awaken: spriteName = "AwakeningMaterial14"; break;						
						//// 절망2
						case BossHeroIdxType.Despair_Awaken: spriteName = "AwakeningMaterial15"; break;
						//// 파괴2
						case BossHeroIdxType.Demolish_Awaken: spriteName = "AwakeningMaterial16"; break;
					}
					labelText = SSLocalization.Get("heroInfo", 164);
				}
				else if (_Bases.grade == DefineClass.SuperAwakenGrade)
				{
					spriteName = "AwakeningMaterial13";
					labelText = SSLocalization.Get("heroInfo", 165);
				}
				break;
		}
		_MaterialObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;
		_MaterialObj.transform.FindChild("Label").GetComponent<UILabel>().text = labelText;
	}

	/// <summary>
	/// A null hero is ignored. Otherwise the hero is drawn into the child named by its grade (grade
	/// 6 goes into child "6"), so heroes sharing a grade overwrite the same slot.
	/// </summary>
	private void SettingHero(GameObject _SettingObj, HeroBases _BasesData, int _UIdx)
	{
		if (_BasesData == null) { return; }

		GameObject heroObj = _SettingObj.transform.FindChild(_BasesData.grade.ToString()).gameObject;

		// The previous model is destroyed before a new one is made, so rebuilding the panel for
		// another hero does not stack models in the view.
		heroObj.transform.FindChild("CharacterModelView").GetComponent<CharModelViewUI>().DestroyModel();
		heroObj.transform.FindChild("CharacterModelView").GetComponent<CharModelViewUI>().MakeSimpleModel(_UIdx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		heroObj.transform.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _BasesData.grade);
		heroObj.transform.FindChild("name").GetComponent<UILabel>().text = _BasesData.heroname;
	}

	/// <summary>
	/// Scans every awakening rule and keeps the last one whose heroidx matches. It returns that
	/// rule's next hero and writes its idx into the ref. With no match, both are -1. The ref
	/// parameter and the local HeroIdx shadow the fields of the same names; passing the field by
	/// ref is what updates it.
	/// </summary>
	private int IsAwakenNextHeroIdx(int idx, ref int AwakeMaterialIdx)
	{
		List<AwakeningTable.Rules> Rules = TableManagerCS.instance.AwakeningTable.rules;

		int HeroIdx = -1;
		AwakeMaterialIdx = -1;

		for (int i = 0; i < Rules.Count; i++)
		{
			if (Rules[i].heroidx == idx)
			{
				HeroIdx = Rules[i].nextheroidx;
				AwakeMaterialIdx = Rules[i].idx;
			}
		}

		return HeroIdx;
	}

	/// <summary>
	/// Builds the super-awakening material grid from the cost rows keyed by SuperAwakeMaterialIdx.
	/// Nothing is done when that key is -1.
	/// </summary>
	private void SettingSuperAwakeMaterial(GameObject MaterialObj)
	{
		if (SuperAwakeMaterialIdx > -1)
		{
			List<SuperAwakeningTable.Cost> costs = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll((SuperAwakeningTable.Cost row) => { return row.idx == SuperAwakeMaterialIdx; });
			ItemArticle itemData = null;

			UIGrid grid = MaterialObj.transform.FindChild("MaterialInfo/board2/Grid").GetComponent<UIGrid>();
			int count = grid.transform.childCount;
			if (count > 0)
			{
				// Existing icons are removed from the last child backwards so that removals do not
				// shift the indices still to be visited.
				for (int i = count - 1; i >= 0; i--)
				{ NGUITools.Destroy(grid.transform.GetChild(i)); }
			}
			if (costs != null)
			{
				for (int i = 0; i < costs.Count; i++)
				{
					itemData = new ItemArticle();
					// Only hero-material rows become icons. v1 is used as the item index and v2 as
					// the count, and each icon's trigger and collider are disabled so it cannot be
					// clicked.
					if (costs[i].idx == SuperAwakeMaterialIdx && costs[i].rewardtype == RewardType.HeroMaterial)
					{
						GameObject iconSlot = NGUITools.AddChild(MaterialObj.transform.FindChild("MaterialInfo/board2/Grid").gameObject, ManagerCS.instance.IconC);
						itemData.idx = costs[i].v1;
						itemData.cnt = costs[i].v2;
						if (itemData != null) { iconSlot.GetComponent<IconManage>().SetIconMaterialLabel2(itemData, false); iconSlot.GetComponent<UIEventTrigger>().enabled = false; iconSlot.GetComponent<BoxCollider>().enabled = false; }
					}
				}
				// Asks the grid to lay out the newly added icons.
				grid.repositionNow = true;
			}

			ToEightSuperAwakenMaterialObj = MaterialObj.transform.FindChild("MaterialInfo").gameObject;
			ToEightSuperAwakenMaterialObj.transform.FindChild("title").GetComponent<UILabel>().text = MaterialObj.transform.FindChild("Label").GetComponent<UILabel>().text;
			// Clicking the material icon or its detail panel toggles the panel. EventDelegate.Set
			// replaces earlier handlers, so repeated builds do not stack toggles.
			EventDelegate.Set(MaterialObj.GetComponent<UIButton>().onClick, delegate () { ToEightSuperAwakenMaterialObj.SetActive(!ToEightSuperAwakenMaterialObj.activeSelf); });
			EventDelegate.Set(ToEightSuperAwakenMaterialObj.GetComponent<UIButton>().onClick, delegate () { ToEightSuperAwakenMaterialObj.SetActive(!ToEightSuperAwakenMaterialObj.activeSelf); });
		}
	}

	/// <summary>
	/// Same grid build as the super-awakening version, using the awakening cost rows keyed by
	/// AwakeMaterialIdx.
	/// </summary>
	private void SettingAwakeMaterial(GameObject MaterialObj)
	{
		if (AwakeMaterialIdx > -1)
		{
			List<AwakeningTable.Cost> costs = TableManagerCS.instance.AwakeningTable.cost.FindAll((AwakeningTable.Cost row) => { return row.idx == AwakeMaterialIdx; });
			ItemArticle itemData = null;

			UIGrid grid = MaterialObj.transform.FindChild("MaterialInfo/board2/Grid").GetComponent<UIGrid>();
			int count = grid.transform.childCount;
			if (count > 0)
			{
				for (int i = count - 1; i >= 0; i--)
				{ NGUITools.Destroy(grid.transform.GetChild(i)); }
			}
			if (costs != null)
			{
				for (int i = 0; i < costs.Count; i++)
				{
					itemData = new ItemArticle();
					if (costs[i].idx == AwakeMaterialIdx && costs[i].rewardtype == RewardType.HeroMaterial)
					{
						GameObject iconSlot = NGUITools.AddChild(grid.gameObject, ManagerCS.instance.IconC);
						itemData.idx = costs[i].v1;
						itemData.cnt = costs[i].v2;
						if (itemData != null) { iconSlot.GetComponent<IconManage>().SetIconMaterialLabel2(itemData, false); iconSlot.GetComponent<UIEventTrigger>().enabled = false; iconSlot.GetComponent<BoxCollider>().enabled = false; }
					}
				}
				grid.repositionNow = true;
			}

			// Both panels use this builder for their awakened step, so GrowInfo decides whether
			// the detail panel is stored for the two-step panel or the three-step panel, for
			// CloseBtn to hide.
			if (GrowInfo == MaxGrowInfo.Awake)
			{
				ToSevenAwakenMaterialObj = MaterialObj.transform.FindChild("MaterialInfo").gameObject;
				ToSevenAwakenMaterialObj.transform.FindChild("title").GetComponent<UILabel>().text = MaterialObj.transform.FindChild("Label").GetComponent<UILabel>().text;
				EventDelegate.Set(MaterialObj.GetComponent<UIButton>().onClick, delegate () { ToSevenAwakenMaterialObj.SetActive(!ToSevenAwakenMaterialObj.activeSelf); });
				EventDelegate.Set(ToSevenAwakenMaterialObj.GetComponent<UIButton>().onClick, delegate () { ToSevenAwakenMaterialObj.SetActive(!ToSevenAwakenMaterialObj.activeSelf); });
			}
			else if (GrowInfo == MaxGrowInfo.SuperAwake)
			{
				ToEightAwakenMaterialObj = MaterialObj.transform.FindChild("MaterialInfo").gameObject;
				ToEightAwakenMaterialObj.transform.FindChild("title").GetComponent<UILabel>().text = MaterialObj.transform.FindChild("Label").GetComponent<UILabel>().text;
				EventDelegate.Set(MaterialObj.GetComponent<UIButton>().onClick, delegate () { ToEightAwakenMaterialObj.SetActive(!ToEightAwakenMaterialObj.activeSelf); });
				EventDelegate.Set(ToEightAwakenMaterialObj.GetComponent<UIButton>().onClick, delegate () { ToEightAwakenMaterialObj.SetActive(!ToEightAwakenMaterialObj.activeSelf); });
			}
		}
	}

	/// <summary>
	/// Works like IsAwakenNextHeroIdx, but over the super-awakening rules: the last match wins, and
	/// with no match both results are -1.
	/// </summary>
	private int IsSuperAwakenNextHeroIdx(int idx, ref int SuperAwakeMaterialIdx)
	{
		List<SuperAwakeningTable.Rules> Rules = TableManagerCS.instance.SuperAwakeningTable.rules;

		int HeroIdx = -1;
		SuperAwakeMaterialIdx = -1;

		for (int i = 0; i < Rules.Count; i++)
		{
			if (Rules[i].heroidx == idx)
			{
				HeroIdx = Rules[i].nextheroidx;
				SuperAwakeMaterialIdx = Rules[i].idx;
			}
		}

		return HeroIdx;
	}
}
