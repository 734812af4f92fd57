/*
 * Drives an in-game recording panel built on Everyplay. A toggle button starts and stops
 * recording, the play button lights up once a recording exists, and the share and Everyplay
 * buttons open those screens. A handle slides the button row open or shut, and errors are shown in
 * a single common popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayRECFunction : MonoBehaviour
{
	public UIButton RecButton;
	public UIButton PlayButton;
	public UIButton ShareButton;
	public UIButton EveryPlayButton;
	public UIButton OpenAndCloseButton;

	public GameObject ButtonParentObj;

	bool bRecNow = false;		//현재 게임 녹화중인지
	bool bOpenNow = false;		//하단 버튼이 열려 있는 상태인지
	bool bHavePlayFile = false;	//녹화된 파일이 있는지
	[HideInInspector]
	public Popup ErrorPopup = null;

	/// <summary>
	/// Pins Camera/Anchor to the bottom edge of the NGUI root: with activeHeight 720 the anchor's y
	/// becomes -360. Recording length is capped at 30 minutes.
	/// </summary>
	void Awake()
	{
		UIRoot nguiRoot = transform.root.GetComponent<UIRoot>();
		if ( null != nguiRoot )
		{
			int height = transform.root.GetComponent<UIRoot>().activeHeight;

			Vector3 localPosition = transform.FindChild("Camera/Anchor").localPosition;
			localPosition.y = -(height * 0.5f);
			transform.FindChild("Camera/Anchor").localPosition = localPosition;
		}

		
		RecButton.transform.FindChild("on").gameObject.SetActive(false);
		playButtonSetting();

		Everyplay.SetMaxRecordingMinutesLength(30);
	}

	//////녹화
	public void SelectRECButton()
	{
		// Starting checks device support and shows a localized error popup when it is missing.
		// Stopping marks a recording as available and tags it with the player name (GUEST when the
		// nickname is empty) and the user level.
		if (bRecNow == false)
		{
			if (Everyplay.IsRecordingSupported())
			{
				bRecNow = true;
				RecButton.transform.FindChild("on").gameObject.SetActive(true);
				RecButton.transform.FindChild("off").gameObject.SetActive(false);
				Everyplay.StartRecording();
			}
			else
			{
				string errString = SSLocalization.Format("mainlobby", 475);
				MakeErrorPopup(errString.ToString());
			}
		}
		else
		{
			bRecNow = false;
			RecButton.transform.FindChild("on").gameObject.SetActive(false);
			RecButton.transform.FindChild("off").gameObject.SetActive(true);
			Everyplay.StopRecording();
			bHavePlayFile = true;
			playButtonSetting();

			string nicName = string.Empty;

			if (NetworkCS.UserNickName == string.Empty)
			{
				nicName = "GUEST";
				Debug.Log("아이디: GUEST");
			}
			else
			{
				nicName = NetworkCS.UserNickName;
				Debug.Log("아이디: " + NetworkCS.UserNickName);
			}

			Everyplay.SetMetadata ( new Dictionary<string, System.Object> () { { "player_name", nicName }, { "level", ManagerCS.instance.UserDataLv.ToString() } } );
		}
	}

	/// <summary>
	/// Shows the play button's on child only when a recording exists.
	/// </summary>
	public void playButtonSetting()
	{
		if (bHavePlayFile == true)
		{
			PlayButton.transform.FindChild("on").gameObject.SetActive(true);
			PlayButton.transform.FindChild("off").gameObject.SetActive(false);
		}
		else
		{
			PlayButton.transform.FindChild("on").gameObject.SetActive(false);
			PlayButton.transform.FindChild("off").gameObject.SetActive(true);
		}
	}

	//////재생
	public void SelectPlayButton()
	{
		if (bHavePlayFile == true)
		{
			Everyplay.PlayLastRecording();
		}
		else
		{
			Debug.LogError("재생할 파일이 없어!");
		}
	}

	//////공유
	public void SelectShareButton()
	{
		Everyplay.ShowSharingModal ();
	}

	//////에브리플레이
	public void SelectEveryPlayButton()
	{
		Everyplay.Show ();
	}

	//////하단 버튼창 열기and닫기
	public void SelectOpenAndCloseButton()
	{
		// Springs ButtonParentObj to y 80 to open and back to 0 to close, with strength 13.
		if (bOpenNow == false)
		{
			bOpenNow = true;
			SpringPanel.Begin (ButtonParentObj, new Vector3(0, 80, 0), 13f);
		}
		else
		{
			bOpenNow = false;
			SpringPanel.Begin (ButtonParentObj, new Vector3(0, 0, 0), 13f);
		}
	}
	
	public void MakeErrorPopup(string msg)
	{
		// Only one popup at a time; Unity's null comparison treats a destroyed popup as null, so
		// after OkBtn a new one can be made.
		if(ErrorPopup != null)
			return;
		
		GameObject NGUIobj = Instantiate( Resmanager.Load("UI/Popup/PopupCommon1", "prefab") ) as GameObject;
		ErrorPopup = NGUIobj.GetComponent<Popup>();
		ErrorPopup.transform.FindChild("Camera").GetComponent<Camera>().depth = 100;
		ErrorPopup.PopupText.text = msg;
		// OK closes the popup through OkBtn; there is no second button.
		ErrorPopup.Btn1Dlg = OkBtn;
		ErrorPopup.Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.instance.SortCamera();
	}
	
	public void OkBtn()
	{
		if(ErrorPopup.gameObject == null)
			return;
		
		Destroy( ErrorPopup.gameObject);
		PopupManager.instance.SortCamera();
		Resources.UnloadUnusedAssets();
	}
}
