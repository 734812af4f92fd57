using UnityEngine;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.HeroAcensions;
using ServerCommon.Enums;

/// <summary>
/// One hero-combination slot: hero data, its three required materials and completion marks.
/// </summary>
public class HeroMixInfo : MonoBehaviour
{
    public UITexture characterIcon;
    public GameObject completeObj;
    public GameObject selectObj;
    public GameObject deSelectObj;
    public UISprite heroBackgroundSprite;
    public UISprite heroStarSprite;
    // Plan-list (HeroMixUI) slot: the label shows the plan's grade as "[b]S", "[b]A" or "[b]B",
    // and sGradeDeselect greys out an S or A plan that has no calls left.
    public GameObject right_Board_GradeObj;
    public GameObject sGradeDeselect;

    // The plan this slot shows (set by SetHeroInfo), and for each of its materials whether an
    // owned hero, rune or equipment already meets it.
    [HideInInspector]
    public HeroAcensionPlan HeroMixSettingList;
    [HideInInspector]
    public List<bool> materialBeing = new List<bool>();

    [HideInInspector]
    public HeroBases HeroBases = new HeroBases();
    [HideInInspector]
    public int CurrentCount;
    [HideInInspector]
    public int MaxCount;
    [HideInInspector]
    public int IconIdx;
    [HideInInspector]
    public List<HeroMixRenewalUI.HeroMixIconInfo> MaterialIdxs;
    [HideInInspector]
    public int MixGrade;

    private Texture2D Texture;

    public void CopyFrom(HeroMixInfo _Copy)
    {
        IconIdx = _Copy.IconIdx;
        MaxCount = _Copy.MaxCount;
        CurrentCount = _Copy.CurrentCount;
        // The texture and HeroBases are shared with the source; only MaterialIdxs gets a new list.
        Texture = (Texture2D)(_Copy.characterIcon.mainTexture);

        characterIcon.mainTexture = Texture;
        heroBackgroundSprite.color = _Copy.heroBackgroundSprite.color;
        MaterialIdxs = new List<HeroMixRenewalUI.HeroMixIconInfo>(_Copy.MaterialIdxs);
        // Assigns the same HeroBases reference, so later changes through either slot show in both.
        HeroBases = _Copy.HeroBases;
        MixGrade = _Copy.MixGrade;
    }

    public void CopyFrom(UIController.HeroMixMainInfo _Copy)
    {
        IconIdx = _Copy.IconIdx;
        MaxCount = _Copy.MaxCount;
        CurrentCount = _Copy.CurrentCount;
        Texture = _Copy.Texture;

        characterIcon.mainTexture = Texture;
        heroBackgroundSprite.color = _Copy.BackColor;
        MaterialIdxs = new List<HeroMixRenewalUI.HeroMixIconInfo>(_Copy.MaterialIdxs);
        HeroBases = _Copy.HeroBases;
        MixGrade = _Copy.MixGrade;
    }

    /// <summary>
    /// Empties the slot; MaterialIdxs becomes an empty list rather than null, so readers can
    /// iterate it.
    /// </summary>
    public void ResetIcon()
    {
        IconIdx = 0;
        MaxCount = 0;
        CurrentCount = 0;
        characterIcon.mainTexture = null;
        heroBackgroundSprite.color = Color.white;
        MaterialIdxs = new List<HeroMixRenewalUI.HeroMixIconInfo>();
        HeroBases = new HeroBases();
        MixGrade = 0;
    }

	public void SetHero(int heroIdx, int maxCount, int currentCount, int iconIdx, int mixGrade)
    {
        MaxCount = maxCount;
        CurrentCount = currentCount;
        // A slot counts as complete once the current count reaches the maximum; a max of zero is
        // always complete.
        if (MaxCount <= CurrentCount)
        {
            completeObj.gameObject.SetActive(true);
            deSelectObj.gameObject.SetActive(true);
        }
        else
        {
            completeObj.gameObject.SetActive(false);
            deSelectObj.gameObject.SetActive(false);
        }

        IconIdx = iconIdx;
		HeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(heroIdx);
        MixGrade = mixGrade;

        //재료 정보 입력
        HeroMixTable.heroGroupList Temp = TableManagerCS.instance.HeroMix_Table.HeroGroupList.Find(delegate(HeroMixTable.heroGroupList row)
        {
            return row.heroIdx == heroIdx;
        });
        HeroMixRenewalUI.HeroMixIconInfo First = new HeroMixRenewalUI.HeroMixIconInfo(Temp.mvalue1, (HeroMixRenewalUI.HeroMaterialType)Temp.mtype1);
        HeroMixRenewalUI.HeroMixIconInfo Second = new HeroMixRenewalUI.HeroMixIconInfo(Temp.mvalue2, (HeroMixRenewalUI.HeroMaterialType)Temp.mtype2);
        HeroMixRenewalUI.HeroMixIconInfo Third = new HeroMixRenewalUI.HeroMixIconInfo(Temp.mvalue3, (HeroMixRenewalUI.HeroMaterialType)Temp.mtype3);
        // Always three materials, in table order mtype1 to mtype3.
        MaterialIdxs = new List<HeroMixRenewalUI.HeroMixIconInfo>();
        MaterialIdxs.Add(First);
        MaterialIdxs.Add(Second);
        MaterialIdxs.Add(Third);

        ShowHero();
    }

    // The hero's picture, background colour and stars, from HeroBases.
    void ShowHero()
    {
        Texture2D tex = (Texture2D)(ManagerCS.instance.Asset_Datas[85].Load(HeroBases.g_index));

        Texture = tex;
        characterIcon.mainTexture = Texture;
        heroBackgroundSprite.color = DefineClass.getHeroBackColor(HeroBases.grade);
        heroStarSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, HeroBases.grade);
        heroStarSprite.MakePixelPerfect();
        // The star sprite is resized to its pixel size first, then uniformly scaled by VECTOR_065.
        heroStarSprite.transform.localScale = DefineClass.VECTOR_065;
    }

    /// <summary>
    /// Shows one plan of the plan list: keeps the plan, clears the material marks (one per
    /// material), writes the grade label HeroMixUI reads back, and shows the plan's hero.
    /// </summary>
    public void SetHeroInfo(HeroAcensionPlan plan)
    {
        HeroMixSettingList = plan;

        materialBeing = new List<bool>();
        for (int i = 0; i < plan.materials.Count; i++)
        {
            materialBeing.Add(false);
        }

        UILabel gradeLabel = right_Board_GradeObj.GetComponent<UILabel>();
        switch (plan.cls)
        {
            case HeroAcension_ClassID.S:
                gradeLabel.text = "[b]S";
                break;
            case HeroAcension_ClassID.A:
                gradeLabel.text = "[b]A";
                break;
            case HeroAcension_ClassID.B:
                gradeLabel.text = "[b]B";
                break;
        }

        HeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(plan.heroid);
        ShowHero();
    }

    /// <summary>
    /// Marks material idx of the plan as met by something the player owns.
    /// </summary>
    public void MaterialBeingCheck(int idx)
    {
        materialBeing[idx] = true;
    }
}
