/*
 * Runs the Boss Raid chat in two views, a small panel and a big panel, which hold parallel message
 * lists. Update passes queued incoming messages to PushMessage, one per frame. PushMessage adds a
 * row to both tables and starts CoroutineSortChat, which trims old rows and shifts the tables.
 * OnSubmit or OnEnter sends typed text through inputChatTable. Only one panel is in view at a
 * time, and both input boxes are blocked while the separate chat module is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.RoomContents.BossRaid;

public class BossRaidChatUI : MonoBehaviour 
{
	public GameObject ChatPanel;
	public GameObject BigChatPanel;

	// 채팅 모듈
	private ChatUI chatmodule;
	// 채팅 입력창
	public UIInput mInput;

	public UITable ChatTable;
	public UIScrollView ChatScrollView;
	public int ListMaxCount;
	private BoxCollider inputcollider;

	public UIInput Big_mInput;

	public enum BossRaidChatState
	{
		None = 0,
		Small,
		Big,
	}
	
	public UITable Big_ChatTable;
	public UIScrollView Big_ChatScrollView;
	public int Big_ListMaxCount;
	private BoxCollider Big_inputcollider;

	// 채팅 레프랩
	private GameObject tChatBossRaidMessage;
	private GameObject tChatBossRaidBigMessage;

	// 스몰화면인지 빅화면인지 체크
	public BossRaidChatState _BossRaidChatState;

	/// <summary>
	/// Loads the row prefabs and finds the scene object named Chat, then calls SelectChatBtn so the
	/// chat starts in the small view.
	/// </summary>
	void Awake()
	{
		tChatBossRaidMessage = (GameObject)Resmanager.Load( "UI/ListItem/New_ChatBossRaidMessage", "prefab" );
		tChatBossRaidBigMessage= (GameObject)Resmanager.Load( "UI/ListItem/New_ChatBossRaidBigMessage", "prefab" );

		chatmodule = GameObject.Find("Chat").GetComponent<ChatUI>();
		inputcollider = mInput.GetComponent<BoxCollider>();

		Big_inputcollider = Big_mInput.GetComponent<BoxCollider>();

		SelectChatBtn();
	}

	void Start()
	{
		mInput.label.maxLineCount = 1;
		Big_mInput.label.maxLineCount = 1;
	}

	void Update() 
	{
		// 메세지 풀리시버
		if( NetworkCS.MOStorage.CheatingBuf.Count > 0 )
		{
			PushMessage( NetworkCS.MOStorage.CheatingBuf.Dequeue() );
		}

		// While the chat module is open, the colliders' centres are moved far off so neither input
		// can be clicked; closing the module restores them.
		if( chatmodule.isOnChat() )
		{
			inputcollider.center = new Vector3( -10000, 0, 0 );
			Big_inputcollider.center = new Vector3( -10000, 0, 0 );
		}
		else
		{
			inputcollider.center = Vector3.zero;
			Big_inputcollider.center = Vector3.zero;
		}

		// 빅에 있으면 스몰로 이동
		if( Input.GetKeyUp( KeyCode.Escape ) && _BossRaidChatState == BossRaidChatState.Big )
		{
			Input.ResetInputAxes();
			SelectChatBtn();
		}
	}

	// 엔터키 입력
	public void OnSubmit()
	{
		// Same as OnEnter: with the chat module open, both inputs are cleared and nothing is sent;
		// otherwise each input is sent if it is not empty.
		if( GameObject.Find("Chat") != null && GameObject.Find("Chat").GetComponent<ChatUI>().isOnChat() )
		{
			mInput.value = string.Empty;
			mInput.isSelected = false;

			Big_mInput.value = string.Empty;
			Big_mInput.isSelected = false;
			return;
		}

		inputChatTable( ChatTable, mInput );
		inputChatTable( Big_ChatTable, Big_mInput );
	}

	// 엔터키 입력
	public void OnEnter()
	{
		if( GameObject.Find("Chat") != null && GameObject.Find("Chat").GetComponent<ChatUI>().isOnChat() )
		{
			mInput.value = string.Empty;
			mInput.isSelected = false;

			Big_mInput.value = string.Empty;
			Big_mInput.isSelected = false;
			return;
		}

		inputChatTable( ChatTable, mInput );
		inputChatTable( Big_ChatTable, Big_mInput );
	}

	// 새로운 메신지 삽입
	void PushMessage( ChatSpeaking msg )
	{
		// 작은 화면에서 채팅을 삽입.
		GameObject obj = NGUITools.AddChild( ChatTable.gameObject, tChatBossRaidMessage );
		obj.transform.FindChild( "Name" ).GetComponent<UILabel>().text = msg.nickname;
		obj.transform.FindChild( "Message" ).GetComponent<UILabel>().text = msg.msg;

		// 큰 화면에서 채팅을 삽입.
		GameObject BigObj = NGUITools.AddChild( Big_ChatTable.gameObject, tChatBossRaidBigMessage );
		BigObj.transform.FindChild( "Name" ).GetComponent<UILabel>().text = msg.nickname;
		BigObj.transform.FindChild( "Message" ).GetComponent<UILabel>().text = msg.msg;

		bool bSort = false;
		// When the message's pid matches the player's own, both views scroll to the bottom after
		// the insert.
		if( NetworkCS.UserAccount.pid == msg.pid ) 
			bSort = true;

		StartCoroutine( CoroutineSortChat( obj, BigObj, bSort ) );
	}

	// 삽입시 정렬 방식
	IEnumerator CoroutineSortChat( GameObject _obj, GameObject _bigObj, bool _bSort )
	{
		// Waits one frame, then reads the new rows' size widgets and repositions the tables.
		yield return null;

		CheckChatLength();

		// Each table moves up by its new row's height plus the table's vertical padding.
		float fChatFix = _obj.transform.FindChild( "size" ).GetComponent<UIWidget>().localSize.y + ChatTable.padding.y;
		float fBigChatFix = _bigObj.transform.FindChild( "size" ).GetComponent<UIWidget>().localSize.y + Big_ChatTable.padding.y;

		// 삽입시 CHatTable위치 조절
		ChatTable.transform.localPosition = new Vector3( ChatTable.transform.localPosition.x,
															ChatTable.transform.localPosition.y + fChatFix,
															ChatTable.transform.localPosition.z );
		Big_ChatTable.transform.localPosition = new Vector3( Big_ChatTable.transform.localPosition.x,
		                                                 		Big_ChatTable.transform.localPosition.y + fBigChatFix,
		                                                 		Big_ChatTable.transform.localPosition.z );

		ChatTable.Reposition();
		Big_ChatTable.Reposition();

		if( _bSort )
		{
			moveScrollChat( UIWidget.Pivot.BottomLeft );
			moveScrollBigChat( UIWidget.Pivot.BottomLeft );
		}
	}

	// 저장할 메세지 사이즈 체크
	void CheckChatLength()
	{
		// 삽입전 갯수 체크
		if( ChatTable.transform.childCount > ListMaxCount )
		{
			float fDeleteFix = 0f;
			int nDeleteCount = ChatTable.transform.childCount-ListMaxCount;
			for( int i = 0; i < nDeleteCount; i++ )
			{
				Transform child = ChatTable.transform.GetChild(0);
				fDeleteFix += child.FindChild( "size" ).GetComponent<UIWidget>().localSize.y + ChatTable.padding.y;
				child.parent = null;
				Destroy( child.gameObject );
			}

			ChatTable.transform.localPosition = new Vector3( ChatTable.transform.localPosition.x,
															ChatTable.transform.localPosition.y - fDeleteFix,
															ChatTable.transform.localPosition.z );
		}

		if( Big_ChatTable.transform.childCount > Big_ListMaxCount )
		{
			float fDeleteFix = 0f;
			int nDeleteCount = Big_ChatTable.transform.childCount-Big_ListMaxCount;
			for( int i = 0; i < nDeleteCount; i++ )
			{
				Transform child = Big_ChatTable.transform.GetChild(0);
				fDeleteFix += child.FindChild( "size" ).GetComponent<UIWidget>().localSize.y + Big_ChatTable.padding.y;
				child.parent = null;
				Destroy( child.gameObject );
			}

			Big_ChatTable.transform.localPosition = new Vector3( Big_ChatTable.transform.localPosition.x,
																 Big_ChatTable.transform.localPosition.y - fDeleteFix,
																 Big_ChatTable.transform.localPosition.z );
		}
	}

	public void SelectChatBtn()
	{
		_BossRaidChatState = BossRaidChatState.Small;

		// The hidden panel is moved to z 10000 and stays active; leaving the big view also clears
		// the big input.
		ChatPanel.transform.position = new Vector3( 0, 0, 0 );
		BigChatPanel.transform.position = new Vector3( 0, 0, 10000 );

		moveScrollChat( UIWidget.Pivot.BottomLeft );
	

		// 외부 입력 창 초기화
		Big_mInput.value = string.Empty;
		Big_mInput.isSelected = false;
	}

	public void SelectBigChatBtn()
	{
		_BossRaidChatState = BossRaidChatState.Big;

		ChatPanel.transform.position = new Vector3( 0, 0, 10000 );
		BigChatPanel.transform.position = new Vector3( 0, 0, 0 );

		moveScrollBigChat( UIWidget.Pivot.BottomLeft );

		mInput.value = string.Empty;
		mInput.isSelected = false;
	}

	// 패널 스크롤 재정렬
	void moveScrollChat( UIWidget.Pivot _type )
	{
		// Does nothing with one row or none. Pivot BottomLeft gives offset (0,0), so the drag
		// amount (0,1) means the bottom. It is set twice, and the second call also updates the
		// scrollbars.
		if( ChatTable.transform.childCount <= 1 )
			return;

		if ( NGUITools.GetActive(ChatScrollView) )
		{
			Vector2 po = NGUIMath.GetPivotOffset( _type );
			ChatScrollView.SetDragAmount( po.x, 1f - po.y, false );
			ChatScrollView.SetDragAmount( po.x, 1f - po.y, true );
		}
	}

	void moveScrollBigChat( UIWidget.Pivot _type )
	{
		if( Big_ChatTable.transform.childCount <= 1 )
			return;
		
		if ( NGUITools.GetActive(Big_ChatScrollView) )
		{
			Vector2 po = NGUIMath.GetPivotOffset( _type );
			Big_ChatScrollView.SetDragAmount( po.x, 1f - po.y, false );
			Big_ChatScrollView.SetDragAmount( po.x, 1f - po.y, true );
		}
	}

	void inputChatTable( UITable _table, UIInput _input )
	{
		// 욕설 필터 처리 후 채팅 전송
		if( _table != null && !string.IsNullOrEmpty( _input.value ) ) 
		{
			_input.value = TableManagerCS.instance.AbuseTextFilterTable.ChangeAbuseTextOfChatText( _input.value );
			MOConnection.instance.ChatSpeakingRequest( NetworkCS.UserAccount.pid, NetworkCS.UserNickName, _input.value );
			_input.value = string.Empty;
			_input.isSelected = false;
		}
	}
}
