/*
 * Shows the result of buying a jewel from the renewal store and lets the player buy the same
 * product again. Awake binds the shared UIController and the store UI under its current state
 * object. Init then runs setUI, which reads the product and jewel from that store and looks up the
 * product's equip row in the shop table by pIdx. From that row it fills the effect, price label
 * and jewel detail. SelectRePurchaseBtn relies on that same row, so setUI must run first, and the
 * rebuy itself is handed to the store through ReceivePacket.
 */
using ServerCommon;
using UnityEngine;

public class PopupShopResultJewel : MonoBehaviour
{
    public Transform JewelInfoTrans;
    public Transform RedrawTrans;
    public UILabel RedrawValueLabel;
    public UISprite RedrawSpendImg;
    public UITweener CongratulationTweener;
    public GameObject CongratulationEffectObj;

    private Popup popup;

    private RenewalStoreUI.ProductInfo info = new RenewalStoreUI.ProductInfo();
    private ServerCommon.Jewels.JewelPrime jewelPrime = new ServerCommon.Jewels.JewelPrime();
    private int spendValue;
    private ServerCommon.DataTables.ShopExTable.EquipInfo equipInfo = new ServerCommon.DataTables.ShopExTable.EquipInfo();

    private UIController _uiContoller;
    private RenewalStoreUI _uiStore;

    private void Awake()
    {
        // The store component is taken from whichever state object is current when the popup
        // wakes, so the popup depends on being opened while the store screen is the current state.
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

        // Product and jewel are read from the store on every call, so running setUI again after a
        // rebuy shows whatever the store holds at that moment.
        info = _uiStore.GetProductInfo();
        jewelPrime = _uiStore.PopupShopResultJewel_JewelPrime;
        equipInfo = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == info.pIdx);

        // With no shop row for the product the popup stays blank, and equipInfo is left null, so
        // the rebuy button then does nothing.
        if (equipInfo == null)
        {
            return;
        }

        // Resetting before PlayForward replays the tween from its start on each rebuy instead of
        // leaving it at its end pose.
        CongratulationTweener.ResetToBeginning();
        CongratulationTweener.PlayForward();
        CongratulationEffectObj.SetActive(true);

        RedrawValueLabel.text = SSLocalization.Format("heroUpgrade", (int)40, equipInfo.spend_v1);

        GetComponent<PopupJewelDetail>().SetJewelInfo(jewelPrime, string.Empty);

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

        // The higher of list price and sale price must be covered; for example, spend_v1 300 and
        // salesSpendValue 250 require 300 rubies, and equal values pick spend_v1.
        if (equipInfo.spend_v1 >= equipInfo.salesSpendValue)
        {
            needMoney = equipInfo.spend_v1;
        }
        else
        {
            needMoney = equipInfo.salesSpendValue;
        }

        // Only the ruby balance is compared; a short balance shows an OK popup and returns before
        // any request.
        if (_uiContoller._FinaceObject._Finance.ruby < needMoney)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", (int)149), null, null, Vector3.zero, 3, -1);
            return;
        }

        // A failed jewel capacity check also stops the purchase, and nothing is shown from here
        // when it fails.
        if (!_uiContoller._FinaceObject.IsJewelCapacity())
        {
            return;
        }

        // The wait time is zeroed before the store sends the request for this product's FunType.
        _uiStore.Popup_WaitTime = 0f;
        _uiStore.ReceivePacket(info.FunType);
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
}
