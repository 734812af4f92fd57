/*
 * Shows three fixed rewards on the tutorial result screen. Start pairs the type list with the id
 * list by index, builds one reward node per pair, and hands node i to the IconManage on
 * RewardItem[i]. SetRewardIcon fills an icon object's name, count, star, texture and background
 * according to the reward type.
 */
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;

public class TutorialResultUI : MonoBehaviour {


    private bool bGoMakeNick = false;							// 닉네임을 불러야 하나?
    /// <summary>
    /// Needs at least three entries, each with an IconManage component.
    /// </summary>
    public  GameObject[]    RewardItem;
	public BattleManager _BattleManager;

	void Start ()
    {
        //랜덤획득처리시 로직
        List<RewardType> _rewardType = new List<RewardType>();
        List<int>        _rewardIdx  = new List<int>();

        // The type at index i goes with the id at the same index in _rewardIdx.
        _rewardType.Add(RewardType.Hero);
        _rewardType.Add(RewardType.Gold);
        _rewardType.Add(RewardType.Hero);

        _rewardIdx .Add(4305);
        _rewardIdx .Add(3000);
        _rewardIdx .Add(4201);

        List<RewardDropNodeDesc> lootedVals = new List<RewardDropNodeDesc>();
        lootedVals.Add(new RewardDropNodeDesc());
        lootedVals.Add(new RewardDropNodeDesc());
        lootedVals.Add(new RewardDropNodeDesc());

        // Fixed at three rewards, to match the three nodes and three list entries above.
        for (int i = 0; i < 3; i++) {
            lootedVals[i].type  = _rewardType[i];
            lootedVals[i].v1    = _rewardIdx[i];
            RewardItem[i].GetComponent<IconManage>().SetCardLabel(lootedVals[i]);
        }
    }
	
	void Update ()
    {

    }

    /// <summary>
    /// Looks up the icon's child parts by name and fills them according to the reward type. Star
    /// and background follow the grade from the hero or equip table.
    /// </summary>
    private void SetRewardIcon(GameObject obj,RewardValueDesc value)
    {
        UILabel name = obj.transform.FindChild("name").GetComponent<UILabel>();
        UILabel number = obj.transform.FindChild("num").GetComponent<UILabel>();
        UISprite back = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
        UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
        UITexture icon = obj.transform.FindChild("Texture").GetComponent<UITexture>();

        // Stays 0 for Gold and CraftMaterial, so for those types the background sprite is not
        // changed.
        int grade = 0;
        
        name.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        
        if (value.type == RewardType.Gold)
        {
            // For Gold, the name label shows v1 as a number and the icon is a fixed texture.
            name.text = value.v1.ToString();
            icon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
        }
        else if (value.type == RewardType.Hero)
        {
            name.text = TableManagerCS.instance.HeroTable.GetHeroName(value.v1);
            grade = TableManagerCS.instance.HeroTable.GetGrade(value.v1);
            star.gameObject.SetActive(true);
			// The sprite name is built from the grade, so grade 5 gives "5_star".
			star.spriteName = grade + "_star";
			star.MakePixelPerfect();
            icon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, 
                                                     TableManagerCS.instance.HeroTable.GetResName(value.v1));
        }
        else if (value.type == RewardType.Equip)
        {
            name.text = TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).names;
            grade = TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).grade;
            star.gameObject.SetActive(true);
			star.spriteName = grade + "_star";
			star.MakePixelPerfect();
            icon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM,
                TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).g_index);
        }
        else if (value.type == RewardType.CraftMaterial)
        {
            name.text = TableManagerCS.instance.ItemTable.Find(value.v1).itmnames;
            // Only craft materials show a count, taken from v2.
            number.gameObject.SetActive(true);
            number.text = value.v2.ToString();
            icon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM,
                TableManagerCS.instance.ItemTable.Find(value.v1).g_index);
        }


        // Grades 3 to 6 choose the background colour. Any other grade leaves the current sprite in
        // place.
        if (grade == 3)
        {
            back.spriteName = "item_bg_green";
        }
        else if (grade == 4)
        {
            back.spriteName = "item_bg_blue";
        }
        else if (grade == 5)
        {
            back.spriteName = "item_bg_silver";
        }
        else if (grade == 6)
        {
            back.spriteName = "item_bg_gold";
        }
    }

 
}
