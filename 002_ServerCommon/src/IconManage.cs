using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.Jewels;
using ServerCommon.Runes;

/// <summary>
/// The icon of the older list screens (team, equipment, runes, jewels, rewards): one of the Set...
/// methods fills it from a hero, an item, a rune or a jewel, and keeps the values the screens sort
/// and pick by (idx, uidx, grade, rarity, groupNo, level, power ...). Its widgets are the prefab's
/// "Sprite (backframe)" (background, picture, lock and select marks) and "Sprite (name-frame)"
/// (name and stars).
/// </summary>
public class IconManage : MonoBehaviour
{
	public enum STATE
	{
		EQUIPED,
	}

	public UISprite IconBackground;
	public UITexture CardIcon;
	public UILabel NameLabel;
	public UILabel ItemCount;
	public UISprite _Stars;
	public UISprite _StarsBox;
	public UISprite StateSprite;
	public GameObject temp;

	[HideInInspector] public TeamManagement _teamManagement;
	[HideInInspector] public EquipEXUI _Equip;

	// What the icon shows: the table index, the owned object's manidx (as a number and a string).
	public int idx;
	public long uidx;
	public string uidxstring;
	public int grade;
	public int rarity;
	public int groupNo;
	public int level;
	public int power;

	// Where the hero is used (team, power-up ...), shown as a ribbon. (EquipUI compares it with
	// STATE.EQUIPED, an older form of this field.)
	public IconState _State;
	public bool IsSelected;
	public long SelectHerouidx;

	public EquipItemContext EquipItemContext;
	public JewelPrime JewelItemInfo;
	public RuneArticle RuneItemInfo;
	public EquipCraftingPlanDetailDesc PlanData;

	// Rune sort keys: the main option's value, the best option value (percent) and the hero the
	// rune's own option is tied to (0: any hero).
	public int RuneMainOpt;
	public int GetTheBestOpt;
	public int RuneEquipPossibleHeroIdx;

	bool bRuneEquip;
	bool bRuneEquipMe;
	bool bRuneIsMatch;
	EquipCategory equipCategory;
	JewelType jewelType;

	public void Init()
	{
		idx = 0;
		uidx = 0;
		uidxstring = string.Empty;
		grade = 0;
		rarity = 0;
		groupNo = 0;
		level = 0;
		power = 0;
		_State = IconState.None;
		if (StateSprite != null)
			StateSprite.gameObject.SetActive(false);
		IsSelected = false;
		SelectHerouidx = 0;
		EquipItemContext = null;
		JewelItemInfo = null;
		RuneItemInfo = null;
		PlanData = null;
		RuneMainOpt = 0;
		GetTheBestOpt = 0;
		RuneEquipPossibleHeroIdx = 0;
		bRuneEquip = false;
		bRuneEquipMe = false;
		bRuneIsMatch = false;

		SetLock(false);
		SetIsSelect(false);
		SetSelectIcon(false);
	}

	GameObject Child(string _path)
	{
		Transform t = transform.FindChild(_path);
		return t != null ? t.gameObject : null;
	}

	void ShowChild(string _path, bool _on)
	{
		GameObject go = Child(_path);
		if (go != null)
			go.SetActive(_on);
	}

	void SetName(string _name)
	{
		if (NameLabel != null)
			NameLabel.text = _name;
	}

	void SetPicture(ASSET_TYPE _type, string _name)
	{
		if (CardIcon != null)
			CardIcon.mainTexture = Resmanager.LoadTextureToAsset(_type, _name);
	}

	#region hero
	/// <summary>
	/// A hero card: hero idx, level, upgrade step and costume. bNoLevel hides the level; an idx of
	/// 0 empties the slot.
	/// </summary>
	public void SetLabel(int _idx, int _lv, int _entStep, int _costidx, long _cosmanidx, bool bNoLevel = false, HeroCompanion _hero = null)
	{
		idx = _idx;
		level = _lv;
		power = _entStep;

		if (_idx == 0)
		{
			grade = 0;
			SetName(string.Empty);
			SetStar(0, 0f);
			if (CardIcon != null)
				CardIcon.mainTexture = null;
			if (ItemCount != null)
				ItemCount.text = string.Empty;
			return;
		}

		grade = TableManagerCS.instance.HeroTable.GetGrade(_idx);
		SetName(TableManagerCS.instance.HeroTable.GetHeroName(_idx));
		SetStar(grade, 0f);
		if (IconBackground != null)
			IconBackground.color = DefineClass.getHeroBackColor(grade);
		SetPicture(ASSET_TYPE.ASSET_ICON_128, ManagerCS.instance.GetHeroCostumeIcon(_idx, _costidx, _cosmanidx));

		if (ItemCount != null)
		{
			string text = (bNoLevel || _lv == 0) ? string.Empty : SSLocalization.Format("mainlobby", 2, _lv);
			if (_entStep > 0)
				text += string.Format(" +{0}", _entStep);
			ItemCount.text = text;
		}

		if (_hero != null)
			uidx = _hero.manidx;
	}

	/// <summary>
	/// The card of a hero given by idx only (a reward or a shop hero).
	/// </summary>
	public void SetLabel(int _idx)
	{
		SetLabel(_idx, 0, 0, 0, 0, true);
	}

	/// <summary>
	/// A tap on a hero of the team screen's list starts placing that hero in the team.
	/// </summary>
	public void TeamManagementBtn()
	{
		if (_teamManagement != null)
			_teamManagement.SetTeam(uidx);
	}

	public void SetLockingCard()
	{
		SetLock(true);
	}
	#endregion

	#region equipment
	public void SetEquipIcon(EquipItemContext _equip, float _starsize = 0f)
	{
		EquipItemContext = _equip;
		uidx = _equip.manidx;
		uidxstring = _equip.manidx.ToString();
		SetEquipIcon(_equip.idx, _starsize);
		SetLock(_equip.tlock);
	}

	public void SetEquipIcon(int _idx, float _starsize = 0f)
	{
		EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(_idx);
		idx = _idx;
		grade = ability.grade;
		rarity = ability.rarity;
		groupNo = ability.groupno;
		equipCategory = ability.equiptype;

		SetName(ability.names);
		SetStar(grade, _starsize);
		SetBackGround(grade);
		SetPicture(ASSET_TYPE.ASSET_ICON_ITEM, ability.g_index);
	}

	/// <summary>
	/// An empty equipment slot of that kind.
	/// </summary>
	public void SetEquipIcon(ItemIconType _type)
	{
		Init();
		SetIconLabel(_type);
	}

	public void SetIconLabel(EquipItemContext _equip, float _starsize = 0f)
	{
		SetEquipIcon(_equip, _starsize);
	}

	public void SetIconLabel(int _idx, float _starsize = 0f)
	{
		SetEquipIcon(_idx, _starsize);
	}

	/// <summary>
	/// An empty slot of that kind (weapon, armor, accessory): no item, no picture.
	/// </summary>
	public void SetIconLabel(ItemIconType _type)
	{
		EquipItemContext = null;
		idx = 0;
		uidx = 0;
		grade = 0;
		SetName(string.Empty);
		SetStar(0, 0f);
		SetBackGround(0);
		if (CardIcon != null)
			CardIcon.mainTexture = null;
	}

	public EquipCategory GetEquipCategory()
	{
		return equipCategory;
	}

	/// <summary>
	/// The product of a crafting plan.
	/// </summary>
	public void SetIconCraftLabel(EquipCraftingPlanDetailDesc _plan)
	{
		PlanData = _plan;
		SetEquipIcon(_plan.productinfo.uidx);
	}
	#endregion

	#region materials
	public void SetIconMaterialLabel(ItemArticle _item)
	{
		SetIconMaterialLabel2(_item, true);
	}

	/// <summary>
	/// A material item with its count (bCount false hides it).
	/// </summary>
	public void SetIconMaterialLabel2(ItemArticle _item, bool bCount)
	{
		var item = TableManagerCS.instance.ItemTable.Find(_item.idx);
		idx = _item.idx;
		uidx = _item.manidx;
		uidxstring = _item.manidx.ToString();
		grade = item.grade;
		groupNo = item.groupno;

		SetName(item.itmnames);
		SetStar(grade, 0f);
		SetBackGround(grade);
		SetPicture(ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);

		if (ItemCount != null)
		{
			ItemCount.gameObject.SetActive(bCount);
			ItemCount.text = _item.cnt.ToString();
		}
	}

	/// <summary>
	/// A reward of a drop table: its picture and amount.
	/// </summary>
	public void SetCardLabel(RewardDropNodeDesc _reward)
	{
		idx = _reward.v1;
		SetName(string.Empty);
		if (CardIcon != null)
			CardIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.FindIconName(_reward.type, _reward.v1, _reward.v2, _reward.v3));
		if (ItemCount != null)
			ItemCount.text = _reward.v2.ToString();
	}

	/// <summary>
	/// The number shown on an icon that has no picture.
	/// </summary>
	public void SetNoImgNum(int _num)
	{
		if (CardIcon != null)
			CardIcon.mainTexture = null;
		if (ItemCount != null)
		{
			ItemCount.gameObject.SetActive(true);
			ItemCount.text = _num.ToString();
		}
	}
	#endregion

	#region runes
	public void SetRuneIconInfo(RuneArticle _rune, int _heroidx = 0, bool bShowName = false)
	{
		RuneItemInfo = _rune;
		RuneTable.BasicInfo basic = TableManagerCS.instance.RuneTable.FindBasicInfo(_rune.primeInfo.runeidx);
		RuneTable.AppearInfo appear = TableManagerCS.instance.RuneTable.FindAppearInfo(_rune);

		idx = _rune.primeInfo.runeidx;
		uidx = _rune.primeInfo.manidx;
		uidxstring = _rune.primeInfo.manidx.ToString();
		level = _rune.primeInfo.runelv;
		grade = basic != null ? basic.runeGrade : 0;
		rarity = basic != null ? basic.rarity : 0;
		groupNo = _rune.primeInfo.category;

		RuneMainOpt = 0;
		GetTheBestOpt = 0;
		for (int i = 0; i < _rune.optionList.Count; i++)
		{
			if (_rune.optionList[i].optgroupno == 1)
				RuneMainOpt = _rune.optionList[i].optv1;
			if (_rune.optionList[i].optv1 > GetTheBestOpt)
				GetTheBestOpt = _rune.optionList[i].optv1;
		}

		RuneEquipPossibleHeroIdx = appear != null ? appear.matchHeroIdx : 0;
		bRuneIsMatch = RuneEquipPossibleHeroIdx == 0 || RuneEquipPossibleHeroIdx == _heroidx;
		bRuneEquip = _rune.primeInfo.equip_runeslot_manidx != 0;

		SetName(bShowName && appear != null ? appear.name : string.Empty);
		SetStar(grade, 0f);
		SetBackGround(grade);
		if (appear != null)
			SetPicture(ASSET_TYPE.ASSET_ICON_ITEM, RuneImage(appear, (RuneCategory)_rune.primeInfo.category));
		if (ItemCount != null)
			ItemCount.text = SSLocalization.Format("mainlobby", 2, level);
		SetLock(_rune.primeInfo.tlock);
	}

	/// <summary>
	/// Same as SetRuneIconInfo, and marks whether the rune is on a hero.
	/// </summary>
	public void SetRuneIconInfo2(RuneArticle _rune, int _heroidx, bool bShowName)
	{
		SetRuneIconInfo(_rune, _heroidx, bShowName);
		ShowChild("Sprite (backframe)/CharIcon/Sprite (otherchoose)", bRuneEquip);
	}

	static string RuneImage(RuneTable.AppearInfo _appear, RuneCategory _category)
	{
		switch (_category)
		{
		case RuneCategory.ATK: return _appear.uImageATK;
		case RuneCategory.DEFENSE: return _appear.uImageDEF;
		case RuneCategory.STAMINA: return _appear.uImageHP;
		}
		return string.Empty;
	}

	/// <summary>
	/// An empty rune slot.
	/// </summary>
	public void SetNoneRuneIcon()
	{
		RuneItemInfo = null;
		idx = 0;
		uidx = 0;
		grade = 0;
		SetName(string.Empty);
		SetStar(0, 0f);
		if (CardIcon != null)
			CardIcon.mainTexture = null;
		if (ItemCount != null)
			ItemCount.text = string.Empty;
		SetLock(false);
	}

	public RuneCategory GetRuneCategory()
	{
		return RuneItemInfo != null ? (RuneCategory)RuneItemInfo.primeInfo.category : RuneCategory.NONE;
	}

	public void SetRuneEquip(bool _on)
	{
		bRuneEquip = _on;
	}

	public bool GetRuneEquip()
	{
		return bRuneEquip;
	}

	public void SetRuneEquipMe(bool _on)
	{
		bRuneEquipMe = _on;
	}

	public bool GetRuneEquipMe()
	{
		return bRuneEquipMe;
	}

	public bool GetRuneIsMatch()
	{
		return bRuneIsMatch;
	}
	#endregion

	#region jewels
	public void SetJewelIcon(JewelPrime _jewel, float _starsize = 0f)
	{
		JewelItemInfo = _jewel;
		var info = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(_jewel.jidx);

		idx = _jewel.jidx;
		uidx = _jewel.manidx;
		uidxstring = _jewel.manidx.ToString();
		grade = info.grade;
		groupNo = info.group_idx;
		power = _jewel.ent_st;
		jewelType = TableManagerCS.instance.JewelTable.GetJewelType(_jewel.jidx);

		SetName(info.name);
		SetStar(grade, _starsize);
		if (IconBackground != null)
			IconBackground.color = DefineClass.getJewelBackColor(grade);
		SetPicture(ASSET_TYPE.ASSET_ICON_ITEM, info.g_index);
		SetLock(_jewel.tlock);
	}

	public JewelType GetJewelType()
	{
		return jewelType;
	}
	#endregion

	#region marks
	public void SetStar(int _grade, float _starsize)
	{
		if (_Stars == null)
			return;

		_Stars.gameObject.SetActive(_grade > 0);
		if (_StarsBox != null)
			_StarsBox.gameObject.SetActive(_grade > 0);
		if (_grade <= 0)
			return;

		_Stars.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, _grade);
		_Stars.MakePixelPerfect();
		if (_starsize > 0f)
			_Stars.transform.localScale = Vector3.one * _starsize;
	}

	public void SetBackGround(int _grade)
	{
		if (IconBackground != null)
			IconBackground.color = _grade > 0 ? DefineClass.getEquipBackColor(_grade) : DefineClass.DEFAULT_BGCOLOR;
	}

	public void SetLock(bool _on)
	{
		ShowChild("Sprite (backframe)/lock", _on);
	}

	// tlock as the server keeps it: 1 locked.
	public void SetLock(short _tlock)
	{
		SetLock(_tlock == 1);
	}

	public void SetIsSelect(bool _on)
	{
		IsSelected = _on;
		ShowChild("Sprite (backframe)/CharIcon/select", _on);
	}

	public bool GetIsSelect()
	{
		return IsSelected;
	}

	/// <summary>
	/// The "chosen" mark of the icon picked in a list; IsSelected tells a list's click whether to pick or drop it.
	/// </summary>
	public void SetSelectIcon(bool _on)
	{
		IsSelected = _on;
		ShowChild("Sprite (backframe)/CharIcon/Sprite (choose)", _on);
	}

	/// <summary>
	/// The ribbon that says where the hero is used, with the texts NewIconManage shows for the
	/// same states; None hides it.
	/// </summary>
	public void SetState(IconState _s, bool bArena = false)
	{
		_State = _s;
		if (StateSprite == null)
			return;

		UILabel label = StateSprite.GetComponentInChildren<UILabel>();
		string text = null;
		switch (_s)
		{
		case IconState.ScenarioTeam:
		case IconState.TeamBuff:
			text = SSLocalization.Format("Hero_Equip", 16);
			break;
		case IconState.PowerUP:
		case IconState.LimitMenu:
		case IconState.LimitPet:
		case IconState.GrowthRoom_Select:
			text = SSLocalization.Format("Hero_Equip", 59);
			break;
		case IconState.TwistTeam1:
		case IconState.TwistTeam2:
		case IconState.TwistTeam3:
			text = SSLocalization.Format("specialDungeon", 162 + ((int)_s - (int)IconState.TwistTeam1));
			break;
		case IconState.TwistTeam4:
			text = SSLocalization.Format("specialDungeon", 281);
			break;
		case IconState.TwistTeam5:
			text = SSLocalization.Format("specialDungeon", 282);
			break;
		case IconState.BossRaidLeader:
			text = SSLocalization.Format("BossRaidUI", 83);
			break;
		case IconState.BossRaidTeam1:
		case IconState.BossRaidTeam2:
		case IconState.BossRaidTeam3:
			text = SSLocalization.Format("specialDungeon", 162 + ((int)_s - (int)IconState.BossRaidTeam1));
			break;
		case IconState.BossRaidSupporters:
			text = SSLocalization.Format("BossRaidUI", 106);
			break;
		case IconState.GrowthRoom_Growing:
			text = SSLocalization.Format("mainlobby", 586);
			break;
		}

		StateSprite.gameObject.SetActive(_s != IconState.None);
		if (label != null && text != null)
			label.text = text;
	}
	#endregion
}
