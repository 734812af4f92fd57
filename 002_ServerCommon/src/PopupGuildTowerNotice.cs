/*
 * Builds and maintains a guild notice board popup. Init stores the popup, the board fetched from
 * the server, the viewer's guild grade and the guild index, then creates one grid row per post.
 * Guild masters get change, important and delete buttons on each row plus a write button; other
 * grades only see the rows. Requests go out through NetworkCS, and each response handler only
 * parses the JSON into a field and raises a flag; Update checks those flags every frame and
 * applies the result to NoticeInfoList and the grid. Rows are keyed by manIdx, which is kept both
 * in NoticeInfo and in the row GameObject's name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.GuildConquest;

public class PopupGuildTowerNotice : MonoBehaviour
{
    public UIScrollView NoticeScrollView;
    public UIGrid NoticeGrid;
    public GameObject MasterBtnsObj;
    public GameObject MasterMakeBtnObj;
    public GameObject MasterDontMakeBtnObj;
    public UIInput MasterMakeInput;
    public GameObject DefaultBtnsObj;
    public UILabel NoticeWriteLabel;

    /// <summary>
    /// Row prefab, loaded on the first createNoticeList call and reused for every later row.
    /// </summary>
    GameObject tGuildTowerNoticeList;
    private Popup popup;
    private UIController _uiController;

    /// <summary>
    /// Stays None until Init runs, so any code reading it before then treats the viewer as a
    /// non-master.
    /// </summary>
    GuildMemberGrade GuildGrade = GuildMemberGrade.None;
    /// <summary>
    /// One entry per row in NoticeGrid; deleteNoticeList removes entries, and setVisibleNoticeWrite
    /// counts them against the post limit.
    /// </summary>
    List<NoticeInfo> NoticeInfoList = new List<NoticeInfo>();
    /// <summary>
    /// Row chosen by a change button; SelectNoticeEditBtn reads its manIdx when an edit is
    /// submitted.
    /// </summary>
    NoticeInfo selectNoticeInfo = new NoticeInfo();
    GetGuildNoticeBoardResultParameter GetGuildNoticeBoardResult;
    private int nMyGuildIdx;

    /// <summary>
    /// Pairs a row's transform with the post data shown in it, so results looked up by manIdx can
    /// reach the row.
    /// </summary>
    private class NoticeInfo
    {
        public Transform prefab;
        public GuildNoticeBoardPostDesc desc = new GuildNoticeBoardPostDesc();
    }

    /// <summary>
    /// Positions in the array that getGuildTowerNoticeName returns for a row name built with
    /// strGuildTowerNoticeNameRuleFormat.
    /// </summary>
    enum GuildTowerNoticeNameRule
    {
        Date = 0,
        manidx = 1,
    }
    string strGuildTowerNoticeNameRuleFormat = "{0}_{1}";

    /// <summary>
    /// For a row named "X_42" this returns ["X", "42"], and index manidx (1) gives "42".
    /// </summary>
    private string[] getGuildTowerNoticeName(string _name)
    {
        return _name.Split('_');
    }

    private void Awake()
    {
        // Depends on a scene object named "UIObject" that carries a UIController;
        // selectNoticeImportantBtn reads its OpenGuildNotice.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    /// <summary>
    /// Say which request the next submit sends: set by SelectNoticeWriteBtn (make) or
    /// selectNoticeChangeBtn (change), and cleared once sent.
    /// </summary>
    bool bNoticeMake = false;
    bool bNoticeChange = false;
    /// <summary>
    /// Negates an ordinal-style string comparison so names sort in descending order, for example
    /// "b_1" before "a_2".
    /// </summary>
    int sortByDesc(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name) * -1;
    }

    /// <summary>
    /// Applies, on the next frame, any response that a network handler stored since the last frame.
    /// </summary>
    private void Update()
    {
        PostGuildNoticeBoardUpdate();
        ModifyGuildNoticeBoardUpdate();
        DeleteGuildNoticeBoardUpdate();
        RegisterGuildNoticetoGuildPublicChatMSGUpdate();
    }

    /// <summary>
    /// Must run before the popup is used, because setUI reads the stored board result and grade.
    /// </summary>
    public void Init(Popup _popup, GetGuildNoticeBoardResultParameter _res, GuildMemberGrade _guildGrade, int _myGuildIdx)
    {
        popup = _popup;
        GetGuildNoticeBoardResult = _res;
        GuildGrade = _guildGrade;
        nMyGuildIdx = _myGuildIdx;

        setUI();
    }

    private void setUI()
    {
        setNoticeUI();
    }

    private void setNoticeUI()
    {
        if (GuildGrade == GuildMemberGrade.Master)
        {
            MasterBtnsObj.SetActive(true);
            DefaultBtnsObj.SetActive(false);
        }
        else
        {
            MasterBtnsObj.SetActive(false);
            DefaultBtnsObj.SetActive(true);
        }

        for (int i = 0; i < GetGuildNoticeBoardResult.contentList.Count; i++)
        {
            createNoticeList(GetGuildNoticeBoardResult.contentList[i]);
        }

        sortNoticeGrid();
        setVisibleNoticeWrite();
    }
    
    private void createNoticeList(GuildNoticeBoardPostDesc _desc)
    {
        if (tGuildTowerNoticeList == null)
        {
            // Loaded once and cached, since every row uses the same prefab.
            tGuildTowerNoticeList = Resmanager.Load("UI/ListItem/GuildTowerNoticeList", "prefab") as GameObject;
        }

        var obj = NGUITools.AddChild(NoticeGrid.gameObject, tGuildTowerNoticeList).transform;
        // The label shows the time converted to UTC and then back to local time; the row name
        // keeps ondate's default string form.
        DateTime date = _desc.ondate.ToUniversalTime();

        // The name encodes "{ondate}_{manIdx}", which the button handlers split on '_' to find the
        // post, so this format and GuildTowerNoticeNameRule must change together.
        obj.name = string.Format(strGuildTowerNoticeNameRuleFormat, _desc.ondate, _desc.manIdx);
        obj.FindChild("date").GetComponent<UILabel>().text = date.ToLocalTime().ToString();
        obj.FindChild("bodys").GetComponent<UILabel>().text = _desc.bodys;

        if (GuildGrade == GuildMemberGrade.Master)
        {
            var changeBtn = obj.FindChild("changebtn").GetComponent<UIButton>();
            EventDelegate.Set(changeBtn.onClick, selectNoticeChangeBtn);

            // The UIInput is on the change button's object; it writes into the shared
            // NoticeWriteLabel, and pressing Return submits to SelectNoticeEditBtn, just as the
            // master write input does.
            var inputTextBox = obj.FindChild("changebtn").GetComponent<UIInput>();
            inputTextBox.label = NoticeWriteLabel;
            inputTextBox.onReturnKey = UIInput.OnReturnKey.Submit;
            inputTextBox.characterLimit = GameConstraints.RaidNoticeWriteLimit;
            EventDelegate.Set(inputTextBox.onSubmit, SelectNoticeEditBtn);
            
            var controlMethodLessBtn = obj.FindChild("importantbtn").GetComponent<UIButton>();
            EventDelegate.Set(controlMethodLessBtn.onClick, selectNoticeImportantBtn);

            var controlMethodMoreBtn = obj.FindChild("deletebtn").GetComponent<UIButton>();
            EventDelegate.Set(controlMethodMoreBtn.onClick, selectNoticeDeleteBtn);
        }
        else
        {
            // Non-masters keep the row but lose every control that would send a request.
            obj.FindChild("changebtn").gameObject.SetActive(false);
            obj.FindChild("importantbtn").gameObject.SetActive(false);
            obj.FindChild("deletebtn").gameObject.SetActive(false);
        }

        NoticeInfo addNoticeInfo = new NoticeInfo();
        addNoticeInfo.desc = _desc;
        addNoticeInfo.prefab = obj;

        NoticeInfoList.Add(addNoticeInfo);
    }

    private void modifyNoticeList(GuildNoticeBoardPostDesc _desc)
    {
        // List.Find returns the first entry with a matching manIdx; if none matches, the response
        // is ignored.
        NoticeInfo noticeInfo = NoticeInfoList.Find(row => row.desc.manIdx == _desc.manIdx);

        if (noticeInfo == null)
            return;

        noticeInfo.desc.ondate = _desc.ondate;
        noticeInfo.desc.bodys = _desc.bodys;
        noticeInfo.desc.manIdx = _desc.manIdx;

        // The row is renamed as well, so later button presses split the updated name.
        DateTime date = noticeInfo.desc.ondate.ToUniversalTime();

        noticeInfo.prefab.name = string.Format(strGuildTowerNoticeNameRuleFormat, noticeInfo.desc.ondate, noticeInfo.desc.manIdx);
        noticeInfo.prefab.FindChild("date").GetComponent<UILabel>().text = date.ToLocalTime().ToString();
        noticeInfo.prefab.FindChild("bodys").GetComponent<UILabel>().text = noticeInfo.desc.bodys;
    }

    private void deleteNoticeList(long _manidx)
    {
        NoticeInfo noticeInfo = NoticeInfoList.Find(row => row.desc.manIdx == _manidx);
        if (noticeInfo == null)
            return;

        // Destroys the row object, then drops the entry so the count used for the write button
        // goes down.
        NGUITools.Destroy(noticeInfo.prefab);

        NoticeInfoList.Remove(noticeInfo);
    }

    private void sortNoticeGrid()
    {
        // Sets the descending name sort each time, then Reposition lays the rows out again in that
        // order.
        NoticeGrid.sorting = UIGrid.Sorting.Custom;
        NoticeGrid.onCustomSort = sortByDesc;
        NoticeGrid.Reposition();
    }

    private void setVisibleNoticeWrite()
    {
        // Once the count reaches MaxGuildNoticeBoardPost, the write button is swapped for one
        // whose handler, SelectNoticeDontWriteBtn, only shows a message.
        if (NoticeInfoList.Count >= GameConstraints.MaxGuildNoticeBoardPost)
        {
            MasterMakeBtnObj.SetActive(false);
            MasterDontMakeBtnObj.SetActive(true);
        }
        else
        {
            MasterMakeBtnObj.SetActive(true);
            MasterDontMakeBtnObj.SetActive(false);
        }
    }

    private void selectNoticeChangeBtn()
    {
        // The clicked button is a child of the row, so its parent's name holds the post's manIdx.
        Transform obj = UIButton.current.transform.parent;

        if (obj == null)
            return;

        string[] strName = getGuildTowerNoticeName(obj.name);

        long manidx = long.Parse(strName[(int)GuildTowerNoticeNameRule.manidx]);
        selectNoticeInfo = NoticeInfoList.Find(row => row.desc.manIdx == manidx);

        if (selectNoticeInfo == null)
            return;

        NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);//손수 글을 적어달라고 기입하는 프롬포트
        // Clears the row's input so the edit starts from an empty field.
        selectNoticeInfo.prefab.FindChild("changebtn").GetComponent<UIInput>().value = string.Empty;
        bNoticeChange = true;
        bNoticeMake = false;
    }

    private void selectNoticeImportantBtn()
    {
        Transform obj = UIButton.current.transform.parent;
        if (obj == null)
            return;

        string[] strName = getGuildTowerNoticeName(obj.name);

        long manidx = long.Parse(strName[(int)GuildTowerNoticeNameRule.manidx]);

        // The request is sent only while the controller's OpenGuildNotice is false; otherwise the
        // click does nothing.
        if (_uiController.OpenGuildNotice == false)
        {
            List<object> args = new List<object>();
            args.Add(nMyGuildIdx);
            args.Add(manidx);
            NetworkCS.instance.Connect(PacketType.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter, args, RegisterGuildNoticetoGuildPublicChatMSGDlg);
        }
    }
    
    private void selectNoticeDeleteBtn()
    {
        Transform obj = UIButton.current.transform.parent;
        if (obj == null)
            return;

        string[] strName = getGuildTowerNoticeName(obj.name);

        long manidx = long.Parse(strName[(int)GuildTowerNoticeNameRule.manidx]);

        // The delete request goes out only after the user confirms the OKCLR popup; the args are
        // the guild index followed by manIdx.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildRaidUI", 102), () => //정말로 공지를 지우시겠습니까?
        {
            List<object> args = new List<object>();
            args.Add(nMyGuildIdx);
            args.Add(manidx);
            NetworkCS.instance.Connect(PacketType.DeleteGuildNoticeBoardRequestParameter, args, DeleteGuildNoticeBoardDlg);
        }, null);
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }

    bool bPostGuildNoticeBoardResult = false;
    PostGuildNoticeBoardResultParameter PostGuildNoticeBoardResult;
    
    public void SelectNoticeWriteBtn()
    {
        NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);//손수 글을 적어달라고 기입하는 프롬포트
        MasterMakeInput.value = string.Empty;
        MasterMakeInput.characterLimit = GameConstraints.RaidNoticeWriteLimit;
        bNoticeMake = true;
        bNoticeChange = false;
    }

    public void SelectNoticeEditBtn()
    {
        // The lowercased copy is used only for the abuse filter; the original text is what gets
        // sent.
        string strLowWord = NoticeWriteLabel.text.ToLower();
        // If the label still shows the prompt text, nothing was typed, so nothing is sent and no
        // message is shown.
        if (NoticeWriteLabel.text.Equals(SSLocalization.Format("GuildRaidUI", 101)))     //손수 글을 적어달라고 기입하는 프롬포트
        {
        }
        else if (NoticeWriteLabel.text.Length < 2)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 101), null, null);   //손수 글을 적어달라고 기입하는 프롬포트
        }
        else if (TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfCommonText(strLowWord) == false)
        {
            List<object> args = new List<object>();
            
            // The write and change buttons each clear the other flag, so one submit sends either
            // a post or an edit.
            if(bNoticeMake)
            {
                bNoticeMake = false;
                args.Add(nMyGuildIdx);
                args.Add(NoticeWriteLabel.text);
                NetworkCS.instance.Connect(PacketType.PostGuildNoticeBoardRequestParameter, args, PostGuildNoticeBoardDlg);
            }

            if(bNoticeChange)
            {
                bNoticeChange = false;
                args.Add(nMyGuildIdx);
                // Uses the row that selectNoticeChangeBtn stored; the args are guild index, manIdx
                // and new text, in that order.
                args.Add(selectNoticeInfo.desc.manIdx);
                args.Add(NoticeWriteLabel.text);
                NetworkCS.instance.Connect(PacketType.ModifyGuildNoticeBoardRequestParameter, args, ModifyGuildNoticeBoardDlg);
            }
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 124), null, null);   //입력에 제한된 단어가 있습니다.
        }

        // Runs on every path, so after any submit the label shows the prompt again and the master
        // input is empty.
        NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);//손수 글을 적어달라고 기입하는 프롬포트
        MasterMakeInput.value = string.Empty;
    }

    public void SelectNoticeDontWriteBtn()
    {
        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 103), null, null);       //공지사항은 공격대원 장만 작성할 수 있습니다.
    }

    /// <summary>
    /// Only stores the parsed result and raises the flag; PostGuildNoticeBoardUpdate applies it on
    /// the next frame.
    /// </summary>
    void PostGuildNoticeBoardDlg(ref string obj)
    {
        PostGuildNoticeBoardResult = JsonConvert.DeserializeObject<PostGuildNoticeBoardResultParameter>(obj);
        bPostGuildNoticeBoardResult = true;
    }
    void PostGuildNoticeBoardUpdate()
    {
        if (bPostGuildNoticeBoardResult)
        {
            // The flag is cleared before the error check, so a failed response is handled once and
            // then dropped.
            bPostGuildNoticeBoardResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                // Adds the new post as a row, re-sorts, and refreshes the write button, since the
                // count may now be at the limit.
                createNoticeList(PostGuildNoticeBoardResult.cont);
                sortNoticeGrid();
                setVisibleNoticeWrite();
            }
        }
    }


    bool bModifyGuildNoticeBoardResult = false;
    ModifyGuildNoticeBoardResultParameter ModifyGuildNoticeBoardResult;

    void ModifyGuildNoticeBoardDlg(ref string obj)
    {
        ModifyGuildNoticeBoardResult = JsonConvert.DeserializeObject<ModifyGuildNoticeBoardResultParameter>(obj);
        bModifyGuildNoticeBoardResult = true;
    }
    void ModifyGuildNoticeBoardUpdate()
    {
        if (bModifyGuildNoticeBoardResult)
        {
            bModifyGuildNoticeBoardResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                modifyNoticeList(ModifyGuildNoticeBoardResult.cont);
                sortNoticeGrid();
                setVisibleNoticeWrite();
                // Scrolls back to the start after the edited row has been renamed and re-sorted.
                NoticeScrollView.ResetPosition();
            }
        }
    }


    bool bDeleteGuildNoticeBoardResult = false;
    DeleteGuildNoticeBoardResultParameter DeleteGuildNoticeBoardResult;

    void DeleteGuildNoticeBoardDlg(ref string obj)
    {
        DeleteGuildNoticeBoardResult = JsonConvert.DeserializeObject<DeleteGuildNoticeBoardResultParameter>(obj);
        bDeleteGuildNoticeBoardResult = true;
    }
    void DeleteGuildNoticeBoardUpdate()
    {
        if (bDeleteGuildNoticeBoardResult)
        {
            bDeleteGuildNoticeBoardResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                deleteNoticeList(DeleteGuildNoticeBoardResult.manIdx);
                // Repeats the steps in sortNoticeGrid and setVisibleNoticeWrite inline, with a
                // scroll reset between them.
                NoticeGrid.sorting = UIGrid.Sorting.Custom;
                NoticeGrid.onCustomSort = sortByDesc;
                NoticeGrid.Reposition();
                NoticeScrollView.ResetPosition();

                // After a delete the count can fall below the limit, which brings the write button
                // back.
                if (NoticeInfoList.Count >= GameConstraints.MaxGuildNoticeBoardPost)
                {
                    MasterMakeBtnObj.SetActive(false);
                    MasterDontMakeBtnObj.SetActive(true);
                }
                else
                {
                    MasterMakeBtnObj.SetActive(true);
                    MasterDontMakeBtnObj.SetActive(false);
                }
            }
        }
    }


    bool bRegisterGuildNoticetoGuildPublicChatMSGResult = false;
    RegisterGuildNoticetoGuildPublicChatMSGResultParameter RegisterGuildNoticetoGuildPublicChatMSGResult;

    void RegisterGuildNoticetoGuildPublicChatMSGDlg(ref string obj)
    {
        RegisterGuildNoticetoGuildPublicChatMSGResult = JsonConvert.DeserializeObject<RegisterGuildNoticetoGuildPublicChatMSGResultParameter>(obj);
        bRegisterGuildNoticetoGuildPublicChatMSGResult = true;
    }
    void RegisterGuildNoticetoGuildPublicChatMSGUpdate()
    {
        if (bRegisterGuildNoticetoGuildPublicChatMSGResult)
        {
            bRegisterGuildNoticetoGuildPublicChatMSGResult = false;

            // A successful response changes nothing in this popup; only the flag is cleared.
            if (NetworkCS.CheckNetworkError())
            {
            }
        }
    }
}
