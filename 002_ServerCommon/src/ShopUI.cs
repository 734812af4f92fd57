/*
 * Runs a gem-paid random hero pick. DiaToHeroBtn sends the request through NetworkCS,
 * DiaToHeroNetDlg turns the JSON reply into PickRandomHeroData and raises bDiaToHeroReceive, and
 * Update polls that flag to show a popup with the picked hero's name.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour {

    [HideInInspector]
    public UIController _uiController;

    public UILabel DiaToHeroLable;
    public UILabel DiaToEquipLable;
    public UILabel GoldToHeroLable;
    public UILabel GoldToEquipLable;

    /// <summary>
    /// Filled by DiaToHeroNetDlg before the flag is set, so DiaToHeroUpdate never reads it
    /// unfilled.
    /// </summary>
    ServerCommon.PickRandomHeroByGemResultParameter PickRandomHeroData;
    bool bDiaToHeroReceive;

	void Awake () {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}
	
	// Update is called once per frame
	void Update () {	
        DiaToHeroUpdate();
	}

    void DiaToHeroUpdate()
    {
        if (bDiaToHeroReceive)
        {
            // Cleared first so each reply shows at most one popup.
            bDiaToHeroReceive = false;

            // If CheckNetworkError returns false, no popup is made here.
            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.HeroTable.GetHeroName(PickRandomHeroData.pickedheroidx)); //뽑은 영웅의 이름으로 팝업을 띄운다
            }
        }
    }

    public void CloseUI()
    {
        _uiController.ChangeUI(UIState.MainLobby, null, false);
    }

    void DiaToHeroBtn()
    {
        System.Collections.Generic.List<System.Object> parameter = new System.Collections.Generic.List<System.Object>(); //파라미터 리스트 생성
        parameter.Add(1);   //영웅
        NetworkCS.instance.Connect(ServerCommon.PacketType.PickRandomHeroByGemRequestParameter, parameter, DiaToHeroNetDlg); //패킷 보내기
    }

    void DiaToHeroNetDlg(ref string p) //패킷이 도착했을 때 string형으로 온 데이터를 원하는 객체로 리턴 한다. 
    {
        this.PickRandomHeroData = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.PickRandomHeroByGemResultParameter>(p);
        bDiaToHeroReceive = true;
    }

    void DiaToEquipBtn()
    {

    }

    void GoldToHeroBtn()
    {

    }

    void GoldToEquipBtn()
    {

    }
}
