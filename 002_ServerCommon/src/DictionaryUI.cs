/*
 * Runs a collection dictionary screen with four panels: heroes, equipment, runes and pets. Each
 * panel has numbered tabs whose scroll views are filled on demand from TableManagerCS tables, and
 * the hero, pet and equipment lists also use the player's collected lists from NetworkStorageCS.
 * Start loads the row and icon prefabs, counts owned entries and "new" marks, builds hero tab 1
 * and takes over the shared back button. After that, a tab toggle builds its list only while its
 * scroll view has no children. Every icon stores a table index in the name of the first child
 * under "idx", and the click handlers parse that name back to fill a hero, equipment, jewel, rune
 * or pet detail popup. The level, enchant and grade steppers keep their current values in fields
 * and redraw through the Set...Status methods, which clamp them, while bOpenPopup stops Escape
 * from leaving the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;

/// <summary>
/// Start has to run before any tab or popup handler, because it loads the prefab templates and
/// finds _uiController, and those handlers rely on both.
/// </summary>
public class DictionaryUI : MonoBehaviour {

	/// <summary>
	/// Chooses which of the four panels is visible; SetState turns every panel off and then turns
	/// on the one that matches.
	/// </summary>
	enum DicState { HERO, EQUIP, RUNE, PET }
	/// <summary>
	/// Found by the object name "UIObject" in Start. A failed lookup is only logged, so this field
	/// can stay null.
	/// </summary>
	[HideInInspector]
	UIController _uiController;

	public GameObject HeroPanel;
	public GameObject EquipPanel;
	public GameObject RunePanel;
	public GameObject PetPanel;

	public GameObject HeroPopup;
	/// <summary>
	/// Indexed by (int)EquipPopupType: NORMAL is 0, ONCE_POPUP is 1, TWICE_POPUP is 2 and
	/// JEWEL_POPUP is 3. The Inspector order of this array has to follow that enum order.
	/// </summary>
	public GameObject[] EquipPopup;
	public GameObject RunePopup;
	public GameObject PetPopup;

	public GameObject PassivePopup;
	public GameObject PetAwakenSkillPopup;

	/// <summary>
	/// SelectEquipIcon picks TWICE_POPUP for an item that is both a set item and a magic item,
	/// ONCE_POPUP for an item that is one of these, and NORMAL for neither. SelectJewelIcon uses
	/// JEWEL_POPUP.
	/// </summary>
	enum EquipPopupType { NORMAL, ONCE_POPUP, TWICE_POPUP, JEWEL_POPUP, MAX }
	/// <summary>
	/// Tells setVisibleSmallEquipPopups which child of the current equipment popup to toggle:
	/// "magicPopup" or "setPopup".
	/// </summary>
	enum SmallEquipPopupType { MAGIC_POPUP, SETITEM_POPUP, MAX }
	/// <summary>
	/// SetHeroStatus indexes this list with a hero's hero_synastry value when the grade is above 7.
	/// Null entries are skipped when hiding and logged as an error when opening, so the list must
	/// be long enough for every synastry value that occurs.
	/// </summary>
	public List<GameObject> SuperAwakenEffect;

	/// <summary>
	/// Defaults to HERO, the first enum value, which is why Init forces SetState instead of relying
	/// on a change of state.
	/// </summary>
	DicState _DicState;
	/// <summary>
	/// Prefab templates loaded once in Start: a catalog row with a label and grid, one collection
	/// icon, and one passive skill list entry. They are reused by every list builder and by both
	/// skill list popups.
	/// </summary>
	GameObject tListDic;
	GameObject tIconDic;
	GameObject tPassiveDic;

	/// <summary>
	/// The pet whose popup is open. SetPetStatus stores it, and the pet stepper buttons pass it
	/// back in. Until a pet popup opens it holds an empty PetPrime.
	/// </summary>
	ServerCommon.DataTables.Pets.PetPrime PopupPetBases = new ServerCommon.DataTables.Pets.PetPrime ();

	/// <summary>
	/// Cached by SetPetPopup. The skill button delegates and SelectPetSkillIconTouch write into
	/// them, so a pet popup must have been set up before those run.
	/// </summary>
	private UILabel petSkillName;
	private UILabel petSkillExplain;

	/// <summary>
	/// Hero popup state: hero index, enchant step and bonus levels above the base max level. Only
	/// SetHeroStatus writes these, after clamping, and the hero stepper buttons pre-increment them
	/// and pass them back in.
	/// </summary>
	int popup_idx, popup_ent, popup_Lv;

	/// <summary>
	/// The 1-based rune tab last toggled on. SetRuneStatus uses RuneTabIdx - 1 to pick one of the
	/// hero's rune rows and compares it with an option's optcategory. It stays 0 until a rune tab
	/// toggle fires.
	/// </summary>
	int RuneTabIdx = 0;
	/// <summary>
	/// The hero index read from a clicked rune icon's "idx" child, which SetRuneIcon fills with the
	/// rune's heroIdx.
	/// </summary>
	int RuneSelectHeroIdx = 0;
	/// <summary>
	/// The grade shown in the rune popup. SetRunePopup resets it to 1, and the plus and minus
	/// buttons move it between 1 and MaxRuneGrade.
	/// </summary>
	int RuneGrade = 0;

	/// <summary>
	/// Records which rune option tab is shown, so a grade change rebuilds that same tab.
	/// </summary>
	bool RuneBasicOptionPopup = false;
	bool RuneUseOptionPopup = false;

	/// <summary>
	/// Pet popup enchant step and level as last clamped by SetPetStatus; the pet stepper buttons
	/// change these and send them back.
	/// </summary>
	int PopupPetEnt = 0;
	int PopupPetMaxLv = 0;
	int SynastryType = 0;

	/// <summary>
	/// Set when the hero, equipment, jewel, rune, pet or pet awaken skill popup opens, and cleared
	/// by SelectClosePopup when it closes the main popups. While it is true, Update ignores Escape.
	/// </summary>
	bool bOpenPopup = false;

	/// <summary>
	/// Indexes into HeroSkillIcons. SetHeroPopup uses the literal slots 1, 4 and 5, which are
	/// PRIMARY2, PASSIVE1 and PASSIVE2, and GRID (6) holds the UIGrid that lays the skill icons
	/// out.
	/// </summary>
	private enum ICON_TYPE {PRIMARY1, PRIMARY2, SECONDARY, SUPPORT, PASSIVE1, PASSIVE2, GRID, NONE = 10};

	private int[,] starsize = new int[8,2]{{0,0}, {14,13},{30,13},{44,13},{58,13},{62,13},{90,13},{86,18}};
	EquipPopupType _EquipPopupType;

	GameObject tDictionaryMagicEquipExplain;
	public GameObject Up_LevelBtn;
	public GameObject Down_LevelBtn;
	public GameObject Up_PetLevelBtn;
	public GameObject Down_PetLevelBtn;
	/// <summary>
	/// Ordered to match ICON_TYPE, and needs at least seven entries because GRID is index 6.
	/// </summary>
	public GameObject[] HeroSkillIcons;

	/// <summary>
	/// Jewel popup state: the jewel being shown, its current enchant step, and the highest
	/// enchantstep in its option rows, which caps the power-up button.
	/// </summary>
	EquipCommonCollectionInfo SelectedJewelInfo;
	int JewelInfoPopupEnt;
	int JewelInfoPopupMaxEnt;
	/// <summary>
	/// The "new" mark on the pet category button. It is found in Start after Init and toggled by
	/// CheckPetNewMark.
	/// </summary>
	GameObject PetCategoryNewMark;
	/// <summary>
	/// A button in the hero popup. CheckGrowInfoBtn shows it and renames it to a hero index, and
	/// SelectDetailInfoBtn parses that name when it is pressed.
	/// </summary>
	public GameObject GrowInfo;
	public GameObject GrowInfoPopup;

	void Start () {
		try {
			// GameObject.Find returns null for a missing object, so the GetComponent call throws;
			// the catch only logs the error, and setup continues.
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(Exception ex)
		{
			Debug.Log(ex);
		}

		// The templates must be loaded before Init, because Init builds hero tab 1 by
		// instantiating tListDic and tIconDic.
		tListDic = (GameObject)Resmanager.Load("UI/ListItem/New_ListDic", "prefab");
		tIconDic = (GameObject)Resmanager.Load("UI/Icon/New_IconDic", "prefab");
		tPassiveDic = (GameObject)Resmanager.Load("UI/ListItem/New_PassiveSkillList", "prefab");
		tDictionaryMagicEquipExplain = Resmanager.Load("UI/ListItem/New_DictionaryMagicEquipExplain", "prefab") as GameObject;

		Init();
		StartCoroutine(SetBackBtn());
		// Looked up after Init; only CheckPetNewMark reads it, and that runs from tab toggles
		// later.
		PetCategoryNewMark = transform.FindChild("HeroSection/Hero/CB/PetButton/new").gameObject;
	}
	
	/// <summary>
	/// Waits one frame, then removes every handler on the shared back button and adds
	/// SelectBackBtn. Clearing first means a press triggers only this screen's back action.
	/// </summary>
	IEnumerator SetBackBtn()
	{
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	/// <summary>
	/// Escape acts like the back button only when no detail popup is open, no tutorial is running
	/// and the guide quest allows it.
	/// </summary>
	void Update()
	{
		if(!bOpenPopup){
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
					return;

				if(ManagerCS.instance.bGuideQuestEscapePossible() == false)
					return;

				// An open chat popup takes the key press: the flag is cleared and the screen
				// stays.
				if(_uiController != null && _uiController.GetChatUIEscapeFlag() == true)
				{	//if chat popup is opened
					_uiController.SetChatUIEscapeFlag(false);
					return;					
				}

				SelectBackBtn();
			}
		}
	}

	/// <summary>
	/// Sets the "new" marks and owned counts on both the hero and pet panels, builds hero tab 1
	/// straight away, and forces the HERO panel on, since _DicState already equals HERO.
	/// </summary>
	void Init() {
		SetHeroNewIconOnTab();
		SetPetNewIconOnTab();
		SetHeroCollection(1);
		SetState(DicState.HERO, true);
	}

	/// <summary>
	/// Without bforce, asking for the state already shown does nothing. Otherwise all four panels
	/// are deactivated and only the requested one is activated.
	/// </summary>
	void SetState(DicState state, bool bforce = false) {
		if (_DicState == state && !bforce)
			return;
		
		_DicState = state;
		HeroPanel.SetActive(false);
		EquipPanel.SetActive(false);
		RunePanel.SetActive(false);
		PetPanel.SetActive(false);
		switch(state) {
		case DicState.HERO:
			HeroPanel.SetActive(true);
			break;
		case DicState.EQUIP:
			EquipPanel.SetActive(true);
			break;
		case DicState.RUNE:
			RunePanel.SetActive(true);
			break;
		case DicState.PET:
			PetPanel.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// For each hero tab (1-based), adds up listed and owned heroes and counts hidden ones, and
	/// sets that tab's "new" mark when any hero in it has bnew == 1. The footer shows owned over
	/// listed minus hidden. For example, 40 listed, 25 owned and 5 hidden gives "25 / 35"; hidden
	/// heroes that are owned still count in the first number.
	/// </summary>
	void SetHeroNewIconOnTab () {
		int allCnt = 0;
		int gotCnt = 0;
		int hideCnt = 0;

		UIScrollView scroll = null;
		bool bNew = false;
		for(int i=0; i<TableManagerCS.instance.CollectionTable.GetHeroCollectionTabList().Count; i++)
		{
			List<HeroCommonCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetHeroCollectionListByTab(i+1, TableManagerCS.instance.HeroTable, NetworkStorageCS.GetGetHeroCollections().collectedHerolist);
			scroll = HeroPanel.transform.FindChild("panels/"+(i+1)+"/Scroll View").GetComponent<UIScrollView >();
			bNew = false;
			for(int j=0; j<list.Count; j++)
			{
				var info = list[j];
				allCnt+=info.herolist.Count;
				// Enumerable.Count with a predicate counts the heroes whose got flag is 1.
				gotCnt+=(int)info.herolist.Count(row=>{
					return row.got == 1;
				});
				for(int k=0; k<info.herolist.Count; k++)
				{
					// herohide is read straight from the Find result, so every listed hero needs a
					// matching row in CollectionTable.herolist.
					HeroRaceCollectionNode hideIdx = TableManagerCS.instance.CollectionTable.herolist.Find(row=>{
						return row.heroidx == info.herolist[k].heroidx;
					});
					
					if(hideIdx.herohide == 1)
						hideCnt++;

					if(info.herolist[k].bnew == 1){
						bNew = true;
					}
				}
			}
			// bNew is reset for each tab, so a tab's mark reflects only its own heroes, while the
			// totals add up across all tabs.
			HeroPanel.transform.FindChild(string.Format("tabs/{0}/new", (i+1))).gameObject.SetActive(bNew);
		}
		HeroPanel.transform.FindChild("CB/num").GetComponent<UILabel>().text = string.Format("{0} / {1}", gotCnt, (allCnt - hideCnt));
	}

	/// <summary>
	/// Works the same way as SetHeroNewIconOnTab but for pets, using petlist, pethide and the pet
	/// panel's tabs and footer.
	/// </summary>
	void SetPetNewIconOnTab () {
		int allCnt = 0;
		int gotCnt = 0;
		int hideCnt = 0;

		UIScrollView scroll = null;
		bool bNew = false;
		for(int i=0; i<TableManagerCS.instance.CollectionTable.GetPetCollectionTabList().Count; i++)
		{
			List<PetCommonCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetPetCollectionListByTab(i+1, TableManagerCS.instance.PetTable, NetworkStorageCS.GetGetHeroCollections().collectedPetlist);
			scroll = PetPanel.transform.FindChild("panels/"+(i+1)+"/Scroll View").GetComponent<UIScrollView >();
			bNew = false;
			for(int j=0; j<list.Count; j++)
			{
				var info = list[j];
				allCnt+=info.petlist.Count;
				gotCnt+=(int)info.petlist.Count(row=>{
					return row.got == 1;
				});
				for(int k=0; k<info.petlist.Count; k++)
				{
					// pethide is read straight from the Find result, so each listed pet needs a
					// matching row in CollectionTable.petlist.
					PetCollectionInfo hideIdx = TableManagerCS.instance.CollectionTable.petlist.Find(row=>{
						return row.petidx == info.petlist[k].petidx;
					});

					if(hideIdx.pethide == 1)
						hideCnt++;
					
					if(info.petlist[k].bnew == 1){
						bNew = true;
					}
				}
			}
			PetPanel.transform.FindChild(string.Format("tabs/{0}/new", (i+1))).gameObject.SetActive(bNew);
		}
		PetPanel.transform.FindChild("CB/num").GetComponent<UILabel>().text = string.Format("{0} / {1}", gotCnt, (allCnt - hideCnt));
	}

	/// <summary>
	/// Adds one catalog row per set under the tab's scroll view, with one hero icon per entry in
	/// the row's grid. Rows are stacked downward starting at y = 128.
	/// </summary>
	void SetHeroCollection(int tabidx) {
		List<HeroCommonCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetHeroCollectionListByTab(tabidx, TableManagerCS.instance.HeroTable, NetworkStorageCS.GetGetHeroCollections().collectedHerolist);
		UIScrollView scroll = HeroPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
		int voffset = 0;
		GameObject list_tmp = null;
		UIGrid grid = null;

		for(int i=0; i<list.Count; i++)
		{
			var info = list[i];
			// NGUITools.AddChild instantiates the template as a child of the scroll view.
			// SelectTabBtn builds a tab only while this view has no children, so it is built once.
			list_tmp = NGUITools.AddChild(scroll.gameObject, tListDic);
			list_tmp.transform.localPosition = new Vector3(0f, 128+voffset, 0f);
			list_tmp.transform.FindChild("Label").GetComponent<UILabel>().text = info.cataloginfo.setname;

			grid = list_tmp.transform.FindChild("Grid").GetComponent<UIGrid>();
			GameObject icon_tmp = null;
			for(int j=0; j<info.herolist.Count; j++)
			{
				icon_tmp = NGUITools.AddChild(grid.gameObject, tIconDic);
				SetHeroIcon(icon_tmp, info.herolist[j]);
			}

			// Moves the next row down by the number of 8-icon lines times 104, plus 50 for the row
			// header. For example, 10 heroes make ceil(10/8) = 2 lines, so the offset drops by 258
			// and the next row sits at y = -130.
			voffset-=((int)Mathf.Ceil((float)info.herolist.Count/8)*104+50);
		}
	}

	/// <summary>
	/// Builds an equipment tab in the same layout as heroes. Jewel entries go through SetJewelIcon
	/// and the rest through SetEquipIcon. The footer shows the total number of entries in the tab
	/// rather than an owned count.
	/// </summary>
	void SetEquipCollection(int tabidx) {

		List<EquipCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetEquipCollectionListByTab(tabidx, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, NetworkStorageCS.GetGetHeroCollections().collectedEquiplist);
		UIScrollView scroll = EquipPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
		int voffset = 0;

		int allCnt = 0;
		for(int i=0; i<list.Count; i++)
		{
			var info = list[i];

			GameObject list_tmp = NGUITools.AddChild(scroll.gameObject, tListDic);
			list_tmp.transform.localPosition = new Vector3(0f, 128+voffset, 0f);
			list_tmp.transform.FindChild("Label").GetComponent<UILabel>().text = info.cataloginfo.setname;

			UIGrid grid = list_tmp.transform.FindChild("Grid").GetComponent<UIGrid>();
			for(int j=0; j<info.equiplist.Count; j++)
			{
				GameObject icon_tmp = NGUITools.AddChild(grid.gameObject, tIconDic);

				if(info.equiplist[j].bJewel)
				{
					// The jewel icon routine does not rename its object, unlike the equipment
					// overload, so the object name is set here.
					icon_tmp.name = info.equiplist[j].arrayNo.ToString("0000");
					SetJewelIcon(icon_tmp, info.equiplist[j].jewelInfo, true);
				}
				else
				{
					SetEquipIcon(icon_tmp, info.equiplist[j], true);
				}
			}

			allCnt+=info.equiplist.Count;

			voffset-=((int)Mathf.Ceil((float)info.equiplist.Count/8)*104+50);
		}

		// Counts every entry in the tab, jewels included.
		EquipPanel.transform.FindChild("panels/"+tabidx+"/CB/num").GetComponent<UILabel>().text = string.Format("{0}", allCnt);
	}

	/// <summary>
	/// Dresses an icon for a jewel: item texture, a star sprite based on grade, and a back colour
	/// based on grade. The HeroMonth, max and idx children are null-checked, so the same routine
	/// can fill both list icons and the jewel popup's mainIcon.
	/// </summary>
	void SetJewelIcon(GameObject obj, EquipCommonCollectionInfo jewelInfo, bool bBtn = true) {
		UISprite back = obj.GetComponent<UISprite>();
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite bar = obj.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
		GameObject inactive = obj.transform.FindChild("inactive").gameObject;
		Transform max = obj.transform.FindChild("max");
		GameObject _new = obj.transform.FindChild("new").gameObject;

		Transform monthHero = obj.transform.FindChild("HeroMonth");
		if (monthHero != null)
		{
			GameObject _monthHero = obj.transform.FindChild("HeroMonth").gameObject;
			_monthHero.SetActive(false);
		}

		var tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, jewelInfo.icon);

		photo.mainTexture = tex;
		photo.ResetAnchors();

		obj.transform.FindChild("bar").gameObject.SetActive(true);
		obj.transform.FindChild("star").gameObject.SetActive(true);
		bar.spriteName = "icon_back";
		// Uses the Hero product type with the jewel's grade to pick the star sprite.
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, jewelInfo.grade);
		star.MakePixelPerfect();
		star.transform.localScale = DefineClass.VECTOR_06;

		inactive.SetActive(false);
		if (max != null)
		{
			GameObject _max = obj.transform.FindChild("max").gameObject;
			_max.SetActive(false);
		}

		back.color = DefineClass.getEquipBackColor(jewelInfo.grade);
		UIButton backButton = back.GetComponent<UIButton>();
		// Setting the default, hover and pressed colours to the back colour keeps the tint the
		// same when the icon is touched.
		backButton.defaultColor = back.color;
		backButton.hover = back.color;
		backButton.pressed = back.color;

		_new.SetActive(false);

		var idx = obj.transform.FindChild("idx");
		if (idx != null)
		{
			// Formats the group number as four digits, for example 12 becomes "0012".
			// SelectJewelIcon reads this name with int.Parse.
			obj.transform.FindChild("idx").GetChild(0).name = jewelInfo.itmgroupno.ToString("0000");
		}

		// The popup's display icon passes false, so it gets no click handler. List icons get one
		// listener each, because they are freshly instantiated.
		if(bBtn) {
			obj.GetComponent<UIButton>().normalSprite = back.spriteName;
			EventDelegate.Add(obj.GetComponent<UIButton>().onClick, () => SelectJewelIcon(jewelInfo));
		}
	}

	/// <summary>
	/// Opens the jewel popup at enchant 0. It finds the first option rule for the jewel's group,
	/// collects every option row with that rule's optidx, and keeps their largest enchantstep as
	/// the upper limit. For example, rows with steps 0 to 10 cap the stepper at 10.
	/// </summary>
	void SelectJewelIcon(EquipCommonCollectionInfo jewelInfo) {
		// The icon's index name is parsed here, but the popup content comes from the jewelInfo
		// captured in the click handler.
		int jewelGroupIdx = int.Parse(UIButton.current.transform.FindChild("idx").GetChild(0).name);

		SelectedJewelInfo = jewelInfo;

		_EquipPopupType = EquipPopupType.JEWEL_POPUP;
		EquipPopup[(int)_EquipPopupType].SetActive(true);
		bOpenPopup = true;

		JewelInfoPopupEnt = 0;
		JewelInfoPopupMaxEnt = 0;

		var optRule = TableManagerCS.instance.JewelTable.optrule.Find(row =>{
			return row.optgroupidx.Equals(jewelInfo.itmgroupno);
		});

		var optInfo = TableManagerCS.instance.JewelTable.optinfo.FindAll(row =>{
			// optRule is used without a null check, so the jewel's group needs a matching optrule
			// row.
			return row.optidx.Equals(optRule.optidx);
		});

		for(int i=0; i<optInfo.Count; i++)
		{
			if(JewelInfoPopupMaxEnt < optInfo[i].enchantstep)
				JewelInfoPopupMaxEnt = optInfo[i].enchantstep;
		}

		SetJewelPopup(jewelInfo, JewelInfoPopupEnt);

		// The panel is filled while disabled, and OpenJewelPopup re-enables it one frame later, so
		// the content first draws once it is fully filled.
		EquipPopup[(int)_EquipPopupType].GetComponent<UIPanel>().enabled = false;
		StartCoroutine(OpenJewelPopup());
	}
	IEnumerator OpenJewelPopup()
	{
		yield return null;

		EquipPopup[(int)_EquipPopupType].GetComponent<UIPanel>().enabled = true;
	}

	/// <summary>
	/// Fills the name, icon and enchant label. Then, for the categories WEAPON, ARMOR and ACCESSORY
	/// in that order, writes the explanations of the first two matching option rows at the given
	/// enchant into slots 1, 2 and 3. Each category needs at least two rows for this jewel group.
	/// </summary>
	void SetJewelPopup(EquipCommonCollectionInfo jewelInfo, int ent)
	{
		var optRule = TableManagerCS.instance.JewelTable.optrule.FindAll(row =>{
			return row.optgroupidx.Equals(jewelInfo.itmgroupno);
		});

		var info = EquipPopup[(int)_EquipPopupType].transform.FindChild("info");

		GameObject icon = info.FindChild("mainIcon").gameObject;
		SetJewelIcon(icon, jewelInfo, false);

		UILabel title = info.FindChild("name").GetComponent<UILabel>();
		title.text = jewelInfo.names;

		Transform entBack = EquipPopup[(int)_EquipPopupType].transform.FindChild("entBack/ent");
		UILabel entText = entBack.GetComponent<UILabel>();
		// Dictionary key 20 is used as a format string with the enchant step as {0}.
		entText.text = string.Format(SSLocalization.Get("Dictionary", 20), ent);

		List<JewelOptionRule> Option = optRule.FindAll(row =>{
			return row.opt_type.Equals("WEAPON");
		});

		UILabel abil1 = info.FindChild("1/option1").GetComponent<UILabel>();
		abil1.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[0].optidx, ent);
		UILabel abil2 = info.FindChild("1/option2").GetComponent<UILabel>();
		abil2.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[1].optidx, ent);

		Option = optRule.FindAll(row =>{
			return row.opt_type.Equals("ARMOR");
		});

		abil1 = info.FindChild("2/option1").GetComponent<UILabel>();
		abil1.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[0].optidx, ent);
		abil2 = info.FindChild("2/option2").GetComponent<UILabel>();
		abil2.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[1].optidx, ent);

		Option = optRule.FindAll(row =>{
			return row.opt_type.Equals("ACCESSORY");
		});

		abil1 = info.FindChild("3/option1").GetComponent<UILabel>();
		abil1.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[0].optidx, ent);
		abil2 = info.FindChild("3/option2").GetComponent<UILabel>();
		abil2.text = TableManagerCS.instance.JewelTable.GetOptionExplain(Option[1].optidx, ent);
	}

	/// <summary>
	/// Raises the jewel enchant step by one, clamps it at JewelInfoPopupMaxEnt and redraws; at the
	/// cap, a press redraws the same step.
	/// </summary>
	public void SelectJewelPowerUpBtn()
	{
		JewelInfoPopupEnt++;
		if (JewelInfoPopupEnt > JewelInfoPopupMaxEnt)
			JewelInfoPopupEnt = JewelInfoPopupMaxEnt;

		SetJewelPopup(SelectedJewelInfo, JewelInfoPopupEnt);
	}
	/// <summary>
	/// Lowers the step by one, with 0 as the floor, and redraws.
	/// </summary>
	public void SelectJewelPowerDownBtn()
	{
		JewelInfoPopupEnt--;
		if (JewelInfoPopupEnt < 0)
			JewelInfoPopupEnt = 0;

		SetJewelPopup(SelectedJewelInfo, JewelInfoPopupEnt);
	}

	/// <summary>
	/// Builds a rune tab from the rune table alone, with no player collection data, so the footer
	/// counts every rune in the tab.
	/// </summary>
	void SetRuneCollection(int tabidx) {
		List<RuneCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetRuneCollectionListByTab( tabidx,TableManagerCS.instance.RuneTable);
		UIScrollView scroll = RunePanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
		int voffset = 0;

		int allCnt = 0;
		for(int i=0; i<list.Count; i++)
		{
			var info = list[i];

			GameObject list_tmp = NGUITools.AddChild(scroll.gameObject, tListDic);
			list_tmp.transform.localPosition = new Vector3(0f, 128+voffset, 0f);
			list_tmp.transform.FindChild("Label").GetComponent<UILabel>().text = info.cataloginfo.setname;

			UIGrid grid = list_tmp.transform.FindChild("Grid").GetComponent<UIGrid>();
			for(int j=0; j<info.runelist.Count; j++)
			{
				GameObject icon_tmp = NGUITools.AddChild(grid.gameObject, tIconDic);
				SetRuneIcon(icon_tmp, info.runelist[j]);
			}
			allCnt+=info.runelist.Count;
			voffset-=((int)Mathf.Ceil((float)info.runelist.Count/8)*104+50);
		}
		RunePanel.transform.FindChild("panels/"+tabidx+"/CB/num").GetComponent<UILabel>().text = string.Format("{0}", allCnt);
	}

	/// <summary>
	/// Builds a pet tab in the same row layout as heroes, using the player's collected pet list to
	/// set the owned and new state.
	/// </summary>
	void SetPetCollection(int tabidx) {
		List<PetCommonCollectionCatalog> list = TableManagerCS.instance.CollectionTable.GetPetCollectionListByTab(tabidx, TableManagerCS.instance.PetTable, NetworkStorageCS.GetGetHeroCollections().collectedPetlist);

		UIScrollView scroll = PetPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
		int voffset = 0;
		GameObject list_tmp = null;
		UIGrid grid = null;

		for(int i=0; i<list.Count; i++)
		{
			var info = list[i];
			list_tmp = NGUITools.AddChild(scroll.gameObject, tListDic);
			list_tmp.transform.localPosition = new Vector3(0f, 128+voffset, 0f);
			list_tmp.transform.FindChild("Label").GetComponent<UILabel>().text = info.cataloginfo.setname;

			grid = list_tmp.transform.FindChild("Grid").GetComponent<UIGrid>();
			GameObject icon_tmp = null;
			for(int j=0; j<info.petlist.Count; j++)
			{
				icon_tmp = NGUITools.AddChild(grid.gameObject, tIconDic);
				SetPetIcon(icon_tmp, info.petlist[j]);
			}

			voffset-=((int)Mathf.Ceil((float)info.petlist.Count/8)*104+50);
		}
	}

	/// <summary>
	/// Fills one hero icon. The object name becomes arrayNo, and the "idx" child gets the hero
	/// index. Texture, star and back colour come from the hero's grade, and the max, new and month
	/// badges come from the collection flags. A hero marked hidden shows the "unknown" overlay and
	/// gets no click handler.
	/// </summary>
	void SetHeroIcon(GameObject obj, HeroCommonCollectionCatalog.HeroNode info) {
		obj.name = info.arrayNo.ToString("0000");

		UISprite back = obj.GetComponent<UISprite>();
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite bar = obj.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
		GameObject runeBg = obj.transform.FindChild ("rune_bg").gameObject;
		GameObject inactive = obj.transform.FindChild("inactive").gameObject;
		GameObject max = obj.transform.FindChild("max").gameObject;
		GameObject _new = obj.transform.FindChild("new").gameObject;
		GameObject _monthHero = obj.transform.FindChild("HeroMonth").gameObject;

		runeBg.SetActive (false);
		var tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(info.heroidx));

		int grade = TableManagerCS.instance.HeroTable.GetGrade(info.heroidx);

		photo.mainTexture = tex;
		bar.spriteName = "icon_back";
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
		star.MakePixelPerfect();
		star.transform.localScale = DefineClass.VECTOR_06;
		back.color = DefineClass.getHeroBackColor(grade);
		UIButton backButton = back.GetComponent<UIButton>();
		backButton.defaultColor = back.color;
		backButton.hover = back.color;
		backButton.pressed = back.color;

		// The inactive overlay is hidden only for owned heroes. For heroes not owned it keeps the
		// template's state.
		if(info.got == 1) {
			inactive.SetActive(false);
			max.SetActive(info.maxlv == 1);
			_new.SetActive(info.bnew == 1);
		}
		else {
			max.SetActive(false);
			_new.SetActive(false);
		}

		_monthHero.SetActive(false);
		// The lobby's heroIdList may be null, in which case no month badge is shown.
		if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if (info.heroidx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					_monthHero.SetActive(true);
					break;
				}
			}
		}

		// Written as four digits, for example 37 becomes "0037", and int.Parse in SelectHeroIcon
		// turns it back into 37.
		obj.transform.FindChild("idx").GetChild(0).name = info.heroidx.ToString("0000");

		if(TableManagerCS.instance.CollectionTable.herolist.Find(row=>{
			return row.heroidx ==info.heroidx;}).herohide == 1){
			obj.transform.FindChild("unknown").gameObject.SetActive(true);
		}
		else
		{
			obj.transform.FindChild("unknown").gameObject.SetActive(false);
			EventDelegate.Add(obj.GetComponent<UIButton>().onClick, () => SelectHeroIcon());
		}
	}

	/// <summary>
	/// Names the icon after arrayNo, then draws it from the node's basicInfo.
	/// </summary>
	void SetEquipIcon(GameObject obj, EquipCollectionCatalog.EquipNode info, bool bBtn = true) {
		obj.name = info.arrayNo.ToString("0000");

		SetEquipIcon(obj, info.basicInfo, bBtn);
	}

	/// <summary>
	/// Fills an equipment icon. SprtGemstone items fill the frame with a 14-unit margin on every
	/// side and hide the bar and star. Other items leave 24 units at the bottom for the bar and
	/// show a star based on grade. The "idx" child stores groupno for SelectEquipIcon.
	/// </summary>
	void SetEquipIcon(GameObject obj, EquipItemAbility info, bool bBtn = true) {
		UISprite back = obj.GetComponent<UISprite>();
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite bar = obj.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
		GameObject inactive = obj.transform.FindChild("inactive").gameObject;
		GameObject max = obj.transform.FindChild("max").gameObject;
		GameObject _new = obj.transform.FindChild("new").gameObject;

		GameObject _monthHero = obj.transform.FindChild("HeroMonth").gameObject;
		_monthHero.SetActive(false);

		var tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, info.g_index);

		photo.mainTexture = tex;
		photo.ResetAnchors();
		obj.transform.FindChild("bar").gameObject.SetActive(true);
		obj.transform.FindChild("star").gameObject.SetActive(true);

		if(info.equiptype == EquipCategory.SprtGemstone)
		{
			// The NGUI SetAnchor arguments are left, bottom, right and top offsets from the icon's
			// edges.
			photo.SetAnchor(obj, 14, 14, -14, -14);
			obj.transform.FindChild("bar").gameObject.SetActive(false);
			obj.transform.FindChild("star").gameObject.SetActive(false);
		}
		else
		{
			photo.SetAnchor(obj, 14, 24, -14, -4);
			bar.spriteName = "icon_back";
			star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, info.grade);
			star.MakePixelPerfect();
			star.transform.localScale = DefineClass.VECTOR_06;
		}

		inactive.SetActive(false);
		max.SetActive(false);

		back.color = DefineClass.getEquipBackColor(info.grade);
		UIButton backButton = back.GetComponent<UIButton>();
		backButton.defaultColor = back.color;
		backButton.hover = back.color;
		backButton.pressed = back.color;

		_new.SetActive(false);

		obj.transform.FindChild("idx").GetChild(0).name = info.groupno.ToString("0000");

		if(bBtn) {
			obj.GetComponent<UIButton>().normalSprite = back.spriteName;
			EventDelegate.Add(obj.GetComponent<UIButton>().onClick, () => SelectEquipIcon());
		}
	}

	/// <summary>
	/// Fills a rune icon. Bar, star and badges are hidden, and the rune background is tinted by
	/// mainAbilityIdx. The "idx" child stores the rune's heroIdx rather than a rune index, which is
	/// what SelectRuneIcon expects.
	/// </summary>
	void SetRuneIcon(GameObject obj, RuneCollectionCatalog.RuneNode info) {
		obj.name = info.arrayNo.ToString("0000");

		UISprite back = obj.GetComponent<UISprite>();
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		GameObject runeBg = obj.transform.FindChild ("rune_bg").gameObject;
		GameObject bar = obj.transform.FindChild("bar").gameObject;
		GameObject star = obj.transform.FindChild("star").gameObject;
		GameObject inactive = obj.transform.FindChild("inactive").gameObject;
		GameObject max = obj.transform.FindChild("max").gameObject;
		GameObject _new = obj.transform.FindChild("new").gameObject;
		GameObject _monthHero = obj.transform.FindChild("HeroMonth").gameObject;
		UISprite MaskSprite = obj.transform.FindChild ("Sprite").GetComponent<UISprite>();

		_monthHero.SetActive(false);
		inactive.SetActive(false);
		max.SetActive(false);
		_new.SetActive(false);
		bar.SetActive(false);
		star.SetActive(false);

		var tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, info.icon);

		photo.mainTexture = tex;
		photo.ResetAnchors();
		runeBg.SetActive (true);

		obj.transform.FindChild("idx").GetChild(0).name = info.heroIdx.ToString("0000");

		// new Color() is all zeros, so a mainAbilityIdx other than the three listed leaves the
		// background fully transparent.
		Color tempc;
		tempc = new Color ();

		if (info.mainAbilityIdx == 10001) {
			tempc = new Color (0.6f, 0.08f, 0.08f);
		} else if (info.mainAbilityIdx == 10002) {
			tempc = new Color (0.15f, 0.56f, 0.61f);
		} else if (info.mainAbilityIdx == 10003) {
			tempc = new Color (0.72f, 0.47f, 0.14f);
		}

		runeBg.transform.GetComponent<UISprite> ().color = tempc;
		back.color = new Color(0.41f, 0.27f, 0.12f);
		MaskSprite.spriteName = "photo_f_3";
		MaskSprite.color = new Color(1f, 0.71f, 0.21f);
		obj.GetComponent<UIButton>().normalSprite = back.spriteName;
		obj.GetComponent<UIButton>().defaultColor = back.color;
		// Only the hover colour uses the rune tint; the default colour stays the brown back
		// colour.
		obj.GetComponent<UIButton>().hover = tempc;
		EventDelegate.Add(obj.GetComponent<UIButton>().onClick, () => SelectRuneIcon());
	}

	/// <summary>
	/// Fills a pet icon like a hero icon, except that the star comes from GetTranscendenceStarCheck
	/// using maxlv and grade. If the pet base is missing it returns early, leaving the template's
	/// visuals and no click handler.
	/// </summary>
	void SetPetIcon(GameObject obj, PetCommonCollectionCatalog.PetNode info) {
		obj.name = info.arrayNo.ToString("0000");

		UISprite back = obj.GetComponent<UISprite>();
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite bar = obj.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
		GameObject runeBg = obj.transform.FindChild("rune_bg").gameObject;
		GameObject inactive = obj.transform.FindChild("inactive").gameObject;
		GameObject max = obj.transform.FindChild("max").gameObject;
		GameObject _new = obj.transform.FindChild("new").gameObject;
		GameObject _monthHero = obj.transform.FindChild("HeroMonth").gameObject;

		runeBg.SetActive(false);
		_monthHero.SetActive(false);

		var petBases = TableManagerCS.instance.PetTable.FindPetBase(info.petidx);

		if (petBases == null) { return; }

		photo.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petBases.g_index);
		bar.spriteName = "icon_back";
		star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, info.maxlv, petBases.grade);
		star.MakePixelPerfect();
		star.transform.localScale = DefineClass.VECTOR_06;
		back.color = DefineClass.getPetBackColor(petBases.grade);
		UIButton backButton = back.GetComponent<UIButton>();
		backButton.defaultColor = back.color;
		backButton.hover = back.color;
		backButton.pressed = back.color;

		if(info.got == 1) {
			inactive.SetActive(false);
			max.SetActive(info.maxlv == 1);
			_new.SetActive(info.bnew == 1);
		}
		else {
			max.SetActive(false);
			_new.SetActive(false);
		}

		obj.transform.FindChild("idx").GetChild(0).name = info.petidx.ToString("0000");

		if(TableManagerCS.instance.CollectionTable.petlist.Find(row=>{
			return row.petidx ==info.petidx;}).pethide == 1)
			obj.transform.FindChild("unknown").gameObject.SetActive(true);
		else
		{
			obj.transform.FindChild("unknown").gameObject.SetActive(false);
			EventDelegate.Add(obj.GetComponent<UIButton>().onClick, () => SelectPetIcon());
		}
	}

	/// <summary>
	/// Leaving the screen clears every "new" flag, raises ManagerCS.bOpenContentsPopup and pops
	/// this UI from the controller's stack.
	/// </summary>
	public void SelectBackBtn() {
		NewFlagInitialize();
		ManagerCS.instance.bOpenContentsPopup = true;
		_uiController.PopUI();
	}

	/// <summary>
	/// Sets newflag to zero on every collected hero and pet and zeroes the lobby's count of new
	/// entries, so marks seen on this visit do not show again.
	/// </summary>
	void NewFlagInitialize()
	{
		for(int i=0; i< NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Count; i++)
			NetworkStorageCS.GetGetHeroCollections().collectedHerolist[i].newflag = 0;

		for(int i=0; i< NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Count; i++)
			NetworkStorageCS.GetGetHeroCollections().collectedPetlist[i].newflag = 0;

		_uiController.GetEnterLobby.newHCBookCnt = 0;
	}

	/// <summary>
	/// Shows the pet category mark when any collected pet still has newflag &gt; 0. A null or empty
	/// list hides it.
	/// </summary>
	void CheckPetNewMark () {
		bool bNew = false;
		List<CollectedHeroDesc> pets = NetworkStorageCS.GetGetHeroCollections().collectedPetlist;
		if (pets != null) {
			for (int i = 0; i < pets.Count; i++) {
				if (pets [i].newflag > 0) {
					bNew = true;
					break;
				}
				else {
					bNew = false;
				}
			}
		}
		PetCategoryNewMark.SetActive (bNew);
	}

	/// <summary>
	/// UIToggle calls this both when a tab is turned on and when it is turned off, and the toggle's
	/// object name has to be the tab number. Content is built only when the toggle is on and its
	/// scroll view is still empty.
	/// </summary>
	public void SelectTabBtn() {
		int tabidx = int.Parse(UIToggle.current.name);

		UIScrollView scroll = null;

		switch(_DicState) {
		case DicState.HERO:
			scroll = HeroPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView >();
			if(UIToggle.current.value && scroll.transform.childCount == 0)
				SetHeroCollection(tabidx);
			// Runs on every hero tab toggle, so the pet category mark follows the current newflag
			// values.
			CheckPetNewMark ();
			break;
		case DicState.EQUIP:
			scroll = EquipPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView >();
			if(UIToggle.current.value && scroll.transform.childCount == 0)
				SetEquipCollection(tabidx);
			break;
		case DicState.RUNE:
			scroll = RunePanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
			// Records the active rune tab before building, since the rune popup's row and main
			// option both depend on it.
			if(UIToggle.current.value)
				RuneTabIdx = tabidx;
			if(UIToggle.current.value && scroll.transform.childCount == 0)
				SetRuneCollection (tabidx);
			break;
		case DicState.PET:
			scroll = PetPanel.transform.FindChild("panels/"+tabidx+"/Scroll View").GetComponent<UIScrollView>();
			if(UIToggle.current.value && scroll.transform.childCount == 0)
				SetPetCollection(tabidx);
			break;
		}
	}

	/// <summary>
	/// Each switch button does nothing if its panel is already shown; otherwise it goes through
	/// SetState.
	/// </summary>
	public void SelectSwitchHeroBtn() {
		if(_DicState == DicState.HERO)
			return;

		SetState(DicState.HERO);
	}

	public void SelectSwitchEquipBtn() {
		if(_DicState == DicState.EQUIP)
			return;

		SetState(DicState.EQUIP);
	}

	public void SelectSwitchRuneBtn() {
		if (_DicState == DicState.RUNE)
			return;

		SetState (DicState.RUNE);
	}

	public void SelectSwitchPetBtn() {
		if(_DicState == DicState.PET)
			return;

		SetState(DicState.PET);
	}

	/// <summary>
	/// Does nothing while the pet awaken skill list or the grow info popup is open, since each has
	/// its own close path. An open passive popup is closed on its own, leaving the hero popup up
	/// and bOpenPopup set. Otherwise every main popup closes, and bOpenPopup is cleared.
	/// </summary>
	public void SelectClosePopup() {
		if (PetAwakenSkillPopup.activeSelf) {
			return;
		}
				
	    if (GrowInfoPopup.activeSelf) {
			return;
		}

		PopupManager.instance.RemoveSmallPops ();
		if (PassivePopup.activeSelf)
		{
			PassivePopup.SetActive(false);
		}
		else {
			HeroPopup.SetActive(false);
			for (int i = 0; i < EquipPopup.Length; i++)
			{
				if (EquipPopup[i].activeInHierarchy)
				{
					// Magic option entries are added at each open by setMagicTypeItem, so they are
					// destroyed here to keep them from piling up across opens.
					Transform tempMagicPopupTable = EquipPopup[i].transform.FindChild("magicPopup/Scroll View/Table");
					if (tempMagicPopupTable != null) {
						// Goes from the last child to the first, so every index stays valid while
						// entries are destroyed.
						for (int j = tempMagicPopupTable.childCount; j > 0; j--) {
							NGUITools.Destroy(tempMagicPopupTable.GetChild(j - 1).gameObject);
						}
					}
					EquipPopup[i].SetActive(false);
				}
			}
			RuneBasicOptionPopup = false;
			RuneUseOptionPopup = false;
			RunePopup.SetActive(false);
			PetPopup.SetActive(false);

			bOpenPopup = false;
		}
	}


	/// <summary>
	/// The four hero steppers pre-increment or pre-decrement the stored value, and SetHeroStatus
	/// clamps it and writes it back. For example, popup_Lv already at the cap goes one over and is
	/// clamped down again.
	/// </summary>
	public void SelectLvUpBtn() {
		SetHeroStatus(popup_idx, popup_ent, ++popup_Lv);
	}

	public void SelectLvDownBtn() {
		SetHeroStatus(popup_idx, popup_ent, --popup_Lv);
	}

	public void SelectPowerUpBtn() {
		SetHeroStatus(popup_idx, ++popup_ent, popup_Lv);
	}

	public void SelectPowerDownBtn() {
		SetHeroStatus(popup_idx, --popup_ent, popup_Lv);
	}

	/// <summary>
	/// The pressed button's name picks the skill: "skill" gives the primary and "skill2" the second
	/// primary, and any other name falls back to the primary. A cooldown line is added only for the
	/// primary skill when skillcool &gt; 0.
	/// </summary>
	public void SelectSkillBtn() {
		SkillDesc skill = null;
		SkillOptionDesc option = null;

		bool isSubSkill = false;
		switch(UIButton.current.name) {
		case "skill":
			isSubSkill = false;
			break;
		case "skill2":
			isSubSkill = true;
			break;
		}

		string skillStateTime = "";
		if(TableManagerCS.instance.HeroTable.FindHeroBase(popup_idx).skillcool > 0 && !isSubSkill) 
			skillStateTime = string.Format("[{0}]",SSLocalization.Format("Dictionary", 18, TableManagerCS.instance.HeroTable.FindHeroBase(popup_idx).skillcool));

		if(isSubSkill) {
			// Find gives the skill through out parameters, and skill.explain is read without a
			// check, so the hero's skill index must exist in the table.
			TableManagerCS.instance.SkillPrimaryHeroTable2.Find(TableManagerCS.instance.HeroTable.FindHeroBase(popup_idx).skillprimary2, out skill, out option);
		}
		else {
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(popup_idx).skillprimary, out skill, out option);
		}

		string skillinfo = skill.explain;
		string skillName = skill.skillname;

		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, skillStateTime, skillinfo, transform.position, UIButton.current.transform.position + new Vector3(-1f, 0.2f, 0f), 1);
	}

	/// <summary>
	/// Shows the hero's secondary skill in a small popup with no cooldown line.
	/// </summary>
	public void SelectAddBtn() {
		SkillDesc skill = null;
		SkillOptionDesc option = null;

		TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(popup_idx).skillsecondary, out skill, out option);
		
		string skillinfo = skill.explain;
		string skillName = skill.skillname;

		string skillStateTime = string.Empty;

		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, skillStateTime, skillinfo, transform.position, UIButton.current.transform.position + new Vector3(-1f, 0.2f, 0f), 1);
	}

	/// <summary>
	/// Shows the support passive buff text under a fixed localized title. The state line is a
	/// single space.
	/// </summary>
	public void SelectSupportBtn() {
		string skillinfo, skillName;
		skillinfo = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( popup_idx ).explain;
		skillName = SSLocalization.Get("Dictionary", 33);

		string skillStateTime = " ";

		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, skillStateTime, skillinfo, transform.position, UIButton.current.transform.position + new Vector3(-1f, 0.2f, 0f), 1);
	}

	public void SelectPassiveBtn() {
		OpenPassivePopup();
	}

	/// <summary>
	/// Clears small popups, shows the passive list and scrolls it to the top. The list is built
	/// from SkillThirdTable only on the first open; later opens find the grid already filled and
	/// return.
	/// </summary>
	void OpenPassivePopup() {
		PopupManager.instance.RemoveSmallPops ();
		PassivePopup.SetActive(true);
		PassivePopup.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		Transform grid = PassivePopup.transform.FindChild("Scroll View/Grid");
		if(grid.childCount > 0)
			return;

		GameObject temp = null;

		for(int i=0; i< TableManagerCS.instance.SkillThirdTable.skillList.Count; i++) { 
			temp = NGUITools.AddChild(grid.gameObject, tPassiveDic);
			temp.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.SkillThirdTable.skillList[i].g_idx);

			// The "skill_name" label gets the skill row's explain, and "skill_info" gets the
			// explain from the matching uidx row in the table's explain list.
			temp.transform.FindChild("skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.SkillThirdTable.skillList[i].explain;

			temp.transform.FindChild("skill_info").GetComponent<UILabel>().text =
				TableManagerCS.instance.SkillThirdTable.explain.Find(row=> {
				return row.uidx == TableManagerCS.instance.SkillThirdTable.skillList[i].uidx;
			}).explain;
		}
	}

	public void SelectCloseSkillBtn() {
		PopupManager.instance.RemoveSmallPops ();
	}

	/// <summary>
	/// Parses the hero index, opens the hero popup and fills it. The month event badge is set after
	/// SetHeroPopup because SetHeroPopup ends by hiding that badge. It then starts the voice and
	/// updates the grow info button.
	/// </summary>
	void SelectHeroIcon() {
		Debug.Log(UIButton.current.name);

		int idx = int.Parse(UIButton.current.transform.FindChild("idx").GetChild(0).name);

		HeroPopup.SetActive(true);
		bOpenPopup = true;
		int voice = SetHeroPopup(idx);

		if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if (idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					HeroPopup.transform.FindChild("sub/CT/Event").gameObject.SetActive(true);
					break;
				}
			}
		}

		StartCoroutine(OpenHeroPopup(voice));
		CheckGrowInfoBtn(idx);
	}

	/// <summary>
	/// Resets the model's facing, waits 0.3 seconds, then stops any playing sound and plays the
	/// hero's voice as an effect sound.
	/// </summary>
	IEnumerator OpenHeroPopup(int voice)
	{
		HeroPopup.transform.FindChild("hero/model").rotation = 
			Quaternion.Euler(new Vector3(0.0f,164.83f,0.0f));

		yield return new WaitForSeconds(0.3f);

		SoundPlay.instance.Stop();
		SoundPlay.instance.Play(voice, SOUND_TYPE.EFFECT_TYPE, 0);
	}

	#region HeroPopup

	/// <summary>
	/// Deactivates every super awaken effect in the list, skipping null entries.
	/// </summary>
	void HideSuperAwakenEffect()
    {
		for(int i=0; i < SuperAwakenEffect.Count; i++)
        {
			if (SuperAwakenEffect[i] == null)
			{
				continue;
			}
			SuperAwakenEffect[i].SetActive(false);
		}
    }

	/// <summary>
	/// Idx has to be a valid index into SuperAwakenEffect; only a null entry at that index is
	/// handled, by logging an error.
	/// </summary>
	void OpenSuperAwakenEffect(int Idx)
	{
		if (SuperAwakenEffect[Idx] != null)
		{
			SuperAwakenEffect[Idx].SetActive(true);
		}
		else
		{
			Debug.LogError("Effect Is Null or None");
		}
	}

	/// <summary>
	/// Fills the whole hero popup for idx and returns its voice id, parsed from voicesnd as an
	/// integer. It resets the effects, sets the starting stats, rebuilds the 3D model, fills the
	/// name, star, type, race and synastry, loads the skill icons by grade, and shows the story.
	/// </summary>
	int SetHeroPopup(int idx) {
		HeroBases info = TableManagerCS.instance.HeroTable.FindHeroBase(idx);
		int voice = int.Parse(info.voicesnd);
		Debug.Log(voice);

		HeroPopup.transform.FindChild ("hero/e_transcendence").gameObject.SetActive (false);
		HideSuperAwakenEffect();
		HeroPopup.transform.FindChild ("hero/e_evolution").gameObject.SetActive (false);

		// Must come before CheckWakeUpHeroLvUpDownBtn, because SetHeroStatus stores popup_idx and
		// that check reads it.
		SetHeroStatus (idx, 0, 0);
		CheckWakeUpHeroLvUpDownBtn ();

		HeroPopup.GetComponent<CharModelViewUI>().DestroyModel ();
		HeroPopup.GetComponent<CharModelViewUI>().MakeModel(idx, 0, 0L, false);

		// TopMiddleObj
		UILabel name = HeroPopup.transform.FindChild("sub/CT/name").GetComponent<UILabel>();
		name.text = info.heroname;

		UISprite star = HeroPopup.transform.FindChild("sub/CT/star").GetComponent<UISprite>();
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, info.grade);
		star.MakePixelPerfect();

		// TopRightObj
		UILabel lv = HeroPopup.transform.FindChild("main/TopRightObj/info/lv").GetComponent<UILabel>();
		lv.text = SSLocalization.Format("Dictionary", 55, info.maxlevel);

		// TopLeftObj
		UISprite TypeSprite = HeroPopup.transform.FindChild("main/TopLeftObj/typeimg").GetComponent<UISprite>();
		TypeSprite.spriteName = TableManagerCS.instance.FindIconType(idx);
		TypeSprite.MakePixelPerfect();
		UILabel TypeLable = HeroPopup.transform.FindChild("main/TopLeftObj/type").GetComponent<UILabel>();
		TypeLable.text = TableManagerCS.instance.FindIconTypeStr(idx);
		// EventDelegate.Set replaces the trigger's earlier handler, so the type and race popups
		// follow the hero now shown.
		EventDelegate.Set(HeroPopup.transform.FindChild("main/TopLeftObj/typeimg").GetComponent<UIEventTrigger>().onClick, () => SelectHeroRoleTypeInfo(info.HEROTYPE));

		UISprite RaceSprite = HeroPopup.transform.FindChild("main/TopLeftObj/raceimg").GetComponent<UISprite>();
		RaceSprite.spriteName = TableManagerCS.instance.FindIconMode(idx);
		RaceSprite.MakePixelPerfect();
		UILabel RaceLable = HeroPopup.transform.FindChild("main/TopLeftObj/race").GetComponent<UILabel>();
		RaceLable.text = TableManagerCS.instance.FindIconModeStr(idx);
		EventDelegate.Set(HeroPopup.transform.FindChild("main/TopLeftObj/raceimg").GetComponent<UIEventTrigger>().onClick, () => SelectHerolRaceInfo(info.race));

		Transform _synastryBtn = HeroPopup.transform.FindChild("main/TopLeftObj/synastryBtn");
		_synastryBtn.gameObject.SetActive(false);
		// The synastry button shows only for heroes with a nonzero hero_synastry, and its icon and
		// name come from HeroSynastryTable.
		if(info.hero_synastry != 0) {
			_synastryBtn.gameObject.SetActive(true);
			_synastryBtn.GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(info.hero_synastry);
			_synastryBtn.FindChild("Label").GetComponent<UILabel>().text = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(info.hero_synastry).name;
			EventDelegate.Add(_synastryBtn.GetComponent<UIEventTrigger>().onClick, () => PopupManager.instance.MakeSynastryPopup());
		}

		// SKILLS
		SkillDesc skill = null;
		SkillOptionDesc option = null;
		TableManagerCS.instance.SkillPrimaryHeroTable.Find(info.skillprimary, out skill, out option);
		UIGrid grid = HeroSkillIcons[(int)ICON_TYPE.GRID].GetComponent<UIGrid>();
		Texture2D tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option.g_index);
		HeroSkillIcons[(int)ICON_TYPE.PRIMARY1].GetComponent<UITexture>().mainTexture = tex;

		TableManagerCS.instance.SkillSecondaryHeroTable.Find(info.skillsecondary, out skill, out option);
		tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option.g_index);
		HeroSkillIcons[(int)ICON_TYPE.SECONDARY].GetComponent<UITexture>().mainTexture = tex;

		tex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( idx ).bufficon);
		HeroSkillIcons[(int)ICON_TYPE.SUPPORT].GetComponent<UITexture>().mainTexture = tex;

		// Above grade 6, passive slot 4 shows with a default icon. Above grade 7, passive slot 5
		// and the second primary skill in slot 1 also show, and the two passive labels are
		// numbered 1 and 2. At grade 6 or below all three are hidden.
		if (info.grade > 6) {
			HeroSkillIcons [4].SetActive (true);

			tex = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
			HeroSkillIcons [4].GetComponent<UITexture> ().mainTexture = tex;

			HeroSkillIcons [4].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format ("heroinfo", 67);
			if (info.grade > 7) {
				HeroSkillIcons [4].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format ("heroinfo", 110, "1");
				HeroSkillIcons [5].transform.FindChild ("Label").GetComponent<UILabel> ().text = SSLocalization.Format ("heroinfo", 110, "2");
				HeroSkillIcons [5].SetActive (true);
				tex = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
				HeroSkillIcons [5].GetComponent<UITexture> ().mainTexture = tex;
				HeroSkillIcons [1].SetActive (true);
				SkillDesc skillDesc;
				SkillOptionDesc skillOptionDesc;
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find (info.skillprimary2, out skillDesc, out skillOptionDesc);
				if (skillOptionDesc != null)
					tex = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, skillOptionDesc.g_index);
				else
					Debug.LogError ("icon skill load error");
				HeroSkillIcons [1].GetComponent<UITexture> ().mainTexture = tex;
			} else {
				HeroSkillIcons [5].SetActive (false);
				HeroSkillIcons [1].SetActive (false);
			}
		} else {
			HeroSkillIcons [4].SetActive (false);
			HeroSkillIcons [5].SetActive (false);
			HeroSkillIcons [1].SetActive (false);
		}
		
		// The grid is repositioned after slots change visibility, so the visible icons close up,
		// and the scroll view returns to its start.
		grid.Reposition();
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		// 스토리
		UILabel story = HeroPopup.transform.FindChild("sub/CB/explane").GetComponent<UILabel>();
		// The story comes from the hero's row in CollectionTable.herolist, which must exist.
		story.text = TableManagerCS.instance.CollectionTable.herolist.Find( row => { return row.heroidx == idx; } ).heroStory;

		HeroPopup.transform.FindChild("sub/CT/Event").gameObject.SetActive(false);
		return voice;
	}

	/// <summary>
	/// Chooses the hero index the grow info button carries, or hides it. Above AwakenGrade it
	/// follows the super-awaken predecessor when there is one and then that hero's awaken
	/// predecessor. At exactly AwakenGrade it takes idx's awaken predecessor. Below it, idx is used
	/// only when it appears in the awakening rules. -1 means nothing found, and the button stays
	/// hidden.
	/// </summary>
	private void CheckGrowInfoBtn(int idx)
	{
		GrowInfo.SetActive(false);
		int SetIdx = -1;
		int SetBeforeIdx = -1;

		ServerCommon.DataTables.HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(idx);
		if (hero.grade >= DefineClass.AwakenGrade)
		{
			//초월 영웅이 일 때
			//초월 위의 영웅 일 때
			if (hero.grade > DefineClass.AwakenGrade)
			{
				SetBeforeIdx = ManagerCS.instance.IsSuperAwakenBeforeHeroIdx(idx);
			}

			//초월 위 영웅의 이전 영웅이 있다면
			if (SetBeforeIdx > -1)
			{
				SetIdx = ManagerCS.instance.IsAwakenBeforeHeroIdx(SetBeforeIdx);
			}
			else
			{
				SetIdx = ManagerCS.instance.IsAwakenBeforeHeroIdx(idx);
			}
		}
		//초월 전 영웅
		else if (hero.grade < DefineClass.AwakenGrade)
		{
			if (IsAwaken(idx))
			{
				SetIdx = idx;
			}
		}

		if (SetIdx > -1)
		{
			GrowInfo.SetActive(true);
			GrowInfo.name = SetIdx.ToString();
		}
	}

	/// <summary>
	/// Returns true when any awakening rule has heroidx equal to idx; the whole list is scanned
	/// even after a match.
	/// </summary>
	bool IsAwaken(int idx)
	{
		bool Check = false;
		List<AwakeningTable.Rules> rules = TableManagerCS.instance.AwakeningTable.rules;
		for (int i = 0; i < rules.Count; i++)
		{
			if (rules[i].heroidx == idx) { Check = true; }
		}

		return Check;
	}

	/// <summary>
	/// Same scan as IsAwaken but over the super awakening rules.
	/// </summary>
	bool IsSuperAwaken(int idx)
	{
		bool Check = false;
		List<SuperAwakeningTable.Rules> rules = TableManagerCS.instance.SuperAwakeningTable.rules;
		for (int i = 0; i < rules.Count; i++)
		{
			if (rules[i].heroidx == idx) { Check = true; }
		}

		return Check;
	}

	/// <summary>
	/// The button name holds the hero index set by CheckGrowInfoBtn. The hero popup is hidden and
	/// passed to the grow info popup together with that index.
	/// </summary>
	public void SelectDetailInfoBtn()
	{
		int TempIdx = int.Parse(UIButton.current.name);

		HeroPopup.SetActive(false);

		GrowInfoPopup.SetActive(true);

		GrowInfoPopup.GetComponent<PopupDictionaryGrowInfo>().InitGrowInfoDetail(TempIdx, HeroPopup);
	}

	/// <summary>
	/// Clamps and shows the hero's stats. The bonus level is clamped to 0 to LimitHeroMaxLv -
	/// HeroNormalMaxLevel, and the enchant to 0 to the hero's max enchant level; both clamped
	/// values are stored back in the popup fields. For example, maxlevel 60 with SumLv 5 shows
	/// level 65.
	/// </summary>
	void SetHeroStatus(int idx, int ent, int SumLv = 0) {
		HeroBases info = TableManagerCS.instance.HeroTable.FindHeroBase(idx);
		int MaxEnt = TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel(idx);
		HeroCompanion compainion = new HeroCompanion();
		compainion.idx = idx;
		popup_idx = idx;

		int MaxLimit = ServerCommon.GameConstraints.LimitHeroMaxLv - ServerCommon.GameConstraints.HeroNormalMaxLevel;
		// The checks run in order, so the grade-below-6 reset applies only to a SumLv that is
		// already within range.
		if (0 > SumLv)
			SumLv = 0;
		else if (SumLv > MaxLimit)
			SumLv = MaxLimit;
		else if (info.grade < 6) {
			SumLv = 0;
		}

		popup_Lv = SumLv;

		compainion.lv = (int)info.maxlevel + SumLv;
		if(ent <= 0)
			ent = 0;
		else if(ent >= MaxEnt)
			ent = MaxEnt;
		compainion.entStep = ent;
		popup_ent = ent;

		bool isMonthHero = false;
		// A hero in the lobby's month list uses the lobby's ability mods and abilities in place of
		// the empty defaults, when those are present.
		if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if (compainion.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					isMonthHero = true;
					break;
				}
			}
		}

		CombatUnitAbilityMods modInfo = new CombatUnitAbilityMods();
		CombatUnitAbilities cua = new CombatUnitAbilities();
		if (isMonthHero)
		{
			if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
			{
				modInfo = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
			}

			if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
			{
				cua = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
			}
		}
		
		// Only the companion and the mods and abilities chosen above are passed in; the other
		// slots are null, and the three item tables are passed as the last arguments.
		CombatUnitAbilities info_stat = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(compainion, null, modInfo, cua, null, null, null, null, null, null, null, null, null, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable);
		//ent background		
		UISprite enSp = HeroPopup.transform.FindChild("main/TopRightObj/info/entBack").GetComponent<UISprite>();
		enSp.color = DefineClass.getColor(49, 34, 18, 255);
		//ent number (text)
		UILabel enText = HeroPopup.transform.FindChild("main/TopRightObj/info/entBack/ent").GetComponent<UILabel>();
		enText.text = string.Format(SSLocalization.Get("Dictionary", 20), ent);
		enText.gradientTop = DefineClass.getColor(254, 217, 107, 255);
		enText.gradientBottom = DefineClass.getColor(254, 217, 107, 255);
		//lv number (text)
		UILabel lv = HeroPopup.transform.FindChild("main/TopRightObj/info/lv").GetComponent<UILabel>();

		lv.text = SSLocalization.Format("Dictionary", 55, compainion.lv);
		// A super-enchanted step switches to the darker background, the key 21 text, a red
		// gradient and the transcendence effect. The normal styling set just above is the
		// fallback.
		if(TableManagerCS.instance.HeroTable.IsSuperEnchantState(idx, ent)) {
			//background
			enSp.color = DefineClass.getColor(69, 29, 20, 255);
			enText.text = string.Format(SSLocalization.Get("Dictionary", 21), ent);
			enText.gradientTop = DefineClass.getColor(255, 159, 82, 255);
			enText.gradientBottom = DefineClass.getColor(248, 47, 0, 255);

			HeroPopup.transform.FindChild("hero/e_transcendence").gameObject.SetActive(true);
		}
		else HeroPopup.transform.FindChild("hero/e_transcendence").gameObject.SetActive(false);

		//heroes above grade 6 show the evolution effect instead
		if(info != null && info.grade > 6){
			HeroPopup.transform.FindChild("hero/e_transcendence").gameObject.SetActive(false);
			HeroPopup.transform.FindChild("hero/e_evolution").gameObject.SetActive(true);

			if ( info.grade > 7 )
			{
				HeroPopup.transform.FindChild("hero/e_evolution").gameObject.SetActive(false);
				OpenSuperAwakenEffect(info.hero_synastry);
			}
		}
		//variables
		UILabel atkvar = HeroPopup.transform.FindChild("main/TopRightObj/atk/Label").GetComponent<UILabel>();
		UILabel defvar = HeroPopup.transform.FindChild("main/TopRightObj/def/Label").GetComponent<UILabel>();
		UILabel hpvar = HeroPopup.transform.FindChild("main/TopRightObj/hp/Label").GetComponent<UILabel>();
		UILabel atkspdvar = HeroPopup.transform.FindChild("main/TopRightObj/atkspd/Label").GetComponent<UILabel>();
		UILabel movespdvar = HeroPopup.transform.FindChild("main/TopRightObj/movespd/Label").GetComponent<UILabel>();
		UILabel crtvar = HeroPopup.transform.FindChild("main/TopRightObj/crt/Label").GetComponent<UILabel>();

		if(isMonthHero)
		{
			// "[A0FF30]" is an NGUI colour tag that tints the attack, defence and HP values of
			// month-list heroes.
			atkvar.text =  "[A0FF30]" + info_stat.atkPW.ToString();
			defvar.text = "[A0FF30]" + info_stat.defPW.ToString();
			hpvar.text = "[A0FF30]" + info_stat.maxHp.ToString();
			atkspdvar.text = info_stat.atkSPD.ToString();
			movespdvar.text = info_stat.movSPD.ToString();
			crtvar.text = info_stat.criC.ToString();
		}
		else
		{
			atkvar.text = info_stat.atkPW.ToString();
			defvar.text = info_stat.defPW.ToString();
			hpvar.text = info_stat.maxHp.ToString();
			atkspdvar.text = info_stat.atkSPD.ToString();
			movespdvar.text = info_stat.movSPD.ToString();
			crtvar.text = info_stat.criC.ToString();
		}
	}

	/// <summary>
	/// Parses the group number from the icon, loads its parent item info and chooses the popup
	/// variant from the set and magic flags. It then fills the popup while its panel is disabled
	/// and re-enables it a frame later.
	/// </summary>
	void SelectEquipIcon() {
		Debug.Log(UIButton.current.name);
		int idx = int.Parse(UIButton.current.transform.FindChild("idx").GetChild(0).name);

		bool isSetItem = false;
		bool isMagicItem = false;

		EquipItemAbility info = TableManagerCS.instance.EquipItemTable.GetParentInfo(idx);

		isSetItem = TableManagerCS.instance.SetItemTable.IsSetItem(info.uidx);
		isMagicItem = TableManagerCS.instance.EquipItemTable.IsMagicItem(info.groupno);

		if(isSetItem && isMagicItem) {
			_EquipPopupType = EquipPopupType.TWICE_POPUP;
		} else if(isSetItem || isMagicItem) {
			_EquipPopupType = EquipPopupType.ONCE_POPUP;
		} else {
			_EquipPopupType = EquipPopupType.NORMAL;
		}
	
		EquipPopup[(int)_EquipPopupType].SetActive(true);
		bOpenPopup = true;
		SetEquipPopup(idx, info);

		EquipPopup[(int)_EquipPopupType].GetComponent<UIPanel>().enabled = false;
		StartCoroutine(OpenEquipPopup());
	}

	IEnumerator OpenEquipPopup()
	{
		yield return null;

		EquipPopup[(int)_EquipPopupType].GetComponent<UIPanel>().enabled = true;
	}

	/// <summary>
	/// Fills the equipment popup. The first line is the prime option tooltip followed by the other
	/// tooltips, and the popup has five abil/stat label pairs, so at most five lines fit. Each
	/// tooltip splits into a name and a value at the '■' marker. A name of "Unknown" leaves that
	/// line's value empty. The first line's name and value are joined into the stat label and its
	/// abil label is cleared.
	/// </summary>
	void SetEquipPopup(int idx, EquipItemAbility _stat) {
		GameObject _obj = EquipPopup[(int)_EquipPopupType].transform.FindChild("info/mainIcon").gameObject;
		SetEquipIcon(_obj, _stat, false);
		UILabel title = EquipPopup[(int)_EquipPopupType].transform.FindChild("info/name").GetComponent<UILabel>();
		title.text = _stat.names;
		string primeOptTooltip = _stat.GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
		List<string> optionTooltips = _stat.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
		optionTooltips.Insert(0, primeOptTooltip);
		for (int i = 1; i <= 5; ++i)
		{
			EquipPopup[(int)_EquipPopupType].transform.FindChild("info/abil" + i).GetComponent<UILabel>().text = string.Empty;
			EquipPopup[(int)_EquipPopupType].transform.FindChild("info/stat" + i).GetComponent<UILabel>().text = string.Empty;
		}
		for (int i = 0; i < optionTooltips.Count; ++i)
		{
			UILabel option = EquipPopup[(int)_EquipPopupType].transform.FindChild("info/abil" + (i + 1)).GetComponent<UILabel>();
			UILabel optionValue = EquipPopup[(int)_EquipPopupType].transform.FindChild("info/stat" + (i + 1)).GetComponent<UILabel>();
			// The value is read from index 1, so each tooltip must contain the marker.
			string[] optAndVal = optionTooltips[i].Split('■');
			option.text = optAndVal[0];
			if (option.text != "Unknown")
			{
				List<string> primeOptTooltipEx = _stat.GetPrimeOptTooltipEx(TableManagerCS.instance.EquipItemTable);
				// For grade 7, the prime line ends up as its name followed by its value. Other
				// lines show "???" when rarity is 3 and their value otherwise.
				if (_stat.grade == 7)
				{
					if (i == 0)
					{
						if (primeOptTooltipEx[1].Equals(primeOptTooltipEx[2]))
						{
							optionValue.text = optAndVal[1];
						}
						else
						{
							optionValue.text = SSLocalization.Format("Dictionary", 52, primeOptTooltipEx[1], primeOptTooltipEx[2]);
						}
						optionValue.text = string.Format("{0} {1}", option.text, optAndVal[1]);
						option.text = string.Empty;
					}
					else
					{
						if (_stat.rarity == 3)
						{
							optionValue.text = "???";
						}
						else
						{
							optionValue.text = optAndVal[1];
						}
					}
				}
				else
				{
					// Below grade 7, a rarity-3 item shows its prime option as a range built from
					// key 53 with entries 1 and 2 of GetPrimeOptTooltipEx, and hides the other
					// values as "???".
					if (_stat.rarity == 3)
					{
						if (i == 0)
						{
							optionValue.text = string.Format("{0} {1}", option.text, SSLocalization.Format("Dictionary", 53, primeOptTooltipEx[1], primeOptTooltipEx[2]));
							option.text = string.Empty;
						}
						else
						{
							optionValue.text = "???";
						}
					}
					else
					{
						if (i == 0)
						{
							optionValue.text = string.Format("{0} {1}", option.text, optAndVal[1]);
							option.text = string.Empty;
						}
						else
						{
							optionValue.text = optAndVal[1];
						}
					}
				}
			}
		}
		// The group description's tooltip fills the extra information label in every popup
		// variant.
		string addInfoAsString = TableManagerCS.instance.EquipItemTable.FindGroupDesc(_stat.groupno).tooltip;
		UILabel addinfo = EquipPopup[(int)_EquipPopupType].transform.FindChild("info/addinfo").GetComponent<UILabel>();
		addinfo.text = addInfoAsString;
		// For the set and magic variants, both sub-panels are hidden first and then filled. Each
		// fill method shows its own panel in ONCE_POPUP, and TWICE_POPUP opens on the magic panel.
		if (_EquipPopupType != EquipPopupType.NORMAL)
		{
			setVisibleSmallEquipPopups(SmallEquipPopupType.SETITEM_POPUP, false);
			setVisibleSmallEquipPopups(SmallEquipPopupType.MAGIC_POPUP, false);

			setSetTypeItem(_obj, _stat);
			setMagicTypeItem(idx);

			if (_EquipPopupType == EquipPopupType.TWICE_POPUP)
			{
				SelectMagicPopup();
			}
		}
	}

	/// <summary>
	/// FindList returns the set's member items and its effect tiers. A null member list means no
	/// set data, and nothing is drawn. Otherwise icons for the first three members are drawn, so a
	/// set needs at least three. Each effect tier fills "setOptN" with up to three lines split at
	/// the '■' marker.
	/// </summary>
	private void setSetTypeItem(GameObject _obj, EquipItemAbility _stat) {
		List<int> parentsInfoArr = null;
		List<SetItemEffect> effectInfo = null;
		TableManagerCS.instance.SetItemTable.FindList(_stat.uidx, out parentsInfoArr, out effectInfo, TableManagerCS.instance.EquipItemTable);
		if (parentsInfoArr != null)
		{
			_obj = EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/set1Icon").gameObject;
			EquipItemAbility pi = TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(parentsInfoArr[0]);
			SetEquipIcon(_obj, pi, false);

			_obj = EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/set2Icon").gameObject;
			pi = TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(parentsInfoArr[1]);
			SetEquipIcon(_obj, pi, false);

			_obj = EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/set3Icon").gameObject;
			pi = TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(parentsInfoArr[2]);
			SetEquipIcon(_obj, pi, false);

			for (int i = 0; i < effectInfo.Count; ++i)
			{
				List<string> setOptionTooltip = effectInfo[i].GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				for (int j = 1; j <= 3; ++j) {
					EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/setOpt" + (i + 1) + "/abil" + j).GetComponent<UILabel>().text = string.Empty;
					EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/setOpt" + (i + 1) + "/stat" + j).GetComponent<UILabel>().text = string.Empty;
				}

				for (int j = 0; j < setOptionTooltip.Count; ++j) 
				{
					UILabel option = EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/setOpt" + (i + 1) + "/abil" + (j + 1)).GetComponent<UILabel>();
					UILabel optionValue = EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup/setOpt" + (i + 1) + "/stat" + (j + 1)).GetComponent<UILabel>();
					string[] optAndVal = setOptionTooltip[j].Split('■');
					option.text = optAndVal[0];
				    if (option.text != "Unknown")
				    {
					    optionValue.text = optAndVal[1];
				    }
				}
			}

			if (_EquipPopupType == EquipPopupType.ONCE_POPUP)
			{
				setVisibleSmallEquipPopups(SmallEquipPopupType.SETITEM_POPUP, true);
			}
		}
	}

	/// <summary>
	/// The argument is the group number from the clicked icon. Each non-null entry adds an
	/// explanation row named 1, 2 and so on, whose text formats explain with six values: chance,
	/// duration and value, each as a min and a max. Nothing is shown when the list is empty.
	/// </summary>
	private void setMagicTypeItem(int _groupnum) {
		List<AwakeningEquipOptionTable.DictionaryList> MagicItem = TableManagerCS.instance.AwakeningEquipOptionTable.GetDictionaryList(_groupnum);
		if(MagicItem.Count > 0) {
			Transform _magicItemTable = EquipPopup[(int)_EquipPopupType].transform.FindChild("magicPopup/Scroll View/Table");
			
			GameObject _magicItemObj = null;
			for (int i = 0; i < MagicItem.Count; ++i)
			{
				if (MagicItem[i] != null)
				{
					
					_magicItemObj = NGUITools.AddChild(_magicItemTable.gameObject, tDictionaryMagicEquipExplain);
					_magicItemObj.name = (i + 1).ToString();
					_magicItemObj.transform.GetComponent<UILabel>().text = MagicItem[i].name;
				
					_magicItemObj.transform.FindChild("skill").GetComponent<UILabel>().text = string.Format(MagicItem[i].explain, MagicItem[i].fchanceMin
						, MagicItem[i].fchanceMax, MagicItem[i].fdurationMin, MagicItem[i].fdurationMax, MagicItem[i].fvalueMin, MagicItem[i].fvalueMax);
				}
			}

			if (_EquipPopupType == EquipPopupType.ONCE_POPUP)
			{
				setVisibleSmallEquipPopups(SmallEquipPopupType.MAGIC_POPUP, true);
			}
		}
	}

	private void setVisibleSmallEquipPopups(SmallEquipPopupType _type, bool _bVisible) {
		switch(_type) {
		case SmallEquipPopupType.MAGIC_POPUP:
			// After toggling the magic panel, the table is repositioned and the scroll view reset,
			// so newly added entries lay out from the top.
			EquipPopup[(int)_EquipPopupType].transform.FindChild("magicPopup").gameObject.SetActive(_bVisible);

			Transform _magicTable = EquipPopup[(int)_EquipPopupType].transform.FindChild("magicPopup/Scroll View/Table");
			_magicTable.GetComponent<UITable>().Reposition();
			Transform _magicScrollView = EquipPopup[(int)_EquipPopupType].transform.FindChild("magicPopup/Scroll View");
			_magicScrollView.GetComponent<UIScrollView>().ResetPosition();
			break;
		case SmallEquipPopupType.SETITEM_POPUP:
			EquipPopup[(int)_EquipPopupType].transform.FindChild("setPopup").gameObject.SetActive(_bVisible);
			break;
		}
	}


	/// <summary>
	/// Only acts in TWICE_POPUP: it highlights the magic button, dims the set button and shows the
	/// magic panel in place of the set panel. SelectSetItemPopup does the reverse.
	/// </summary>
	public void SelectMagicPopup() {
		
		if (_EquipPopupType == EquipPopupType.TWICE_POPUP)
		{
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/magicBtn/on").gameObject.SetActive(true);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/magicBtn/off").gameObject.SetActive(false);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/setBtn/on").gameObject.SetActive(false);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/setBtn/off").gameObject.SetActive(true);
			
			setVisibleSmallEquipPopups(SmallEquipPopupType.MAGIC_POPUP, true);
			setVisibleSmallEquipPopups(SmallEquipPopupType.SETITEM_POPUP, false);
		}
	}

	public void SelectSetItemPopup() {
		if (_EquipPopupType == EquipPopupType.TWICE_POPUP)
		{
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/magicBtn/on").gameObject.SetActive(false);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/magicBtn/off").gameObject.SetActive(true);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/setBtn/on").gameObject.SetActive(true);
			EquipPopup[(int)EquipPopupType.TWICE_POPUP].transform.FindChild("popupBtns/setBtn/off").gameObject.SetActive(false);

			setVisibleSmallEquipPopups(SmallEquipPopupType.MAGIC_POPUP, false);
			setVisibleSmallEquipPopups(SmallEquipPopupType.SETITEM_POPUP, true);
		}
	}

	#endregion

	#region RunePopup

	/// <summary>
	/// The parsed index is the hero the rune belongs to, because SetRuneIcon stores heroIdx. The
	/// popup then opens at grade 1 on the basic option tab.
	/// </summary>
	void SelectRuneIcon() {
		Debug.Log(UIButton.current.name);

		int idx = int.Parse(UIButton.current.transform.FindChild("idx").GetChild(0).name);

		bOpenPopup = true;
		RuneSelectHeroIdx = idx;
		SetRunePopup();
	}

	/// <summary>
	/// Grade is reset to 1 and the status drawn before the option list, since both the list text
	/// and the status depend on RuneGrade.
	/// </summary>
	void SetRunePopup() {
		RuneGrade = 1;
		SetRuneStatus();
		SelectBasicOptionList();
		RunePopup.SetActive(true);
	}

	/// <summary>
	/// Lists the general rune options, meaning heroLimit == 0 and optcategory == 0, with their min
	/// and max at the current grade, one per line. Options with no rare-rule row at this grade are
	/// skipped.
	/// </summary>
	public void SelectBasicOptionList()
	{
		RuneBasicOptionPopup = true;
		RuneUseOptionPopup = false;

		RunePopup.transform.FindChild("right/tab/basic/on").gameObject.SetActive(true);
		RunePopup.transform.FindChild("right/tab/basic/off").gameObject.SetActive(false);
		RunePopup.transform.FindChild("right/tab/Exclusive/on").gameObject.SetActive(false);
		RunePopup.transform.FindChild ("right/tab/Exclusive/off").gameObject.SetActive(true);

		string basicOptStr = string.Empty;
		List<ServerCommon.DataTables.RuneTable.OptionRules> basiclist = new List<ServerCommon.DataTables.RuneTable.OptionRules>();
		basiclist = TableManagerCS.instance.RuneTable.RuneOptRules.FindAll(row => {return row.heroLimit == 0;});

		for (int i = 0; i < basiclist.Count; i++)
		{
			if (basiclist[i].optcategory == 0)
			{
				string _ExplainString = string.Empty;
				ServerCommon.DataTables.RuneRareRulesTable.BasicInfo basicInfo = null;
				if (basiclist[i].cua_attr.Equals("addSupportDmg"))
				{
					// Replace swaps the "■+{0}" placeholder, or "■+{0}%" for other attributes, for
					// a localized pattern; the result is then used as a format string with minVal
					// and maxVal.
					_ExplainString = basiclist[i].explains.Replace("■+{0}", SSLocalization.Format("Dictionary", 51));
				}
				else
				{
					_ExplainString = basiclist[i].explains.Replace("■+{0}%", SSLocalization.Format("Dictionary", 50));
				}

				basicInfo = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(RuneGrade).Find(row => { return row.optIdx == basiclist[i].optIdx; });

				if (basicInfo == null)
					continue;

				_ExplainString = string.Format(_ExplainString, basicInfo.minVal, basicInfo.maxVal);

				if(i+1 < basiclist.Count)
				{
					basicOptStr = basicOptStr + _ExplainString + "\n";
				}
				else
				{
					basicOptStr = basicOptStr + _ExplainString;
				}
			}
		}

		RunePopup.transform.FindChild("right/Label").GetComponent<UILabel>().text = SSLocalization.Format("Dictionary", 39);
		RunePopup.transform.FindChild("right/explain/Scroll View/option1").GetComponent<UILabel>().text = basicOptStr;
		RunePopup.transform.FindChild("right/explain/Scroll View").GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Lists the options limited to the selected hero through RuneOptHeroLimits, mapping each one
	/// to its OptionRules row, and formats them the same way as the basic list.
	/// </summary>
	public void SelectUseOptionList()
	{
		RuneBasicOptionPopup = false;
		RuneUseOptionPopup = true;

		RunePopup.transform.FindChild("right/tab/basic/on").gameObject.SetActive(false);
		RunePopup.transform.FindChild("right/tab/basic/off").gameObject.SetActive(true);
		RunePopup.transform.FindChild("right/tab/Exclusive/on").gameObject.SetActive(true);
		RunePopup.transform.FindChild ("right/tab/Exclusive/off").gameObject.SetActive(false);


		string UseOptStr = string.Empty;
		List<ServerCommon.DataTables.RuneTable.OptHeroLimits> optionlist = TableManagerCS.instance.RuneTable.RuneOptHeroLimits.FindAll(row => 
			{
				return row.heroIdx == RuneSelectHeroIdx;
			}
		);

		for (int i = 0; i < optionlist.Count; i++)
		{
			// rules is used without a null check, so every optIdx in the hero's limits must have
			// an OptionRules row.
			ServerCommon.DataTables.RuneTable.OptionRules rules = TableManagerCS.instance.RuneTable.RuneOptRules.Find(row => { return row.optIdx == optionlist[i].optIdx; });
			string ExplainString = string.Empty;
			ServerCommon.DataTables.RuneRareRulesTable.BasicInfo basicInfo = null;
			
			if (rules.cua_attr.Equals("addSupportDmg"))
			{
				ExplainString = rules.explains.Replace("■+{0}", SSLocalization.Format("Dictionary", 51));
			}
			else
			{
				ExplainString = rules.explains.Replace("■+{0}%", SSLocalization.Format("Dictionary", 50));
			}

			basicInfo = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(RuneGrade).Find(row => { return row.optIdx == rules.optIdx; });

			if (basicInfo == null)
				continue;

			ExplainString = string.Format(ExplainString, basicInfo.minVal, basicInfo.maxVal);

			if(i+1 < optionlist.Count)
			{
				UseOptStr = UseOptStr + ExplainString + "\n";
			}
			else
			{
				UseOptStr = UseOptStr + ExplainString;
			}
		}

		RunePopup.transform.FindChild("right/Label").GetComponent<UILabel>().text = SSLocalization.Format("Dictionary", 44);
		RunePopup.transform.FindChild("right/explain/Scroll View/option1").GetComponent<UILabel>().text = UseOptStr;
		RunePopup.transform.FindChild("right/explain/Scroll View").GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Lowers the grade down to 1 at the lowest, then redraws the status and whichever option tab
	/// is active. SelectPlusRuneInfo does the same upward to MaxRuneGrade.
	/// </summary>
	public void SelectMinusRuneInfo()
	{
		if(RuneGrade > 1)
		{
			RuneGrade--;
		}

		SetRuneStatus();

		if(RuneBasicOptionPopup)
		{
			SelectBasicOptionList();
		}

		if(RuneUseOptionPopup)
		{
			SelectUseOptionList();
		}
	}

	public void SelectPlusRuneInfo()
	{
		if(RuneGrade < (int)ServerCommon.GameConstraints.MaxRuneGrade)
		{
			RuneGrade++;
		}

		SetRuneStatus();

		if(RuneBasicOptionPopup)
		{
			SelectBasicOptionList();
		}

		if(RuneUseOptionPopup)
		{
			SelectUseOptionList();
		}
	}

	/// <summary>
	/// Draws the rune popup's left side for the selected hero, the active rune tab and the current
	/// grade. It takes row RuneTabIdx - 1 of the hero's rune rows, so the k-th tab maps to the k-th
	/// row and RuneTabIdx must be at least 1. The grade buttons hide at their limits.
	/// </summary>
	void SetRuneStatus() {
		List<ServerCommon.DataTables.RuneCommonCollectionInfo> herolist = TableManagerCS.instance.CollectionTable.runelist.FindAll(row =>
			{
				return row.limithero == RuneSelectHeroIdx;
			}
		);

		ServerCommon.DataTables.RuneCommonCollectionInfo Info = herolist[RuneTabIdx - 1];

		RunePopup.transform.FindChild("left/info/title").GetComponent<UILabel>().text = Info.names;
		GameObject RuneItem = RunePopup.transform.FindChild("left/info/Rune/icon").gameObject;
		RuneItem.transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, Info.icon);

		UISprite RuneSprite = RuneItem.transform.FindChild("Sprite").GetComponent<UISprite>();
		if(Info.mainAbilityIdx == 10001)
	    {
			RuneSprite.color = new Color(0.6f, 0.08f, 0.08f);
		}
		else if(Info.mainAbilityIdx == 10002)
		{
			RuneSprite.color = new Color(0.15f, 0.56f, 0.61f);
		}
		else if(Info.mainAbilityIdx == 10003)
		{
			RuneSprite.color = new Color(0.72f, 0.47f, 0.14f);
		}

		UISprite Grade = RuneItem.transform.FindChild("Sprite/star").GetComponent<UISprite>();
		Grade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, RuneGrade);
		Grade.MakePixelPerfect();
		Grade.transform.localScale = DefineClass.VECTOR_06;

		RunePopup.transform.FindChild("left/grade/plus").gameObject.SetActive(true);
		RunePopup.transform.FindChild("left/grade/minus").gameObject.SetActive(true);
		// Because of the else-if, when MaxRuneGrade is 1 only the plus button hides.
		if(RuneGrade >= ServerCommon.GameConstraints.MaxRuneGrade)
		{
			RunePopup.transform.FindChild("left/grade/plus").gameObject.SetActive(false);
		}
		else if(RuneGrade <= 1)
		{
			RunePopup.transform.FindChild("left/grade/minus").gameObject.SetActive(false);
		}
		UISprite star = RunePopup.transform.FindChild ("left/grade/star").GetComponent<UISprite> ();
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, RuneGrade);
		star.MakePixelPerfect();
		star.transform.localScale = DefineClass.VECTOR_06;

		string mainOptStr = string.Empty;
		List<ServerCommon.DataTables.RuneTable.OptionRules> basiclist = TableManagerCS.instance.RuneTable.RuneOptRules.FindAll(row => {return row.heroLimit == 0;});

		for (int i = 0; i < basiclist.Count; i++)
		{
			string _ExplainString = string.Empty;
			ServerCommon.DataTables.RuneRareRulesTable.BasicInfo basicInfo = null;
			if (basiclist[i].cua_attr.Equals("addSupportDmg"))
			{
				_ExplainString = basiclist[i].explains.Replace("■+{0}", SSLocalization.Format("Dictionary", 51));
			}
			else
			{
				_ExplainString = basiclist[i].explains.Replace("■+{0}%", SSLocalization.Format("Dictionary", 50));
			}

			basicInfo = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(RuneGrade).Find(row => { return row.optIdx == basiclist[i].optIdx; });

			if (basicInfo == null)
				continue;

			_ExplainString = string.Format(_ExplainString, basicInfo.minVal, basicInfo.maxVal);

			// The main option is the first general option whose optcategory matches the active tab
			// and that has a rare-rule row at this grade; if none matches the label stays empty.
			if (basiclist[i].optcategory > 0 && RuneTabIdx == basiclist[i].optcategory)
			{
				mainOptStr = _ExplainString;
				break;
			}
		}

		RunePopup.transform.FindChild("left/maininfo/mainoption1").GetComponent<UILabel>().text = mainOptStr;

		// The group rules for this grade need at least three entries: entries 1 and 2 provide the
		// createOptionNo values used by keys 45 and 46.
		List<ServerCommon.DataTables.RuneTable.OptGroupRules> groupRules = TableManagerCS.instance.RuneTable.RuneOptionGroupRules.FindAll(row =>
			{
				return row.runeIdx == RuneGrade;
			}
		);

		RunePopup.transform.FindChild("left/maininfo/explain/option1").GetComponent<UILabel>().text = SSLocalization.Format("Dictionary", 45, groupRules[1].createOptionNo);

		string heroName = TableManagerCS.instance.HeroTable.bases.Find(row => { return row.uidx == RuneSelectHeroIdx; }).heroname;

		RunePopup.transform.FindChild("left/CharacterSkill/title").GetComponent<UILabel>().text = SSLocalization.Format("Dictionary", 47, heroName);
		RunePopup.transform.FindChild("left/CharacterSkill/explain").GetComponent<UILabel>().text = SSLocalization.Format("Dictionary", 46, heroName, groupRules[2].createOptionNo);
	}

	#endregion

	#region Pet popup

	/// <summary>
	/// Ignores icons whose parsed index is zero or negative, or that match no pet base. Otherwise
	/// it opens and fills the pet popup and starts the voice coroutine.
	/// </summary>
	void SelectPetIcon() {
		Debug.Log(UIButton.current.name);

		int idx = int.Parse(UIButton.current.transform.FindChild("idx").GetChild(0).name);
		if(idx <= 0)
		{
			return;
		}

		ServerCommon.DataTables.Pets.PetPrime _petBases = TableManagerCS.instance.PetTable.FindPetBase(idx);
		if (_petBases == null)
		{
			return;
		}

		PetPopup.SetActive(true);
		bOpenPopup = true;

		SetPetPopup(_petBases);

		StartCoroutine(OpenPetPopup(_petBases));
	}

	/// <summary>
	/// voicesnd is parsed to an integer before the wait. The model is turned to its default facing,
	/// and after 0.3 seconds the current sound is stopped and the voice played.
	/// </summary>
	IEnumerator OpenPetPopup(ServerCommon.DataTables.Pets.PetPrime _petBases)
	{
		int voice = int.Parse(_petBases.voicesnd);
		PetPopup.transform.FindChild ("pet/model").rotation = 
			Quaternion.Euler(new Vector3(0.0f,164.83f,0.0f));

		yield return new WaitForSeconds(0.3f);

		SoundPlay.instance.Stop();

		SoundPlay.instance.Play(voice, SOUND_TYPE.EFFECT_TYPE, 0);
	}

	/// <summary>
	/// Fills the pet popup at enchant 0 and base level, rebuilds the model and sets up the skill
	/// buttons. The primary skill is selected and explained by default. The delegates capture the
	/// select markers and this pet, and EventDelegate.Set replaces the earlier handlers, so the
	/// buttons follow the pet now shown.
	/// </summary>
	void SetPetPopup(ServerCommon.DataTables.Pets.PetPrime _petBases) {

		PetPopup.transform.FindChild ("pet/e_transcendence").gameObject.SetActive (false);
		PetPopup.transform.FindChild ("pet/e_evolution").gameObject.SetActive (false);

		SetPetStatus(_petBases, 0, _petBases.maxLV);

		PetPopup.GetComponent<CharModelViewUI>().DestroyModel ();
		PetPopup.GetComponent<CharModelViewUI>().MakePetModel(_petBases.uidx, 0, 0L);

		// TopMiddleObj
		UILabel name = PetPopup.transform.FindChild("sub/CT/name").GetComponent<UILabel>();
		name.text = _petBases.name;

		UISprite star = PetPopup.transform.FindChild("sub/CT/star").GetComponent<UISprite>();
		star.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _petBases.maxLV, _petBases.grade);
		star.MakePixelPerfect();

		UILabel explain = PetPopup.transform.FindChild("sub/CB/explane").GetComponent<UILabel>();
		explain.text = TableManagerCS.instance.CollectionTable.petlist.Find(row => { return row.petidx == _petBases.uidx; }).petStory;

		UIGrid tempGrid = PetPopup.transform.FindChild ("main/AnchorRight/info/Grid").GetComponent<UIGrid>();
		ServerCommon.DataTables.Pets.PetAbilityPrime anotherInfo = null;
		petSkillName = PetPopup.transform.FindChild ("main/AnchorRight/info/SkillExplain/skillname").GetComponent<UILabel> ();
		petSkillExplain = PetPopup.transform.FindChild ("main/AnchorRight/info/SkillExplain/skillexplain").GetComponent<UILabel> ();
		GameObject skillprimarySelectObj = tempGrid.transform.FindChild ("skill/select").gameObject;
		GameObject skillsecondarySelectObj = tempGrid.transform.FindChild ("add/select").gameObject;
		GameObject AwakenSkillSelectObj1 = tempGrid.transform.FindChild ("skill2/select").gameObject;
		GameObject AwakenSkillSelectObj2 = tempGrid.transform.FindChild ("skill3/select").gameObject;

		skillprimarySelectObj.SetActive (true);
		skillsecondarySelectObj.SetActive (false);
		AwakenSkillSelectObj1.SetActive (false);
		AwakenSkillSelectObj2.SetActive (false);
		petSkillName.gameObject.SetActive (true);

		if (_petBases.skillprimary > 0) {
			anotherInfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime (_petBases.skillprimary);

			UITexture skillprimarySprite = tempGrid.transform.FindChild ("skill").GetComponent<UITexture> ();
			skillprimarySprite.mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, anotherInfo.g_index);
			SelectPetSkillIconTouch(_petBases.skillprimary);

			UIButton skillprimaryButton = tempGrid.transform.FindChild ("skill/skill").GetComponent<UIButton>();
			skillprimaryButton.onClick.Clear();
			EventDelegate.Set(skillprimaryButton.onClick, delegate () {
				skillprimarySelectObj.SetActive(true);
				skillsecondarySelectObj.SetActive(false);
				AwakenSkillSelectObj1.SetActive(false);
				AwakenSkillSelectObj2.SetActive(false);
				petSkillName.gameObject.SetActive (true);
				SelectPetSkillIconTouch (_petBases.skillprimary);
			});
		}
		if (_petBases.skillsecondary > 0) {
			anotherInfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime (_petBases.skillsecondary);

			UITexture skillsecondarySprite = tempGrid.transform.FindChild ("add").GetComponent<UITexture> ();
			skillsecondarySprite.mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, anotherInfo.g_index);

			UIButton skillsecondaryButton = tempGrid.transform.FindChild ("add/add").GetComponent<UIButton>();
			skillsecondaryButton.onClick.Clear ();
			EventDelegate.Set(skillsecondaryButton.onClick, delegate() {
				skillprimarySelectObj.SetActive(false);
				skillsecondarySelectObj.SetActive(true);
				AwakenSkillSelectObj1.SetActive(false);
				AwakenSkillSelectObj2.SetActive(false);
				petSkillName.gameObject.SetActive (true);
				SelectPetSkillIconTouch(_petBases.skillsecondary);
			});
		} else {
			UITexture skillsecondarySprite = tempGrid.transform.FindChild ("add").GetComponent<UITexture> ();
			skillsecondarySprite.mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");

			UIButton skillsecondaryButton = tempGrid.transform.FindChild ("add/add").GetComponent<UIButton>();
			skillsecondaryButton.onClick.Clear ();
			EventDelegate.Set(skillsecondaryButton.onClick, delegate() {
				skillprimarySelectObj.SetActive(false);
				skillsecondarySelectObj.SetActive(true);
				AwakenSkillSelectObj1.SetActive(false);
				AwakenSkillSelectObj2.SetActive(false);
				petSkillName.gameObject.SetActive (false);
				petSkillExplain.text = SSLocalization.Format ("heroInfo", 95);
			});
		}

		// At or above Pet_LimitGrade, the level steppers and the two awaken skill slots show. Both
		// awaken slots show the same fixed mainlobby text and open the pet awaken skill list.
		if (_petBases.grade >= (ushort)ServerCommon.GameConstraints.Pet_LimitGrade) {
			Up_PetLevelBtn.SetActive (true);
			Down_PetLevelBtn.SetActive (true);

			tempGrid.transform.FindChild ("skill2").gameObject.SetActive (true);
			tempGrid.transform.FindChild ("skill3").gameObject.SetActive (true);

			UITexture AwakenSkillprimarySprite = tempGrid.transform.FindChild ("skill2").GetComponent<UITexture> ();
			AwakenSkillprimarySprite.mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");

			UIButton AwakenSkillprimaryButton = tempGrid.transform.FindChild ("skill2/skill").GetComponent<UIButton>();
			AwakenSkillprimaryButton.onClick.Clear ();
			EventDelegate.Set(AwakenSkillprimaryButton.onClick, delegate() {
				skillprimarySelectObj.SetActive(false);
				skillsecondarySelectObj.SetActive(false);
				petSkillName.gameObject.SetActive (true);
				AwakenSkillSelectObj1.SetActive(true);
				AwakenSkillSelectObj2.SetActive(false);

				petSkillName.text = SSLocalization.Format ("mainlobby", 527);
				petSkillExplain.text = SSLocalization.Format ("mainlobby", 528);
				SelectPetAwakenSkillBtn ();
			});

			UITexture AwakenSkillsecondarySprite = tempGrid.transform.FindChild ("skill3").GetComponent<UITexture> ();
			AwakenSkillsecondarySprite.mainTexture = Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
		
			UIButton AwakenSkillsecondaryButton = tempGrid.transform.FindChild ("skill3/skill").GetComponent<UIButton>();
			AwakenSkillsecondaryButton.onClick.Clear ();
			EventDelegate.Set(AwakenSkillsecondaryButton.onClick, delegate() {
				skillprimarySelectObj.SetActive(false);
				skillsecondarySelectObj.SetActive(false);
				petSkillName.gameObject.SetActive (true);
				AwakenSkillSelectObj1.SetActive(false);
				AwakenSkillSelectObj2.SetActive(true);

				petSkillName.text = SSLocalization.Format ("mainlobby", 527);
				petSkillExplain.text = SSLocalization.Format ("mainlobby", 528);
				SelectPetAwakenSkillBtn ();
			});
		} else {
			Up_PetLevelBtn.SetActive (false);
			Down_PetLevelBtn.SetActive (false);

			tempGrid.transform.FindChild ("skill2").gameObject.SetActive (false);
			tempGrid.transform.FindChild ("skill3").gameObject.SetActive (false);
		}

		// Repositioned after the awaken slots change visibility, so the grid closes gaps.
		tempGrid.Reposition ();
	}

	/// <summary>
	/// Pets at or above Pet_LimitGrade get a level clamped between their base maxLV and
	/// Pet_LimitMaxLevel; other pets stay at maxLV. For example, maxLV 30 with lv 29 gives 30. The
	/// enchant is clamped to 0 to the pet's max enchant level, and both values are stored for the
	/// stepper buttons.
	/// </summary>
	void SetPetStatus(ServerCommon.DataTables.Pets.PetPrime _petBases, int ent, int lv) {
		if (_petBases.grade >= ServerCommon.GameConstraints.Pet_LimitGrade) {
			PopupPetMaxLv = lv;

			if (PopupPetMaxLv <= _petBases.maxLV) {
				PopupPetMaxLv = _petBases.maxLV;
			} 
			else if (PopupPetMaxLv >= ServerCommon.GameConstraints.Pet_LimitMaxLevel) {
				PopupPetMaxLv = ServerCommon.GameConstraints.Pet_LimitMaxLevel;
			}
		} else {
			PopupPetMaxLv = _petBases.maxLV;
		}

		ServerCommon.Pets.PetCompanion compainion = new ServerCommon.Pets.PetCompanion();
		compainion.idx = _petBases.uidx;
		compainion.lv = PopupPetMaxLv;
		int MaxEnt = TableManagerCS.instance.PetEnchantTable.GetPetMaxEnchantLevel(_petBases.uidx);
		if(ent <= 0)
			ent = 0;
		else if(ent >= MaxEnt)
			ent = MaxEnt;
		compainion.entStep = ent;
		PopupPetBases = _petBases;
		PopupPetEnt = ent;

		ServerCommon.CombatUnitAbilities info_stat = new ServerCommon.CombatUnitAbilities();
		// If GetAbility fails, the method returns before the labels change. The stored level,
		// enchant and pet have already been updated by then.
		if (!TableManagerCS.instance.PetTable.GetAbility(compainion, info_stat))
		{
			return;
		}

		//ent background
		UISprite enSp = PetPopup.transform.FindChild("main/AnchorRight/info/entBack").GetComponent<UISprite>();
		enSp.color = DefineClass.getColor(49, 34, 18, 255);
		//ent number (text)
		UILabel enText = PetPopup.transform.FindChild("main/AnchorRight/info/entBack/ent").GetComponent<UILabel>();
		enText.text = SSLocalization.Format("Dictionary", 20, ent);
		enText.gradientTop = DefineClass.getColor(254, 217, 107, 255);
		enText.gradientBottom = DefineClass.getColor(254, 217, 107, 255);
		//lv number (text)
		UILabel lvText = PetPopup.transform.FindChild("main/AnchorRight/info/lv").GetComponent<UILabel>();

		lvText.text = SSLocalization.Format("Dictionary", 55, PopupPetMaxLv);

		// A super-enchanted step uses the darker background, the key 21 text and a red gradient,
		// shows transcendence and hides evolution.
		if(TableManagerCS.instance.PetEnchantTable.CheckSuperEnchant(compainion.idx, compainion.entStep)) {
			//background
			enSp.color = DefineClass.getColor(69, 29, 20, 255);
			enText.text = SSLocalization.Format("Dictionary", 21, ent);
			enText.gradientTop = DefineClass.getColor(255, 159, 82, 255);
			enText.gradientBottom = DefineClass.getColor(248, 47, 0, 255);

			PetPopup.transform.FindChild ("pet/e_transcendence").gameObject.SetActive (true);
			PetPopup.transform.FindChild ("pet/e_evolution").gameObject.SetActive (false);
		}
		else PetPopup.transform.FindChild ("pet/e_transcendence").gameObject.SetActive (false);

		// Runs after the super enchant block, so an awaken-grade pet shows evolution even when
		// transcendence is also on.
		if (TableManagerCS.instance.PetTable.CheckAwakenGrade(_petBases.grade)) {
			PetPopup.transform.FindChild ("pet/e_evolution").gameObject.SetActive (true);
		}

		UILabel atkvar = PetPopup.transform.FindChild("main/AnchorRight/atk/Label").GetComponent<UILabel>();
		UILabel atkspdvar = PetPopup.transform.FindChild("main/AnchorRight/atkspd/Label").GetComponent<UILabel>();
		UILabel movespdvar = PetPopup.transform.FindChild("main/AnchorRight/movespd/Label").GetComponent<UILabel>();
		UILabel crtvar = PetPopup.transform.FindChild("main/AnchorRight/crt/Label").GetComponent<UILabel>();

		atkvar.text = info_stat.atkPW.ToString();
		atkspdvar.text = info_stat.atkSPD.ToString();
		movespdvar.text = info_stat.movSPD.ToString();
		crtvar.text = info_stat.criC.ToString();
	}

	/// <summary>
	/// The four pet steppers change the stored level or enchant by one and let SetPetStatus clamp
	/// it; for example, level down at maxLV is clamped back to maxLV.
	/// </summary>
	public void SelectPetLvUpBtn() {
		SetPetStatus(PopupPetBases, PopupPetEnt, ++PopupPetMaxLv);
	}

	public void SelectPetLvDownBtn() {
		SetPetStatus(PopupPetBases, PopupPetEnt, --PopupPetMaxLv);
	}

	public void SelectPetPowerUpBtn() {
		SetPetStatus(PopupPetBases, ++PopupPetEnt, PopupPetMaxLv);
	}

	public void SelectPetPowerDownBtn() {
		SetPetStatus(PopupPetBases, --PopupPetEnt, PopupPetMaxLv);
	}

	/// <summary>
	/// Shows a pet skill's title and explanation in a small popup placed beside the pressed button.
	/// </summary>
	private void SelectPetSkillSmallPopupBtn(int _uidx)
	{
		ServerCommon.DataTables.Pets.PetAbilityPrime temp = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(_uidx);
		string skillName = temp.title;
		string skillinfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(_uidx);
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillName, string.Empty, skillinfo, transform.position, UIButton.current.transform.position + new Vector3(-1f, 0.2f, 0f), 1);
	}

	/// <summary>
	/// Writes a pet skill's title and explanation into the labels cached by SetPetPopup.
	/// </summary>
	private void SelectPetSkillIconTouch(int _uidx) {
		ServerCommon.DataTables.Pets.PetAbilityPrime temp = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime (_uidx);
		string skillName = temp.title;
		string skillinfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain (_uidx);
		petSkillName.text = skillName;
		petSkillExplain.text = skillinfo;
	}

	#endregion

	/// <summary>
	/// Reads popup_idx, so it must run after SetHeroStatus. The level steppers show from grade 6
	/// up, the same limit below which SetHeroStatus resets bonus levels to 0.
	/// </summary>
	void CheckWakeUpHeroLvUpDownBtn( )
	{
		ServerCommon.DataTables.HeroTable HeroTable = TableManagerCS.instance.HeroTable;
		if ( HeroTable != null)
		{
			int MinAwakenGrade = HeroTable.FindHeroBase(popup_idx).grade;
			if ( MinAwakenGrade < 6 )
			{
				Up_LevelBtn.SetActive( false) ;
				Down_LevelBtn.SetActive( false) ;
			}
			else
			{
				Up_LevelBtn.SetActive( true ) ;
				Down_LevelBtn.SetActive ( true ) ;
			}
		}
	}

	public void SelectPetAwakenSkillBtn() {
		OpenPetAwakenSkillPopup();
	}

	/// <summary>
	/// Marks a popup as open, clears small popups, shows the list and scrolls it to the top. The
	/// list is built only on the first open, from PetSkillThirdTable, with name and explanation
	/// text taken from ParseCSVToString of each row's ids.
	/// </summary>
	void OpenPetAwakenSkillPopup() {
		bOpenPopup = true;
		PopupManager.instance.RemoveSmallPops ();
		PetAwakenSkillPopup.SetActive(true);
		PetAwakenSkillPopup.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		Transform grid = PetAwakenSkillPopup.transform.FindChild("Scroll View/Grid");
		if(grid.childCount > 0)
			return;

		GameObject temp = null;
		for(int i=0; i< TableManagerCS.instance.PetSkillThirdTable.skillList.Count; i++) { 
			temp = NGUITools.AddChild(grid.gameObject, tPassiveDic);
			temp.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.PetSkillThirdTable.skillList[i].g_idx);
			int name_csv = TableManagerCS.instance.PetSkillThirdTable.skillList[i].name_csv;
			int explain_csv = TableManagerCS.instance.PetSkillThirdTable.skillList[i].explain_csv;
			temp.transform.FindChild("skill_name").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(name_csv);
			temp.transform.FindChild("skill_info").GetComponent<UILabel>().text = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(explain_csv);
		}
	}

	/// <summary>
	/// Closes only the awaken skill list and leaves bOpenPopup set, so the pet popup behind it
	/// still blocks Escape.
	/// </summary>
	public void SelectPetAwakenSkillListClosePopup()
	{
		PopupManager.instance.RemoveSmallPops ();
		if (PetAwakenSkillPopup.activeSelf) {
			PetAwakenSkillPopup.SetActive (false);
		}
	}

	/// <summary>
	/// Passes the race string of the shown hero to PopupManager, which opens the race information
	/// popup.
	/// </summary>
	public void SelectHerolRaceInfo( string Race )
	{
		PopupManager.instance.MakeCharacterDetailRaceInfoPopup(Race);
	}

	public void SelectHeroRoleTypeInfo(ServerCommon.HeroCombatRoleType HeroType)
	{
		PopupManager.instance.MakeCharacterDetailRoleTypeInfoPopup(HeroType);
	}
}
