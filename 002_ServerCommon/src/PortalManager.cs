/*
 * Manages a stage's two doors, each a box collider with open and close effects, and the move to
 * the next scene. Awake starts a coroutine that builds the effects under both colliders and, by
 * game type and scene index, disables both doors or shows one closed door; StartPositionType picks
 * which one. SetOpenDoor later makes that door's collider a trigger and switches it to the open
 * effect; on twist-dungeon boss maps it instead waits and calls GoNextMap directly. GoNextMap
 * advances the scene index, starts the fade and hero move through BattleManager, and loads the
 * next scene after the fade time, with IsIncommingPortal blocking a second entry.
 */
using UnityEngine;
using System.Collections;

#region 클래스 주석
/**********************************************************************
 * @file		PortalManager.cs
 * @brief		스테이지 포탈 클래스 
 * @details	
 * @date		2014.11.28
 **********************************************************************/
#endregion

public class PortalManager : MonoBehaviour 
{
	#region variable
	/// <summary>
	/// A StartPositionType of 0 makes collider 2 the usable door; any other value uses collider 1.
	/// </summary>
	public BoxCollider PortalCollider_1;	//포탈 입구에 있는 콜라이더
	public BoxCollider PortalCollider_2;	//포탈 출구에 있는 콜라이더

	GameObject DoorCloseEffect_1;
	GameObject DoorOpenEffect_1;
	GameObject DoorCloseEffect_2;
	GameObject DoorOpenEffect_2;

	/// <summary>
	/// Set after the first successful GoNextMap. Only Awake clears it, so later calls only close
	/// popups and return.
	/// </summary>
	bool IsIncommingPortal;					//포탈에 대한 기존 입력 상태를 호출하는 변수
	#endregion
	#region Process_function
	void Awake()
	{
		IsIncommingPortal = false;			//Open 상태에서 입력 받은 상태를 확인하는 초기 변수
		// SetOpenDoor uses the effect objects, which exist only after this coroutine has run.
		StartCoroutine(CoroutineDoorEffect());
	}

	IEnumerator CoroutineDoorEffect()
	{
		yield return new WaitForEndOfFrame();

		Object tem = Resources.Load("Re_Effect/Door/door01_effect_open");
		Vector3 _temVector = Vector3.zero;
		Quaternion _temRotation = Quaternion.identity;

		DoorOpenEffect_1 = Instantiate(tem) as GameObject;
		// The prefab's own position and rotation are saved and reapplied as local values after
		// parenting, so each copy sits at the same offset from its collider; the second copy
		// reuses the first copy's values.
		_temVector = DoorOpenEffect_1.transform.position;
		_temRotation = DoorOpenEffect_1.transform.rotation;

		DoorOpenEffect_1.transform.parent = PortalCollider_1.gameObject.transform;
		DoorOpenEffect_1.transform.localPosition = _temVector;
		DoorOpenEffect_1.transform.localRotation = _temRotation;

		DoorOpenEffect_2 = Instantiate(tem) as GameObject;
		DoorOpenEffect_2.transform.parent = PortalCollider_2.gameObject.transform;
		DoorOpenEffect_2.transform.localPosition = _temVector;
		DoorOpenEffect_2.transform.localRotation = _temRotation;

		tem = Resources.Load("Re_Effect/Door/door01_effect_close");

		DoorCloseEffect_1 = Instantiate(tem) as GameObject;
		_temVector = DoorCloseEffect_1.transform.position;
		_temRotation = DoorCloseEffect_1.transform.rotation;

		DoorCloseEffect_1.transform.parent = PortalCollider_1.gameObject.transform;
		DoorCloseEffect_1.transform.localPosition = _temVector;
		DoorCloseEffect_1.transform.localRotation = _temRotation;

		DoorCloseEffect_2 = Instantiate(tem) as GameObject;
		DoorCloseEffect_2.transform.parent = PortalCollider_2.gameObject.transform;
		DoorCloseEffect_2.transform.localPosition = _temVector;
		DoorCloseEffect_2.transform.localRotation = _temRotation;

		// PvP, defense, guild PvP and arena tournament stages have no doors, so everything is
		// hidden and both colliders are disabled.
		if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE ||
			ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE ||
			ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE ||
			ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
		{
			DoorCloseEffect_1.SetActive(false);
			DoorOpenEffect_1.SetActive(false);
			DoorCloseEffect_2.SetActive(false);
			DoorOpenEffect_2.SetActive(false);
			PortalCollider_1.enabled = false;
			PortalCollider_2.enabled = false;
		}
		else if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bBossMap )
		{
			DoorCloseEffect_1.SetActive(false);
			DoorOpenEffect_1.SetActive(false);
			DoorCloseEffect_2.SetActive(false);
			DoorOpenEffect_2.SetActive(false);
			PortalCollider_1.enabled = false;
			PortalCollider_2.enabled = false;
		}
		else if ( ManagerCS.instance.CurrentSceneNumber == ManagerCS.instance.MaxSceneNumber-1 )
		{
			DoorCloseEffect_1.SetActive(false);
			DoorOpenEffect_1.SetActive(false);
			DoorCloseEffect_2.SetActive(false);
			DoorOpenEffect_2.SetActive(false);
			PortalCollider_1.enabled = false;
			PortalCollider_2.enabled = false;
		}
		else if( ManagerCS.instance.MaxSceneNumber == 0 )
		{
			PortalCollider_1.enabled = false;
			PortalCollider_1.isTrigger = false;
			DoorCloseEffect_1.SetActive(false);
			DoorOpenEffect_1.SetActive(false);
			PortalCollider_2.enabled = true;
			PortalCollider_2.isTrigger = false;
			DoorCloseEffect_2.SetActive(true);
			DoorOpenEffect_2.SetActive(false);
		}
		else
		{
			if ( ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 0 )
			{
				PortalCollider_1.enabled = false;
				PortalCollider_1.isTrigger = false;
				DoorCloseEffect_1.SetActive(false);
				DoorOpenEffect_1.SetActive(false);

				PortalCollider_2.enabled = true;
				PortalCollider_2.isTrigger = false;
				DoorCloseEffect_2.SetActive(true);
				DoorOpenEffect_2.SetActive(false);
			}
			else 
			{
				PortalCollider_1.enabled = true;
				// With isTrigger off, the enabled collider blocks the hero until SetOpenDoor makes
				// it a trigger.
				PortalCollider_1.isTrigger = false;
				DoorCloseEffect_1.SetActive(true);
				DoorOpenEffect_1.SetActive(false);

				PortalCollider_2.enabled = false;
				PortalCollider_2.isTrigger = false;
				DoorCloseEffect_2.SetActive(false);
				DoorOpenEffect_2.SetActive(false);
			}
		}
	}

	/**********************************************
	* @brief   door open
 	* @para    void
	* @remark
	* @date    15/01/29
	***********************************************/
	public void SetOpenDoor()
	{
		// Nothing opens for a single-scene setup or on the last scene, matching the doors Awake
		// hid.
		if ( ManagerCS.instance.MaxSceneNumber == 0 )
		{
			return;
		}
		if ( ManagerCS.instance.CurrentSceneNumber == ManagerCS.instance.MaxSceneNumber-1 )
		{
			return;
		}

		// 100% 문이 이펙트로는 열리지만 실제 충돌체는 존재해서 못가는 것을 막기 위함
		if( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.CurrentSceneNumber].bBossMap )
		{
			// After 5 seconds the stage advances directly, but only if the leader is still alive.
			StartCoroutine(SetWaitOpenDoor( delegate() { GoNextMap(); } ));
			return;
		}

		if ( ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 0 )
		{
			// Turning the collider into a trigger stops it blocking movement through the door.
			PortalCollider_2.isTrigger = true;

			// Emission is stopped instead of deactivating the close effect, so particles already
			// emitted play out while the open effect appears.
			ParticleSystem[] tmeries = DoorCloseEffect_2.GetComponentsInChildren<ParticleSystem>();
			
			for(int i = 0; i < tmeries.Length; i++)
				tmeries[i].enableEmission = false;
			
			DoorOpenEffect_2.SetActive(true);
		}
		else 
		{
			PortalCollider_1.isTrigger = true;

			ParticleSystem[] tmeries = DoorCloseEffect_1.GetComponentsInChildren<ParticleSystem>();
			
			for(int i = 0; i < tmeries.Length; i++)
				tmeries[i].enableEmission = false;
			
			DoorOpenEffect_1.SetActive(true);
		}
	}

	//SpawnPortalBase 클래스에서 모든 몬스터를 클리어된 때 Open 명령을 내리게 됩니다.
	//입구 또는 출구를 들어간 때 이 명령을 내리게 됩니다.
	//이동하기 전에 용사를 앞으로 이동을 시켜줍니다.
	//BattleManager 클래스에 있는 Fade In/Out 상태 시작 명령을 내립니다.
	//그리고 다음 스테이지로 넘어가게 됩니다.
	public void GoNextMap()
	{
		// Popups are removed even on a repeated call that returns right after.
		PopupManager.instance.RemoveAllPops();
		if(IsIncommingPortal == true) 
		{
			return;
		}

		// Scene Index 증가
		ManagerCS.instance.CurrentSceneNumber += 1 ;
		if( ManagerCS.instance.CurrentSceneNumber > ManagerCS.instance.MaxSceneNumber )
		{
			Debug.LogError("GoNextMap() ERROR : "+ManagerCS.instance.CurrentSceneNumber+">"+ManagerCS.instance.MaxSceneNumber);
			return;
		}

		SoundPlay.instance.Play( 2005, SOUND_TYPE.EFFECT_TYPE );

		BattleManager _Battle = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		// The order matters for timing: collect gold, start the hero's move into the portal, fade
		// out, then idle the allies for the fade duration while the load coroutine waits the same
		// time.
		_Battle.GetGainGold();
		_Battle.BeforeInPortal();					//타이밍에 맞춰서 SetPlayerGoForward() 실행
		_Battle.SetFadeInOut( false );		//스크린 밝기 낮추는 이팩트

		StartCoroutine(_Battle.CorutineIdleAllyObjects(_Battle.FaidOutTime, true));

		// Twist dungeons use the loader that also shows a loading screen.
		if(ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
			StartCoroutine(CoroutineLoadLevelOtherAssets(ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].SceneName, _Battle.FaidOutTime));
		else
			StartCoroutine(CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].SceneName, _Battle.FaidOutTime));
		// Set only after the loads have been scheduled; an early return above leaves it false.
		IsIncommingPortal = true;
	}

	/// <summary>
	/// Waits for the fade, loads the scene's asset data into Asset_Datas at the scene's index if it
	/// is not cached yet, then starts the asynchronous scene load.
	/// </summary>
	IEnumerator CorutineLoadLevel(string _SceneName, float _ReadyTime)
	{
		yield return new WaitForSeconds(_ReadyTime);

		int _Index = ManagerCS.instance.GetAssetSceneToIndex(_SceneName);

		if(ManagerCS.instance.Asset_Datas[_Index] == null )
		{
			AssetListTable.Node records = TableManagerCS.instance.AssetListTable.list[_Index];
			string _AssetName = ManagerCS.instance.GetAssetDataPathLocation(records.assetname, records.keystring );
			ManagerCS.instance.Asset_Datas[_Index] = ManagerCS.instance.LoadAssetFileImmediate(_AssetName);
		}
		Application.LoadLevelAsync(_SceneName);
	}

	IEnumerator CoroutineLoadLevelOtherAssets(string _SceneName, float _ReadyTime)
	{
		yield return new WaitForSeconds(_ReadyTime);

		// If a LoadScene object already exists, this call neither creates a second loading screen
		// nor loads the scene.
		if(GameObject.Find("LoadScene"))
			yield break;

		GameObject _Obj = Instantiate(Resmanager.Load("UI/Lobby/LoadScene", "prefab")) as GameObject;

		int _Index = ManagerCS.instance.GetAssetSceneToIndex(_SceneName);
		
		if(ManagerCS.instance.Asset_Datas[_Index] == null )
		{
			AssetListTable.Node records = TableManagerCS.instance.AssetListTable.list[_Index];
			string _AssetName = ManagerCS.instance.GetAssetDataPathLocation(records.assetname, records.keystring );
			ManagerCS.instance.Asset_Datas[_Index] = ManagerCS.instance.LoadAssetFileImmediate(_AssetName);
		}
		Application.LoadLevelAsync(_SceneName);
	}

	//2014-11-21 추가된 부분
	//마지막 보스를 잡을 시 5초 뒤에 스테이지가 끝된다는 명령을 내렸습니다.
	//리더가 살아있으면 문을 5초 뒤에 열리게 만듭니다
	IEnumerator SetWaitOpenDoor(EventDelegate.Callback _opendoor)
	{
		// After the 5-second wait, the callback runs only while the leader's HP is above zero.
		yield return new WaitForSeconds(5);

		if(ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().pLeaderData.CurrentHP > 0)
			_opendoor();
	}
	#endregion
}
