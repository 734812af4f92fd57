/*
 * Shows how many ruby and gem (Dia) pieces the player owns and trades whole sets of them for
 * rewards through a server request. Init reads each piece type's set size (exCnt) from the table
 * and draws progress from the server's piece list. A button click checks that at least one full
 * set exists and sends the request. The network callback only stores the reply and raises a flag,
 * and Update picks it up on a later frame to show the result popup and redraw the counts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class PieceExchange : MonoBehaviour {

    UIController _uiController;
    #region 보석조각교환하기

    public UILabel RubyExplain;
    public Transform RubyCompleteTrans;
    public UIProgressBar RubyProgress;
    public UILabel RubyPieceCount;
    public Transform RubyExchangeTrans;
    public GameObject RubybPossibleObj;

    public UILabel DiaExplain;
    public Transform DiaCompleteTrans;
    public UIProgressBar DiaProgress;
    public UILabel DiaPieceCount;
    public Transform DiaExchangeTrans;
    public GameObject DiabPossibleObj;

    ServerCommon.PieceExchange.PieceExchange_GetResultParameter PieceExchange_GetResultData;
    ServerCommon.PieceExchange.PieceExchange_TakeResultParameter PieceExchange_TakeResultData;

    ServerCommon.DataTables.PieceItemTable.PieceItemDesc DiaDesc;
    ServerCommon.DataTables.PieceItemTable.PieceItemDesc RubyDesc;

    /// <summary>
    /// Pieces per exchange for each type, filled from the table's exCnt in Init; they are used as
    /// divisors everywhere below.
    /// </summary>
    int DiaMax = 1;
    int RubyMax = 1;

    bool bPress = false;
    /// <summary>
    /// Set by the network callback and cleared by TakeRewardUpdate, so each reply is shown exactly
    /// once.
    /// </summary>
    bool bPieceExchange_TakeReceive;
    int DiaCount = 0;
    int RubyCount = 0;
    int chooseidx = 0;

    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }
    
	// Update is called once per frame
	void Update () 
    {
        TakeRewardUpdate();
	    
	}

    /// <summary>
    /// Every call to Init adds one more listener to the small popup's close button.
    /// </summary>
    public void Init(ServerCommon.PieceExchange.PieceExchange_GetResultParameter res)
    {
        PieceExchange_GetResultData = res;
        DiaDesc = TableManagerCS.instance.PieceItemTable.GetPieceItemDesc(ServerCommon.RewardType.Gems);
        RubyDesc = TableManagerCS.instance.PieceItemTable.GetPieceItemDesc(ServerCommon.RewardType.Ruby);

        DiaMax = DiaDesc.exCnt;
        RubyMax = RubyDesc.exCnt;
        RubyExplain.text = SSLocalization.Format("Mission", 24, RubyMax);
        DiaExplain.text = SSLocalization.Format("Mission", 28, DiaMax);

        GetComponent<Popup>().SmallPop.transform.FindChild("close").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GetComponent<Popup>().SmallPop.SetActive(false);
            }));

        SetPopupInfo(res.piecelist);
    }

    /// <summary>
    /// A null or empty list leaves all widgets and the stored counts unchanged, and a piece type
    /// missing from the list keeps its earlier values.
    /// </summary>
    void SetPopupInfo(List<ServerCommon.ItemArticle> info)
    {
        if (info == null)
            return;
        if (info.Count <= 0)
            return;
        #region 젬
        if(info.Find(row => row.idx == RubyDesc.uidx) != null)
        {
            ServerCommon.ItemArticle DiaOne = info.Find(row => row.idx == RubyDesc.uidx);
            if (DiaOne != null)
            {
                RubyCount = DiaOne.cnt;
                int CompleteCount = 0;
                int RemainderCount = 0;

                // Whole sets and leftover pieces: 23 pieces with an exCnt of 10 gives 2 sets, a
                // progress bar at 0.3 and a count label built from 3 and 10.
                CompleteCount = DiaOne.cnt / RubyMax;
                RemainderCount = DiaOne.cnt % RubyMax;

                RubyProgress.value = (float)RemainderCount / (float)RubyMax;
                RubyCompleteTrans.GetComponent<UILabel>().text = Convert.ToString(CompleteCount);
                RubyPieceCount.text = SSLocalization.Format("Mission", 15, RemainderCount, RubyMax);
                // With no full set, the set count is hidden and RubybPossibleObj is shown instead.
                if (CompleteCount <= 0)
                {
                    RubyCompleteTrans.gameObject.SetActive(false);
                    RubybPossibleObj.SetActive(true);
                }
                else
                {
                    RubyCompleteTrans.gameObject.SetActive(true);
                    RubybPossibleObj.SetActive(false);
                }
            }
        }
        #endregion

        #region 다이아
        
        if(info.Find(row => row.idx == DiaDesc.uidx) != null)
        {
            ServerCommon.ItemArticle DiaOne = info.Find(row => row.idx == DiaDesc.uidx);
            if (DiaOne != null)
            {
                DiaCount = DiaOne.cnt;
                int CompleteCount = 0;
                int RemainderCount = 0;

                // Same split as for rubies, using the gem set size.
                CompleteCount = DiaOne.cnt / DiaMax;
                RemainderCount = DiaOne.cnt % DiaMax;

                DiaProgress.value = (float)RemainderCount / (float)DiaMax;
                DiaCompleteTrans.GetComponent<UILabel>().text = Convert.ToString(CompleteCount);
                DiaPieceCount.text = SSLocalization.Format("Mission", 15, RemainderCount, DiaMax);
                if (CompleteCount <= 0)
                {
                    DiaCompleteTrans.gameObject.SetActive(false);
                    DiabPossibleObj.SetActive(true);
                }
                else
                {
                    DiaCompleteTrans.gameObject.SetActive(true);
                    DiabPossibleObj.SetActive(false);
                }
            }
        }
        #endregion
    }

    public void SelectTakePieceRewardBtn()
    {
        bool bPossible = true;
        // Only a button named "RubyChange" picks rubies; any other button that calls this picks
        // gems.
        if (UIButton.current.name == "RubyChange")
        {
            chooseidx = RubyDesc.uidx;
            // Fewer pieces than one set gives a quotient of 0, so an OK message is shown and no
            // request is sent.
            if ((RubyCount / RubyMax) <= 0)
                bPossible = false;
        }
        else
        {
            chooseidx = DiaDesc.uidx;
            if ((DiaCount / DiaMax) <= 0)
                bPossible = false;
        }

        if (!bPossible)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Mission", 31));
            return;
        }
        TakeRewardBtnDlg();
    }

    void TakeRewardBtnDlg()
    {
        List<System.Object> data = new List<System.Object>();
        // The only request field is the chosen piece's uidx, which TakeRewardUpdate later compares
        // to pick the popup content.
        data.Add(chooseidx);
        NetworkCS.instance.Connect(ServerCommon.PacketType.PieceExchange_TakeRequestParameter, data, TakeRewardNetworkDlg, false);
    }

    /// <summary>
    /// Runs when the reply arrives; it only deserializes and raises the flag, and the UI work waits
    /// for Update.
    /// </summary>
    void TakeRewardNetworkDlg(ref string p)
    {
        PieceExchange_TakeResultData = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.PieceExchange.PieceExchange_TakeResultParameter>(p);
        bPieceExchange_TakeReceive = true;
    }
    void TakeRewardUpdate()
    {
        // While ResultValue is nonzero, CheckNetworkError runs on every frame instead of the reply
        // being handled.
        if (NetworkCS.ResultValue == 0)
        {
            if (bPieceExchange_TakeReceive)
            {
                bPieceExchange_TakeReceive = false;

                GameObject o = GetComponent<Popup>().SmallPop;
                if (chooseidx == DiaDesc.uidx)
                {
                    o.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
                    // The shown amount uses the counts from before the reply, because SetPopupInfo
                    // only refreshes them afterwards; 25 gem pieces with a set size of 10 show 2.
                    o.transform.FindChild("value").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 25, DiaCount / DiaMax);
                    o.transform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 30);
                }
                else if (chooseidx == RubyDesc.uidx)
                {
                    o.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "ruby_e_i");
                    o.transform.FindChild("value").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 25, RubyCount / RubyMax);
                    o.transform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 29);
                }
                o.SetActive(true);
                // The returned piece list both redraws this panel and is passed on to
                // UIController.GetPieceItem.
                SetPopupInfo(PieceExchange_TakeResultData.piecelist);
                _uiController.GetPieceItem(PieceExchange_TakeResultData.piecelist);
            }
        }
        else
        {
            NetworkCS.CheckNetworkError();
        }
    }
    #endregion


    public void GoVortexDungeon()
    {
        int _userlevel = _uiController.GetEnterLobby.curPlayerLevelInfo.curLv;

        // Players below the dungeon's minimum level get a message naming that level and stay on
        // this screen.
        if (_userlevel < ServerCommon.GameConstraints.VortexDungeon_MinULv)
        {
            string _message = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.VortexDungeon_MinULv);
            PopupManager.instance.MakeBasicOKPopup(_message,null);
            return;
        }
        _uiController.ChangeUI2(UIState.VortexDungeonLobby, false);
    }

}
