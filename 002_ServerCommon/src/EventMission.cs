/*
 * Builds a scrolling list of event missions from a server result and lets the player claim rewards
 * for finished ones. InitEventMissionUI rebuilds the grid with one row per task and counts
 * finished but unclaimed tasks. Each row's name holds a state prefix and the task uidx, which
 * SelectReceive and UpdateMissionUI parse back. A claim sends a request, then NetworkRev waits
 * each frame until RevDelegate fills result_param. It then marks the matching tasks done,
 * refreshes the rows and shows a text popup; bOpenPopup stops Escape while that popup is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;

public class EventMission : MonoBehaviour {
	[HideInInspector]
	public UIController			_uiController;
	public GameObject			Scrolls;
	public GameObject			Popup;

	/// <summary>
	/// True while the popup is shown, set by OpenPopup and cleared by ClosePopup; Update ignores
	/// Escape while it is true.
	/// </summary>
	private	bool	bOpenPopup;
	/// <summary>
	/// Null means no reply yet; NetworkRev waits on it and sets it back to null so the next claim
	/// waits again.
	/// </summary>
	private	string	result_param;
	/// <summary>
	/// Holds the task list from the last InitEventMissionUI; NetworkRev sets bDone on its entries
	/// so UpdateMissionUI can redraw them.
	/// </summary>
	private	List<PerformEventMissionTask>	EventTask;

	// Use this for initialization
	void Start () {
		try{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}catch{
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( bOpenPopup == false){
			if( Input.GetKeyDown(KeyCode.Escape) ){
				// Escape is ignored during an active tutorial or when the guide quest does not
				// allow leaving.
				if( TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None ) return;
				if( ManagerCS.instance.bGuideQuestEscapePossible() == false ) return;

				_uiController.PopUI();
			}
		}
	}

	public void InitEventMissionUI( Mission_GetEventMissionListResultParameter res){
		Scrolls.SetActive( true);

		EventTask = res.rnEvtMissionList;
		int count = 0;
		// Counts finished but unclaimed tasks: bDone 0 with prgCur 5 of prgMax 5 counts, while 4/5
		// or bDone 1 does not.
		for( int i=0; i < res.rnEvtMissionList.Count; i++){
			if( EventTask[i].bDone == 0 &&
			   EventTask[i].prgCur == EventTask[i].prgMax) ++count;
		}
		NetworkCS.EvtMissionNewCnt = count;	// 보상 받지 않은 완료한 장기 미션 갯수.

		GameObject contents = Scrolls.transform.FindChild("Grid").gameObject;
		// Destroys children from the last index down, so the remaining indices stay valid during
		// removal.
		for(int i=contents.transform.childCount; i>0; i-- ){
			NGUITools.Destroy(contents.transform.GetChild(i-1).gameObject);
		}

		GameObject EventMissionItem = (GameObject)Resmanager.Load("UI/ListItem/New_ListMissionEvent", "prefab");
		// Rows are added from the last task to the first.
		for(int i=EventTask.Count-1; i >= 0; i-- ){
			GameObject missionObj = NGUITools.AddChild(contents, EventMissionItem);
			SetMissionEventObj( missionObj, EventTask[i]);
		}
		contents.GetComponent<UIGrid>().Reposition();
		ClosePopup();
	}

	/// <summary>
	/// Resets receive, rate and trophy first, so UpdateMissionUI can rerun it on an existing row.
	/// Names become "3_uidx" when claimed, "0_uidx" when claimable and "1_uidx" when in progress.
	/// </summary>
	void SetMissionEventObj( GameObject obj, PerformEventMissionTask task){
		StartCoroutine( CorutineMission( task.planImage, obj));
		// RemainTimeSec is read as seconds; 90061 gives 1 day, 1 hour and 1 minute for the text.
		System.TimeSpan ts = new System.TimeSpan( 0, 0, task.RemainTimeSec);
		obj.transform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("Mission", 18, ts.Days, ts.Hours, ts.Minutes);
		obj.transform.FindChild("receive").gameObject.SetActive( true);
		obj.transform.FindChild("rate").gameObject.SetActive( true);
		obj.transform.FindChild("trophy").gameObject.SetActive( false);
		string name = string.Empty;
		if( task.bDone == 1){	// 이미 받았다.
			obj.transform.FindChild("receive").gameObject.SetActive( false);
			obj.transform.FindChild("rate").GetComponent<UILabel>().text = SSLocalization.Get("Mission", 14);
			obj.transform.FindChild("trophy").gameObject.SetActive( true);
			name = "3_" + task.uidx;
		} else if( task.prgCur == task.prgMax){	// 보상받기 버튼 활성화
			obj.transform.FindChild("rate").gameObject.SetActive( false);
			EventDelegate.Add( obj.transform.FindChild("receive").GetComponent<UIButton>().onClick, SelectReceive);
			name = "0_" + task.uidx;
		} else {
			obj.transform.FindChild("receive").gameObject.SetActive( false);
			obj.transform.FindChild("rate").GetComponent<UILabel>().text = task.prgCur + "/" + task.prgMax;
			// Fill fraction of the gauge, e.g. 3 of 4 gives 0.75.
			obj.transform.FindChild("gauge").GetComponent<UIProgressBar>().value = (float)task.prgCur / (float)task.prgMax;
			name = "1_" + task.uidx;
		}
		obj.name = name;
	}

	/// <summary>
	/// Loads the prefab named by the last path segment, e.g. "a/b/icon" gives "icon", and adds it
	/// only if the row has no "icon(Clone)" child, so a refresh does not add a second copy.
	/// </summary>
	IEnumerator CorutineMission( string path, GameObject obj){
		string[] pathlist = path.Split( '/');
		GameObject LoadImageObject = Resmanager.AssetLoad(ASSET_TYPE.ETC_UI, pathlist[pathlist.Length-1], "prefab") as GameObject;
		if( obj.transform.FindChild( LoadImageObject.name + "(Clone)") == null){
			GameObject _temObject = Instantiate( LoadImageObject) as GameObject;
			_temObject.transform.parent = obj.transform;
			_temObject.transform.localPosition = Vector3.zero;
			_temObject.transform.localScale = Vector3.one;
		}
		yield return null;
	}

	public	void	SelectBackBtn(){
		_uiController.PopUI();
	}

	void	SelectReceive(){
		List<object> list = new List<object>();
		list.Add( MissionJournalCategory.Event);	// event
		List<int> idxs = new List<int>();
		// The clicked button's parent is the row, so index 1 of its name split on "_" is the task
		// uidx.
		GameObject obj = UIButton.current.transform.parent.gameObject;
		string[] names = obj.name.Split( '_');
		idxs.Add( int.Parse( names[1]));
		list.Add( idxs);
		// Payload is the mission category followed by a list holding the one uidx.
		NetworkCS.instance.Connect(PacketType.TakeMissionRewardRequestParameter, list, RevDelegate, false);
		StartCoroutine( NetworkRev( PacketType.TakeMissionRewardRequestParameter));
	}

	void RevDelegate( ref string param)
	{
		result_param = param;
	}

	IEnumerator NetworkRev(PacketType pType )
	{
		do
		{
			yield return null;
		} while(result_param == null);
		// ResultValue 0 means success; any other value goes to CheckNetworkError.
		if(NetworkCS.ResultValue == 0){
			switch( pType){
				case PacketType.TakeMissionRewardRequestParameter:
					TakeMissionRewardResultParameter res = JsonConvert.DeserializeObject<TakeMissionRewardResultParameter>(result_param);
					// For each uidx in the success list, only the first matching task is marked
					// done, with the counters adjusted once.
					for( int i=0; i < res.successlisit.Count; i++){
						for( int j=0; j < EventTask.Count; j++){
							if( EventTask[j].uidx == res.successlisit[i].value){
								EventTask[j].bDone = 1;
								NetworkCS.EvtMissionNewCnt--;
								_uiController.GetEnterLobby.newEvtMiReward--;
								_uiController.GetEnterLobby.newMsgCnt++;
								break;
							}
						}
					}
					UpdateMissionUI();
					OpenPopup( 0, 0, SSLocalization.Get("Mission", 17));
					break;
			}
		}else
		{
			NetworkCS.CheckNetworkError(null);
		}
		result_param = null;
	}

	void	UpdateMissionUI(){
		GameObject contents = Scrolls.transform.FindChild("Grid").gameObject;
		for( int i=0; i < EventTask.Count; i++){
			for( int j=0; j < contents.transform.childCount; j++){
				string[] names = contents.transform.GetChild(j).name.Split( '_');
				// Matches a row to a task by the uidx after "_".
				if( names[1] == EventTask[i].uidx.ToString()){
					SetMissionEventObj( contents.transform.GetChild(j).gameObject, EventTask[i]);
					break;
				}
			}
		}
		contents.GetComponent<UIGrid>().Reposition();
	}

	void	OpenPopup( int dia, int gold, string text){
		// With nothing to show, the popup stays closed and bOpenPopup is unchanged.
		if( dia <= 0 && gold <= 0 && string.IsNullOrEmpty( text)){
			return;
		}

		Popup.SetActive( true);
		bOpenPopup = true;

		GameObject type1Obj = Popup.transform.FindChild("type1").gameObject;	// 두가지 모두 
		GameObject type2Obj = Popup.transform.FindChild("type2").gameObject;	// 다이아
		GameObject type3Obj = Popup.transform.FindChild("type3").gameObject;	// 골드
		GameObject type4Obj = Popup.transform.FindChild("type4").gameObject;	// 채우기

		type1Obj.SetActive(false);
		type2Obj.SetActive(false);
		type3Obj.SetActive(false);
		type4Obj.SetActive(false);

		string diastr = string.Format( SSLocalization.Get("Mission", 16), dia);
		string goldstr = string.Format( SSLocalization.Get("Mission", 12), gold);
		// Text takes precedence; otherwise type1 shows both amounts, type2 only diamonds, type3
		// only gold, e.g. dia 10 and gold 0 gives type2.
		if( string.IsNullOrEmpty( text) == false){
			type4Obj.SetActive(true);
			type4Obj.transform.FindChild("Label").GetComponent<UILabel>().text = text;
		} else {
			if( dia > 0 && gold > 0){
				type1Obj.SetActive(true);
				type1Obj.transform.FindChild("dia").GetComponent<UILabel>().text = diastr;
				type1Obj.transform.FindChild("gold").GetComponent<UILabel>().text = goldstr;
			} else if( dia > 0){
				type2Obj.SetActive(true);
				type2Obj.transform.FindChild("dia").GetComponent<UILabel>().text = diastr;
			} else if( gold > 0){
				type3Obj.SetActive(true);
				type3Obj.transform.FindChild("gold").GetComponent<UILabel>().text = goldstr;
			}
		}
	}

	#region Event
	public void	ClosePopup(){
		Popup.SetActive( false);
		bOpenPopup = false;
	}
	#endregion
}
