/*
 * Shows the detail panel of a special cash product and, for the three-hero bundle, the stats of
 * the chosen hero. Init finds the product row by productDesc.pIdx, sets the localized title and
 * activates the DetailObjs entry matching the product type. Hero selection flows from a clicked
 * icon, whose name is its 1-based slot number, through selectSpecialProductHeroes3CheckBtn to
 * selectSpecialProductHeroIconCheck. That method builds a HeroCompanion at the master row's level
 * with a clamped enchant step, then shows its attack, defence and HP and highlights the icon.
 */
using ServerCommon;
using System.Collections.Generic;
using UnityEngine;

public class PopupShopSpecialDetail : MonoBehaviour
{
    public GameObject[] DetailObjs;

    public UILabel TitleLabel;

    public Transform[] Adventure3_IconTrans;
    public UISprite Resource1_Img;
    public UILabel Resource1_ValueLabel;
    public UILabel Resource1_BonusLabel;
    public UILabel[] Rune1_NameLabels;
    public UILabel EquipCoupon1_ExplainLabel;
    public Transform[] Hatzling3_IconTrans;

    public Transform[] Heroes3_IconTrans;
    public UIEventTrigger[] Heroes3_IconBtns;
    public UILabel Heroes3_TitleLabel;
    public UILabel[] Heroes3_StatusLabels;

    public UIButton PriceBtn;
    public UILabel PriceLabel;

    private Popup popup;

    private ServerCommon.SpecialCashProductDesc productDesc;

    /// <summary>
    /// None means no hero is chosen; First to Third match icon names 1 to 3 and reward slots 0 to
    /// 2, and Max is an alias of Third.
    /// </summary>
    private enum eSpecialHeroes3
    {
        None,
        First,
        Second,
        Third,
        Max = Third
    }

    /// <summary>
    /// Values index Heroes3_StatusLabels, so that array needs at least three labels in attack,
    /// defence, HP order.
    /// </summary>
    private enum eSpecialHeroesAbility
    {
        Atk,
        Def,
        Hp
    }

    /// <summary>
    /// Current hero choice, starting at None; it decides whether a touch sound plays and which icon
    /// is highlighted.
    /// </summary>
    private eSpecialHeroes3 _SpecialHeroes3;

    private UIController _uiContoller;
    private RenewalStoreUI _uiStore;

    private void Awake()
    {
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
    }

    public void Init(Popup _popup)
    {
        popup = _popup;
        setSpecialCashProductType();
    }

    private void setSpecialCashProductType()
    {
        ServerCommon.DataTables.ShopExSpecialProductTable.ProductInfo productInfo = TableManagerCS.instance.ShopExSpecialProductTable.product.Find(row => row.pIdx == productDesc.pIdx);

        TitleLabel.text = string.Format("[b]{0}", SSLocalization.Format("newShop", productInfo.title_csv));

        // ProductType is 1-based, so type 1 activates DetailObjs[0].
        DetailObjs[(int)productInfo.ProductType - 1].SetActive(true);
    }

    private void selectSpecialProductHeroes3CheckBtn(List<ServerCommon.DataTables.ShopExSpecialProductTable.RewardInfo> _rewards)
    {
        Transform obj = UIEventTrigger.current.transform;
        // The clicked icon's name must parse as an integer; an icon named 2 selects the second
        // reward, and a non-numeric name throws FormatException.
        int iconType = int.Parse(obj.name);

        if (_rewards.Count == 0)
        {
            return;
        }

        if (_rewards[iconType - 1] == null)
        {
            return;
        }

        selectSpecialProductHeroIconCheck((eSpecialHeroes3)iconType, _rewards);
    }

    private void selectSpecialProductHeroIconCheck(eSpecialHeroes3 _type, List<ServerCommon.DataTables.ShopExSpecialProductTable.RewardInfo> _rewards)
    {
        // Choosing the hero already selected does nothing.
        if (_SpecialHeroes3 == _type)
        {
            return;
        }

        // The touch sound plays only when switching from an earlier choice, so the first selection
        // is silent.
        if (_SpecialHeroes3 != eSpecialHeroes3.None)
        {
            SoundPlay.instance.Play(eSoundTable.SpecialProductHeroesIconTouch, SOUND_TYPE.EFFECT_TYPE);
        }

        _SpecialHeroes3 = _type;

        // The reward's v2 selects the master row, while its v1 selects the hero base below.
        ServerCommon.DataTables.MasterHeroTable.BaseInfo master = TableManagerCS.instance.MasterHeroTable.mastersteplist.Find(row => row.uidx == _rewards[(int)_type - 1].v2);

        // This return happens after _SpecialHeroes3 has changed, so the new choice is recorded
        // while the old highlight and stats stay on screen.
        if (master == null)
        {
            return;
        }

        for (int i = 0; i < Heroes3_IconTrans.Length; ++i)
        {
            Heroes3_IconTrans[i].FindChild("select").gameObject.SetActive(false);
        }

        ServerCommon.DataTables.HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_rewards[(int)_SpecialHeroes3 - 1].v1);

        int enchantL = master.enchantstep;
        int maxEnchant = TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel(hero.uidx);
        // Clamps the master step into 0..maxEnchant; for example, a step of 12 with a maximum of
        // 10 gives 10, and -1 gives 0.
        if (enchantL <= 0)
        {
            enchantL = 0;
        }
        else if (enchantL >= maxEnchant)
        {
            enchantL = maxEnchant;
        }

        ServerCommon.HeroCompanion hCompanion = new ServerCommon.HeroCompanion();
        hCompanion.idx = hero.uidx;
        hCompanion.lv = master.level;
        hCompanion.entStep = enchantL;

        // All other inputs are passed as null; only the companion and the equip, set and jewel
        // tables are given.
        ServerCommon.CombatUnitAbilities heroAbility = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(
            hCompanion, null, null, null, 
            null, null, null, null, 
            null, null, null, null, 
            null, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable
            );

        Heroes3_StatusLabels[(int)eSpecialHeroesAbility.Atk].text = string.Format("{0}", heroAbility.atkPW);
        Heroes3_StatusLabels[(int)eSpecialHeroesAbility.Def].text = string.Format("{0}", heroAbility.defPW);
        Heroes3_StatusLabels[(int)eSpecialHeroesAbility.Hp].text = string.Format("{0}", heroAbility.maxHp);

        Heroes3_IconTrans[(int)_SpecialHeroes3 - 1].FindChild("select").gameObject.SetActive(true);

        string title = SSLocalization.Format("Shop", 248, hCompanion.lv, hero.heroname);
        // The suffix is added only when the raw master step is positive, and it shows the clamped
        // step.
        if (master.enchantstep > 0)
        {
            title = string.Format("{0}{1}", title, SSLocalization.Format("Shop", 249, hCompanion.entStep));
        }

        Heroes3_TitleLabel.text = title;
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
}
