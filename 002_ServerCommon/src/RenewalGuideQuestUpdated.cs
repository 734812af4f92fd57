/*
 * Shows one guide-quest banner for the first unfinished entry in
 * ManagerCS.instance.guideQuestList, and drives the popups and screen changes tied to that quest.
 * CreateObject checks game flags, tutorial state and the current UI state, then builds or
 * refreshes the banner; ChangeInfo wires its buttons either to reward claiming or to navigation.
 * Claiming sends a request with RevDelegate as callback, and the NetworkRev coroutine polls
 * RevParam to apply the returned quest list and rewards. Navigation maps the quest's table
 * navigation index to a UI change, then NaviGuideMessageOpen shows guide text unless bLevelLimit
 * was set along the way.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

/// <summary>
/// Expects to sit on a prefab with a "Panel/LT/Grid" child, which holds the banner, and a "Camera"
/// child; Awake and the camera-depth methods look these up by path.
/// </summary>
public class RenewalGuideQuestUpdated : MonoBehaviour
{
    private GameObject GridObj = null;
    private GameObject Grid = null;
    /// <summary>
    /// Banner prefab cache: the first CreateObject that has to build a banner loads it through
    /// Resmanager, and later builds reuse it.
    /// </summary>
    private GameObject tMissionUpdatedPopupList = null;
    /// <summary>
    /// The single banner instance, a child of Grid. Null means no banner exists, and most methods
    /// here then return early or report false or 0. DestroyAllObject sets it back to null.
    /// </summary>
    private GameObject SumarryObj = null;

    /// <summary>
    /// Refreshed from the "UIObject" scene object by CreateObject and
    /// SelectGuideQuestNavigationBtn, and filled lazily by NaviGuideMessageOpen. When that object
    /// is not found the field keeps whatever value it last held.
    /// </summary>
    private UIController UiController = null;
    /// <summary>
    /// Reward-claim popup. It is destroyed before a new one is created, before a claim request is
    /// sent, and after a successful claim result.
    /// </summary>
    private Popup TakeRewardPopup = null;
    /// <summary>
    /// Quest-help popup made by NextGuideQuestPopupOpen. Starting navigation destroys it first.
    /// </summary>
    private PopupGuideQuestHelp NextGuideQuestPopup = null;
    /// <summary>
    /// Guide-text popup made at the end of NaviGuideMessageOpen and removed by
    /// NaviGuideMessageClose or StopGuideQuestCoroutine.
    /// </summary>
    private Popup NaviGuideMessagePopup = null;
    [HideInInspector]
    public bool bNaviMove = false;
    /// <summary>
    /// Reset to false at the start of each navigation and set to true when the player's level is
    /// too low for the target. NaviGuideMessageOpen consumes it: it clears the flag and skips the
    /// guide-text popup.
    /// </summary>
    private bool bLevelLimit = false;
    /// <summary>
    /// Network reply slot shared between RevDelegate, which fills it, and NetworkRev, which polls
    /// it until it is non-null and then sets it back to null. It must be null before a request is
    /// sent, or the poll ends at once and reads a stale reply.
    /// </summary>
    private string RevParam = null;
    /// <summary>
    /// Request payload list, reused across claims: it is cleared and refilled with the current
    /// quest's midx before each send.
    /// </summary>
    private List<object> packet = new List<object>();
    private static RenewalGuideQuestUpdated s_Instance = null;
    /// <summary>
    /// Lazy singleton. It first searches the scene for an existing component, and only if none is
    /// found does it instantiate the "UI/GuideQuestUpdated" prefab and take the component from the
    /// clone.
    /// </summary>
    public static RenewalGuideQuestUpdated instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(RenewalGuideQuestUpdated)) as RenewalGuideQuestUpdated;
            }
            if (s_Instance == null)
            {
                // Awake runs during Instantiate, so Grid is already assigned when this getter
                // returns the new instance.
                GameObject tMissionAlarmPopup = Instantiate(Resmanager.Load("UI/GuideQuestUpdated", "prefab")) as GameObject;
                s_Instance = tMissionAlarmPopup.GetComponent<RenewalGuideQuestUpdated>();
            }

            return s_Instance;
        }
    }

    void Awake()
    {
        // Grid must exist before CreateObject or DestroyAllObject run, because both use it without
        // a null check.
        Grid = transform.FindChild("Panel/LT/Grid").gameObject;
    }

    /// <summary>
    /// Coroutine that hides the banner after the given number of seconds of scaled time. It has no
    /// effect if the banner is gone or already hidden by then.
    /// </summary>
    IEnumerator HideObject(float _Second)
    {
        yield return new WaitForSeconds(_Second);

        DeActiveObject();
    }

    public void DestroyAllObject()
    {
        // Walks the children from the last index down to 0. This keeps the remaining indices valid
        // even if a destroyed child leaves the hierarchy at once.
        for (int i = Grid.transform.childCount - 1; i >= 0; --i)
        {
            NGUITools.Destroy(Grid.transform.GetChild(i).gameObject);
        }

        // Clearing the reference makes the next CreateObject build a fresh banner and replay the
        // slide-in tween.
        SumarryObj = null;
    }

    public bool ExistObj()
    {
        if(SumarryObj == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the first entry in list order that is non-null and has bDone == 0. It returns null
    /// for an empty list or when every entry is done. The callers CreateObject and SetCameraDepth
    /// check the list for null before calling this.
    /// </summary>
    private ServerCommon.PerformGuideQuestTask GetCurrentGuideQuest()
    {
        ServerCommon.PerformGuideQuestTask tCurrentTask = null;

        if (ManagerCS.instance.guideQuestList.Count <= 0)
            return null;

        for (int i = 0; i < ManagerCS.instance.guideQuestList.Count; ++i)
        {
            if (ManagerCS.instance.guideQuestList[i] != null && ManagerCS.instance.guideQuestList[i].bDone == 0)
            {
                tCurrentTask = ManagerCS.instance.guideQuestList[i];
                break;
            }
        }

        return tCurrentTask;
    }

    public bool IsActive()
    {
        if (SumarryObj == null)
        {
            return false;
        }

        // True only when the banner exists and is active itself; a parent's state is not
        // considered.
        return SumarryObj.activeSelf;
    }

    public void ActiveObject()
    {
        if (SumarryObj == null)
        {
            return;
        }
        SumarryObj.SetActive(true);
    }

    public void DeActiveObject()
    {
        if (SumarryObj == null)
        {
            return;
        }

        // Skips SetActive when the banner is already inactive, so repeated hide requests do
        // nothing.
        if (SumarryObj.activeSelf == false)
        {
            return;
        }

        SumarryObj.SetActive(false);	
    }

    /// <summary>
    /// Cancel-button handler. The global bGuideQuestClose flag it sets makes later CreateObject
    /// calls hide the banner instead of showing it.
    /// </summary>
    public void CloseBtn()
    {
        ManagerCS.instance.bGuideQuestClose = true;
        DeActiveObject();
    }

    public float GetSumarryObjHeight()
    {
        if(SumarryObj == null)
        {
            return 0;
        }
        // Reads the height of the banner's UISprite; it returns 0 when no banner exists.
        return SumarryObj.GetComponent<UISprite>().height;
    }

    /// <summary>
    /// Decides whether the banner is shown and refreshes it. Its guards run in this order: no list;
    /// guide quests off (hide); scene loading or tutorial running (return unchanged); no unfinished
    /// quest (destroy banner). Then come UI-state checks, story-board and closed flags (hide), and
    /// finally build or refresh.
    /// </summary>
    public void CreateObject()
    {
        if (ManagerCS.instance.guideQuestList== null)
        {
            return;
        }

        if (ManagerCS.instance.bNewGuideQuest == false)
        {
            DeActiveObject();
            return;
        }

        // A scene object named "LoadScene" means a scene transition is in progress, so the banner
        // is left untouched.
        if (GameObject.Find("LoadScene") != null)
        {
            return;
        }

        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            return;
        }

        ServerCommon.PerformGuideQuestTask CurGuideQuest = GetCurrentGuideQuest();
        if (null == CurGuideQuest)
        {
            DestroyAllObject();
            return;
        }

        // UiController is replaced only when "UIObject" is found. Otherwise an older reference,
        // which may already be destroyed, is used for the checks below.
        GameObject UIObject = GameObject.Find("UIObject");
        if (UIObject != null)
        {
            UiController = UIObject.GetComponent<UIController>();
        }

        if (UiController != null)
        {
            // The banner is allowed only in these four UI states; every other state hides it.
            // Inside them, an open character or pet detail view, or an active tower object in the
            // adventure battle UI, leaves the banner as it is.
            if (UiController.State == UIState.TeamManagement || UiController.State == UIState.Battle_Adventure || UiController.State == UIState.Battle_Pvp || UiController.State == UIState.WorldMap)
            {
                if (UiController.State == UIState.TeamManagement)
                {
                    GameObject _Char = UiController.UIStorageObject.CharactorDetail;
                    GameObject _Pet = UiController.UIStorageObject.PetDetail;

                    if (_Char.gameObject.activeSelf == true || _Pet.gameObject.activeSelf == true)
                    {
                        return;
                    }
                }
                else if (UiController.State == UIState.Battle_Adventure)
                {
                    if (UiController.CurStateObject.GetComponent<NewBattleUI>().TowerObj.activeSelf)
                    {
                        return;
                    }
                }

                // A quest whose progress reached its maximum but is not yet marked done opens the
                // claim popup. Execution then continues, so the banner is also shown or refreshed
                // below.
                if (CurGuideQuest.prgCur == CurGuideQuest.prgMax && CurGuideQuest.bDone == 0)
                {
                    TakeRewardPopupOpen();
                }
            }
            else
            {
                DeActiveObject();
                return;
            }
        }
        else
        {
            // With no UIController the code looks for an in-game BattleManager. While that battle
            // has not ended the method returns, and after it ends the banner logic proceeds.
            BattleManager tBattleManager = GetBattleManager();
            if (tBattleManager != null)
            {
                if (tBattleManager.GetInGameEnd() == false)
                {
                    return;
                }
            }
        }

        if (ManagerCS.instance.bStartStoryBoard == true)
        {
            DeActiveObject();
            return;
        }

        if(ManagerCS.instance.bGuideQuestClose == true)
        {
            DeActiveObject();
            return;
        }

        // First display: the banner is created under Grid, filled, and its TweenPosition is aimed
        // from x = -90 to x = sprite width - 1, keeping the current y and z. With a width of 400,
        // for example, it slides from -90 to 399 over MissionAlarmPopupActiveDuration.
        if (SumarryObj == null)
        {
            if (tMissionUpdatedPopupList == null)
            {
                tMissionUpdatedPopupList = Resmanager.Load("UI/ListItem/GuideQuestUpdatedPopupList", "prefab") as GameObject;
            }

            SumarryObj = NGUITools.AddChild(Grid, tMissionUpdatedPopupList);
            ChangeInfo(CurGuideQuest);

            Vector3 v = SumarryObj.transform.localPosition;
            v.x = -90;
            Vector3 v1 = SumarryObj.transform.localPosition;
            v1.x = SumarryObj.GetComponent<UISprite>().width - 1;

            SumarryObj.GetComponent<TweenPosition>().from = v;
            SumarryObj.GetComponent<TweenPosition>().to = v1;
            SumarryObj.GetComponent<TweenPosition>().duration = ServerCommon.GameConstraints.MissionAlarmPopupActiveDuration;
            // ResetToBeginning before PlayForward restarts the slide from the "from" point even if
            // the prefab's tween already ran.
            SumarryObj.GetComponent<TweenPosition>().ResetToBeginning();
            SumarryObj.GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
            // An existing banner is only refreshed with the current quest's text and buttons; its
            // position and tween are not touched.
            ChangeInfo(CurGuideQuest);
        }
    }

    /// <summary>
    /// Reports whether the slide-in is still under way. It compares the tween's target x with the
    /// current local x. With a target of 399, for example, x = 100 gives true and x = 399 gives
    /// false. It returns false when there is no banner.
    /// </summary>
    public bool IsAppearNow()
    {
        if (SumarryObj == null)
        {
            return false;
        }

        if (SumarryObj.GetComponent<TweenPosition>().to.x > SumarryObj.transform.localPosition.x)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the depth of this object's "Camera" child, after the same list, flag and current-quest
    /// guards as CreateObject. Any negative argument, including the default -1, gives depth 99.
    /// </summary>
    public void SetCameraDepth(float _Depth = -1)
    {
        if (ManagerCS.instance.guideQuestList == null)
        {
            return;
        }

        if (ManagerCS.instance.bNewGuideQuest == false)
        {
            DeActiveObject();
            return;
        }

        if (null == GetCurrentGuideQuest())
        {
            DestroyAllObject();
            return;
        }

        GameObject _Obj = transform.FindChild("Camera").gameObject;
        if (_Obj != null)
        {
            if (_Depth < 0)
            {
                _Obj.GetComponent<Camera>().depth = 99;
            }
            else
            {
                _Obj.GetComponent<Camera>().depth = _Depth;
            }
        }
    }
    /// <summary>
    /// Popups created by this class set their own camera depth to this value plus 1.
    /// </summary>
    public float GetCameraDepth()
    {
        GameObject _Obj = transform.FindChild("Camera").gameObject;

        if (_Obj != null)
        {
            return _Obj.GetComponent<Camera>().depth;
        }
        return 0;
    }


    /// <summary>
    /// Fills the banner from the RenewalGuideQuestTable row whose midx matches the quest, and
    /// activates the banner first. It must only be called when SumarryObj is non-null.
    /// EventDelegate.Set replaces earlier handlers, so repeated calls do not stack button actions.
    /// </summary>
    public void ChangeInfo(ServerCommon.PerformGuideQuestTask _CurGuideQuest)
    {
        ActiveObject();

        RenewalGuideQuestTable.InfoName info = TableManagerCS.instance.RenewalGuideQuestTable.infoName.Find((RenewalGuideQuestTable.InfoName row) => row.midx == _CurGuideQuest.midx);

        SumarryObj.transform.FindChild("text").GetComponent<UILabel>().text = info.explain;
        EventDelegate.Set(SumarryObj.transform.FindChild("cancel_btn").GetComponent<UIButton>().onClick, CloseBtn);

        // Completed quest: the cancel button is hidden and the go button becomes a claim button
        // that sends the reward request, unless a tutorial is running when it is pressed.
        if (_CurGuideQuest.prgCur == _CurGuideQuest.prgMax)
        {
            SumarryObj.transform.FindChild("cancel_btn").gameObject.SetActive(false);

            SumarryObj.transform.FindChild("progress").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 580);
            SumarryObj.transform.FindChild("go_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 254);

            EventDelegate.Set(SumarryObj.transform.FindChild("go_btn").GetComponent<UIButton>().onClick, () =>
            {
                if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
                {
                    return;
                }
                SelectRenewalGuideQuestTakeRewardBtn();
            });
        }
        else
        {
            SumarryObj.transform.FindChild("cancel_btn").gameObject.SetActive(true);
            // In-progress quest: the label shows current progress against the table's clear value
            // rather than prgMax. For example, prgCur 3 with a clear value of 5 reads "3 / 5".
            SumarryObj.transform.FindChild("progress").GetComponent<UILabel>().text = string.Format("{0} / {1}", _CurGuideQuest.prgCur, TableManagerCS.instance.RenewalGuideQuestTable.GetClearVale(_CurGuideQuest.midx));
            SumarryObj.transform.FindChild("go_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 452);
            EventDelegate.Set(SumarryObj.transform.FindChild("go_btn").GetComponent<UIButton>().onClick, () =>
            {
                if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
                {
                    Debug.LogError("튜토중");
                    return;
                }

                if (ManagerCS.instance.IsLock == true)
                {
                    Debug.LogError("연출중");
                    return;
                }

                // The handler captures the quest passed to this call. During a battle it stores
                // that quest's midx in ManagerCS.RenewalGuideQuestMidx and leaves through the
                // battle's lobby button; otherwise it navigates at once.
                BattleManager tBattleManager = GetBattleManager();
                if (tBattleManager != null)
                {
                    ManagerCS.instance.RenewalGuideQuestMidx = _CurGuideQuest.midx;
                    tBattleManager.SelectLobbyBtn();
                }
                else
                {
                    SelectGuideQuestNavigationBtn();
                }
            });
        }
    }

    /// <summary>
    /// Adopts an externally built object as the banner, parenting it to this component's transform
    /// rather than to Grid. If a banner already exists, Grid's children are destroyed first.
    /// </summary>
    public void ChangeObject(GameObject _ChangeObj)
    {
        if (SumarryObj == null)
        {
            _ChangeObj.transform.parent = this.transform;
            SumarryObj = _ChangeObj;
        }
        else
        {
            DestroyAllObject();
            _ChangeObj.transform.parent = this.transform;
            SumarryObj = _ChangeObj;
        }
    }

    /// <summary>
    /// Network callback: it only stores the reply text, and NetworkRev picks it up on a later
    /// frame.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Claims the current quest's reward. It blocks multi-touch on the pressed button, destroys any
    /// claim popup, sends the quest midx, and starts NetworkRev to wait for the reply.
    /// </summary>
    public void SelectRenewalGuideQuestTakeRewardBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, null));

        if (TakeRewardPopup != null)
        {
            NGUITools.Destroy(TakeRewardPopup.gameObject);
            TakeRewardPopup = null;
        }

        packet.Clear();
        packet.Add(GetCurrentGuideQuest().midx);

        // The request is sent before the poll starts, and RevParam is filled only through the
        // RevDelegate passed here.
        NetworkCS.instance.Connect(ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter, packet, new delegateReceiveMessage(RevDelegate));

        StartCoroutine(NetworkRev(ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter));
    }

    /// <summary>
    /// Polls once per frame until RevParam is set, then handles the reply. The _Flag parameter is
    /// not read here.
    /// </summary>
    IEnumerator NetworkRev(ServerCommon.PacketType pType, bool _Flag = false)
    {
        float waittime = 0;
        bool timeout = false;

        do
        {
            yield return null;

            // Only GetShopCashProductRequest accumulates wait time: after more than 10 seconds
            // without a reply it restarts the game. Any other packet type waits with no time
            // limit.
            if (pType == ServerCommon.PacketType.GetShopCashProductRequest)
            {
                waittime += Time.deltaTime;

                if (waittime > 10f)
                    timeout = true;
            }
        } while (RevParam == null);

        // 네트웍 에러로 행이걸리는 문제 방지
        if (timeout && pType == ServerCommon.PacketType.GetShopCashProductRequest)
        {
            ManagerCS.instance.RestartGame(true);
            yield break;
        }

        // ResultValue 0 is the only case handled. RevParam is reset after it whatever the result.
        if (NetworkCS.ResultValue == 0)
        {
            Debug.Log("pType ------ " + pType);
            switch (pType)
            {
                case ServerCommon.PacketType.NewGuideQuest_TakeRewardRequestParameter:
                    // The reply is deserialized with Json.NET into the claim result type. A null
                    // result skips all state updates, but the claim popup is still closed
                    // afterwards.
                    ServerCommon.NewGuideQuest_TakeRewardResultParameter res = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.NewGuideQuest_TakeRewardResultParameter>(RevParam);
                    if(res != null)
                    {
                        // The local quest list is rebuilt from the server's list. This changes
                        // what GetCurrentGuideQuest returns from here on, which the branch further
                        // down depends on.
                        ManagerCS.instance.guideQuestList = new List<ServerCommon.PerformGuideQuestTask>(res.guideQuestList);
                        // The lobby data (kept in ManagerCS across scene loads, so a claim in a
                        // battle reaches the lobby after it) keeps the server's own list instance,
                        // not the copy stored in ManagerCS.
                        ManagerCS.instance.GetEnterLobby.guideQuestList = res.guideQuestList;

                        GameObject _uiControllerObj = GameObject.Find("UIObject");
                        if (_uiControllerObj != null)
                        {
                            UIController _uiController = _uiControllerObj.GetComponent<UIController>();

                            // Raising this NetworkCS flag comes before the granted heroes,
                            // equipment, consumables and pets are passed to the UIController.
                            NetworkCS.bUpdateCheckRenewalGuideQuest = true;

                            _uiController.GetHero(res.addheroes);
                            _uiController.GetEquipItem(res.addequip);
                            _uiController.GetConsumableItem(res.sync_Consums);
                            _uiController.GetPets(res.addPets);

                            // When the main lobby is showing, its small guide-quest popup is
                            // hidden and then asked to re-check, so it picks up the new list.
                            if (_uiController.MainLobbyObj != null && _uiController.MainLobbyObj.activeSelf)
                            {
                                _uiController.MainLobbyObj.GetComponent<LobbyUI>().GuideQuestSmallPopup.SetActive(false);
                                _uiController.MainLobbyObj.GetComponent<LobbyUI>().CheckOpenRenewalGuideQuestSmallPopup();
                            }
                        }

                        // The reward popup is made before the banner is rebuilt. If another
                        // unfinished quest remains, CreateObject refreshes the banner for it;
                        // otherwise the banner is destroyed.
                        PopupManager.instance.MakeGuideQuestRewardPopup(res);

                        if (GetCurrentGuideQuest() != null)
                        {
                            CreateObject();
                        }
                        else
                        {
                            DestroyAllObject();
                        }
                    }

                    if (TakeRewardPopup != null)
                    {
                        NGUITools.Destroy(TakeRewardPopup.gameObject);
                        TakeRewardPopup = null;
                    }
                    break;    
            }
        }

        // Cleared on every path after the timeout check, whatever the result code, so the next
        // request waits for its own reply.
        RevParam = null;
    }

    /// <summary>
    /// Returns true when the UI is already in the target state, and the caller then does nothing.
    /// Otherwise it saves the team if team management is open, removes all popups, and resets the
    /// back-stack to hold only MainLobby before returning false. It needs UiController to be
    /// non-null.
    /// </summary>
    private bool OverlabCheck(UIState _state)
    {
        if (UiController.State == _state)
        {
            return true;
        }

        if (UiController.State == UIState.TeamManagement && UiController.UIStorageObject != null)
        {
            UiController.UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().TeamManageMentSaveTeam();
        }

        PopupManager.instance.RemoveAllPops();

        UiController.PreState.Clear();
        UiController.PreState.Push(UIState.MainLobby);
        return false;
    }

    /// <summary>
    /// Before navigation this closes the current screen's own sub-view: it calls the back button of
    /// the power-up, fusion, limit and pet screens, or hides the open character or pet detail in
    /// team management. Other states are left as they are.
    /// </summary>
    private void BeforePopupClose(UIState _State)
    {
        if (UiController == null)
        {
            return;
        }

        if (UiController.CurStateObject != null)
        {
            switch (_State)
            {
                case UIState.PowerUP:
                    UiController.CurStateObject.GetComponent<NewPowerUPUI>().SelectBackBtn();
                    break;
                case UIState.SuperPowerUP:
                    UiController.CurStateObject.GetComponent<SuperPowerUPUI>().SelectBackBtn();
                    break;
                case UIState.Fusion:
                    UiController.CurStateObject.GetComponent<FusionUI>().SelectBackBtn();
                    break;
                case UIState.LimitMenu:
                    UiController.CurStateObject.GetComponent<NewLimitUI>().SelectBackBtn();
                    break;
                case UIState.PetPowerUp:
                    UiController.CurStateObject.GetComponent<NewPetPowerUPUI>().SelectBackBtn();
                    break;
                case UIState.PetLimitUp:
                    UiController.CurStateObject.GetComponent<PetLimitUpUI>().SelectBackBtn();
                    break;
                case UIState.PetFusion:
                    UiController.CurStateObject.GetComponent<PetFusionUI>().SelectBackBtn();
                    break;
                case UIState.TeamManagement:
                    UIStorage tUIStorageObject = UiController.UIStorageObject;
                    if (tUIStorageObject != null)
                    {
                        if (tUIStorageObject.CharactorDetail != null)
                        {
                            if (tUIStorageObject.CharactorDetail.activeSelf == true)
                            {
                                tUIStorageObject.CharactorDetail.SetActive(false);
                            }
                        }

                        if (tUIStorageObject.PetDetail != null)
                        {
                            if (tUIStorageObject.PetDetail.activeSelf == true)
                            {
                                tUIStorageObject.PetDetail.SetActive(false);
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the UI to the screen tied to the current quest's navigation index. bNextGuidePopup is
    /// true when it is called from the help popup's button: the guide-text coroutine then starts
    /// before navigation and waits for a state object. When false, it starts after navigation.
    /// </summary>
    public void SelectGuideQuestNavigationBtn(bool bNextGuidePopup = false)
    {
        if (NextGuideQuestPopup != null)
        {
            NGUITools.Destroy(NextGuideQuestPopup.gameObject);
            NextGuideQuestPopup = null;
        }

        ServerCommon.PerformGuideQuestTask CurGuideQuest = null;
        {
            CurGuideQuest = GetCurrentGuideQuest();
        }

        if (null == CurGuideQuest)
        {
            return;
        }

        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            return;
        }

        if (ManagerCS.instance.IsLock == true)
        {
            return;
        }

        // Nothing happens while the network loading indicator is active.
        if(NetworkCS.instance.LoadProgress.activeSelf == true)
        {
            return;
        }

        int iType = 0;
        int _Midx = CurGuideQuest.midx;
        // The table maps the quest midx to a GuideQuestNavigationType value. A value of 0 or less
        // skips all navigation, but the guide-text coroutine still starts below.
        iType = TableManagerCS.instance.RenewalGuideQuestTable.GetNavigationIdx(_Midx);

        bLevelLimit = false;

        // Set by the cases that call ChangeUI(MainLobby) and then trigger a lobby action directly.
        // It is passed to NaviGuideMessageOpen so that the coroutine skips waiting for a state
        // object.
        bool bRemoveLobbyPopup = false;

        // Looked up as CreateObject does, so a lobby that never showed the banner (one entered
        // after a battle) is navigated from too.
        GameObject UIObject = GameObject.Find("UIObject");
        if (UIObject != null)
        {
            UiController = UIObject.GetComponent<UIController>();
        }

        if (UiController != null)
        {
            // Clears the remembered pet and character detail selections, so the target screen
            // opens without a detail view.
            UiController.bPetDetail = false;
            UiController.DetailPetManIdx = 0;
            UiController.bCharacterDetail = false;
            UiController.DetailmanIdx = 0;
            bNaviMove = true;

            // A coroutine started here runs its first, frame-free part at once. Its level-limit
            // check comes only after several yields, so it still sees any bLevelLimit set by the
            // switch below.
            if (bNextGuidePopup)
            {
                StopGuideQuestCoroutine();
                StartCoroutine(NaviGuideMessageOpen());
            }

            BeforePopupClose(UiController.State);

            if (iType > 0)
            {
                switch ((GuideQuestNavigationType)iType)
                {
                    // Each case follows the same pattern: a level gate (set bLevelLimit and show a
                    // message), then OverlabCheck, which returns when the target screen is already
                    // open, then any preset UIController fields, then ChangeUI2. Early returns
                    // skip the guide-text coroutine at the end.
                    case GuideQuestNavigationType.Arena:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.Arena_MinULv)
                            {
                                bLevelLimit = true;
                                string tStr = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.Arena_MinULv);
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakeBasicOKPopup(tStr); 
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.ArenaMenu))
                                {
                                    return;
                                }
                                UiController.ChangeUI2(UIState.ArenaMenu, false);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.Scenario:
                        {
                            if (OverlabCheck(UIState.WorldMap))
                            {
                                return;
                            }

                            UiController.GoScenarioWorldMapUI();
                        }
                        break;
                    // Lobby-action cases: when the lobby object exists it switches to it and fires
                    // the action directly. Otherwise it opens the lobby through ChangeUI2 and
                    // leaves the midx in ManagerCS.RenewalGuideQuestMidx for code outside this
                    // class to read.
                    case GuideQuestNavigationType.LuckyDice:
                        {
                            if (UiController.MainLobbyObj != null)
                            {
                                UiController.ChangeUI(UIState.MainLobby);
                                UiController.MainLobbyObj.GetComponent<LobbyUI>().DiceBtn();
                                bRemoveLobbyPopup = true;
                            }
                            else
                            {
                                UiController.ChangeUI2(UIState.MainLobby, false);
                                ManagerCS.instance.RenewalGuideQuestMidx = _Midx;
                            }
                        }
                        break;
                    case GuideQuestNavigationType.HeroUpgrade:
                        {
                            if (OverlabCheck(UIState.TeamManagement))
                            {
                                return;
                            }
                            UiController.ChangeUI2(UIState.TeamManagement, false);
                        }
                        break;
                    // Below the TowerBlock level it only shows the level message. There is no
                    // return, so the guide-text coroutine still starts and then skips its popup
                    // because bLevelLimit is set.
                    case GuideQuestNavigationType.Tower:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv >= ServerCommon.GameConstraints.TowerBlock)
                            {
                                if (OverlabCheck(UIState.Tower))
                                {
                                    return;
                                }
                                UiController.ChangeUI2(UIState.Tower, false);
                            }
                            else
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null, null, Vector3.zero, 3);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.GuildJoin:
                        {
                            if (OverlabCheck(UIState.GuildLobby))
                            {
                                return;
                            }

                            UiController.ChangeUI2(UIState.GuildLobby, false);
                        }
                        break;
                    case GuideQuestNavigationType.Worship:
                        {
                            if (OverlabCheck(UIState.GuildLobby))
                            {
                                return;
                            }

                            UiController.ChangeUI2(UIState.GuildLobby, false);
                        }
                        break;
                    // Guild members go to the guild tower with its move data re-initialized;
                    // players without a guild go to the guild lobby instead.
                    case GuideQuestNavigationType.GuildRaid:
                        {
                            if (UiController.GetEnterLobby.bJoinGuild)
                            {
                                if (OverlabCheck(UIState.GuildTower))
                                {
                                    return;
                                }

                                UiController.GuildTowerUIMoveData.Init();
                                UiController.ChangeUI2(UIState.GuildTower, false);
                            }
                            else
                            {
                                if (OverlabCheck(UIState.GuildLobby))
                                {
                                    return;
                                }
                                UiController.ChangeUI2(UIState.GuildLobby, false);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.Friend:
                        {
                            if (UiController.MainLobbyObj != null)
                            {
                                UiController.ChangeUI(UIState.MainLobby);
                                UiController.MainLobbyObj.GetComponent<LobbyUI>().FriendBtn();
                                bRemoveLobbyPopup = true;
                            }
                            else
                            {
                                UiController.ChangeUI2(UIState.MainLobby, false);
                                ManagerCS.instance.RenewalGuideQuestMidx = _Midx;
                            }
                        }
                        break;
                    case GuideQuestNavigationType.Store:
                        {
                            if (OverlabCheck(UIState.Shop))
                            {
                                return;
                            }

                            UiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
                            UiController.ChangeUI2(UIState.Shop, false);
                        }
                        break;
                    case GuideQuestNavigationType.Armes:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv >= UiController.GetEnterLobby.ExplorationPlayerLevel)
                            {
                                if (UiController.MainLobbyObj != null)
                                {
                                    UiController.ChangeUI(UIState.MainLobby);
                                    UiController.MainLobbyObj.GetComponent<LobbyUI>().SelectExploreArmesBtn();
                                    bRemoveLobbyPopup = true;
                                }
                                else
                                {
                                    UiController.ChangeUI2(UIState.MainLobby, false);
                                    ManagerCS.instance.RenewalGuideQuestMidx = _Midx;
                                }
                            }
                            else
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null, null, Vector3.zero, 3);
                            }
                        }
                        break;
                    // The back-stack is reset to MainLobby before the post box opens, so closing
                    // the post box returns to the lobby.
                    case GuideQuestNavigationType.PostBox:
                        {
                            if (UiController.MainLobbyObj != null)
                            {
                                UiController.PreState.Clear();
                                UiController.PreState.Push(UIState.MainLobby);
                                UiController.GoPostBox();
                            }
                            else
                            {
                                UiController.ChangeUI2(UIState.MainLobby, false);
                                ManagerCS.instance.RenewalGuideQuestMidx = _Midx;
                            }
                        }
                        break;
                    // The target step comes from the quest's sub-task task_v1 and is used only
                    // when guide quests are enabled. For example, with task_v1 12 and curStep 10
                    // the player goes to the world map; with curStep 15 the adventure opens
                    // directly at step 12. A value of 0 does nothing.
                    case GuideQuestNavigationType.DirectAdventure:
                        {
                            if (OverlabCheck(UIState.AdventureDirect))
                            {
                                return;
                            }

                            int iTYpe = 0;
                            if (ManagerCS.instance.bNewGuideQuest)
                            {
                                RenewalGuideQuestTable.SubTasks _subTasks = TableManagerCS.instance.RenewalGuideQuestTable.subTasks.Find((RenewalGuideQuestTable.SubTasks row) => row.midx == _Midx);
                                if (_subTasks != null)
                                {
                                    iTYpe = _subTasks.task_v1;
                                }
                            }

                            if (iTYpe > 0)
                            {
                                if (iTYpe > UiController.GetEnterLobby.curStep)
                                {
                                    if (OverlabCheck(UIState.WorldMap))
                                    {
                                        return;
                                    }
                                    UiController.GoScenarioWorldMapUI();
                                }
                                else if (iTYpe <= UiController.GetEnterLobby.curStep)
                                {
                                    UiController.GoScenarioAdventureDirectUI(iTYpe);
                                }
                            }
                        }
                        break;
                    case GuideQuestNavigationType.Heromix:
                        {
                            if (OverlabCheck(UIState.HeroMix))
                            {
                                return;
                            }

                            UiController.HeroMix_MainHeroInfo = null;
                            UiController.ChangeUI2(UIState.HeroMix, false);
                        }
                        break;
                    case GuideQuestNavigationType.DirectTowerBoss:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv >= ServerCommon.GameConstraints.TowerBlock)
                            {
                                if (OverlabCheck(UIState.TowerFortress))
                                {
                                    return;
                                }
                                UiController.ChangeUI2(UIState.TowerFortress, false);
                            }
                            else
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null, null, Vector3.zero, 3);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.EquipEx:
                        {
                            if (OverlabCheck(UIState.EquipEX))
                            {
                                return;
                            }

                            UiController.CurrentSelectUIdx = 0;
                            UiController.ChangeUI2(UIState.EquipEX, false);
                        }
                        break;
                    // Returns without any change if a goblin-store popup is already open.
                    case GuideQuestNavigationType.GoblinStore:
                        {
                            for (int i = 0; i < PopupManager.CurrentPops.Count; ++i)
                            {
                                if (PopupManager.CurrentPops[i]._PType == PopupType.GOBLINSTORE)
                                {
                                    return;
                                }
                            } 
                            if (UiController.MainLobbyObj != null)
                            {
                                UiController.ChangeUI(UIState.MainLobby);
                                UiController.MainLobbyObj.GetComponent<LobbyUI>().SelectGoblinStoreBtn();
                                bRemoveLobbyPopup = true;
                            }
                            else
                            {
                                UiController.ChangeUI2(UIState.MainLobby, false);
                                ManagerCS.instance.RenewalGuideQuestMidx = _Midx;
                            }
                        }
                        break;
                    // Below the boss-raid level it sets bLevelLimit and clears popups, then opens
                    // the adventure battle screen instead of the boss-raid menu.
                    case GuideQuestNavigationType.BossRaid:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.BossRaid_EnterEnoughUserLv)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                if (OverlabCheck(UIState.Battle_Adventure))
                                {
                                    return;
                                }

                                UiController.ChangeUI2(UIState.Battle_Adventure, false);
                            }
                            else
                            {
                                if (OverlabCheck(UIState.BossRaidMenu))
                                {
                                    return;
                                }

                                UiController.ChangeUI2(UIState.BossRaidMenu, false);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.SpecialDungeon:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.SpecialDungeonEnterUserLevel)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54), null, null, Vector3.zero, 3);
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.SpecialDungeon))
                                {
                                    return;
                                }

                                UiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
                                UiController.ChangeUI2(UIState.SpecialDungeon, false);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.VortexDungeon:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.VortexDungeon_MinULv)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                string tStr = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.VortexDungeon_MinULv);
                                PopupManager.instance.MakeBasicOKPopup(tStr);
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.VortexDungeonLobby))
                                {
                                    return;
                                }

                                UiController.ChangeUI2(UIState.VortexDungeonLobby, false);
                            }
                        }

                        break;
                    case GuideQuestNavigationType.AwakenDungeon:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.AwakenDungeon_MinULv)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                string tStr = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.AwakenDungeon_MinULv);
                                PopupManager.instance.MakeBasicOKPopup(tStr);
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.SpecialDungeon))
                                {
                                    return;
                                }

                                UiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
                                UiController.ChangeUI2(UIState.SpecialDungeon, false);
                            }
                        }

                        break;
                    case GuideQuestNavigationType.SuperAwakenDungeon:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.SuperAwakenDungeon_MinULv)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                string tStr = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.SuperAwakenDungeon_MinULv);
                                PopupManager.instance.MakeBasicOKPopup(tStr);
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.SpecialDungeon))
                                {
                                    return;
                                }

                                UiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.SuperAwaken;
                                UiController.ChangeUI2(UIState.SpecialDungeon, false);
                            }
                        }

                        break;                    
                    case GuideQuestNavigationType.TwistDungeon:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv < ServerCommon.GameConstraints.TwistDungeon_MinULv)
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                string tStr = SSLocalization.Format("battlemode", 41, ServerCommon.GameConstraints.TwistDungeon_MinULv);
                                PopupManager.instance.MakeBasicOKPopup(tStr);
                                return;
                            }
                            else
                            {
                                if (OverlabCheck(UIState.SpecialDungeon))
                                {
                                    return;
                                }

                                UiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Skewed;
                                UiController.ChangeUI2(UIState.SpecialDungeon, false);
                            }
                        }

                        break;
                    // Already inside the adventure battle screen, it finds the battle UI clone by
                    // name and presses its tower button. Otherwise it preselects the tower
                    // adventure state and then opens the adventure screen.
                    case GuideQuestNavigationType.TowerLobby:
                        {
                            if (UiController.GetEnterLobby.curPlayerLevelInfo.curLv >= ServerCommon.GameConstraints.TowerBlock)
                            {
                                if (OverlabCheck(UIState.Battle_Adventure))
                                {
                                    GameObject _AdvObj = GameObject.Find("New_BattleRenewal(Clone)");
                                    if (_AdvObj != null)
                                    {
                                        _AdvObj.GetComponent<NewBattleUI>().SelectTowerBtn();
                                    }
                                    return;
                                }
                                else
                                {
                                    ManagerCS.instance.eDirectAdventureBattleState = NewBattleUI.AdventureState.DevilTower;
                                    UiController.ChangeUI2(UIState.Battle_Adventure, false);
                                }
                            }
                            else
                            {
                                bLevelLimit = true;
                                PopupManager.instance.RemoveAllPops();
                                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 481), null, null, Vector3.zero, 3);
                            }
                        }
                        break;
                    case GuideQuestNavigationType.TeamBuff:
                        {
                            if (OverlabCheck(UIState.TeamManagement))
                            {
                                return;
                            }

                            UiController.TeamMenu = TeamManagementState.TeamBuff;
                            UiController.ChangeUI2(UIState.TeamManagement, false);
                        }
                        break;
                    // Already in MainLobby, OverlabCheck returns true and nothing happens.
                    case GuideQuestNavigationType.MainLobby:
                        {
                            if (OverlabCheck(UIState.MainLobby))
                            {
                                return;
                            }

                            if (UiController.MainLobbyObj != null)
                            {
                                UiController.ChangeUI(UIState.MainLobby);
                                bRemoveLobbyPopup = true;
                            }
                            else
                            {
                                UiController.ChangeUI2(UIState.MainLobby, false);
                            }
                        }
                        break;
                }
            }
        }

        // The guide-text popup starts here only for the direct path. It also runs when
        // UiController was null or the index was 0 or less, and it exits early by itself if no
        // UIController is found.
        if (!bNextGuidePopup)
        {
            StopGuideQuestCoroutine();
            StartCoroutine(NaviGuideMessageOpen(bRemoveLobbyPopup));
        }

        // Macro playback is stopped on every path that reaches the end of navigation.
        ManagerCS.instance.MacroStop();
    }

    /// <summary>
    /// Looks up the "BattleManager" object under "UI"; a non-null result is treated as being in a
    /// battle scene.
    /// </summary>
    private BattleManager GetBattleManager()
    {
        // 인게임 체크
        GameObject tObject = GameObject.Find("UI/BattleManager");
        if (tObject != null)
        {
            BattleManager tmpBattleMgr = tObject.transform.GetComponent<BattleManager>();
            return tmpBattleMgr;
        }

        return null;
    }

    /// <summary>
    /// Builds the reward-claim popup, but only with guide quests on and no tutorial running. Any
    /// old popup is destroyed first, and macro playback stops before the popup appears.
    /// </summary>
    public void TakeRewardPopupOpen()
    {
        if (ManagerCS.instance.bNewGuideQuest == false)
        {
            return;
        }

        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            return;
        }

        ManagerCS.instance.MacroStop();

        if (TakeRewardPopup != null)
        {
            NGUITools.Destroy(TakeRewardPopup.gameObject);
            TakeRewardPopup = null;
        }

        TakeRewardPopup = (Instantiate(Resmanager.Load("UI/Popup/New_PopupRefinaQuestComplete", "prefab")) as GameObject).GetComponent<Popup>();

        // Depth is one above the banner camera. For example, 99 after SetCameraDepth() gives 100,
        // so this popup's camera renders over the banner.
        TakeRewardPopup.transform.FindChild("Camera").GetComponent<Camera>().depth = GetCameraDepth() + 1;

        ServerCommon.PerformGuideQuestTask CurGuideQuest = null;
        CurGuideQuest = GetCurrentGuideQuest();

        // The claim button and completion text are wired only when an unfinished quest exists;
        // otherwise the popup stays with its prefab defaults.
        if (CurGuideQuest != null)
        {
            EventDelegate.Set(TakeRewardPopup.SmallPop.GetComponent<UIButton>().onClick, SelectRenewalGuideQuestTakeRewardBtn);

            TakeRewardPopup.PopupText.text = TableManagerCS.instance.RenewalGuideQuestTable.infoName.Find((RenewalGuideQuestTable.InfoName row) => row.midx == CurGuideQuest.midx).Complete;
        }
    }

    /// <summary>
    /// Opens the quest-help popup for the current quest. It returns without any change when there
    /// is no unfinished quest or a tutorial is running, and replaces any earlier help popup.
    /// </summary>
    public void NextGuideQuestPopupOpen()
    {
        if (GetCurrentGuideQuest() == null)
        {
            return;
        }

        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            return;
        }

        if(NextGuideQuestPopup != null)
        {
            NGUITools.Destroy(NextGuideQuestPopup.gameObject);
            NextGuideQuestPopup = null;
        }

        NextGuideQuestPopup = (Instantiate(Resmanager.Load("UI/Popup/New_PopupRefinaQuestHelp", "prefab")) as GameObject).GetComponent<PopupGuideQuestHelp>();
        NextGuideQuestPopup.transform.FindChild("Camera").GetComponent<Camera>().depth = GetCameraDepth() + 1;
        SetRenewalGuideQuestHelpPopup();
    }

    private void SetRenewalGuideQuestHelpPopup()
    {
        ServerCommon.PerformGuideQuestTask CurrentTask = null;
        CurrentTask = GetCurrentGuideQuest();
        if (CurrentTask == null)
            return;

        // The reward shown is the table's reward row for the current quest's midx, wrapped as a
        // RewardValueDesc of type, v1 and v2.
        RenewalGuideQuestTable.RewardInfo rewardInfo = TableManagerCS.instance.RenewalGuideQuestTable.rewardList.Find((RenewalGuideQuestTable.RewardInfo row) => row.midx == CurrentTask.midx);

        ServerCommon.RewardValueDesc reward = new ServerCommon.RewardValueDesc(rewardInfo.rewardtype, rewardInfo.v1, rewardInfo.v2);

        ServerCommon.DataTables.Item itemInfo = null;

        // Hero, pet, equipment, master-hero and hero-material rewards show a texture icon. Coupon
        // rewards and unlisted types show a sprite icon. The coupon and material branches hide the
        // star.
        switch (reward.type)
        {
            case ServerCommon.RewardType.Hero:
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(true);

                ServerCommon.DataTables.HeroBases HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(reward.v1);
                NextGuideQuestPopup.Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroBase.g_index);
                NextGuideQuestPopup.Reward_IconBack.color = DefineClass.getHeroBackColor(HeroBase.grade);
                NextGuideQuestPopup.Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, HeroBase.grade);
                NextGuideQuestPopup.Reward_IconStar.MakePixelPerfect();
                // The star sprite is resized to its native size and then scaled to 70 percent.
                NextGuideQuestPopup.Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                break;
            case ServerCommon.RewardType.Pet:
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(true);

                ServerCommon.DataTables.Pets.PetPrime PetBase = TableManagerCS.instance.PetTable.FindPetBase(reward.v1);
                NextGuideQuestPopup.Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, PetBase.g_index);
                NextGuideQuestPopup.Reward_IconBack.color = DefineClass.getPetBackColor(PetBase.grade);
                NextGuideQuestPopup.Reward_IconStar.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, PetBase.maxLV, PetBase.grade);
                NextGuideQuestPopup.Reward_IconStar.MakePixelPerfect();
                NextGuideQuestPopup.Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                break;
            case ServerCommon.RewardType.Equip:
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(true);

                ServerCommon.DataTables.EquipItemAbility abilityInfo = TableManagerCS.instance.EquipItemTable.FindAbility(reward.v1);
                NextGuideQuestPopup.Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, abilityInfo.g_index);
                NextGuideQuestPopup.Reward_IconBack.color = DefineClass.getEquipBackColor(abilityInfo.grade);
                NextGuideQuestPopup.Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, abilityInfo.grade);
                NextGuideQuestPopup.Reward_IconStar.MakePixelPerfect();
                NextGuideQuestPopup.Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                break;
            case ServerCommon.RewardType.RandomCoupon:
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(true);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(reward.type, reward.v1, reward.v2, 0);
                NextGuideQuestPopup.Reward_IconStar.gameObject.SetActive(false);
                break;
            case ServerCommon.RewardType.OptionalCouponGroup:
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(true);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconSp.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(reward.type, reward.v1, reward.v2, 0);
                NextGuideQuestPopup.Reward_IconStar.gameObject.SetActive(false);
                break;
            // Unlike the plain hero case, a missing hero row leaves the icons untouched instead of
            // being dereferenced.
            case ServerCommon.RewardType.MasterHero:
                {
                    // HeroBase
                    ServerCommon.DataTables.HeroBases heroBase = TableManagerCS.instance.HeroTable.bases.Find((ServerCommon.DataTables.HeroBases row) => row.uidx == reward.v1);
                    if (heroBase != null)
                    {
                        NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(false);
                        NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(true);
                        NextGuideQuestPopup.Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroBase.g_index);
                        NextGuideQuestPopup.Reward_IconBack.color = DefineClass.getHeroBackColor(heroBase.grade);
                        NextGuideQuestPopup.Reward_IconStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroBase.grade);
                        NextGuideQuestPopup.Reward_IconStar.MakePixelPerfect();
                        NextGuideQuestPopup.Reward_IconStar.transform.localScale = Vector3.one * 0.7f;
                    }
                }
                break;
            case ServerCommon.RewardType.HeroMaterial:
                itemInfo = TableManagerCS.instance.ItemTable.Find(reward.v1);
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(true);
                NextGuideQuestPopup.Reward_IconTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, itemInfo.g_index);
                NextGuideQuestPopup.Reward_IconStar.gameObject.SetActive(false);
                break;
            // Unlisted reward types use the sprite icon name from the table and the default
            // background color.
            default:
                NextGuideQuestPopup.Reward_IconTex.gameObject.SetActive(false);
                NextGuideQuestPopup.Reward_IconSp.gameObject.SetActive(true);
                NextGuideQuestPopup.Reward_IconSp.spriteName = TableManagerCS.instance.FindIconName(reward, true);
                NextGuideQuestPopup.Reward_IconBack.color = DefineClass.DEFAULT_BGCOLOR;
                break;
        }

        NextGuideQuestPopup.NextQuestInfo.text = TableManagerCS.instance.RenewalGuideQuestTable.infoName.Find((RenewalGuideQuestTable.InfoName row) => row.midx == CurrentTask.midx).explain;
        // isForShowRandom is passed as true for the reward text.
        NextGuideQuestPopup.Reward_Explain.text = ManagerCS.instance.GetRewardExplain(reward.type, reward.v1, reward.v2, reward.v3, isForShowRandom: true);

        // The help button does nothing during a tutorial or while ManagerCS is locked. In a battle
        // it stores the quest midx, leaves through the lobby button and closes this popup;
        // otherwise it navigates with bNextGuidePopup true.
        EventDelegate.Set(NextGuideQuestPopup.FuncBtn.onClick, () =>
        {
            if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
            {
                return;
            }

            if (ManagerCS.instance.IsLock == true)
            {
                return;
            }

            BattleManager tBattleManager = GetBattleManager();
            if (tBattleManager != null)
            {
                ManagerCS.instance.RenewalGuideQuestMidx = GetCurrentGuideQuest().midx;
                tBattleManager.SelectLobbyBtn();

                if (NextGuideQuestPopup != null)
                {
                    NGUITools.Destroy(NextGuideQuestPopup.gameObject);
                    NextGuideQuestPopup = null;
                }
            }
            else
            {
                SelectGuideQuestNavigationBtn(true);
            }
        });
    }

    /// <summary>
    /// Called before each new guide-text coroutine starts, and destroys any guide-text popup
    /// already shown so at most one exists.
    /// </summary>
    public void StopGuideQuestCoroutine()
    {
        StopCoroutine(NaviGuideMessageOpen());
        if (NaviGuideMessagePopup != null)
        {
            NGUITools.Destroy(NaviGuideMessagePopup.gameObject);
            NaviGuideMessagePopup = null;
        }
    }

    /// <summary>
    /// Shows the table's guide text for the current quest, but only if the quest's _GuideUse flag
    /// is set. It gets the UIController lazily and exits when none is found.
    /// </summary>
    public IEnumerator NaviGuideMessageOpen(bool _bPopup = false)
    {
        ServerCommon.PerformGuideQuestTask _CurrentTask = null;
        _CurrentTask = GetCurrentGuideQuest();

        RenewalGuideQuestTable.InfoName _info = TableManagerCS.instance.RenewalGuideQuestTable.infoName.Find((RenewalGuideQuestTable.InfoName row) => row.midx == _CurrentTask.midx);
        if (_info._GuideUse == false)
        {
            yield break;
        }

        if (UiController == null)
        {
            GameObject _UIObj = GameObject.Find("UIObject");

            if (_UIObj != null)
            {
                UiController = _UIObj.GetComponent<UIController>();
            }
        }

        if (UiController == null)
        {
            yield break;
        }

        float _WaitTime = 0;

        // When _bPopup is false and no UI state object exists yet, it waits frame by frame up to
        // 10 seconds for one. For example, at 60 fps that is about 600 frames, and it gives up
        // without a popup if none appears.
        if (_bPopup == false)
        {
            if (UiController.CurStateObject == null)
            {
                do
                {
                    _WaitTime += Time.deltaTime;

                    if (_WaitTime > 10f)
                    {
                        yield break;
                    }

                    yield return null;
                } while (UiController.CurStateObject == null);
            }
        }

        // Ten single-frame yields follow, so the checks below run after the screen change has had
        // several frames to settle.
        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        yield return null;

        // A tutorial that started during the wait cancels the popup.
        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            yield break;
        }

        // An existing guide-text popup is removed here even when the level-limit check below then
        // skips creating a new one.
        if (NaviGuideMessagePopup != null)
        {
            NGUITools.Destroy(NaviGuideMessagePopup.gameObject);
            NaviGuideMessagePopup = null;
        }

        // A level-gated navigation leaves this flag set; it is consumed here so the next
        // navigation starts clear.
        if (bLevelLimit)
        {
            bLevelLimit = false;
            yield break;
        }

        // The popup's camera goes one level above the banner camera, and tapping its dark
        // background closes it.
        NaviGuideMessagePopup = (Instantiate(Resmanager.Load("UI/Popup/New_refina_help", "prefab")) as GameObject).GetComponent<Popup>();

        NaviGuideMessagePopup.transform.FindChild("Camera").GetComponent<Camera>().depth = GetCameraDepth() + 1;
        NaviGuideMessagePopup.Explain.text = _info.Guide;
        EventDelegate.Set(NaviGuideMessagePopup.BlackPlain.GetComponent<UIButton>().onClick, NaviGuideMessageClose);
    }

    /// <summary>
    /// Closes the guide-text popup and clears the field; it does nothing if the popup is already
    /// gone.
    /// </summary>
    void NaviGuideMessageClose()
    {
        if (NaviGuideMessagePopup == null)
        {
            return;
        }

        NGUITools.Destroy(NaviGuideMessagePopup.gameObject);
        NaviGuideMessagePopup = null;
    }

    /// <summary>
    /// True when any of the three popups owned here exists.
    /// </summary>
    public bool GetPopupExist()
    {
        if (TakeRewardPopup != null || NextGuideQuestPopup != null || NaviGuideMessagePopup != null)
        {
            return true;
        }

        // It also returns true when the PopupManager list holds a popup of type GUIDEQUESTREWARD.
        for (int i = 0; i < PopupManager.CurrentPops.Count; ++i)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.GUIDEQUESTREWARD)
            {
                return true;
            }
        }

        return false;
    }
}
