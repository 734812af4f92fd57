/*
 * Shows filter toggles and an OK button, records which filter the user picks, and on OK closes all
 * popups and passes the choice to the callback given to Init, which must run first.
 */
using UnityEngine;

public class PopupGuildTreasureHunterFilter : MonoBehaviour
{
    public UIToggle[] ToggleBtn;
    public UIButton OKBtn;

    private GuildTreasureHunterUI.FilterType SelectFilterOption;
    private SetFilterDelegate SetFilterDel = null;

    public delegate void SetFilterDelegate(GuildTreasureHunterUI.FilterType _type);

    /// <summary>
    /// Toggle index and FilterType value are the same number, so ToggleBtn must hold one toggle per
    /// filter type in enum order.
    /// </summary>
    public void Init(SetFilterDelegate _del, GuildTreasureHunterUI.FilterType _type)
    {
        SetFilterDel = _del;
        SelectFilterOption = _type;
        ToggleBtn[(int)_type].value = true;

        for (int i = 0; i < this.ToggleBtn.Length; ++i)
        {
            EventDelegate.Set(ToggleBtn[i].onChange, new EventDelegate.Callback(ChangeFilterOption));
        }

        EventDelegate.Set(OKBtn.onClick, new EventDelegate.Callback(OKButton));
    }


    public void ChangeFilterOption()
    {
        for (int i = 0; i < ToggleBtn.Length; ++i)
        {
            // onChange also fires for toggles turning off, so only the toggle that was switched on
            // updates the selection.
            if (UIToggle.current.value && UIToggle.current == ToggleBtn[i])
            {
                SelectFilterOption = (GuildTreasureHunterUI.FilterType)i;
                ToggleBtn[i].value = true;
            }
        }
    }

    public void OKButton()
    {
        PopupManager.instance.RemoveAllPops();
        SetFilterDel(SelectFilterOption);
    }
}
