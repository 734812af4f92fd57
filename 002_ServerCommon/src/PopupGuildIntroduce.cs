/*
 * Shows the player's own guild introduction and lets the guild master edit it. Init shows either
 * the master or the member panel and fills the label from UIController's cached guild info. An
 * edit is sent only if the text has at least 2 characters and passes the abuse filter. A rejection
 * shows an OK popup that restores the cached text. When the reply comes back, Update writes the
 * new text into the cache and refreshes the label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;

public class PopupGuildIntroduce : MonoBehaviour
{
  public UILabel IntroduceLabel;
  public GameObject MasterObj;
  public GameObject MemberObj;
  public UIInput IntroduceInput;
  
  private Popup popup;
  private UIController _uiController;
  
  private ModifyGuildIntroResultParameter ModifyGuildIntro;
  private bool bModifyGuildIntro;
  
  private void Awake()
  {
	_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
  }
  
  private void Update()
  {
	ModifyGuildIntroUpdate();
  }
      
  public void Init(Popup _popup, bool _bGuildMaster)
  {
	popup = _popup;

	MasterObj.SetActive(false);
	MemberObj.SetActive(false);
    
	if(_bGuildMaster)
	{
	  MasterObj.SetActive(true);
	}
	else
	{
	  MemberObj.SetActive(true);
	}
	
	IntroduceInput.characterLimit = GameConstraints.NoticeLimit;
	setGuildIntroduceText();
  }
    
  public void SelectCloseBtn()
  {
	popup.PressCloseBtn();
  }
  
  public void EditIntroduceBtn()
  {
	// The abuse filter checks a lowercase copy, so differences in letter case do not get past it.
	string strText = this.IntroduceLabel.text.ToLower();

	if (this.IntroduceLabel.text.Length < 2)
	{
		// 2글자 이상.
		PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 80), setGuildIntroduceText);
	}
	else if (!TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfCommonText(strText))
	  {
		List<object> _sendObj = new List<object>();
		_sendObj.Add(this.IntroduceLabel.text);
		// The original text, not the lowercase copy, is what gets sent.
		NetworkCS.instance.Connect(PacketType.ModifyGuildIntroRequestParameter, _sendObj, ModifyGuildIntroDlg);
	  }
    else
    {
        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 112), setGuildIntroduceText);
    }
  }
  
  private void setGuildIntroduceText()
  {
	this.IntroduceLabel.text = _uiController.GetMyGuildInfoResult.guildPrimeInfo.introstr;
	// Limits the label to 4 lines each time the text is refreshed.
	this.IntroduceLabel.maxLineCount = 4;
  }
  
  private void ModifyGuildIntroDlg(ref string p)
  {
	ModifyGuildIntro = JsonConvert.DeserializeObject<ModifyGuildIntroResultParameter>(p);
	bModifyGuildIntro = true;
  }
  
  private void ModifyGuildIntroUpdate()
  {
	if(bModifyGuildIntro)
	{
	  bModifyGuildIntro = false;
	  if(NetworkCS.CheckNetworkError())
	  {
		// The cached guild info is updated too, so later refreshes and restores show the new text.
		_uiController.GetMyGuildInfoResult.guildPrimeInfo.introstr = ModifyGuildIntro.edittext;
		setGuildIntroduceText();
	  }
	}
  }
}
