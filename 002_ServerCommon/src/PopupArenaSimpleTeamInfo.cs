/*
 * Shows a summary of another player's arena team. Init records the parent popup and country, fills
 * in the server, level and nickname labels, then parses the team JSON into hero and pet slot
 * icons. Each icon object matches the overview node whose slot equals its array index plus one;
 * slots with no node or a zero index show their "off" child. The country flag loads in Start
 * through a coroutine, so Init has to run before that first frame.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.WorldArena;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using Newtonsoft.Json;

public class PopupArenaSimpleTeamInfo : MonoBehaviour
{
	
	public UITexture CountryTexture;
	public UILabel ServerLabel;
	public UILabel LevelLabel;
	public UILabel NameLabel;
	
	
	/// <summary>
	/// Each slot root needs children named photo, Lv, Strong, back, star/Star and off; hero roots
	/// also need specialpowerLv and Synastry.
	/// </summary>
	public Transform[] TeamIconObjs;
	public Transform[] PetIconObjs;
	
	private UIController _uiController;
	
	private Popup Popup;                // 부모 팝업
	
	private string strCountry;
	
	private HeroCompanion searchHSIdx(long hsidx)
	{
		// Matches on manidx; List.Find returns null when the controller's hero list has no such
		// entry.
		return _uiController.GetHeroList.heroes.Find(row=>row.manidx == hsidx);
	}
	
	private HeroBases searchHeroBases(int _idx)
	{
		return TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
	}
	
	private PetPrime searchPetBases(int _idx)
	{
		return TableManagerCS.instance.PetTable.FindPetBase(_idx);
	}
	
	public void SelectCloseBtn()
	{
		Popup.PressCloseBtn();
	}
	
	private void Awake()
	{
		try {
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		} catch {}
	}
	
	private void Start()
	{
		// Uses strCountry, which is set by Init; the flag is loaded into CountryTexture
		// asynchronously.
		StartCoroutine(ManagerCS.instance.GetCountryFlag(strCountry, CountryTexture));
	}
	
	public void Init(Popup _popup, string _country, int _serverid, int _userlv, string _nickname, string _teamJson)
	{
		Popup = _popup;
		strCountry = _country;
		
		initTeamInfo(_serverid, _userlv, _nickname);
		
		initTeamIcons(_teamJson);
	}
	
	void initTeamInfo(int _serverid, int _userlv, string _nickname)
	{
		ServerLabel.text = ManagerCS.instance.FindServerType_Alphabet(_serverid);
		LevelLabel.text = SSLocalization.Format ("Arena", 148,_userlv);
		NameLabel.text = _nickname;
	}
	
	void initTeamIcons(string _teamoverview )
	{
		// With no team data, every hero and pet slot is switched to "off" and nothing is parsed.
		if(_teamoverview == null)
		{
			for(int i=0; i<TeamIconObjs.Length; ++i)
			{
				TeamIconObjs[i].FindChild("off").gameObject.SetActive(true);
			}
			
			for(int i=0; i<PetIconObjs.Length; ++i)
			{
				PetIconObjs[i].FindChild("off").gameObject.SetActive(true);
			}
			
			return;
		}
		
		WorldArenaTeamOverview teamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview>(_teamoverview);
		
		HeroBases _heroBases = null;
		PetPrime _petBases = null;
		WorldArenaTeamOverviewNode _node = null;
		
		string heroIconname = null;
		
		for(int i=0; i<TeamIconObjs.Length; ++i)
		{
			// Slots are 1-based in the data: TeamIconObjs[0] shows the node with slot 1, and so
			// on; if there are duplicate slot values, the first match wins.
			_node = teamOverview.list.Find(row=>row.slot == i+1);
			
			if(_node != null)
			{
				if(_node.heroidx != 0)
				{
					_heroBases = searchHeroBases(_node.heroidx);
					
					// The portrait depends on the costume fields as well as the hero index, so a
					// costumed hero shows its costume icon.
					heroIconname = ManagerCS.instance.GetHeroCostumeIcon(_node.heroidx, _node.costidx, _node.cosManidx);
					TeamIconObjs[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128,heroIconname)as Texture2D;
					
					TeamIconObjs[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 148, _node.lv);

					// A special step replaces the upgrade label with the sum: entstep 5 and
					// specialstep 2 show "7".
					if(_node.specialstep>0)
					{
						TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
						TeamIconObjs[i].FindChild("specialpowerLv").gameObject.SetActive(true);
						UILabel _powerLv = TeamIconObjs[i].FindChild("specialpowerLv").GetComponent<UILabel>();

						int power = _node.entstep + _node.specialstep;
						_powerLv.text = power.ToString();
					}
					else
					{
						TeamIconObjs[i].FindChild("specialpowerLv").gameObject.SetActive(false);
						// Without a special step, the upgrade label appears only for a positive
						// entstep.
						if(_node.entstep <= 0)
						{
							TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
						}
						else
						{
							TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(true);
							TeamIconObjs[i].FindChild("Strong").GetComponent<UILabel>().text =SSLocalization.Format ("Arena", 149, _node.entstep);
						}
					}
					
					TeamIconObjs[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(_heroBases.grade);
					
					// The star sprite depends on the slot's maxlv and the hero's grade;
					// MakePixelPerfect then resizes the sprite to its native size.
					TeamIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, _node.maxlv, _heroBases.grade);
					TeamIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
					
					// 시너지 아이콘
					TeamIconObjs[i].FindChild("Synastry").gameObject.SetActive(false);
					// Synastry is hidden first, so it ends up visible only for a nonzero synastry
					// value.
					if(_heroBases.hero_synastry != 0)
					{
						TeamIconObjs[i].FindChild("Synastry").gameObject.SetActive(true);
						TeamIconObjs[i].FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_heroBases.hero_synastry);
					}
					
					// "off" is cleared only after every field of the slot has been filled.
					TeamIconObjs[i].FindChild("off").gameObject.SetActive(false);
				}else
				{
					TeamIconObjs[i].FindChild("off").gameObject.SetActive(true);
				}
				
			}else
			{
				TeamIconObjs[i].FindChild("off").gameObject.SetActive(true);
			}
		}

		for(int i=0; i<PetIconObjs.Length; ++i)
		{
			// Pets come from petlist; a pet node's heroidx holds the pet index, which is looked up
			// in PetTable.
			_node = teamOverview.petlist.Find(row=>row.slot == i+1);
			
			if(_node != null)
			{
				if(_node.heroidx != 0)
				{
					_petBases = searchPetBases(_node.heroidx);
					
					// The pet icon is named by the table row's g_index, not by a costume lookup as
					// heroes are.
					PetIconObjs[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128,_petBases.g_index)as Texture2D;
					
					PetIconObjs[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format ("Arena", 148, _node.lv);
					
					// Pets have no special step, so only entstep decides whether the upgrade label
					// shows.
					if(_node.entstep <= 0)
					{
						PetIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
					}
					else
					{
						PetIconObjs[i].FindChild("Strong").gameObject.SetActive(true);
						PetIconObjs[i].FindChild("Strong").GetComponent<UILabel>().text =SSLocalization.Format ("Arena", 149, _node.entstep);
					}
					
					PetIconObjs[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(_petBases.grade);
					
					PetIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _node.maxlv, _petBases.grade);
					PetIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
					
					PetIconObjs[i].FindChild("off").gameObject.SetActive(false);
				}else
				{
					PetIconObjs[i].FindChild("off").gameObject.SetActive(true);
				}
				
			}else
			{
				PetIconObjs[i].FindChild("off").gameObject.SetActive(true);
			}
		}
	}
}
