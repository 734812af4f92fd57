/*
 * Runs the distorted-dungeon lobby panel. Init caches the UI controller and lobby UI from the
 * scene and seeds the shared NetworkCS.iSkewedDiff from the server's last difficulty, so it must
 * run before the other methods. SetUIDungeon shows the enterable-hero count, and shows the
 * difficulty selector only when two or more difficulties are active. The level buttons cycle that
 * value and refresh its label.
 */
using UnityEngine;

using ServerCommon.DataTables;

public class SkewedSpecialDungeonLobby
{
	SpecialDungeonLobbyUI _SpecialDungeonLobbyUI;
	UIController _uiController;
	
	public void Init()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_SpecialDungeonLobbyUI = GameObject.Find("SpecialDungeonLobbyUI(Clone)").GetComponent<SpecialDungeonLobbyUI>();
		
		NetworkCS.iSkewedDiff = (int)_uiController.EnterSpecialDungeonModeResult.lastdifficuly;	//마지막에 한 난이도
	}
	
	public void SetUIDungeon()
	{
		if( TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.TwistDungeon_Enter) == false ){
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.TwistDungeon_Enter);
		}
		
		//최대 가능인원 표시
		int allowable = (_uiController.GetEnterLobby.heroes.Count - _uiController.EnterSpecialDungeonModeResult.twistheros.Count);	//휴식중을 제외한 인원 체크
		// Heroes listed in twistheros are subtracted from the total, so 10 heroes with 3 listed
		// shows "7/10".
		_SpecialDungeonLobbyUI.SkewedEnterAbleHeroCountLabel.text = string.Format("{0}/{1}", allowable, _uiController.GetEnterLobby.heroes.Count);
		
		
		//난이도 표시 관련
		if(_uiController.EnterSpecialDungeonModeResult.activelist.Count < 2){	//단독 난이도일 경우
			_SpecialDungeonLobbyUI.SkewedInfoTrans.localPosition = new Vector3(0, -150, 0);
			_SpecialDungeonLobbyUI.SkewedLevelObj.SetActive(false);
		}
		else{	//2개 이상일 경우
			_SpecialDungeonLobbyUI.SkewedInfoTrans.localPosition = new Vector3(0, 0, 0);
			setUILevel();
			_SpecialDungeonLobbyUI.SkewedLevelObj.SetActive(true);
		}
	}
	
	public void SetLevelUp()
	{
		// Wraps upward: with 3 active difficulties, 3 goes to 1.
		if(NetworkCS.iSkewedDiff == _uiController.EnterSpecialDungeonModeResult.activelist.Count){
			NetworkCS.iSkewedDiff = 1;
		}else{
			NetworkCS.iSkewedDiff += 1;	//레벨업
		}
		
		setUILevel();
	}
	
	public void SetLevelDown()
	{
		// Wraps downward: 1 goes to the active count.
		if(NetworkCS.iSkewedDiff == 1){
			NetworkCS.iSkewedDiff = _uiController.EnterSpecialDungeonModeResult.activelist.Count;
		}else{
			NetworkCS.iSkewedDiff -= 1;	//레벨다운
		}
		
		setUILevel();
	}
	
	public void OpenHelpPopup()
	{
		PopupManager.instance.MakeSkewedHelpPopup();
	}
	
	void setUILevel()
	{
		// Difficulty n reads localization key 111+n, so 1 reads 112 and 3 reads 114.
		_SpecialDungeonLobbyUI.SkewedLevelLabel.text = SSLocalization.Get("specialDungeon", (112 + NetworkCS.iSkewedDiff - 1));	//현재 레벨
	}
}
