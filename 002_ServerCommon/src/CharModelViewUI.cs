/*
 * Spawns one hero or pet model as a child of a display anchor and starts its lobby animation. Each
 * builder resolves a costume index through ManagerCS, gets a prefab, instantiates it, restores its
 * scale, and hands animation setup to either a runtime-added WorldMapObjectAction (the simple
 * variants) or the prefab's own LeaderAction. All builders write the same _Resource field, which
 * DestroyModel removes and MakeCostumeModel reuses when the prefab has not changed. bLoad turns
 * true once a build finishes; early returns on zero indices or missing prefabs leave it as it was.
 */
using UnityEngine;
using System;

public class CharModelViewUI : MonoBehaviour
{
    public GameObject CharPosition;     // 캐릭터가 표시될 위치
    // 내부에서 사용될 변수들
    private GameObject _Resource;

	/* Set When It Done To Load Data */
	public bool bLoad = false;
	/// <summary>
	/// Set only in MakePetModel, to a value from 0 to 3, and passed on to the pet animation call.
	/// </summary>
	private int UiStatePetType;	// 현재 UI 상태 (페이지, 캐스터, 끼어들기등등... UI 종류에 따라서 다르다)

	/// <summary>
	/// Builds the hero with Instantiate and a WorldMapObjectAction instead of the prefab's
	/// LeaderAction; a null _CharPosition falls back to the CharPosition field.
	/// </summary>
	public void MakeSimpleModel(int _heroidx, int _cosidx, long _cosmanidx = 0, GameObject _CharPosition = null, LOBBY_ANIMATION_TYPE _AniType = LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE)
	{
		if( _CharPosition == null ) {
			_CharPosition = this.CharPosition;
		}

		// Resolves the costume actually shown from the requested costume and its management index.
		_cosidx = ManagerCS.instance.GetHeroCosIdx( _heroidx, _cosidx, _cosmanidx );

        GameObject _ResourcePrefab = ManagerCS.instance.GetHeroResource( _heroidx, _cosidx );	// Resource 폴더에서불러오기
		_Resource = Instantiate( _ResourcePrefab ) as GameObject;
		// The name is taken from the prefab, not the instance, so it carries no "(Clone)" suffix
		// either way.
		_Resource.name = _ResourcePrefab.name.Replace("(Clone)",string.Empty);
		// Setting parent keeps the world transform, so local position and rotation are reset
		// afterwards to sit exactly on the anchor.
		_Resource.transform.parent = _CharPosition.transform;
		_Resource.transform.localPosition = Vector3.zero;
		_Resource.transform.localRotation = Quaternion.identity;

		Vector3 fLocalScale = ManagerCS.instance.FindHeroLocalScale( _heroidx );		// 캐릭터별 특수한 LocalScale을 불러오고
		// A zero vector means the hero has no special scale, so the prefab's own scale is used.
		if (fLocalScale == Vector3.zero) {
			_Resource.transform.localScale = _ResourcePrefab.transform.localScale;
		}
		else {
			_Resource.transform.localScale = fLocalScale;
		}

        // The component is added at runtime, so the prefab does not need to carry it.
        WorldMapObjectAction _WorldMapObjectAction = _Resource.AddComponent<WorldMapObjectAction>();
        _WorldMapObjectAction.Instane_HeroAnimation(_heroidx, _cosidx, _AniType);		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행

		bLoad = true;
	}


    /// <summary>
    /// WorldMapUI에서 캐릭터 보여주는 목적으로만 사용
    /// 속성, 기본스킬, 특수스킬 표시하던 것들을 모두 빼고 꼭 필요한것만 처리
    /// </summary>
    /// <param name="_heroidx">Main Character Index</param>
    /// <param name="_cosidx">Costume Index</param>
    /// <param name="_cosmanidx">Costume Management Index</param>
    public void MakeModel(int _heroidx, int _cosidx, long _cosmanidx, bool _isBattleIdle = false)
    {
        // Index 0 means no hero: nothing is built and bLoad is left unchanged.
        if (_heroidx == 0)
        {
            return;
        }

        _cosidx = ManagerCS.instance.GetHeroCosIdx(_heroidx, _cosidx, _cosmanidx);

        // A second pass that may replace the resolved costume again, by the affinity-level check
        // noted beside it.
        _cosidx = ManagerCS.instance.CheckCoustumeVisible(_heroidx, _cosidx, _cosmanidx);		//인연 레벨에 따른 코스튬 체크.

        GameObject _ResourcePrefab = ManagerCS.instance.GetHeroPrefab(_heroidx, _cosidx);	// Resource 폴더에서불러오기

        if (_ResourcePrefab == null)
        {
            return;
        }

        // Captured before AddChild so the prefab's authored scale can be put back on the child;
        // the per-hero scale is not applied to the transform but passed to the animation loader.
        Vector3 originalScale = _ResourcePrefab.transform.localScale;
        _Resource = NGUITools.AddChild(CharPosition, _ResourcePrefab);

        if (_Resource == null)
        {
            return;
        }

        Vector3 fLocalScale = ManagerCS.instance.FindHeroLocalScale(_heroidx);		// 캐릭터별 특수한 LocalScale을 불러오고
        
        _Resource.name = _Resource.name.Replace("(Clone)", string.Empty);
        _Resource.transform.localScale = originalScale;
        // The prefab is expected to carry both NavMeshAgent and LeaderAction; the agent is
        // switched off for this display copy.
        _Resource.GetComponent<NavMeshAgent>().enabled = false;

        LeaderAction _LeaderAction = _Resource.GetComponent<LeaderAction>();
        _LeaderAction.pLeaderData.Index = _heroidx;

        // SetObjectData fills NetworkStorageCS.SaveAnimationObject and SaveCostumeObject, which
        // the load call below reads, so it must run first.
        NetworkStorageCS.SetObjectData(_heroidx, _cosidx);

		LOBBY_ANIMATION_TYPE _AnimationType = LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE; 
		if(_isBattleIdle) {
			_AnimationType = LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE;
		}

        _LeaderAction.Instane_LobbyAnimation_LoadObject(
            NetworkStorageCS.SaveAnimationObject, NetworkStorageCS.SaveCostumeObject, fLocalScale, _AnimationType);		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행

        bLoad = true;
    }

    /// <summary>
    /// WorldMapUI에서 캐릭터 보여주는 목적으로만 사용
    /// 속성, 기본스킬, 특수스킬 표시하던 것들을 모두 빼고 꼭 필요한것만 처리
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="cosidx"></param>
    public void MakeCostumeModel(int idx, int cosidx)
    {
        if (idx == 0)
        {
            return;
        }

        // The costume management index is fixed at 0 here.
        cosidx = ManagerCS.instance.GetHeroCosIdx(idx, cosidx, 0);

        // isNew marks that the animation and costume objects must be loaded from scratch rather
        // than swapped in place.
        bool isNew = false;

        GameObject prefabobject = ManagerCS.instance.GetHeroPrefab(idx, cosidx);	// Resource 폴더에서불러오기
        Vector3 originalScale = prefabobject.transform.localScale;

        if (_Resource == null)
        {
            isNew = true;
            _Resource = NGUITools.AddChild(CharPosition, prefabobject);
        }
        else
        {
            // Instance names have "(Clone)" stripped when built, so the same prefab matches:
            // prefab "A" gives "A(Clone)", renamed to "A", equal to the prefab name, so the model
            // is kept.
            if (_Resource.name.Equals(prefabobject.name) == false)
            {
                DestroyModel();
                isNew = true;
                _Resource = NGUITools.AddChild(CharPosition, prefabobject);
            }
            else
            {
                string strCosAni = TableManagerCS.instance.CostumeListTable.GetCostumeAniName(cosidx);
                Animation anim = _Resource.GetComponentInChildren<Animation>();

                // Same body but a different costume animation: the old animation child is removed
                // and a full reload follows.
                if (anim.gameObject.name.Contains(strCosAni) == false)
                {
                    // Detaching first takes it out of _Resource's hierarchy at once, since Destroy
                    // only removes the object at the end of the current frame.
                    anim.gameObject.transform.parent = null;
                    Destroy(anim.gameObject);
                    isNew = true;
                }
            }
        }

        if (_Resource == null)
        {
            return;
        }

        LeaderAction _LeaderAction = _Resource.GetComponent<LeaderAction>();

        if (isNew == true)
        {
            Vector3 fLocalScale = ManagerCS.instance.FindHeroLocalScale(idx);		// 캐릭터별 특수한 LocalScale을 불러오고

            _Resource.name = _Resource.name.Replace("(Clone)", string.Empty);
            _Resource.transform.localScale = originalScale;
            _Resource.GetComponent<NavMeshAgent>().enabled = false;

            NetworkStorageCS.SetObjectData(idx, cosidx);
            _LeaderAction.Instane_LobbyAnimation_LoadObject(
                NetworkStorageCS.SaveAnimationObject, NetworkStorageCS.SaveCostumeObject, fLocalScale, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행
        }
        else
        {
            // Model and animation are unchanged: only the costume object is swapped and the idle
            // animation restarted.
            NetworkStorageCS.SetObjectData(idx, cosidx);
            _LeaderAction.SetCostumeObject(NetworkStorageCS.SaveCostumeObject);
            _LeaderAction.SetLobbyIdle2Animation();
        }

		bLoad = true;
    }

    public void DestroyModel()
    {
        // The field is not cleared; Unity's == reports the reference as null only after the
        // destroy takes effect at frame end.
        if (_Resource != null)
        {
            Destroy(_Resource);
        }
    }
    /// <summary>
    /// 네트워크로부터 읽어들인 캐릭터 정보 표시
    /// </summary>
    /// <param name="_PlData"></param>
    /// <param name="_IsSuccess"></param>
    public void MakeModel_LoadedData(PlayersData _PlData, bool _IsSuccess, bool isInGame = false)
    {
        // Each required part of the loaded data is checked in turn; the first missing one is
        // logged and nothing is built.
        if (_PlData == null) {
			Debug.LogError ("PlayersData Null Error");
			return;
		}
		if (_PlData.PrefabData == null) {
			Debug.LogError ("PrefabData Null Error");
			return;
		}
		if (_PlData.ResourceData == null) {
			Debug.LogError ("ResourceData Null Error");
			return;
		}
		if (_PlData.CostumeData == null) {
			Debug.LogError ("CostumeData Null Error");
			return;
		}

		// 싱글톤 의존성을 줄이기 위하여 데이터 인자로 받도록 하였다.
		GameObject PrefabData = _PlData.PrefabData;
		GameObject ResourceData = _PlData.ResourceData;
		GameObject CosResourceData = _PlData.CostumeData;

		Vector3 originalScale = PrefabData.transform.localScale;
        _Resource = NGUITools.AddChild(CharPosition, PrefabData);
		if(_Resource == null) {
			return;
		}

		Vector3 fLocalScale = ManagerCS.instance.FindHeroLocalScale(_PlData.Index);		// 캐릭터별 특수한 LocalScale을 불러오고
		_Resource.name = _Resource.name.Replace("(Clone)", string.Empty);
		_Resource.transform.localScale = originalScale;
		_Resource.GetComponent<NavMeshAgent> ().enabled = false;

		// The objects come from _PlData rather than NetworkStorageCS, so no SetObjectData call is
		// needed before the load.
		LeaderAction _LeaderAction = _Resource.GetComponent<LeaderAction> ();

		// A successful result shows the model in the idle animation, a failed one in the stun
		// animation.
		if (_IsSuccess == true) {
			_LeaderAction.Instane_LobbyAnimation_LoadObject(ResourceData, CosResourceData, fLocalScale, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행
		} else {
			_LeaderAction.Instane_LobbyAnimation_LoadObject(ResourceData, CosResourceData, fLocalScale, LOBBY_ANIMATION_TYPE.LOBBY_STUN_TYPE);		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행
		}

		bLoad = true;

        if (isInGame == true)
        {
            // The layer change runs as a coroutine on this component, so it completes after bLoad
            // is already true.
            StartCoroutine(_LeaderAction.CorutineSetLayer(13));
        }
    }


	/// <summary>
	/// WorldMapUI에서 캐릭터 보여주는 목적으로만 사용
	/// 속성, 기본스킬, 특수스킬 표시하던 것들을 모두 빼고 꼭 필요한것만 처리
	/// </summary>
	/// <param name="_petidx">Pet Index</param>
	/// <param name="_cosidx">Costume Index</param>
	/// <param name="_cosmanidx">Costume Management Index</param>
	public void MakePetModel(int _petidx, int _cosidx = 0, long _cosmanidx = 0)
	{
		// Index 0 means no pet, so the build is skipped.
		if(_petidx == 0) {
			return ;
		}

		int fCosIdx = ManagerCS.instance.GetPetCosIdx( _petidx, _cosidx, _cosmanidx );
		// The prefab is chosen by pet index alone.
		GameObject fResourcePrefab = ManagerCS.instance.GetPetPrefab( _petidx );	// Resource 폴더에서불러오기

		if (fResourcePrefab == null){
			return ;
		}

		Vector3 originalScale = fResourcePrefab.transform.localScale;
		_Resource = NGUITools.AddChild(CharPosition, fResourcePrefab);

		_Resource.name = _Resource.name.Replace("(Clone)",string.Empty);
		_Resource.transform.localScale = originalScale;

		_Resource.GetComponent<NavMeshAgent>().enabled = false;

        // 0 is kept when UIObject is absent or no listed state matches, and an open chat takes
        // precedence over every UI state. Example: chat open in the Shop gives 0, chat closed in
        // the Shop gives 2.
        UiStatePetType = 0;
		if(GameObject.Find("UIObject") != null)
		{
            UIController uiController = GameObject.Find("UIObject").GetComponent<UIController>();

            // A Chat object with ChatUI is assumed to exist whenever UIObject does.
            if (GameObject.Find("Chat").GetComponent<ChatUI>().isOnChat() == true)
            {
                UiStatePetType = 0;
            }
            else if (uiController.State == UIState.PostBox)
			{
                UiStatePetType = 1;
			}
            else if (uiController.State == UIState.Shop)
            {
                UiStatePetType = 2;
            }
            else if (uiController.State == UIState.TeamManagement || uiController.State == UIState.Dictionary)
			{
				UiStatePetType = 3;
			}
        }

		LeaderAction _LeaderAction = _Resource.GetComponent<LeaderAction>();
		_LeaderAction.Instane_LobbyPetAnimation( _petidx, UiStatePetType, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE );		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행

		bLoad = true;
	}

	/// <summary>
	/// Pet counterpart of MakeSimpleModel, always parented to the CharPosition field.
	/// </summary>
	public void MakePetSimpleModel(int _petidx, int _cosidx, long _cosmanidx, LOBBY_ANIMATION_TYPE _AniType = LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE )
	{
		if( _petidx == 0 ) {
			return ;
		}

		int _CosIdx = ManagerCS.instance.GetPetCosIdx( _petidx, _cosidx, _cosmanidx );

		GameObject _ResourcePrefab = ManagerCS.instance.GetPetResource( _petidx );	// Resource 폴더에서불러오기
		_Resource = Instantiate( _ResourcePrefab ) as GameObject;
		// Unlike the hero variant, the instance's own name is stripped here, removing the
		// "(Clone)" suffix that Instantiate adds.
		_Resource.name = _Resource.name.Replace("(Clone)",string.Empty);
		_Resource.transform.parent = CharPosition.transform;
		_Resource.transform.localPosition = Vector3.zero;
		_Resource.transform.localRotation = Quaternion.identity;

		Vector3 _LocalScale = ManagerCS.instance.FindPetLocalScale( _petidx );		// 캐릭터별 특수한 LocalScale을 불러오고
		// A zero vector from FindPetLocalScale falls back to the prefab's scale.
		if (_LocalScale == Vector3.zero) {
			_Resource.transform.localScale = _ResourcePrefab.transform.localScale;
		}
		else {
			_Resource.transform.localScale = _LocalScale;
		}

		WorldMapObjectAction _WorldMapObjectAction = _Resource.AddComponent<WorldMapObjectAction>();
		_WorldMapObjectAction.Instane_PetAnimation( _petidx, _cosidx, _AniType );		// 로비에서 쓰는 Idle2_loop 조건문으로 나눠 실행

		bLoad = true;
	}
}
