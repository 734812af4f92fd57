/*
 * Shows a detail popup for one synastry type. Init stores the popup and type, looks up the type's
 * table row and loads two prefabs. It then fills the icon strip and the matchup texts, and builds
 * hero groups in the scroll view. Heroes linked to the type are split by grade into two groups,
 * each made from a group prefab whose grid holds one icon per hero. Clicking an icon shows a name
 * box above it; Update hides the box after DestoryTime seconds, and deselecting the icon hides it
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.DataTables;

public class PopupSynastryDetail : MonoBehaviour {

	private UIController _uiController;
	private Popup Popup;
	private int synastryType;
	private HeroSynastryTable.SynastryData synastryData;

	/// <summary>
	/// Seconds the hero name box stays visible before Update hides it.
	/// </summary>
	private float DestoryTime = 3f;

	public Transform[]	Icon;
	public UILabel SuperiorityTitle, SuperiorityText;
	public UILabel InferiorityTitle, InferiorityText;
	public UIScrollView HeroListScrollView;
	GameObject SynastryDic, HeroIconRes;

	public UILabel HeroNameBox;
	/// <summary>
	/// Counts seconds only while bActive is true; HideHeroNameBox resets it to zero.
	/// </summary>
	private float fTimerForHide;
	private bool bActive;

	void Awake(){
		try{
			// If the lookup throws, the exception is only logged and _uiController stays null.
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(System.Exception e){ Debug.Log (e); }
	}

	void Update(){
		if (bActive) {
			fTimerForHide += Time.deltaTime;
			if (fTimerForHide > DestoryTime) {
				HideHeroNameBox();
			}
		}
	}

	/// <summary>
	/// Must run before any other setup, because SetSynastryInfo and SetHeroList read synastryData,
	/// synastryType and both loaded prefabs.
	/// </summary>
	public void Init(Popup _pop, int _synastry){
		this.Popup = _pop;
		synastryType = _synastry;
		synastryData = TableManagerCS.instance.HeroSynastryTable.GetSynastryData (_synastry);
		HeroIconRes = Resmanager.Load("UI/Icon/New_IconDic", "prefab") as GameObject;
		SynastryDic = Resmanager.Load("UI/ListItem/New_SynastryDic", "prefab") as GameObject;
		SetSynastryInfo ();
		SetHeroList ();
	}

	private void SetSynastryInfo(){
		var list = TableManagerCS.instance.HeroSynastryTable.GetSynastryGroupList (synastryData.synastry_group);
		// Stops at the shorter of the icon array and the group list, so any extra icons keep their
		// prefab state; only the icon whose type matches synastryType shows its effect.
		for (int i=0; i<Icon.Length && i<list.Count; i++) {
			Icon [i].GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName( list[i].synastry_type );
			Icon [i].FindChild("Label").GetComponent<UILabel>().text = list[i].name;
			Icon [i].FindChild("effect").gameObject.SetActive( list[i].synastry_type == synastryType );
		}

		// Each text combines this type's own damage value with the opposing type's hero row, using
		// dmg_up against the superiority target and dmg_down against the inferiority one.
		var syn = TableManagerCS.instance.HeroSynastryTable.GetHeroSynastryData (synastryType);
		var superiority = TableManagerCS.instance.HeroSynastryTable.GetSynastryData (syn.superiority);
		var superiority_hero = TableManagerCS.instance.HeroSynastryTable.GetHeroSynastryData (superiority.synastry_type);
		var inferiority = TableManagerCS.instance.HeroSynastryTable.GetSynastryData (syn.inferiority);
		var inferiority_hero = TableManagerCS.instance.HeroSynastryTable.GetHeroSynastryData (inferiority.synastry_type);
		SuperiorityTitle.text = SSLocalization.Format ("TeamBuff", 62, superiority.name);
		SuperiorityText.text = SSLocalization.Format ("TeamBuff", 63, superiority.name, syn.dmg_up, superiority_hero.dmg_down);
		InferiorityTitle.text = SSLocalization.Format ("TeamBuff", 64, inferiority.name);
		InferiorityText.text = SSLocalization.Format ("TeamBuff", 65, inferiority.name, syn.dmg_down, inferiority_hero.dmg_up);
	}

	private void SetHeroList(){
		// Heroes missing from HeroTable are skipped; grade 8 goes to normalList, grade 7 to
		// highList, and any other grade is dropped.
		var list = TableManagerCS.instance.HeroSynastryListTable.list.FindAll(row => row.synastryidx == synastryType);
		List<ServerCommon.DataTables.HeroBases> normalList = new List<HeroBases>();
		List<ServerCommon.DataTables.HeroBases> highList = new List<HeroBases>();
		for(int i=0; i<list.Count; i++){
			var g_data = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == list[i].heroidx);
			if(g_data == null) continue;
			switch(g_data.grade){
			case 7 :
				highList.Add(g_data);
				break;
			case 8 :
				normalList.Add(g_data);
				break;
			}
		}

		GameObject group; GameObject grid;
		// idx is the downward offset for the next group, which is placed at y = 170 + idx. A group
		// takes 108 per row of 8 icons plus 60. For example, 10 normal heroes give ceil(10/8) = 2
		// rows, so idx = -(2*108+60) = -276 and the high group sits at y = -106.
		int idx = 0;
		if (normalList.Count > 0) {
			group = NGUITools.AddChild (HeroListScrollView.gameObject, SynastryDic);
			group.transform.localPosition = new Vector3 (0, 170 + idx, 0f);
			group.transform.FindChild ("Label").GetComponent<UILabel> ().text = SSLocalization.Get ("TeamBuff", 94);

			grid = group.transform.FindChild ("Grid").gameObject;
			for (int i = 0; i < normalList.Count; i++) {
				GameObject icon = NGUITools.AddChild (grid, HeroIconRes);
				SetHeroIcon (icon, normalList [i]);
				UIEventTrigger eventTrigger = icon.AddComponent<UIEventTrigger> ();
				EventDelegate.Add (eventTrigger.onClick, delegate() {
					// The icon's name was set by SetHeroIcon to the hero uidx padded to four
					// digits, so parsing it recovers the uidx; for example, "0042" gives 42.
					int idx_ = int.Parse( UIEventTrigger.current.name );
					ServerCommon.DataTables.HeroBases base_ = TableManagerCS.instance.HeroTable.FindHeroBase(idx_);
					string _name = SSLocalization.Format("TeamBuff", 47, base_.grade, base_.heroname);
					HeroNameBox.text = _name;
					OpenHeroNameBox(UIEventTrigger.current.transform.position);
				});
				// Losing selection hides the box right away instead of waiting for the timer.
				EventDelegate.Add (eventTrigger.onDeselect, delegate() {
					HideHeroNameBox();
				});
			}
			idx -= (int)Mathf.Ceil (normalList.Count / 8f) * 108 + 60;
		}
		// When the normal group is empty, idx is still 0 and this group takes the top position at
		// y = 170.
		if(highList.Count > 0){
			group = NGUITools.AddChild (HeroListScrollView.gameObject, SynastryDic);
			group.transform.localPosition = new Vector3 (0, 170 + idx, 0f);
			group.transform.FindChild ("Label").GetComponent<UILabel> ().text = SSLocalization.Get ("TeamBuff", 93);
			
			grid = group.transform.FindChild ("Grid").gameObject;
			for (int i=0; i<highList.Count; i++) {
				GameObject icon = NGUITools.AddChild (grid, HeroIconRes);
				SetHeroIcon (icon, highList [i]);
				UIEventTrigger eventTrigger = icon.AddComponent<UIEventTrigger> ();
				EventDelegate.Add (eventTrigger.onClick, delegate() {
					int idx_ = int.Parse( UIEventTrigger.current.name );
					ServerCommon.DataTables.HeroBases base_ = TableManagerCS.instance.HeroTable.FindHeroBase(idx_);
					string _name = SSLocalization.Format("TeamBuff", 47, base_.grade, base_.heroname);
					HeroNameBox.text = _name;
					OpenHeroNameBox(UIEventTrigger.current.transform.position);
				});
				EventDelegate.Add (eventTrigger.onDeselect, delegate() {
					HideHeroNameBox();
				});
			}
			idx -= (int)Mathf.Ceil (normalList.Count / 8f) * 108 + 60;
		}
	}

	private void SetHeroIcon(GameObject _icon, ServerCommon.DataTables.HeroBases _data){
		// The name is the only link from an icon back to its hero; the click handlers parse it.
		_icon.name = _data.uidx.ToString("0000");
		UISprite back = _icon.transform.GetComponent<UISprite>();
		UITexture photo = _icon.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite star = _icon.transform.FindChild("star").GetComponent<UISprite>();
		UISprite bar = _icon.transform.FindChild("bar").GetComponent<UISprite>();
		GameObject rune = _icon.transform.FindChild("rune_bg").gameObject;
		GameObject inactive = _icon.transform.FindChild("inactive").gameObject;
		GameObject max = _icon.transform.FindChild("max").gameObject;
		GameObject Day = _icon.transform.FindChild("new").gameObject;
		GameObject HeroMonth = _icon.transform.FindChild("HeroMonth").gameObject;
		
		photo.mainTexture = (Resmanager.LoadTextureToAsset (ASSET_TYPE.ASSET_ICON_128, _data.g_index) as Texture);
		back.color = DefineClass.getHeroBackColor(_data.grade);
		UIButton button = back.GetComponent<UIButton>();
		// Default, hover and pressed colors all match the grade background, so pointer states
		// don't change the tint.
		button.defaultColor = back.color;
		
		button.hover = (back.color);
		
		
		button.pressed = (back.color);

		star.spriteName = DefineClass.getStarSpriteName (DefineClass.ProductType.Hero, _data.grade);
		star.MakePixelPerfect ();
		star.transform.localScale = DefineClass.VECTOR_06;
		bar.gameObject.SetActive (true);
		// Only the bar is shown; every other status overlay on the icon prefab is turned off.
		rune.gameObject.SetActive (false);
		inactive.gameObject.SetActive(false);
		max.gameObject.SetActive (false);
		Day.gameObject.SetActive (false);
		HeroMonth.gameObject.SetActive (false);
	}

	public void OpenHeroNameBox(Vector3 _pos){
		// Icons at world x >= 0 get a right pivot so the name extends toward the center; icons
		// left of the origin get a left pivot.
		if (_pos.x >= 0) {
			HeroNameBox.pivot = UIWidget.Pivot.Right;
		} else if (_pos.x < 0) {
			HeroNameBox.pivot = UIWidget.Pivot.Left;
		}
		// The box first moves to the icon's world position and is then raised 50 units in local
		// space.
		HeroNameBox.transform.position = _pos;
		float x = HeroNameBox.transform.localPosition.x;
		float y = HeroNameBox.transform.localPosition.y + 50;
		HeroNameBox.transform.localPosition = new Vector3(x, y, 0);
		HeroNameBox.gameObject.SetActive (true);
		// Setting bActive starts the countdown in Update.
		bActive = true;
	}

	public void HideHeroNameBox(){
		fTimerForHide = 0f;
		HeroNameBox.gameObject.SetActive (false);
		bActive = false;
	}
	
	/// <summary>
	/// Uses the Popup stored by Init, so Init must have run first.
	/// </summary>
	public void CloseButton(){
		this.Popup.PressCloseBtn();
	}
}
