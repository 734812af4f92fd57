/*
 * Controls one team-buff row. Tapping a hero slot shows that slot's label until DestoryTime
 * seconds pass or another slot is tapped, and SetAutoEquipBtn switches the row's auto-equip button
 * among four display states.
 */
using UnityEngine;

public class TeamBuffInfoList : MonoBehaviour 
{ 
    public GameObject[] SelectName;
    /// <summary>
    /// Seconds a shown label stays up; with the default of 0 it hides on the first Update with a
    /// positive deltaTime.
    /// </summary>
    public float DestoryTime = 0f;
    private float fTimerForHide;
    private bool bActive;

    public UIButton AutoEquipBtn;
    public GameObject AutoEquipBtnHide;
    public UILabel[] AutoEquipLabel;    

    public enum AutoEquipBtnType
    {
        AutoEquipOn = 0,
        AutoEquipOff = 1,
        CurrentEquip = 2,
        Hide = 3,
    }


    void Start()
    {
        for (int i = 0; i < SelectName.Length; i++)
        {
            SelectName[i].transform.FindChild("Label").gameObject.SetActive(false);
        }    
    }

    void Update()
    {
        if(bActive)
        {
            fTimerForHide += Time.deltaTime;
            if(fTimerForHide > DestoryTime)
            {
                HideTeamHeroInfo();
            }
        }
    }

    /// <summary>
    /// Hides any open label and restarts the timer, then shows the label of the slot whose trigger
    /// object is named "1" to SelectName.Length. Any other name leaves every label hidden.
    /// </summary>
    public void OpenTeamHeroInfo()
    {
        HideTeamHeroInfo();

        for (int i = 0; i < SelectName.Length; i++)
        {
            if(UIEventTrigger.current.name.Equals((i+1).ToString()))
            {
                SelectName[i].transform.FindChild("Label").gameObject.SetActive(true);
                bActive = true;

                break;
            }
        }
    }

    public void HideTeamHeroInfo()
    {
        fTimerForHide = 0f;
        bActive = false;

        for (int i = 0; i < SelectName.Length; i++)
        {
            SelectName[i].transform.FindChild("Label").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// AutoEquipOn enables the button and hides the cover, and AutoEquipOff disables it and shows
    /// the cover; both use label 44. CurrentEquip disables the button and uses label 16. Hide
    /// deactivates both objects, and no case reactivates them, so after Hide the button stays gone.
    /// </summary>
    public void SetAutoEquipBtn(AutoEquipBtnType _type)
    {
        string str = string.Empty;

        switch (_type)
        {
            case AutoEquipBtnType.AutoEquipOn:
                AutoEquipBtnHide.SetActive(false);
                AutoEquipBtn.isEnabled = true;
                str = SSLocalization.Get("TeamBuff", 44);
                AutoEquipLabel[0].text = str;
                AutoEquipLabel[1].text = str;
                break;

            case AutoEquipBtnType.AutoEquipOff:
                AutoEquipBtnHide.SetActive(true);
                AutoEquipBtn.isEnabled = false;
                str = SSLocalization.Get("TeamBuff", 44);
                AutoEquipLabel[0].text = str;
                AutoEquipLabel[1].text = str;
                break;

            case AutoEquipBtnType.CurrentEquip:
                AutoEquipBtnHide.SetActive(false);
                AutoEquipBtn.isEnabled = false;
                                
                str = SSLocalization.Get("TeamBuff", 16);
                AutoEquipLabel[0].text = str;
                AutoEquipLabel[1].text = str;
                break;

            case AutoEquipBtnType.Hide:
                AutoEquipBtnHide.gameObject.SetActive(false);
                AutoEquipBtn.gameObject.SetActive(false);
                break;
        }
    }
}
