/*
 * Shows a pet bought from the renewal store: it plays a grade-dependent effect, then builds the
 * pet's 3D model and price row after a delay. Init calls setUI, which reads the product and new
 * pet from the store, picks the effect and sound by grade, and raises bCharacterLoad. The next
 * Update clears that flag and calls setCharacterView, which empties the model slot and starts the
 * MakePetInfo coroutine. bTouchBlock stays true from setUI until that coroutine ends, so the rebuy
 * and close buttons do nothing during the reveal. Rebuying calls setUI again, repeating the whole
 * sequence.
 */
using ServerCommon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupShopResultPet : MonoBehaviour
{
    public UISprite GradeImg;
    public UILabel NameLabel;
    public CharModelViewUI CharacterModel;

    /// <summary>
    /// Indexed by eEffect, so it needs at least two entries: the first for grades up to 3 and the
    /// second for higher grades.
    /// </summary>
    public GameObject[] EffectObjs;

    public UILabel PriceValueLabel;
    public UISprite PriceImg;
    public GameObject SaleObj;

    public UILabel SaleValueLabel;
    public UILabel FreeValueLabel;

    private Popup popup;

    private ServerCommon.Pets.PetCompanion petCompanion = new ServerCommon.Pets.PetCompanion();
    private ServerCommon.DataTables.Pets.PetPrime petBase = new ServerCommon.DataTables.Pets.PetPrime();
    private RenewalStoreUI.ProductInfo info = new RenewalStoreUI.ProductInfo();
    private ServerCommon.DataTables.ShopExTable.HeroInfo heroShopInfo = new ServerCommon.DataTables.ShopExTable.HeroInfo();

    /// <summary>
    /// When true, setPrice hides the price and sale row instead of showing a cost.
    /// </summary>
    private bool bFree;
    private bool bTouchBlock;
    /// <summary>
    /// Set by setUI and consumed by Update, so model creation starts on the next frame rather than
    /// inside setUI.
    /// </summary>
    private bool bCharacterLoad;

    /// <summary>
    /// Max equals the number of effects and bounds the loop in setUI that hides them all.
    /// </summary>
    private enum eEffect
    {
        EffectPetGrade1_3,
        EffectPetGrade4_6,
        Max
    }

    private UIController _uiContoller;
    private RenewalStoreUI _uiStore;

    private void Awake()
    {
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
    }

    private void Update()
    {
        // The flag is cleared before use, so each setUI call builds the model once.
        if (bCharacterLoad)
        {
            bCharacterLoad = false;
            ManagerCS.instance.RenewalGuideQuestUpdate();

            setCharacterView();
        }
    }

    private void UpdateCheckFreeTime()
    {
        // A null match or a positive remainsec leaves the paid price shown; a remainsec of zero or
        // less swaps it for the free label.
        ServerCommon.RenewShop.ShopRestrictProductInfo freeProduct = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == info.pIdx);
        if (freeProduct != null && freeProduct.remainsec <= 0)
        {
            setRePurchaseFreePrice();
        }
    }

    public void Init(Popup _popup)
    {
        popup = _popup;
        setUI();
    }

    private void setCharacterView()
    {
        CharacterModel.DestroyModel();
        // Children are removed from the last index down, and Destroy takes effect only at the end
        // of the frame.
        for (int i = CharacterModel.CharPosition.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
        }

        // Grades 1 to 3 reveal at once, while higher grades wait 2 seconds for the model and then
        // 1 more second for the price, name and buttons.
        if (petBase.grade <= 3)
        {
            StartCoroutine(MakePetInfo(0f));
        }
        else
        {
            StartCoroutine(MakePetInfo(2f));
        }
    }

    private void setUI()
    {
        info = _uiStore.GetProductInfo();

        heroShopInfo = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == info.pIdx);

        petCompanion = _uiStore.PopupShopResultPet_AddPet;
        petBase = TableManagerCS.instance.PetTable.FindPetBase(petCompanion.idx);
        bFree = _uiStore.bPopupShopResultPet_Free;
        // Blocks both buttons until MakePetInfo finishes; the grade and name also stay hidden
        // until then.
        bTouchBlock = true;
        GradeImg.gameObject.SetActive(false);
        NameLabel.gameObject.SetActive(false);

        for (int i = 0; i < (int)eEffect.Max; ++i)
        {
            EffectObjs[i].SetActive(false);
        }

        if (petBase.grade <= 3)
        {
            SoundPlay.instance.Play(eSoundTable.PopupRewardPet, SOUND_TYPE.EFFECT_TYPE);
            EffectObjs[(int)eEffect.EffectPetGrade1_3].SetActive(true);
        }
        else
        {
            SoundPlay.instance.Play(eSoundTable.PopupRewardPet2, SOUND_TYPE.EFFECT_TYPE);
            EffectObjs[(int)eEffect.EffectPetGrade4_6].SetActive(true);
        }

        // Update picks this up on the next frame and starts the model reveal.
        bCharacterLoad = true;
    }

    private void setPrice()
    {
        FreeValueLabel.gameObject.SetActive(false);

        if (bFree)
        {
            PriceValueLabel.gameObject.SetActive(false);
            SaleObj.SetActive(false);
        }
        else
        {
            int _price = 0;
            // A positive dcpercent shows salesSpendValue with the sale badge; zero or less shows
            // spend_v1 with the badge hidden.
            if (info.dcpercent > 0)
            {
                _price = info.salesSpendValue;
                SaleObj.SetActive(true);
            }
            else
            {
                _price = info.spend_v1;
                SaleObj.SetActive(false);
            }

            PriceValueLabel.text = string.Format("{0}", _price);
            PriceValueLabel.gameObject.SetActive(true);
            // The currency icon comes from the product's SpendType, and MakePixelPerfect resizes
            // the sprite to its new image.
            PriceImg.spriteName = TableManagerCS.instance.FindIconName(info.SpendType);
            PriceImg.MakePixelPerfect();

            SaleValueLabel.gameObject.SetActive(true);
            SaleValueLabel.text = SSLocalization.Format("Shop", (int)316, info.dcpercent);
        }
    }

    private void setRePurchaseFreePrice()
    {
        PriceValueLabel.gameObject.SetActive(false);
        SaleObj.SetActive(false);

        FreeValueLabel.text = string.Format("[b]{0}", SSLocalization.Format("Shop", (int)59));
        FreeValueLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the close button, title and every price label, waits time seconds, rebuilds the pet
    /// model, and waits time * 0.5 more. It then restores price, name, grade and buttons and
    /// finally lifts bTouchBlock. With time 2 the model appears at 2 seconds and the rest at 3.
    /// </summary>
    IEnumerator MakePetInfo(float time)
    {
        // FindChild returns null for a missing path, so renaming either child breaks the
        // .gameObject access here or below.
        GameObject CloseBtn = transform.FindChild("Camera/Anchor/Panel/top/close").gameObject;

        CloseBtn.SetActive(false);

        SaleObj.SetActive(false);
        FreeValueLabel.gameObject.SetActive(false);
        PriceValueLabel.gameObject.SetActive(false);
        SaleValueLabel.gameObject.SetActive(false);

        GameObject TitleObj = transform.FindChild("3dCamera/Anchor/Panel/title").gameObject;

        TitleObj.SetActive(false);

        yield return new WaitForSeconds(time);

        // The slot is cleared again after the wait, just before the new model is made.
        CharacterModel.DestroyModel();

        for (int i = CharacterModel.CharPosition.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
        }

        // Waits one frame so the Destroy calls above have completed before the new model is placed
        // in the slot.
        yield return null;

        CharacterModel.MakePetSimpleModel(petBase.uidx, 0, 0L, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        yield return new WaitForSeconds(time * 0.5f);

        setPrice();

        // The free label is only checked for products that have a free cooldown. It is set after
        // setPrice runs, which would otherwise hide it again.
        if (heroShopInfo != null && heroShopInfo.freeCoolTimeMins > 0)
        {
            UpdateCheckFreeTime();
        }

        CloseBtn.SetActive(true);
        TitleObj.SetActive(true);

        NameLabel.gameObject.SetActive(true);
        NameLabel.text = petBase.name;

        GradeImg.gameObject.SetActive(true);
        // The star sprite name is derived from both maxLV and grade of the pet's base row.
        GradeImg.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, petBase.maxLV, petBase.grade);
        GradeImg.MakePixelPerfect();

        // Only now do the rebuy and close buttons respond again.
        bTouchBlock = false;

        ManagerCS.instance.MissionNoticePopup();
        ManagerCS.instance.RenewalGuideQuestUpdate();
    }

    public void SetRePurchaseUI()
    {
        setUI();
    }

    public void SelectRePurchaseBtn()
    {
        // Ignored while the reveal is running, which also prevents a second purchase
        // mid-animation.
        if (bTouchBlock)
        {
            return;
        }

        _uiStore.Popup_WaitTime = 0f;
        _uiStore.ReceivePacket(info.FunType);
    }

    public void SelectCloseBtn()
    {
        if (bTouchBlock)
        {
            return;
        }

        popup.PressCloseBtn();
    }
}
