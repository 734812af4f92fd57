/*
 * Drives the arena defense team setup screen. Awake builds hero and pet storage grids from the
 * UIController's owned lists, then restores the saved defense slots, auto-skill order and toggle
 * from UIController fields. Taps on storage, slot and auto-skill icons move companions into the
 * hero slots and the single pet slot. Every change is written back into UIController, so the
 * choice persists after this screen closes. Icon GameObject names carry the companion's manidx as
 * text, with "0" for an empty slot, and handlers parse them to look companions up. Confirming
 * sends the slots and skill order through NetworkCS, and the networkRev coroutine polls for the
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;   // list
using System; // sort

using ServerCommon;
using ServerCommon.WorldArena;
using ServerCommon.DataTables;



/// <summary>
/// Expects TeamIconObjs to have five entries and PetIconObjs one, matching the fixed arrays below.
/// initTeamIcons fills only as many companion entries as there are icons, while later loops read
/// idx on every entry.
/// </summary>
public class ArenaDefenseSettingUI : MonoBehaviour
{

	//---------------------------
	//Inspector에서 정의
	//---------------------------	
	public Transform[] TeamIconObjs;
	public Transform[] PetIconObjs;					
	public TweenPosition AutoSkillPos;			
	public TweenAlpha AutoSkillOn;							
	public TweenAlpha AutoSkillOff;			
	public GameObject AutoSkillTouching;											
	public Transform[] AutoSkillIconObjs;
	public GameObject AutoSkillIconTouchUnable;						
	public UIScrollView StorageScrollView;
	public UIGrid StorageGrid;
	public UIScrollView PetStorageScrollView;
	public UIGrid PetStorageGrid;

    public GameObject HeroOffObj;
    public GameObject PetOffObj;
    public GameObject HeroGridBorad;
    public GameObject PetGridBorad;
    public GameObject NoPetLabel;

	// [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
	private GameObject tIconArena;
	
	//---------------------------
	//Script에서 정의
	//---------------------------
	[HideInInspector]public bool bSmallPopup = false;

	/// <summary>
	/// Five hero slots. An entry whose idx is 0 counts as empty throughout, and index i becomes
	/// slotidx i+1 in the server request.
	/// </summary>
	private HeroCompanion[] TeamHeroCompanions = new HeroCompanion[5];	// 영웅아이콘 캐릭터정보
	/// <summary>
	/// Single pet slot. selectEquipPetMemberBtn always fills index 0, so equipping another pet
	/// replaces this one.
	/// </summary>
	private ServerCommon.Pets.PetCompanion[] PetCompanions = new ServerCommon.Pets.PetCompanion[1];	// 소환수아이콘 캐릭터정보
	private UIController _uiController;
	private bool bNoHavePet;

	/// <summary>
	/// Auto-skill cast order shown on AutoSkillIconObjs. equipTeamIcon appends newly equipped
	/// heroes, and unequipping removes the first entry with the same manidx. The swap logic
	/// reorders it, and its final order becomes skillOrders in the request.
	/// </summary>
	private List<HeroCompanion> TeamAutoSkillCompanionList = new List<HeroCompanion>();	// 연출패킷 캐릭정보
	private bool bAutoSkill;
	/// <summary>
	/// True while the swap arrows are shown, meaning the next auto-skill icon tap completes a swap
	/// with PrevAutoSkillCompanion.
	/// </summary>
	private bool bSelectListIcon = false;
	private GameObject tArenaSelectArrow;
	private HeroCompanion equipMemberHeroCompanion = new HeroCompanion();
	/// <summary>
	/// First hero tapped in an auto-skill swap; it is reset to a fresh HeroCompanion after each
	/// swap completes.
	/// </summary>
	private HeroCompanion PrevAutoSkillCompanion = new HeroCompanion();




	//---------------------------
	//파라미터
	//---------------------------
	private List<object> packet = new List<object>();
	/// <summary>
	/// Response text for the pending request. Null means no reply has arrived yet.
	/// </summary>
	private string RevParam = null;
	private void RevDelegate(ref string param) { RevParam = param; }



	//---------------------------
	//통신 처리
	//---------------------------
	private IEnumerator networkRev(PacketType _pType)
	{		
		// Polls once per frame until RevDelegate stores the reply; while no reply arrives the
		// coroutine keeps waiting.
		do { yield return null; } while(RevParam == null);
		
		
		// A ResultValue of 0 is the success path. Any other value goes to CheckNetworkError and
		// the reply body is not parsed.
		if(NetworkCS.ResultValue == 0){
			switch(_pType)
			{
			case PacketType.WorldArena_SetDefenseTeamRequestParameter:
				{
					WorldArena_SetDefenseTeamResultParameter res = Newtonsoft.Json.JsonConvert.DeserializeObject<WorldArena_SetDefenseTeamResultParameter>(RevParam);
					// The returned overview and extension info are stored in
					// WorldArena_EnterResult, which SelectOpenCurrentTeamPopupBtn reads. The
					// current-team popup therefore reflects the team just saved.
					_uiController.WorldArena_EnterResult.defenseteam_overview = res.defenseteam_overview;
					_uiController.WorldArena_EnterResult.defenseTeamExtInfo = res.arenaTeamExtInfo;
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Arena", 158));	// 수비팀이 정상적으로 설정되었습니다.
				}
				break;
			}
		}else{
			NetworkCS.CheckNetworkError(null);
		}
		
		// Cleared on both the success and error paths, so the next request waits for its own reply
		// instead of reading this one.
		RevParam = null;
	}










	
	//---------------------------
	//준비 이벤트
	//---------------------------	
	void Awake()
	{
		try{
			// If UIController cannot be found, the exception is swallowed and Awake continues;
			// initMenuUI below reads _uiController.
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}catch(Exception){
			// 씬마다 오브젝트가 존재하여 예외사항이 많음.
			// 에러발생을 방지하기 위해 이렇게 처리. (except type 으로 처리)
		}

		// [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
		tIconArena = Resmanager.Load("UI/Icon/New_IconArena", "prefab") as GameObject;
		// Both prefabs are loaded before initMenuUI, because storage icons are instantiated from
		// tIconArena during it. The arrow prefab is used only when an auto-skill swap starts.
		tArenaSelectArrow = Resmanager.Load("UI/ListItem/New_ArenaSelectArrow", "prefab") as GameObject;

		initMenuUI();
	}
	void Start()
	{
		// Back button rebinding is deferred by one frame inside SetBackBtn.
		StartCoroutine(SetBackBtn());

        // Starts the arena-defense tutorial when CheckTutorial returns false for it.
        if (TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.Arena_Defense) == false)
            TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.Arena_Defense, null);
	}





	//---------------------------
	//기능 구현
	//---------------------------
	void initMenuUI()
	{
		// Order matters. Slots are reset and storage grids built first, because the restore loops
		// below search grid children by name and write into the reset slots.
		initTeamIcons();
		initStorageIcons();
        initPetStorageIcons();
		// Runs while every slot is still empty, so it forces auto-skill off and shows the
		// AutoSkillTouching blocker. setTeamAutoSkillIcons below refreshes this only when a saved
		// order exists.
		initTeamAutoSkillIcons();
		
		Transform tIcon = null;
		// Restores each saved slot i into the same slot i by matching its manidx against storage
		// icon names. A saved hero that is no longer owned, or whose idx no longer matches, is
		// skipped and the slot stays empty. equipTeamIcon appends each restored hero to
		// TeamAutoSkillCompanionList.
		for(int i=0; i<_uiController.ArenaDefenseSetHeroCompanions.Length ; i++)
		{
			for (int k=0; k<StorageGrid.transform.childCount; k++)
			{
				tIcon = StorageGrid.transform.GetChild(k);
				
				if(_uiController.ArenaDefenseSetHeroCompanions[i].manidx == long.Parse(tIcon.name))
				{
					if(isCheckGetHero(_uiController.ArenaDefenseSetHeroCompanions[i].idx, _uiController.ArenaDefenseSetHeroCompanions[i].manidx) == true)
					{
						equipStorageIcon(i, tIcon.gameObject, _uiController.ArenaDefenseSetHeroCompanions[i], true);
						equipTeamIcon(i, _uiController.ArenaDefenseSetHeroCompanions[i], true);
					}
					break;
				}
			}
		}

        // Pets are restored without the ownership check used for heroes. A saved pet with no
        // matching storage icon simply leaves the slot empty.
        for (int i = 0; i< _uiController.ArenaDefenseSetPetCompanions.Length; i++)
        {
            for (int k = 0; k < PetStorageGrid.transform.childCount; k++)
            {
                tIcon = PetStorageGrid.transform.GetChild(k);

                if (_uiController.ArenaDefenseSetPetCompanions[i].manidx == long.Parse(tIcon.name))
                {
                    equipPetStorageIcon(i, tIcon.gameObject, _uiController.ArenaDefenseSetPetCompanions[i], true);
                    equipPetIcon(i, _uiController.ArenaDefenseSetPetCompanions[i], true);
                    break;
                }
            }
        }
		
		// When a saved order exists, it replaces the equip-order list built above, keeping only
		// heroes that isCheckGetHero still confirms. The saved toggle is then reapplied. With no
		// saved order, the list keeps slot order and the toggle stays off from the earlier reset.
		if(_uiController.ArenaDefenseSetAutoSkillCompanionList.Count > 0)
		{
			TeamAutoSkillCompanionList.Clear();
			// [T1060] 영웅정보 없을때 에러.
			for(int i = 0; i < _uiController.ArenaDefenseSetAutoSkillCompanionList.Count; i++)
			{
				if(isCheckGetHero(_uiController.ArenaDefenseSetAutoSkillCompanionList[i].idx, _uiController.ArenaDefenseSetAutoSkillCompanionList[i].manidx) == true)
				{
					TeamAutoSkillCompanionList.Add(_uiController.ArenaDefenseSetAutoSkillCompanionList[i]);
				}
			}
			setTeamAutoSkillIcons();
			
			changeAutoSkillOnOff(_uiController.bArenaDefenseSetAutoSkill);
		}
	}
	void initTeamIcons()
	{
		// Every slot starts as a fresh companion so that the idx checks elsewhere see it as empty.
		for(int i=0; i<TeamIconObjs.Length; i++){	// initTeamCompanions
			TeamHeroCompanions[i] = new HeroCompanion();
		}
        for (int i = 0; i < PetIconObjs.Length; i++)
        {	// initTeamCompanions
            PetCompanions[i] = new ServerCommon.Pets.PetCompanion();
        }
		for(int i=0; i<TeamIconObjs.Length ; i++)
		{			
			// An icon name of "0" marks an empty slot; selectTeamIconBtn returns when the name
			// parses to 0 or less.
			TeamIconObjs[i].name = "0";					
			TeamIconObjs[i].FindChild("off").gameObject.SetActive(true);	// Visible Off				
			// Each slot button routes to selectTeamIconBtn, which identifies the tapped slot
			// through UIButton.current and its name.
			TeamIconObjs[i].GetComponent<UIButton>().onClick.Clear();	// init Touch Event
			EventDelegate.Set(TeamIconObjs[i].GetComponent<UIButton>().onClick, selectTeamIconBtn);					
		}

        for (int i = 0; i < PetIconObjs.Length; i++)
        {
            PetIconObjs[i].name = "0";
            PetIconObjs[i].FindChild("off").gameObject.SetActive(true);	// Visible Off				
            PetIconObjs[i].GetComponent<UIButton>().onClick.Clear();	// init Touch Event
            EventDelegate.Set(PetIconObjs[i].GetComponent<UIButton>().onClick, selectPetIconBtn);
        }
	}	
	/// <summary>
	/// Resets the auto-skill strip: every icon is locked, its texture cleared and its name set to
	/// "0", and each tap routes to selectEquipAutoSkillBtn. With no heroes equipped, auto-skill is
	/// switched off and AutoSkillTouching blocks the strip.
	/// </summary>
	void initTeamAutoSkillIcons()
	{
		// Visible Unable Touch	
		if(isEmptyHeroes())
		{
			changeAutoSkillOnOff(false);
			AutoSkillTouching.SetActive(true);
		}
		else
		{
			AutoSkillTouching.SetActive(false);
		}
        for (int i = 0; i < AutoSkillIconObjs.Length; i++)
        {
			AutoSkillIconObjs[i].name = "0";					
			AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);	// <Icon4> Visible Off				
			AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;		// <Icon4> Texture null
			AutoSkillIconObjs[i].GetComponent<UIButton>().onClick.Clear();	// init Touch Event
			EventDelegate.Set(AutoSkillIconObjs[i].GetComponent<UIButton>().onClick, selectEquipAutoSkillBtn);	
        }
	}	
	void initStorageIcons()
	{
		GameObject _obj = null;
		HeroCompanion _hero = null;
		HeroBases _heroBase = null;
		
		// Adds one storage icon per owned hero, named by manidx. sortByHero, the Check toggles and
		// the restore loops all rely on that name parsing back to the hero's manidx.
		for(int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
		{
			_hero = _uiController.GetHeroList.heroes[i];
			_heroBase = searchHeroBases(_hero.idx);
            
            // [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
            _obj = NGUITools.AddChild(StorageGrid.gameObject, tIconArena);
			_obj.name = _hero.manidx.ToString();

			setHeroIcon(_obj, _hero);

			_obj.transform.FindChild("Check").gameObject.SetActive(false);
			_obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(_heroBase.grade);
			// Touch Event
			_obj.transform.GetComponent<UIButton>().onClick.Clear();
			EventDelegate.Set(_obj.transform.GetComponent<UIButton>().onClick, selectEquipTeamMemberBtn);
		}
		// A custom sort makes Reposition order the children with sortByHero. ResetPosition then
		// scrolls the view back to its start.
		StorageGrid.sorting = UIGrid.Sorting.Custom;
		StorageGrid.onCustomSort = sortByHero;
		StorageGrid.Reposition();
		StorageScrollView.ResetPosition();	
	}
    void initPetStorageIcons()
    {
        GameObject _obj = null;
        ServerCommon.Pets.PetCompanion _hero = null;
        ServerCommon.DataTables.Pets.PetPrime _heroBase = null;

        // Stored for PetGridBtn, which shows NoPetLabel only when the pet list was empty at load.
        bNoHavePet = (_uiController.GetEnterLobby.petList.Count == 0);
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; i++)
        {
            _hero = _uiController.GetEnterLobby.petList[i];
            _heroBase = searchPetBases(_hero.idx);

            // Pet icons reuse the hero icon prefab; setPetIcon hides the parts that only heroes
            // use.
            _obj = NGUITools.AddChild(PetStorageGrid.gameObject, tIconArena);
            _obj.name = _hero.manidx.ToString();

            setPetIcon(_obj, _hero);

            _obj.transform.FindChild("Check").gameObject.SetActive(false);
            _obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(_heroBase.grade);
            // Touch Event
            _obj.transform.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(_obj.transform.GetComponent<UIButton>().onClick, selectEquipPetMemberBtn);
        }
        PetStorageGrid.sorting = UIGrid.Sorting.Custom;
        PetStorageGrid.onCustomSort = sortByPet;
        PetStorageGrid.Reposition();
        PetStorageScrollView.ResetPosition();
    }
	/// <summary>
	/// Rebuilds the strip from TeamAutoSkillCompanionList. All icons are reset first; then icon i
	/// shows hero i with its costume texture and takes its manidx as name. Finally the list is
	/// copied into UIController so the order persists. Callers must update the list before calling,
	/// as equipHero does.
	/// </summary>
	void setTeamAutoSkillIcons()
	{
		// Visible Unable Touch
		if(isEmptyHeroes())
		{
			changeAutoSkillOnOff(false);
			AutoSkillTouching.SetActive(true);
		}
		else
		{
			AutoSkillTouching.SetActive(false);
		}
		for(int i=0; i<AutoSkillIconObjs.Length; i++){
			AutoSkillIconObjs[i].name = "0";					
			AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);	// <Icon4> Visible Off
			AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;		// <Icon4> Texture null
		}
		
		string _iconName = null;
		// Index i of the list drives icon i, so icon position follows list position.
		for(int i=0; i<TeamAutoSkillCompanionList.Count; i++){
			AutoSkillIconObjs[i].name = TeamAutoSkillCompanionList[i].manidx.ToString();
			_iconName = ManagerCS.instance.GetHeroCostumeIcon(TeamAutoSkillCompanionList[i].idx, TeamAutoSkillCompanionList[i].costidx, TeamAutoSkillCompanionList[i].cosmanidx);
			AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _iconName);		// <Icon4> Texture
			AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(false);	// <Icon4> Visible Off
		}
		
		// Copied element by element into the UIController list rather than handing it the local
		// list object.
		_uiController.ArenaDefenseSetAutoSkillCompanionList.Clear();
		for(int i=0; i<TeamAutoSkillCompanionList.Count; i++){
			_uiController.ArenaDefenseSetAutoSkillCompanionList.Add(TeamAutoSkillCompanionList[i]);
		}
	}	
	/// <summary>
	/// Fills a storage or slot icon with the costume texture, level text, special or training step,
	/// transcendence star and synastry mark.
	/// </summary>
	void setHeroIcon(GameObject obj, HeroCompanion hero)
	{
		HeroBases _heroBase = searchHeroBases(hero.idx);
		string _iconName = ManagerCS.instance.GetHeroCostumeIcon(hero.idx, hero.costidx, hero.cosmanidx);	
		obj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _iconName);
		obj.transform.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, hero.lv);
		
		// 특별무공을 한단계라도 올렸으면 특별무공 Lv 표시
		if (hero.specialStep > 0)
		{
			// '훈' 글씨 숨김
			obj.transform.FindChild("Strong").gameObject.SetActive(false);
			// 특별무공 정보 표시
			obj.transform.FindChild("specialpowerLv").gameObject.SetActive(true);
			// The label shows the combined step. For example, entStep 5 with specialStep 2
			// displays 7.
			obj.transform.FindChild("specialpowerLv").GetComponent<UILabel>().text = (hero.entStep + hero.specialStep).ToString();
		}
		else
		{
			// 특별무공 정보 숨김
			obj.transform.FindChild("specialpowerLv").gameObject.SetActive(false);
			// 훈련단계 표시
			if(hero.entStep > 0){
				obj.transform.FindChild("Strong").gameObject.SetActive(true);
				obj.transform.FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, hero.entStep);
			}else{
				obj.transform.FindChild("Strong").gameObject.SetActive(false);
			}
		}
		
		// [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
		obj.transform.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hero.maxlv, _heroBase.grade);		
        // MakePixelPerfect resizes the sprite to the size of the newly chosen star sprite.
        obj.transform.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
		obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(_heroBase.grade);
		// Hidden first and shown only when the base has a non-zero synastry value, so a reused
		// icon does not keep a previous hero's mark.
		obj.transform.FindChild("Synastry").gameObject.SetActive(false);
		if( _heroBase.hero_synastry != 0 )
		{
			obj.transform.FindChild("Synastry").gameObject.SetActive(true);					
			obj.transform.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_heroBase.hero_synastry);			
		}
	}

    void setPetIcon(GameObject obj, ServerCommon.Pets.PetCompanion pet)
    {
        ServerCommon.DataTables.Pets.PetPrime _heroBase = searchPetBases(pet.idx);
        // Pet textures are looked up by the base's g_index rather than through a costume icon.
        string _iconName = _heroBase.g_index;
        obj.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _iconName);
        obj.transform.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, pet.lv);

        // 초월단계
        if (pet.entStep <= 0)
        {
            obj.transform.FindChild("Strong").gameObject.SetActive(false);
        }
        else
        {
            obj.transform.FindChild("Strong").gameObject.SetActive(true);
            obj.transform.FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, pet.entStep);
        }

        // [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
        obj.transform.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, pet.maxlv, _heroBase.grade);
        obj.transform.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
        obj.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(_heroBase.grade);

        // The null check lets this method run on icons that have no Synastry child.
        if (obj.transform.FindChild("Synastry") != null)
        {
            obj.transform.FindChild("Synastry").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Single entry point for hero equip changes. It updates the storage icon, the slot and the
	/// auto-skill list first, then refreshes the strip from that updated list. Last, it writes the
	/// slot back to UIController. After an unequip, the slot holds a fresh empty companion.
	/// </summary>
	void equipHero(int index, GameObject obj, HeroCompanion hero, bool equip)
	{
		equipStorageIcon(index, obj, hero, equip);
		equipTeamIcon(index, hero, equip);	
		setTeamAutoSkillIcons();
		
		// Setting Call to UIController
		_uiController.ArenaDefenseSetHeroCompanions[index] = TeamHeroCompanions[index];
	}

    /// <summary>
    /// Pet counterpart of equipHero. There is no pet order strip to refresh.
    /// </summary>
    void equipPet(int index, GameObject obj, ServerCommon.Pets.PetCompanion pet, bool equip)
    {
        equipPetStorageIcon(index, obj, pet, equip);
        equipPetIcon(index, pet, equip);

        // Setting Call to UIController
        _uiController.ArenaDefenseSetPetCompanions[index] = PetCompanions[index];
    }

	/// <summary>
	/// Check marks the storage icon as placed in the team. Other copies of the same hero type get
	/// their un overlay shown on equip and hidden on unequip.
	/// </summary>
	void equipStorageIcon(int index, GameObject obj, HeroCompanion hero, bool equip)
	{
		if(equip){
			obj.transform.FindChild("Check").gameObject.SetActive(true);
			onRepeatEquipStorageIcons(hero);	//중복장착 전부 장착
			setHeroIcon(obj, hero);
		}else{
			obj.transform.FindChild("Check").gameObject.SetActive(false);
			offRepeatEquipStorageIcons(hero);   //중복장착 취소
		}
	}

    /// <summary>
    /// Every pet Check is cleared first, so only the newly equipped pet shows as selected, matching
    /// the single pet slot.
    /// </summary>
    void equipPetStorageIcon(int index, GameObject obj, ServerCommon.Pets.PetCompanion pet, bool equip)
    {
        if (equip)
        {
            onRepeatEquipPetStorageIcons();  //중복장착 전부 장착
            obj.transform.FindChild("Check").gameObject.SetActive(true);
            setPetIcon(obj, pet);
        }
        else
        {
            obj.transform.FindChild("Check").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Equipping stores the companion object in the slot and appends it to the auto-skill list.
	/// Unequipping removes only the first list entry with the same manidx.
	/// </summary>
	void equipTeamIcon(int index, HeroCompanion hero, bool equip)
	{
		if(equip){
			TeamHeroCompanions[index] = hero;
			TeamAutoSkillCompanionList.Add(hero);
			TeamIconObjs[index].name = hero.manidx.ToString();						
			TeamIconObjs[index].FindChild("off").gameObject.SetActive(false);	// Visible Off
			setHeroIcon(TeamIconObjs[index].gameObject, hero);		
		}else{
			TeamHeroCompanions[index] = new HeroCompanion();
			
			for(int i = 0; i < TeamAutoSkillCompanionList.Count; i++){
				if(TeamAutoSkillCompanionList[i].manidx == hero.manidx){
					TeamAutoSkillCompanionList.Remove(TeamAutoSkillCompanionList[i]);
					break;
				}
			}
			TeamIconObjs[index].name = "0";						
			TeamIconObjs[index].FindChild("off").gameObject.SetActive(true);	// Visible Off
		}
	}

	void equipPetIcon(int index, ServerCommon.Pets.PetCompanion pet, bool equip)
	{
        if (equip)
        {
            PetCompanions[index] = pet;
            PetIconObjs[index].name = pet.manidx.ToString();
            PetIconObjs[index].FindChild("off").gameObject.SetActive(false);	// Visible Off
            setPetIcon(PetIconObjs[index].gameObject, pet);
        }
        else
        {
            PetCompanions[index] = new ServerCommon.Pets.PetCompanion();
            PetIconObjs[index].name = "0";
            PetIconObjs[index].FindChild("off").gameObject.SetActive(true);	// Visible Off
        }
	}

	/// <summary>
	/// Swaps PrevAutoSkillCompanion and hero in the list. Example: list A, B, C with Prev A and
	/// hero C gives tempIndex 0 and tempTeamIndex 2, so the list becomes C, B, A. An index whose
	/// manidx is not found stays 0.
	/// </summary>
	void equipAutoSkillIcon(HeroCompanion hero)
	{
		int tempIndex =0, tempTeamIndex =0;
		
		for(int i=0; i<TeamAutoSkillCompanionList.Count; i++){
			if(PrevAutoSkillCompanion.manidx == TeamAutoSkillCompanionList[i].manidx){
				tempIndex = i;
			}
			if(hero.manidx == TeamAutoSkillCompanionList[i].manidx){
				tempTeamIndex = i;
			}
		}
		TeamAutoSkillCompanionList[tempIndex] = hero;
		TeamAutoSkillCompanionList[tempTeamIndex] = PrevAutoSkillCompanion;

		// Reset so the next swap starts from a fresh selection.
		PrevAutoSkillCompanion = new HeroCompanion();
	}
	
	/// <summary>
	/// Shows the un overlay on every other owned copy of the same hero type, matched by equal idx
	/// and different manidx. The tapped icon's own overlay is left unchanged.
	/// </summary>
	void onRepeatEquipStorageIcons(HeroCompanion hero)
	{
		Transform tIcon = null;
		HeroCompanion _hero = null;
		
		for (int i=0; i<StorageGrid.transform.childCount; i++){
			tIcon = StorageGrid.transform.GetChild(i);
			_hero = searchHSIdx(long.Parse(tIcon.name));
			if(_hero.idx == hero.idx && _hero.manidx != hero.manidx){
				tIcon.FindChild("un").gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Clears Check on all pet icons, so after the caller marks one, at most one pet shows as
    /// selected.
    /// </summary>
    void onRepeatEquipPetStorageIcons()
    {
        Transform tIcon = null;

        for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
        {
            tIcon = PetStorageGrid.transform.GetChild(i);
            tIcon.FindChild("Check").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Hides un on every icon of the same hero type, including the icon being unequipped.
	/// </summary>
	void offRepeatEquipStorageIcons(HeroCompanion hero)
	{
		Transform tIcon = null;
		HeroCompanion _hero = null;
		
		for (int i=0; i<StorageGrid.transform.childCount; i++){
			tIcon = StorageGrid.transform.GetChild(i);
			_hero = searchHSIdx(long.Parse(tIcon.name));
			if(_hero.idx == hero.idx && tIcon.FindChild("un").gameObject.activeInHierarchy){
				tIcon.FindChild("un").gameObject.SetActive(false);
			}
		}
	}

	void offRepeatEquipPetStorageIcons(ServerCommon.Pets.PetCompanion pet)
	{
        Transform tIcon = null;
        ServerCommon.Pets.PetCompanion _pet = null;

        for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
        {
            tIcon = PetStorageGrid.transform.GetChild(i);
            _pet = searchPetHSIdx(long.Parse(tIcon.name));
            if (_pet.idx == pet.idx && tIcon.FindChild("un").gameObject.activeInHierarchy)
            {
                tIcon.FindChild("un").gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Tweens play forward for on and in reverse for off, and AutoSkillIconTouchUnable covers the
	/// strip whenever auto-skill is off. Callers persist bAutoSkill into UIController themselves.
	/// </summary>
	void changeAutoSkillOnOff(bool _active)
	{
		bAutoSkill = _active;
		
		if(bAutoSkill)
		{
			AutoSkillPos.PlayForward();
			AutoSkillOn.PlayForward();
			AutoSkillOff.PlayForward();
			
			AutoSkillIconTouchUnable.SetActive(false);
		}
		else
		{
			AutoSkillPos.PlayReverse();
			AutoSkillOn.PlayReverse();
			AutoSkillOff.PlayReverse();
			
			AutoSkillIconTouchUnable.SetActive(true);
		}
	}




	
	//---------------------------
	//검사 체크
	//---------------------------
	bool isEmptyHeroes()					// 장착된 영웅 없으면 true
	{
		// True only when every slot's idx is 0. It is used to block saving and to lock the
		// auto-skill strip.
		bool result = false;
		
		int _tempCount= 0;
		for(int i=0; i<TeamHeroCompanions.Length; i++){
			if(TeamHeroCompanions[i].idx == 0){
				_tempCount++;
			}
		}
		if(_tempCount >= TeamHeroCompanions.Length) {
			result = true;
		}
		
		return result;	
	}
	bool isFullHeroes()					// 영웅 모두 장착되면 true
	{
		// True when all five slots have a non-zero idx; selectEquipTeamMemberBtn then refuses
		// heroes not already in the team.
		bool result = false;
		
		int _tempCount= 0;
		for(int i=0; i<TeamHeroCompanions.Length; i++){
			if(TeamHeroCompanions[i].idx != 0){
				_tempCount++;
			}
		}
		if(_tempCount >= TeamHeroCompanions.Length){
			result = true;
		}
		
		return result;	
	}
	
	/// <summary>
	/// Matches by manidx, so another copy of the same hero type does not count as equipped.
	/// </summary>
	bool isEquipTeam(long _manidx)		// 입력된 idx가 이미 장착되어져 있으면 true
	{	
		for(int i=0; i<TeamHeroCompanions.Length; i++){
			if(TeamHeroCompanions[i].manidx == _manidx){
				return true;
			}
		}
	
		return false;
	}






	//---------------------------
	//서브 함수
	//---------------------------
	HeroCompanion searchHSIdx(long hsidx)
	{
		// Returns null when no owned hero has this manidx; callers read fields on the result
		// directly.
		return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
	}

    ServerCommon.Pets.PetCompanion searchPetHSIdx(long hsidx)
    {
        return _uiController.GetEnterLobby.petList.Find(row => row.manidx == hsidx);
    }

	HeroBases searchHeroBases(int _idx)
	{
        return TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
	}

    ServerCommon.DataTables.Pets.PetPrime searchPetBases(int _idx)
    {
        return TableManagerCS.instance.PetTable.FindPetBase(_idx);
    }
	
	/// <summary>
	/// Storage order is grade descending, then level descending, then training step descending,
	/// then idx and manidx ascending. Negating CompareTo reverses the first three keys. Example:
	/// equal grades with levels 30 and 40 give -(30.CompareTo(40)) = 1, so the level 40 hero sorts
	/// first.
	/// </summary>
	int sortByHero(Transform a, Transform b)
	{		
		long i = long.Parse(a.name);			// 현재 hsidx
		long j = long.Parse(b.name);         // 체크 hsidx
		
		HeroCompanion gh = searchHSIdx(i);	
		HeroCompanion ch = searchHSIdx(j);
		
		int _gradeA = TableManagerCS.instance.HeroTable.GetGrade(gh.idx);
		int _gradeB = TableManagerCS.instance.HeroTable.GetGrade(ch.idx);
		
		if (_gradeA.Equals(_gradeB)){
			if (gh.lv.Equals(ch.lv)){
				if (gh.entStep.Equals(ch.entStep)){
					if (gh.idx.Equals(ch.idx)){
						return gh.manidx.CompareTo(ch.manidx);
					}
					return gh.idx.CompareTo(ch.idx);
				}
				return -gh.entStep.CompareTo(ch.entStep);
			}	
			return -gh.lv.CompareTo(ch.lv);
		}	
		return -_gradeA.CompareTo(_gradeB);
	}

    int sortByPet(Transform a, Transform b)
    {
        long i = long.Parse(a.name);			// 현재 hsidx
        long j = long.Parse(b.name);         // 체크 hsidx

        ServerCommon.Pets.PetCompanion heroA = searchPetHSIdx(i);
        ServerCommon.Pets.PetCompanion heroB = searchPetHSIdx(j);

        // Grade is read directly from PetTable.bases by uidx instead of through searchPetBases.
        int _gradeA = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == heroA.idx).grade;
        int _gradeB = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == heroB.idx).grade;

        if (_gradeA.Equals(_gradeB))
        {
            if (heroA.lv.Equals(heroB.lv))
            {
                if (heroA.entStep.Equals(heroB.entStep))
                {
                    if (heroA.idx.Equals(heroB.idx))
                    {
                        return heroA.manidx.CompareTo(heroB.manidx);
                    }
                    return heroA.idx.CompareTo(heroB.idx);
                }
                return -heroA.entStep.CompareTo(heroB.entStep);
            }
            return -heroA.lv.CompareTo(heroB.lv);
        }
        return -_gradeA.CompareTo(_gradeB);
    }


	/// <summary>
	/// Waits one frame, then clears the shared back button's handlers and binds SelectBackBtn. The
	/// binding therefore happens after Start has returned.
	/// </summary>
	IEnumerator SetBackBtn()
	{
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}
	
	public void SelectBackBtn()
	{
		_uiController.PopUI();
	}

	/// <summary>
	/// Any pending swap selection is cancelled before toggling, and the new state is mirrored into
	/// UIController.
	/// </summary>
	public void SelectAutoSkillBtn()
	{
		if(bSelectListIcon)
			setVisibleAutoSkillIconArrow(false);
		
		changeAutoSkillOnOff(!bAutoSkill);
		_uiController.bArenaDefenseSetAutoSkill = bAutoSkill;
	}

    // [T1194] 아레나 수비팀 설정 완료시 확인 팝업창 출력.
	public void SelectSetDefenseTeamBtn()
	{
		// At least one hero is required; otherwise the OK button of the confirm popup calls
		// requestToServerDefenseTeamInfo.
		if(isEmptyHeroes()){
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Arena", 155));		// 수비팀은 적어도 1명입니다.
		}else{
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 157), requestToServerDefenseTeamInfo);		// 수비팀을 설정하시겠습니까?)
		}
	}

	public void SelectOpenCurrentTeamPopupBtn()	// [T1045] 팝업합치기_아이콘보유현황 자동업그레이드 되어서 추가함.
	{
		PopupManager.instance.MakeArenaTeamInfoPopup(SSLocalization.Format("Arena", 136), _uiController.WorldArena_EnterResult.defenseteam_overview, _uiController.WorldArena_EnterResult.defenseTeamExtInfo);
	}

	public void SelectOpenTeamBuffBtn()
	{
		// The popup opens only while the current tutorial is TutorialID.Tutorial; otherwise the
		// tap does nothing. The saved slot manidx values, empty ones included, are passed as the
		// current team.
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.Tutorial)
		{
			List<long> currentteamhero = new List<long>();
			for(int i = 0; i < _uiController.ArenaDefenseSetHeroCompanions.Length; i++)	currentteamhero.Add(_uiController.ArenaDefenseSetHeroCompanions[i].manidx);
			PopupManager.instance.MakeTeamBuffRenewalPopup(currentteamhero, TeamBuffHeroList_AutoSettingDlg, false);
		}
	}
	
	
	/// <summary>
	/// Receives hero type ids from the team-buff popup and, for each one, picks the strongest owned
	/// copy. Power is base plus logic attack, defense and max HP. Example: two owned copies scoring
	/// 900 and 1200 put the 1200 copy at that position. A copy must strictly beat the best so far,
	/// so ties keep the earlier one.
	/// </summary>
	private void TeamBuffHeroList_AutoSettingDlg(List<int> _heroList)
	{
		// 팀버프 중복 방지 추가.
		for(int i = 0; i < _uiController.TeamBuffSetHeroCompanions.Length; i++)
		{
			// Cleared first, so positions whose id finds no owned hero stay empty.
			_uiController.TeamBuffSetHeroCompanions[i] = new HeroCompanion();
		}

        List<int> teambuffhero = _heroList;
        int count = 0;
        // Pads the list to five with -1 and counts the positive ids among the first five. The
        // selection loop then examines that many leading entries.
        for (int i = 0; i < 5; i++)
        {
            if (i >= teambuffhero.Count)
                teambuffhero.Add(-1);
            else if (teambuffhero[i] > 0)
                count++;
        }

        int maxPower = 0;
		int tempPower = 0;
        CombatUnitAbilities herobaseabil = new CombatUnitAbilities();
		CombatUnitAbilities herologicabil = new CombatUnitAbilities();
		CombatUnitAbilities herologicabil2 = new CombatUnitAbilities();
		CombatUnitAbilities heroequipmentabil = new CombatUnitAbilities();
		SupportPassiveBuff supportbuf = new SupportPassiveBuff();
		CombatUnitAbilities emptyAbil = new CombatUnitAbilities();
		for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (_uiController.GetHeroList.heroes[j].idx == teambuffhero[i])
                {
                    // The ability holders are reused, and they are reset to empty before each
                    // GetAbility call so that one hero's stats do not add to the next.
                    herobaseabil.CopyFrom(emptyAbil);
                    herologicabil.CopyFrom(emptyAbil);
					heroequipmentabil.CopyFrom(emptyAbil);
					TableManagerCS.instance.HeroTable.GetAbility(_uiController.GetHeroList.heroes[j], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, herobaseabil, herologicabil, herologicabil2, _uiController.GetEnterLobby.runes, heroequipmentabil, supportbuf, 0);
					
					tempPower = herobaseabil.atkPW + herobaseabil.defPW + herobaseabil.maxHp + herologicabil.atkPW + herologicabil.defPW + herologicabil.maxHp;

                    if(maxPower < tempPower)
                    {
                        maxPower = tempPower;
                        _uiController.TeamBuffSetHeroCompanions[i] = _uiController.GetHeroList.heroes[j];
                    }
                }
            }

            // Reset for each id so each position picks its own best copy.
            maxPower = 0;
			tempPower = 0;
        }
		
		// Applies the chosen heroes to the slots and turns auto-skill off.
		setEquipTeamBuffTeam();
	}

	public void SelectTeamManagermentUIBtn()
	{
		_uiController.ChangeUI2(UIState.TeamManagement, false);
	}

	/// <summary>
	/// Chooses which hero EquipEX opens on. It takes the most recently added hero in
	/// ArenaEquipExHeroList if it is still owned, otherwise the first filled slot. With neither,
	/// CurrentSelectUIdx stays 0 and bDetailEntryEquip stays false.
	/// </summary>
	public void SelectEquipEXUIBtn()
	{
		// [T1040] 장착단계가 기존에 입력된 영웅까지 출력되도록 변경.
		_uiController.CurrentSelectUIdx = 0;
		_uiController.bDetailEntryEquip = false;
		if(_uiController.ArenaEquipExHeroList.Count > 0)
		{
			HeroCompanion _hero = _uiController.ArenaEquipExHeroList[_uiController.ArenaEquipExHeroList.Count - 1];
			if(_hero != null && isCheckGetHero(_hero.idx, _hero.manidx) == true)
			{
				_uiController.bDetailEntryEquip = true;
				_uiController.CurrentSelectUIdx = _hero.manidx;
				
				_uiController.ChangeUI2(UIState.EquipEX, false);
				return;
			}
		}
		for(int i=0; i < TeamHeroCompanions.Length; i++){
			if(TeamHeroCompanions[i].idx != 0){
				_uiController.bDetailEntryEquip = true;
				_uiController.CurrentSelectUIdx = TeamHeroCompanions[i].manidx;
				break;
			}
		}
		
		_uiController.ChangeUI2(UIState.EquipEX, false);
	}

	void selectTeamIconBtn()
	{						
		if(bSelectListIcon)
			setVisibleAutoSkillIconArrow(false);
		
		Transform tObject = UIButton.current.transform;
		// Slot icons named "0" are empty, so tapping one returns before any sound plays.
		long _manidx = long.Parse(tObject.name);			// 타이틀 명칭으로 manidx 획득
		if(_manidx <= 0) return;
		
		// Sound Play
		SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);
		
		// Search manidx
		HeroCompanion _hero = searchHSIdx(_manidx);
		
		// Search Storage Icon
		Transform tIcon = null;
		// Finds the storage icon for this hero; tIcon is null only when the grid has no children.
		for (int i=0; i<StorageGrid.transform.childCount; i++){
			tIcon = StorageGrid.transform.GetChild(i);
			if(_hero.manidx == long.Parse(tIcon.name))
				break;
		}
		if(tIcon == null) return;
		
		
		// 입력된 인덱스 판별
		for(int i=0; i<TeamHeroCompanions.Length; i++){
			// The tapped slot's hero is removed from the EquipEX history and unequipped from the
			// slot holding it.
			if(_hero.manidx == TeamHeroCompanions[i].manidx){
                // [T1040] 장착단계가 기존에 입력된 영웅까지 출력되도록 변경.
				_uiController.ArenaEquipExHeroList.Remove(_hero);
				
				// Equip Hero
				equipHero(i, tIcon.gameObject, _hero, false);
				break;
			}
		}
	}
	
	void selectPetIconBtn()
	{
        if (bSelectListIcon)
            setVisibleAutoSkillIconArrow(false);

        Transform tObject = UIButton.current.transform;
        long _manidx = long.Parse(tObject.name);			// 타이틀 명칭으로 manidx 획득
        if (_manidx <= 0) return;

        // Sound Play
        SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);

        // Search manidx
        ServerCommon.Pets.PetCompanion _hero = searchPetHSIdx(_manidx);

        // Search Storage Icon
        Transform tIcon = null;
        for (int i = 0; i < PetStorageGrid.transform.childCount; i++)
        {
            tIcon = PetStorageGrid.transform.GetChild(i);
            if (_hero.manidx == long.Parse(tIcon.name))
                break;
        }
        if (tIcon == null) return;


        // 입력된 인덱스 판별
        for (int i = 0; i < PetCompanions.Length; i++)
        {
            if (_hero.manidx == PetCompanions[i].manidx)
            {
                // Equip Hero
                equipPet(i, tIcon.gameObject, _hero, false);
                break;
            }
        }
	}

	/// <summary>
	/// A storage tap toggles. An equipped hero is unequipped; otherwise the hero goes into the
	/// first empty slot. When the team is full, only the unequip path is allowed.
	/// </summary>
	void selectEquipTeamMemberBtn(){
		if(bSelectListIcon)
			setVisibleAutoSkillIconArrow(false);
		
		Transform storageItem = UIButton.current.transform;
		long _manidx = long.Parse(storageItem.name);
		
		// 팀이 가득찼으면 클릭 막음
		if(isFullHeroes() && !isEquipTeam(_manidx))
			return;
		
		// Sound Play
		SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);
		
		// Search manidx
		HeroCompanion _hero = searchHSIdx(_manidx);
		
		// 이미 입력된 인덱스이면.
		for(int i=0; i<TeamHeroCompanions.Length ; i++){
			if(_hero.manidx == TeamHeroCompanions[i].manidx){
                // [T1040] 장착단계가 기존에 입력된 영웅까지 출력되도록 변경.
				_uiController.ArenaEquipExHeroList.Remove(_hero);
				
				// Equip Hero
				equipHero(i, storageItem.gameObject, _hero, false);
				return;
			}
		}
		
		// 출전안된 영웅.
		for(int i=0; i<TeamHeroCompanions.Length ; i++){
			// The first slot with idx 0 receives the hero. The hero is also appended to
			// ArenaEquipExHeroList so SelectEquipEXUIBtn can open on it.
			if(TeamHeroCompanions[i].idx == 0){
				// [T1040] 장착단계가 기존에 입력된 영웅까지 출력되도록 변경.
                _uiController.ArenaEquipExHeroList.Add(_hero);
				
				// Equip Hero
				equipHero(i, storageItem.gameObject, _hero, true);
				return;
			}
		}
	}

    /// <summary>
    /// There is no full-team check here. Tapping the equipped pet unequips it, and any other pet
    /// goes into slot 0.
    /// </summary>
    void selectEquipPetMemberBtn()
    {
        if (bSelectListIcon)
            setVisibleAutoSkillIconArrow(false);

        Transform storageItem = UIButton.current.transform;
        long _manidx = long.Parse(storageItem.name);

        // Sound Play
        SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);

        // Search manidx
        ServerCommon.Pets.PetCompanion _hero = searchPetHSIdx(_manidx);

        // 이미 입력된 인덱스이면.
        for (int i = 0; i < PetCompanions.Length; i++)
        {
            if (_hero.manidx == PetCompanions[i].manidx)
            {
                // Equip Hero
                equipPet(i, storageItem.gameObject, _hero, false);
                return;
            }
        }

        // 출전안된 영웅.
        for (int i = 0; i < PetCompanions.Length; i++)
        {
            // Equip Hero
            equipPet(i, storageItem.gameObject, _hero, true);
            // Returns on the first iteration, so the new pet always lands in index 0 and replaces
            // any pet there.
            return;
        }
    }
	
	void selectEquipAutoSkillBtn(){
		// Reordering needs at least two heroes in the list. Icons named "0" are empty and are
		// ignored a few lines below.
		if(TeamAutoSkillCompanionList.Count <= 1) return;
		
		// Sound Play
		SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);
		
		
		// Search manidx
		Transform tObject = UIButton.current.transform;
		long _manidx = long.Parse(tObject.name);			// 타이틀 명칭으로 manidx 획득
		if(_manidx <= 0) return;
		
		// Sound Play
		SoundPlay.instance.Play((int)UIDefineCS.SFXDefineCS.UI_ICON_2, SOUND_TYPE.EFFECT_TYPE);
		
		// Search manidx
		HeroCompanion _hero = searchHSIdx(_manidx);
		
		// Get Selected Name
		if(bSelectListIcon){	// 타겟 선택중에 리스트에서 쨉었으면.
			
			// Tapping the already chosen hero again cancels the selection without swapping.
			if(PrevAutoSkillCompanion.manidx == _manidx){	// select 상태에서 wrap 아이콘 클릭 시 기존 상태 해제
				setVisibleAutoSkillIconArrow(false);
				return;
			}
			
			// Arrows are removed before the swap. equipAutoSkillIcon swaps the two heroes, then
			// setTeamAutoSkillIcons redraws and persists the new order.
			setVisibleAutoSkillIconArrow(false);	// ㄴ 아니라면 프리펩 화살표 제거
			
			// set Icon
			equipAutoSkillIcon(_hero);
			setTeamAutoSkillIcons();
			
		}else{	// 타겟 선택중에 리스트에서 아닌경우
			// First tap of a swap: the hero is remembered and arrows appear on the other filled
			// icons.
			PrevAutoSkillCompanion = _hero;
			setVisibleAutoSkillIconArrow(true);
		}
	}
	
	/// <summary>
	/// Arrows are children named select, placed 54 units above each filled icon except
	/// PrevAutoSkillCompanion's. Hiding destroys one select child per icon.
	/// </summary>
	void setVisibleAutoSkillIconArrow(bool _bVisible)
	{
		bSelectListIcon = _bVisible;
		
		if(bSelectListIcon){
			for (int i = 0; i < AutoSkillIconObjs.Length; i++) {
				if(i < TeamAutoSkillCompanionList.Count){
					if(PrevAutoSkillCompanion.manidx == TeamAutoSkillCompanionList[i].manidx){
						continue;
					}
					
					GameObject prefabObj = (GameObject)GameObject.Instantiate(tArenaSelectArrow);
					prefabObj.name = "select";
					prefabObj.transform.parent = AutoSkillIconObjs[i];
					prefabObj.transform.localPosition = new Vector3(0, 54, 0);
					prefabObj.transform.localScale = Vector3.one;
				}
			}
		}else{
			for (int i = 0; i < AutoSkillIconObjs.Length; i++) {
				if(AutoSkillIconObjs[i].Find("select") != null){						
					NGUITools.Destroy(AutoSkillIconObjs[i].Find("select").gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the team with TeamBuffSetHeroCompanions. Every filled slot is unequipped and the
	/// EquipEX history is cleared. Then hero i goes into slot i when a storage icon carries its
	/// manidx.
	/// </summary>
	void setEquipTeamBuffTeam()
	{
		Transform tIcon = null;
		for(int i=0; i<TeamHeroCompanions.Length ; i++)
		{
			if(TeamHeroCompanions[i].idx != 0)
			{
				for (int k=0; k<StorageGrid.transform.childCount; k++)
				{
					tIcon = StorageGrid.transform.GetChild(k);
					if(TeamHeroCompanions[i].manidx == long.Parse(tIcon.name))
					{
						equipHero(i, tIcon.gameObject, TeamHeroCompanions[i], false);
						break;
					}
				}
			}
		}

		_uiController.ArenaEquipExHeroList.Clear();

		// 가이드 코드 추가.
		for(int i=0; i<_uiController.TeamBuffSetHeroCompanions.Length ; i++)
		{
			for (int k=0; k<StorageGrid.transform.childCount; k++)
			{
				tIcon = StorageGrid.transform.GetChild(k);
				
				if(_uiController.TeamBuffSetHeroCompanions[i].manidx == long.Parse(tIcon.name))
				{
					_uiController.ArenaEquipExHeroList.Add(_uiController.TeamBuffSetHeroCompanions[i]);
					equipHero(i, tIcon.gameObject, _uiController.TeamBuffSetHeroCompanions[i], true);
					break;
				}
			}
		}
		
		// 관련 버그로 인해 팀버프가 설정되면 자동스킬 끔.
		changeAutoSkillOnOff(false);
		// Auto-skill is forced off after a team-buff team is applied, and the off state is
		// persisted.
		_uiController.bArenaDefenseSetAutoSkill = bAutoSkill;
		
		// Cleared again so the chosen heroes are not reused by a later call.
		for(int i=0; i<_uiController.TeamBuffSetHeroCompanions.Length ; i++)
		{
			_uiController.TeamBuffSetHeroCompanions[i] = new HeroCompanion();
		}
	}




    //
    // NETWORK
    //
	private void requestToServerDefenseTeamInfo()
	{
		// Builds the request in two parts: a TeamSquadParameter with the non-empty hero and pet
		// slots, then a WorldArenaTeamExtInfo with the toggle and skill order.
		packet.Clear();
		
		TeamSquadParameter _param = new TeamSquadParameter();
		
		for(int i=0; i<TeamHeroCompanions.Length ; i++){
			if(TeamHeroCompanions[i].idx != 0){
				TeamSquadParameter.TeamNode _node = new TeamSquadParameter.TeamNode();
				_node.hsidx = TeamHeroCompanions[i].manidx;
				// Slots are 1-based in the request, so slot index 0 is sent as slotidx 1. Empty
				// slots are skipped rather than sent.
				_node.slotidx = (i +1);
				_param.herolist.Add(_node);
			}
		}
        for (int i = 0; i < PetCompanions.Length; i++)
        {
            if (PetCompanions[i].idx != 0)
            {
                TeamSquadParameter.TeamNode _node = new TeamSquadParameter.TeamNode();
                _node.hsidx = PetCompanions[i].manidx;
                _node.slotidx = (i + 1);
                _param.petList.Add(_node);
            }
        }
		WorldArenaTeamExtInfo _extparam = new WorldArenaTeamExtInfo();
		_extparam.bUseSO = bAutoSkill;
		// skillOrders follows TeamAutoSkillCompanionList order, with one Numeric64 holding a
		// manidx per entry.
		for(int i =0; i< TeamAutoSkillCompanionList.Count; i++)
		{
			Numeric64 o = new Numeric64();
			o.value = TeamAutoSkillCompanionList[i].manidx;
			_extparam.skillOrders.Add(o);
		}
		
		packet.Add(_param);
		packet.Add(_extparam);
		
		// RevDelegate stores the response text, and networkRev polls for it after this call.
		NetworkCS.instance.Connect(ServerCommon.PacketType.WorldArena_SetDefenseTeamRequestParameter, packet, RevDelegate, false);
		StartCoroutine(networkRev(ServerCommon.PacketType.WorldArena_SetDefenseTeamRequestParameter));
	}



	/// <summary>
	/// True only if an owned hero has this manidx and also the same idx. It filters out saved
	/// entries for heroes that are gone or changed.
	/// </summary>
	bool isCheckGetHero(int _idx, long _manidx)
	{
		HeroCompanion item = _uiController.GetHeroList.heroes.Find(row => row.manidx == _manidx);

		if(item != null)
		{
			if(item.idx == _idx && item.manidx == _manidx)
			{
				return true;
			}
		}
		
		return false;
	}


	//hero grid까 pet grid 버튼
	public void HeroGridBtn()
	{
        // Shows the hero grid and dims the pet tab; NoPetLabel is always hidden here.
        HeroOffObj.SetActive(false);
        PetOffObj.SetActive(true);
        HeroGridBorad.SetActive(true);
        PetGridBorad.SetActive(false);
        NoPetLabel.SetActive(false);
	}
    public void PetGridBtn()
    {
        HeroOffObj.SetActive(true);
        PetOffObj.SetActive(false);
        HeroGridBorad.SetActive(false);
        PetGridBorad.SetActive(true);
        // NoPetLabel appears only when bNoHavePet was set at load.
        NoPetLabel.SetActive(bNoHavePet);
    }

}
