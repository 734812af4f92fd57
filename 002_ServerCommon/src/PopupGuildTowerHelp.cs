using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.Guild;
using Newtonsoft.Json;

/// <summary>
/// Popup showing the guild tower help title and text.
/// </summary>
public class PopupGuildTowerHelp : MonoBehaviour 
{
	public UILabel			HeadLineLabel;
	public UILabel			ContentLabel;

	Popup					popup								= null;
	UIController			_uiController						= null;

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	public void Init(Popup _popup)
	{
		popup	= _popup;
		setUI();
	}

	void setUI()
	{
		//guild_info_title	guild_info_content	=GuildRaidUI_Fixed.txt,131,무한 보스는 지역별 길드원이 하나의 팀을 이루어 싸우는 컨텐츠입니다.
		//guild_info_content	line	=GuildRaidUI_Fixed.txt,132,길드원이 일정 수치 이상 참여시 다양한 버프를 받고 이를 잘 활용한다면 공략할 때 유리하게 됩니다.
		//<br>데미지 딜을 높이면 보스를 쓰러드릴 확률이 높아지며<br>전체 랭킹은 지역별 사용하는 기본 연출과 동일하며 개인에게 보상이 주어집니다.<br><br>그러나 무한 보스는 쓰러드릴 때마다 난이도가 상승하며<br>
		//모두가 힘을 모아 끝을 알 수 없는 무한 보스를 쓰러뜨려보세요.
		//[9e9e9e]무한 보스는 길드마다 별도로 존재하며<br>쓰러드릴 때 마다 최초 1회 길드포인트 {0}개가 지급됩니다.<br>[-]
		HeadLineLabel.text = SSLocalization.Format("GuildRaidUI",  131);
		// The help text ships as localized data, so only the key is fixed here.
		ContentLabel.text = SSLocalization.Format("GuildRaidUI",  132);
	}
	
	
	//팝업
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
