/*
 * Shows the single reward won on the roulette. setUI takes the first non-null entry of the reply's
 * rewards and lets ManagerCS.SetRewardIcon fill the icon and return the reward name. For heroes,
 * pets, equipment, runes and jewels it then looks up the grade by v1 in the matching table, tints
 * the icon background by that grade and shows a grade star.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.GuildConquest;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using static ServerCommon.DataTables.GuildRaidTable;

public class PopupGuildTowerRewardRouletteOk : MonoBehaviour 
{
	public Transform RewardIconTrans;
	public UISprite IconBGImg;
	public UILabel IconNameLabel;
	public GameObject StarBackObj;
	public UISprite StarImg;
	
	private Popup popup = null;
	private UIController _uiController = null;
	
	private TakeGuildRaidRewardResultParameter TakeGuildRaidRewardResult = null;
	
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
	
	void Update()
	{
		
	}

	public void Init(Popup _popup, TakeGuildRaidRewardResultParameter _res)
	{
		popup = _popup;
		TakeGuildRaidRewardResult = _res;
		
		setUI ();
	}
	
	private void setUI()
	{
		// Starts with default values, which remain if the reply has no non-null reward.
		RewardValueDesc targetType = new RewardValueDesc ();
		for(int i = 0; i < TakeGuildRaidRewardResult.rewardsEx.Count; i ++)
		{
			if(TakeGuildRaidRewardResult.rewardsEx [i] == null)
			{
				continue;
			}
			targetType.type = TakeGuildRaidRewardResult.rewardsEx[i].type;
			targetType.v1 = TakeGuildRaidRewardResult.rewardsEx[i].v1;
			targetType.v2 = TakeGuildRaidRewardResult.rewardsEx[i].v2;
			targetType.v3 = TakeGuildRaidRewardResult.rewardsEx[i].v3;
			// Only the first non-null reward is shown.
			break;
		}
		
		SoundPlay.instance.Play (120, SOUND_TYPE.EFFECT_TYPE);
		
		string iconName = string.Empty;
		string rewardName = string.Empty;
		// iconName and rewardName are filled through ref; only rewardName is used below.
		ManagerCS.instance.SetRewardIcon(RewardIconTrans, ref iconName, ref rewardName, targetType.type, targetType.v1, targetType.v2, targetType.v3);
		
		// Reward types outside the switch keep this default background and show no star.
		Color _bgColor = DefineClass.DEFAULT_BGCOLOR;
		StarBackObj.SetActive (false);
		StarImg.gameObject.SetActive (false);
		switch(targetType.type)
		{
		case RewardType.Hero:
			HeroBases hb = TableManagerCS.instance.HeroTable.FindHeroBase(targetType.v1);
			if (hb != null)
			{
				// Heroes take both the colour and the star from the hero grade; when no hero
				// matches, the defaults stay.
				_bgColor = DefineClass.getHeroBackColor(hb.grade);
				StarImg.spriteName = DefineClass.getStarSpriteName (DefineClass.ProductType.Hero, hb.grade);
				StarImg.MakePixelPerfect ();
				StarImg.transform.localScale = DefineClass.VECTOR_06;
				StarBackObj.SetActive (true);
				StarImg.gameObject.SetActive (true);
			}
			break;
		case RewardType.Pet:
			PetPrime pet = TableManagerCS.instance.PetTable.FindPetBase (targetType.v1);
			if (pet != null)
			{
				// Pets use their own colour scale, while equipment, runes and jewels share the
				// equipment colour scale.
				_bgColor = DefineClass.getPetBackColor(pet.grade);
				StarImg.spriteName = DefineClass.getStarSpriteName (DefineClass.ProductType.Pet, pet.grade);
				StarImg.MakePixelPerfect ();
				StarImg.transform.localScale = DefineClass.VECTOR_06;
				StarBackObj.SetActive (true);
				StarImg.gameObject.SetActive (true);
			}
			break;
		case RewardType.Equip:
			// Equipment is matched by comparing each ability row's uidx against v1.
			EquipItemAbility ei = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find (row => {
				return row.uidx == targetType.v1;
			});
			if (ei != null)
			{
				_bgColor = DefineClass.getEquipBackColor (ei.grade);
				StarImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, ei.grade);
				StarImg.MakePixelPerfect ();
				StarImg.transform.localScale = DefineClass.VECTOR_06;
				StarBackObj.SetActive (true);
				StarImg.gameObject.SetActive (true);
			}
			break;
		case RewardType.Rune:
			ServerCommon.DataTables.RuneTable.BasicInfo bi = 
				TableManagerCS.instance.RuneTable.FindBasicInfo(targetType.v1);
			// The rune row's runeGrade serves as the grade for both the colour and the star.
			_bgColor = DefineClass.getEquipBackColor (bi.runeGrade);
			StarImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, bi.runeGrade);
			StarImg.MakePixelPerfect ();
			StarImg.transform.localScale = DefineClass.VECTOR_06;
			StarBackObj.SetActive (true);
			StarImg.gameObject.SetActive (true);
			break;
		case RewardType.Jewel:
			ServerCommon.DataTables.JewelBaseInfo jbi = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(targetType.v1);
			if (jbi != null)
			{
				_bgColor = DefineClass.getEquipBackColor (jbi.grade);
				StarImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Jewel, jbi.grade);
				StarImg.MakePixelPerfect ();
				StarImg.transform.localScale = DefineClass.VECTOR_06;
				StarBackObj.SetActive (true);
				StarImg.gameObject.SetActive (true);
			}
			break;
		}
		
		// Set after the switch, so every reward type, matched or not, gets a background colour.
		IconBGImg.color = _bgColor;
		IconNameLabel.text = rewardName;
	}
	
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
