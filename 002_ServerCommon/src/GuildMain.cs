/*
 * Switches the guild screen's left panel between master, default and ranking menus. Each Set
 * method hides all three child panels under MainObject by name, then shows only its own, so
 * exactly one panel is visible afterward.
 */
using ServerCommon;
using UnityEngine;

public class GuildMain : MonoBehaviour
{
    [HideInInspector]
    public UIController _uiController = null;

    public UILabel Name;
    public UILabel MasterName;
    public UILabel Interoduce;
    public UILabel Notice;

    public GameObject MainObject;
    bool isMaster = false;

    protected void Awake()
    {
        
    }

    protected void Update()
    {
    }

    public void InitLeftMenu()
    {
        // Children are found by exact object name, so renaming a child in the scene makes
        // FindChild return null here.
        MainObject.transform.FindChild("left_guildmaster").gameObject.SetActive(false);
        MainObject.transform.FindChild("left_default").gameObject.SetActive(false);
        MainObject.transform.FindChild("Left_guildLanking").gameObject.SetActive(false);
    }

    public void SetMasterMenu()
    {
        InitLeftMenu();
        MainObject.transform.FindChild("left_guildmaster").gameObject.SetActive(true);
    }

    public void SetNormalMenu()
    {
        InitLeftMenu();
        MainObject.transform.FindChild("left_default").gameObject.SetActive(true);
    }

    public void SetRankMenu()
    {
        InitLeftMenu();
        MainObject.transform.FindChild("Left_guildLanking").gameObject.SetActive(true);
    }
}
