/*
 * Shows a rune bought from the renewal store and offers the same purchase again, following the
 * same flow as the jewel result popup. Awake binds the UIController and store. Init runs setUI,
 * which reads the product and rune from the store and finds the product's equip row by pIdx.
 * SelectRePurchaseBtn checks rubies and rune capacity before handing the rebuy to the store. A
 * missing equip row leaves the popup without effect or price, and the rebuy button then does
 * nothing.
 */
using ServerCommon;
using UnityEngine;

public class PopupShopResultRune : MonoBehaviour
{
    public Transform RuneInfoTrans;
    public Transform RedrawTrans;
    public UILabel RedrawValueLabel;
    public UISprite RedrawSpendImg;
    public UITweener CongratulationTweener;
    public GameObject CongratulationEffectObj;

    private Popup popup;

    private RenewalStoreUI.ProductInfo info = new RenewalStoreUI.ProductInfo();
    private ServerCommon.Runes.RuneArticle runeArticle = new ServerCommon.Runes.RuneArticle();
    private int spendValue;
    private ServerCommon.DataTables.ShopExTable.EquipInfo equipInfo = new ServerCommon.DataTables.ShopExTable.EquipInfo();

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
        setUI();
    }

    private void setUI()
    {
        CongratulationEffectObj.SetActive(false);

        info = _uiStore.GetProductInfo();
        runeArticle = _uiStore.PopupShopResultRune_RuneArticle;
        equipInfo = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == info.pIdx);

        // Returning here skips the effect, label and rune detail, and leaves equipInfo null for
        // SelectRePurchaseBtn.
        if (equipInfo == null)
        {
            return;
        }

        CongratulationTweener.ResetToBeginning();
        CongratulationTweener.PlayForward();
        CongratulationEffectObj.SetActive(true);

        RedrawValueLabel.text = SSLocalization.Format("heroUpgrade", (int)40, equipInfo.spend_v1);

        // The rune detail is drawn by the UIController into RuneInfoTrans rather than by a
        // component on this popup.
        _uiContoller.OpenRunePopupOther(RuneInfoTrans, runeArticle, 0);

        SoundPlay.instance.Play(eSoundTable.PopupRewardEquip, SOUND_TYPE.EFFECT_TYPE);
    }

    public void SetRePurchaseUI()
    {
        setUI();
    }

    public void SelectRePurchaseBtn()
    {
        int needMoney = 0;

        if (equipInfo == null)
        {
            return;
        }

        // The higher of the two prices must be covered; for example, spend_v1 500 and
        // salesSpendValue 400 require 500 rubies.
        if (equipInfo.spend_v1 >= equipInfo.salesSpendValue)
        {
            needMoney = equipInfo.spend_v1;
        }
        else
        {
            needMoney = equipInfo.salesSpendValue;
        }

        // A short ruby balance shows an OK popup and stops before capacity is checked.
        if (_uiContoller._FinaceObject._Finance.ruby < needMoney)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", (int)149), null, null, Vector3.zero, 3, -1);
            return;
        }

        // A failed rune capacity check returns silently from here.
        if (!_uiContoller._FinaceObject.IsRuneCapacity())
        {
            return;
        }

        _uiStore.Popup_WaitTime = 0f;
        _uiStore.ReceivePacket(info.FunType);
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
}
