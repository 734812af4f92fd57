/*
 * Drives one row of a guild admiration list. Init fills the level, name, hero costume icon,
 * grade-coloured icon back and a discounted price. WorshipBtn picks paid or free from the pressed
 * button's name, checks funds against the third pay entry of the admiration table, and opens a
 * confirm popup whose OK sends the perform request with isCost and idx. The network callback only
 * stores the parsed result and raises a flag. A coroutine, started just before the request, polls
 * that flag each frame and refreshes the grid, the ticket display and guide quests once the checks
 * pass.
 */
using UnityEngine;
using System.Collections;

public class WorshipGrid : MonoBehaviour
{
    [SerializeField] private UILabel lbLv;
    [SerializeField] private UILabel lbName;
    [SerializeField] private UITexture txUserIcon;
    [SerializeField] private UISprite txUserIconBack;
    [SerializeField] private UILabel lbPayValue;
    [SerializeField] private UILabel lbPayValueType;
    [SerializeField] private UISprite spPayValueType;
    [SerializeField] private UILabel lbPayValueDiscount;
    [SerializeField] private UISprite spPayBG;
    [SerializeField] private GameObject gEnable;

    private long idx;
    /// <summary>
    /// Handoff flag between the callback, which sets it, and the polling coroutine, which clears it
    /// on each result it sees.
    /// </summary>
    private bool isWorshipEnter;
    /// <summary>
    /// Set on each button press and read later when the popup is confirmed, so the request carries
    /// the choice of the latest press.
    /// </summary>
    private bool isCost;
    private string icon;
    /// <summary>
    /// Holds the discounted price as text, not the raw amount, and GetValueTypeLang inserts it into
    /// the paid-confirm message.
    /// </summary>
    private string payValue;

    private ServerCommon.Guild.GuildAdmiration_PerformResultParameter guildAdmiration_PerformResultParameter;
    private GuildWorshipUI guildWorshipUI;

    public void Init(long idx, string lv, string name, int heroIdx, int cosIdx, string payValue, ServerCommon.RewardType payValueType, GuildWorshipUI guildWorshipUI)
    {
        this.idx = idx;
        lbLv.text = SSLocalization.Format("mainlobby", 2, lv);
        lbName.text = name;

        icon = ManagerCS.instance.GetHeroCostumeIcon(heroIdx, cosIdx);
        txUserIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
        txUserIconBack.color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(heroIdx));

        ManagerCS.instance.SetDiscountEventTooltip(lbPayValueDiscount.gameObject, false);
        // int.Parse throws on text that is not an integer. The raw value goes to
        // SetDiscountEventLabel alongside the discounted one, but the label text keeps only the
        // discounted figure.
        int value = int.Parse(payValue);
        int discount = ManagerCS.instance.GetDiscountPrice(value);

        ManagerCS.instance.SetDiscountEventLabel(lbPayValue, discount, value);
        this.payValue = discount.ToString();
        lbPayValue.text = string.Format("[b]{0}[/b]", this.payValue);
        lbPayValueType.text = GetValueText(payValueType);
        spPayValueType.spriteName = TableManagerCS.instance.FindIconName(payValueType);
        this.guildWorshipUI = guildWorshipUI;

        InitDiscount();
    }

    private void InitDiscount()
    {
    }

    public void WorshipBtn()
    {
        string popupDesc = string.Empty;
        // IsPay reads UIButton.current, so this must run from a button click.
        isCost = IsPay();

        if (isCost == true)
        {
            if (CanWorship() == true)
            {
                // The currency comes from pay[2] of the table, while the amount is this row's
                // discounted payValue.
                popupDesc = SSLocalization.Format("GuildUI", 249, GetValueTypeLang(guildWorshipUI.GetGuildAdmirationTable().pay[2].RewardType), lbName.text);
            }
            else
            {
                // Returning here means no confirm popup and no request when funds are short.
                GoodsShortage();

                return;
            }
        }
        else
        {
            popupDesc = SSLocalization.Format("GuildUI", 250, lbName.text);
        }

        PopupManager.instance.MakePopup(PopupType.OKCLR, popupDesc, ConnectGuildAdmiration_PerformRequestParameter);
    }

    private void GoodsShortage()
    {
        // Gems and Gold offer a store shortcut on OK, Ruby shows a plain OK popup, and any other
        // type shows nothing.
        switch (guildWorshipUI.GetGuildAdmirationTable().pay[2].RewardType)
        {
            case ServerCommon.RewardType.Gems:
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), guildWorshipUI.GetUIController()._FinaceObject.GoStoreDia);
                break;
            case ServerCommon.RewardType.Gold:

                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), guildWorshipUI.GetUIController()._FinaceObject.GoStoreGold);
                break;
            case ServerCommon.RewardType.Ruby:
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149));
                break;
        }
    }

    private void ConnectGuildAdmiration_PerformRequestParameter()
    {
        // Started before Connect so the coroutine is already polling when the callback raises
        // isWorshipEnter.
        StartCoroutine(CheckWorshipEnterResult());

        System.Collections.Generic.List<object> param = new System.Collections.Generic.List<object>();
        param.Add(isCost);
        param.Add(idx);

        NetworkCS.instance.Connect(ServerCommon.PacketType.GuildAdmiration_PerformRequestParameter, param, WorshipEnterResult, false);
    }

    private void WorshipEnterResult(ref string data)
    {
        // No checks happen here; the coroutine handles validation and UI work after this flag is
        // raised.
        guildAdmiration_PerformResultParameter = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Guild.GuildAdmiration_PerformResultParameter>(data);
        isWorshipEnter = true;
    }

    private IEnumerator CheckWorshipEnterResult()
    {
        // Ends only after a result passes both checks. A failing result clears the flag and the
        // loop waits for another result.
        while (true)
        {
            if (isWorshipEnter == true)
            {
                isWorshipEnter = false;

                if (NetworkCS.CheckNetworkError() == true && ManagerCS.instance.IsDiscountEventSync(ServerCommon.DiscountCategory.GUILD, ServerCommon.PacketType.GuildAdmiration_PerformRequestParameter, guildAdmiration_PerformResultParameter.bSync, guildAdmiration_PerformResultParameter.dfInfo))
                {
                    guildWorshipUI.RenewGrid(gameObject, icon, lbName.text, guildAdmiration_PerformResultParameter.remainTimesec);
                    UIController _uiController = guildWorshipUI.GetUIController();
                    // Ticket counts come from the controller's cached guild info, not from this
                    // response.
                    _uiController.SetFinanceKeyInUI(_uiController.GetMyGuildInfoResult.grFinance.curTicket, _uiController.GetMyGuildInfoResult.grFinance.maxTicket);

                    ManagerCS.instance.RenewalGuideQuestUpdate();
                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Returns the currency label, or an empty string for DPlayPoint and any type not listed.
    /// </summary>
    private string GetValueText(ServerCommon.RewardType type)
    {
        string result = string.Empty;
        switch (type)
        {
            case ServerCommon.RewardType.DPlayPoint:
                break;
            case ServerCommon.RewardType.Gems:
                result = SSLocalization.Get("GuildUI", 246);
                break;
            case ServerCommon.RewardType.Gold:
                result = SSLocalization.Get("GuildUI", 243);
                break;
            case ServerCommon.RewardType.Ruby:
                result = SSLocalization.Get("GuildUI", 247);
                break;
        }

        return result;
    }

    /// <summary>
    /// Builds the amount-with-currency phrase for the paid confirm text, and returns an empty
    /// string for DPlayPoint or unlisted types.
    /// </summary>
    private string GetValueTypeLang(ServerCommon.RewardType type)
    {
        string result = string.Empty;
        switch (type)
        {
            case ServerCommon.RewardType.DPlayPoint:
                break;
            case ServerCommon.RewardType.Gems:
                result = SSLocalization.Format("GuildUI", 204, payValue);
                break;
            case ServerCommon.RewardType.Gold:
                result = SSLocalization.Format("GuildUI", 201, payValue);
                break;
            case ServerCommon.RewardType.Ruby:
                result = SSLocalization.Format("GuildUI", 251, payValue);
                break;
        }

        return result;
    }

    public void SetEnable(bool active)
    {
        gEnable.SetActive(active);
    }
    
    private bool IsPay()
    {
        bool result = false;
        // Paid when the clicked button's name begins with "Pay". For example, "PayBtn" gives true,
        // while "FreeBtn" gives false.
        if(UIButton.current.name.StartsWith("Pay") == true)
        {
            result = true;
        }

        return result;
    }

    private bool CanWorship()
    {
        // Compares the discounted table price pay[2].v1, not this row's label value, with the
        // matching balance.
        long payValue = ManagerCS.instance.GetDiscountPrice(guildWorshipUI.GetGuildAdmirationTable().pay[2].v1);
        long hasResource = 0;
        switch (guildWorshipUI.GetGuildAdmirationTable().pay[2].RewardType)
        {
            case ServerCommon.RewardType.DPlayPoint:
                break;
            case ServerCommon.RewardType.Gems:
                hasResource = guildWorshipUI.GetUIController()._FinaceObject._Finance.cash;
                break;
            case ServerCommon.RewardType.Gold:
                hasResource = guildWorshipUI.GetUIController()._FinaceObject._Finance.gold;
                break;
            case ServerCommon.RewardType.Ruby:
                hasResource = guildWorshipUI.GetUIController()._FinaceObject._Finance.ruby;
                break;
        }

        // Equal is enough. For example, a price of 100 with 100 gold passes. For DPlayPoint the
        // balance stays 0, so it passes only when the price is 0 or less.
        if (payValue <= hasResource)
        {
            return true;
        }

        return false;
    }
}
