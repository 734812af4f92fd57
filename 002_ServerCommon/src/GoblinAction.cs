using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using ServerCommon;
using ServerCommon.SpecialDungeon;

[Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class GoblinAction : MonoBehaviour
{
	// 현재의 모션 데이터
	public AnimationData CurrentAnimationData;

	// 현재 하는 Action쪽 상태
	public ActionState CurrentActionState;

	// 기본 모션 리스트
	public AnimationData BATTLE_IDLE_DATA;
	public AnimationData IDLE_DATA;
	public AnimationData WALK_DATA;
	public AnimationData HIT_DATA;
	public AnimationData JUMP_DATA;
	public AnimationData DIE_DATA;

	// 큐브 안에서 넉백 했기때문에 true에서 false 시킴
	bool IsGameReady = false;

	// 튜토리얼 때문에 고블린 행동을 멈출때 true
	bool IsTutorialPause = false;

	// 고블린 Action 동작을 멈추기 위해
	[HideInInspector] public bool IsActionStart = false;

	// 트랜스폼
	Transform CurrentTransform;

	// 데미지 텍스트 프리팹
	GameObject DamageNumberObject;

	// 체력바 프리팹
	GameObject UI_BillboardObject;

	// 데미지 텍스트 프리팹
	GameObject UI_BillboardNumberObject;

	// 캐릭터 애니메이션 오브젝트
	GameObject AnimationObject;

	NavMeshAgent pNavMesh;

	// 배틀 매니저 스크립트
	BattleManager pBattleManager;

	// 체력바
	UIProgressBar HP_Gauge;

	// 서버에서 날라온 Goblin 정보
	GoblinInfo GoblinInfoData;

	// 원래 오브젝트 컬러
	Color ObjectColor;

	// 원래 텍스쳐
	Dictionary<string, Texture> TextureDic;

	// 이동지점
	Vector3 MoveTargetPosition;

	// 색상 바꼈는지 체크
	public bool IsColorChange = false;

	// 점프 모드 유무
	bool IsJumpMode = false;

	// 시간체크 모드 유무
	bool IsTimeStartMode = false;

	// 고블린 이동 속도
	public float MoveSpeed = 1.0f;

	// 고블린이 남은 HP
	public int GoblinHP = 0;

	// 고블린이 남은 골드
	int GoblinGold = 0;

	// 고블린 아이드
	int GoblinID = 0;

	// 기다리는 시간용
	float WaitTime = 0.0f;

	// 고블린 진행 시간
	float GoblinStartTime = 0.0f;

	// 기다리는 시작 시간
	float WaitStartTime = 0.0f;

	// 걷는 시작 시간
	float WalkStartTime = 0.0f;

	// 색상 바꾸는 시간
	float ColorChangeStartTime = 0.0f;

	// 체력바 표시 시간
	float HpGaugeStartTime = 0.0f;

	// 밀려나는지 체크
	bool IsKnockBack = false;

	// 밀려나는 시작 지점
	Vector3 KnockBack_StartPosition;

	// 밀려나는 끝 지점
	Vector3 KnockBack_EndPosition;

	// 밀려나는 시작시간
	float KnockBack_PlayStartTime = 0.0f;

	// 밀려나는 움직임 시작 시간
	float KnockBack_MoveStartTime = 0.0f;

	// 밀려나는 움직임 끝 시간
	float KnockBack_MoveEndTime = 0.0f;

	// 밀려나는 이징 커브
	EaseType KnockBack_EaseCurve;

	// 숫자텍스트가 커졌지 체크용
	float NumberStartTime = 0.0f;

	int NumberTextDepth = 0;

	//트위스트 드랍 몬스터 정보
	TwistDungeonSlayMonsterInfo TwistDropMonsterInfo;

	//드랍 정보
	List<RewardValueDesc> TwistDropInfo;

	void Awake()
	{
		// 처음엔 액션이 안되게 해놓고
		IsActionStart = true;

		// 점프 모드 체크용
		IsJumpMode = false;

		// 타임으로 점프하는지 체크하는거
		IsTimeStartMode = false;

		// 밀려나는지 체크
		IsKnockBack = false;

		IsGameReady = false;

		IsTutorialPause = false;

		// 처음에 Walk모드로 시작
		CurrentTransform = transform;

		WalkStartTime = Time.time;
	}

	void Update()
	{
		// 색상변경 체크
		UpdateColorChange();

		// The hit flash is updated before these early returns, so a flash started before a pause
		// still ends after 0.12 s while everything else is frozen.
		if (true == IsGameReady)
		{
			return;
		}

		// 튜토리얼이 고블린을 소환시키고 잠깐 멈추게 해놓어서 그런 것
		if (true == IsTutorialPause)
		{
			return;
		}

		// Start단계 이면 리턴 시켜서 동작 안하게
		if (true == IsActionStart)
		{
			return;
		}

		if (null != CurrentAnimationData)
		{
			// 한 애니메이션 재생 경과시간 체크
			CurrentAnimationData.AnimationStartTime += Time.deltaTime;
		}

		// 밀려났나 체크
		UpdateKnockBack();

		// 체력바 체크
		UpdateHP_Gauge();

		// 점프할 상태인지 체크
		SetJumpMode();

		// 상태에 따른 Update실행
		switch (CurrentActionState)
		{
			case ActionState.BATTLE_IDLE:
			case ActionState.IDLE:
				UpdateIdleMode();
				break;

			case ActionState.WALK:
				UpdateWalkMode();
				break;

			case ActionState.HIT:
				UpdateHitMode();
				break;

			case ActionState.JUMP:
				UpdateJumpMode();
				break;

			case ActionState.DIE:
				UpdateDieMode();
				break;
		}
	}

	private void UpdateIdleMode()
	{
		// 기다리는 시간 채우면 
		if (Time.time - WaitStartTime > WaitTime)
		{
			// 거리 체크해서 너무 멀면 안움직이게
			float Distance = Vector3.Distance(CurrentTransform.position, ManagerCS.instance.LeaderObject.transform.position);

			// The goblin only starts walking when the leader is within 3 units, or 15 in the twist
			// dungeon; otherwise it idles another 2 s and checks again.
			float workRange = 3f;
			if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
			{
				workRange = 15f;
			}

			if (Distance < workRange)
			{
				// 이동 모드로 설정
				SetWalkMode();
			}
			else
			{
				SetIdleMode(2f, 2f);
			}
		}
	}

	private void UpdateWalkMode()
	{
		// Destination is re-sent every frame while walking.
		pNavMesh.SetDestination(MoveTargetPosition);

		// 이동 거리 체크
		float Distance = Vector3.Distance(CurrentTransform.position, MoveTargetPosition);

		// 이동 지점에 다 도착하면
		if (Distance <= 0f)
		{
			// 가만히 있는 모드로 바꾸고
			SetIdleMode(2f, 4f);
		}
		else
		{
			// 이동중에
			if (Time.time - WaitStartTime > WaitTime)
			{
				// 가만히 있는 모드로 바꾸고
				SetIdleMode(2f, 4f);
			}
		}
	}

	private void UpdateHitMode()
	{
		// 애니메이션 다 끝나면 다시 IDLE 혹은 WALK상태로 만들고
		if (false == IsPlayAnimation(HIT_DATA))
		{
			// 만약 체력이 0이하라면 die 아니면 다시 walk상태 시작
			if (GoblinHP <= 0)
			{
				SetDieMode();
			}
			else
			{
				SetWalkMode();
			}
		}
	}

	private void UpdateJumpMode()
	{
		// 점프후 일정시간 지나면
		if (Time.time - WaitStartTime > WaitTime)
		{
			// 없에버리기
			Destroy(gameObject);
		}
	}

	private void UpdateDieMode()
	{
		// 자동길찾기 멈추고
		ResetNavMesh();

		// 애니메이션 다 끝나면 제거
		if (false == IsPlayAnimation(DIE_DATA))
		{
			Destroy(gameObject);
		}
	}

	// 밀려나기
	private void UpdateKnockBack()
	{
		if (false == IsKnockBack)
		{
			return;
		}

		// Starts from the _StartTime given to SetKnockBack; the move begins once this reaches
		// KnockBack_MoveStartTime. Example: start 0, move 0.1 to 0.4 s, at 0.25 s the ratio is
		// 0.5.
		KnockBack_PlayStartTime += Time.deltaTime;

		// 밀려나기 시작 시간이 후면
		if (KnockBack_PlayStartTime >= KnockBack_MoveStartTime)
		{
			// 이동 비율 체크
			float MoveNumber = KnockBack_MoveEndTime - KnockBack_MoveStartTime;

			if (MoveNumber > 0f)
			{
				float Buyul = (KnockBack_PlayStartTime - KnockBack_MoveStartTime) / MoveNumber;

				// Clamped so the last frame lands exactly on the end point; reaching 1 ends the
				// knockback after this frame's move.
				if (Buyul > 1f)
				{
					Buyul = 1f;
				}

				if (Buyul == 1f)
				{
					IsKnockBack = false;
				}

				Vector3 MovePosition = ManagerCS.instance.GetEaseCurve(KnockBack_StartPosition, KnockBack_EndPosition, Buyul, KnockBack_EaseCurve);

				// The path is cleared so the agent does not steer back while it is pushed; Move
				// takes a delta from the current position, not a target.
				pNavMesh.ResetPath();
				pNavMesh.Move(MovePosition - CurrentTransform.position);
			}
		}
	}

	// 색상변경 체크
	private void UpdateColorChange()
	{
		if (false == IsColorChange)
		{
			return;
		}

		// The flash lasts a little over 0.12 s before textures and colour are restored.
		if (Time.time - ColorChangeStartTime > 0.12f)
		{
			IsColorChange = false;

			// 원래 텍스쳐 돌려놓고
			SetTextureChange(false);

			// 원래 색상으로 돌려놓기
			SetObjectColor(ObjectColor);
		}
	}

	// 체력 바 체크
	private void UpdateHP_Gauge()
	{
		// 표시 시간에 지나면 사라진다
		if (Time.time - HpGaugeStartTime >= 3f)
		{
			HP_Gauge.gameObject.SetActive(false);
		}
		else
		{
			// The float cast keeps the fraction: 300 HP of 1200 gives 0.25.
			HP_Gauge.value = (float)GoblinHP / GoblinInfoData.abilities.maxHp;
		}
	}

	// 색상변경 체크하는 시작시간 지정
	private void SetColorChange()
	{
		// 이미 색상이 바뀐 상태면 패스
		if (true == IsColorChange)
		{
			return;
		}

		// 색상변경 체크하는 곳을 켜서 color_check함수에서 컬러 확인시작
		ColorChangeStartTime = Time.time;

		IsColorChange = true;

		// 텍스쳐 흰색 텍스쳐로 바꿔야지 색상 바뀜
		SetTextureChange(true);

		// 색상 바꾸기
		SetObjectColor(new Color32(255, 255, 255, 255));
	}

	// 캐릭터 색상을 바꾸거나 원래대로 돌림
	private void SetObjectColor(Color _ChangeColor)
	{
		// 색상 바꾸기
		Transform[] ChangeColorObject = AnimationObject.transform.GetComponentsInChildren<Transform>();

		for (int i = 0; i < ChangeColorObject.Length; i++)
		{
			if (ChangeColorObject[i].renderer == null)
			{
				continue;
			}

			Material[] Mat = ChangeColorObject[i].renderer.materials;

			for (int j = 0; j < Mat.Length; j++)
			{
				if (true == Mat[j].HasProperty("_Color"))
				{
					Mat[j].SetColor("_Color", _ChangeColor);
				}
			}
		}
	}

	// 컬러 바꿀 때 텍스쳐 하얀색으로 바꾸기
	private void SetTextureChange(bool _IsSet)
	{
		// 색상 바꾸기
		Transform[] ChangeColorObject = AnimationObject.transform.GetComponentsInChildren<Transform>();

		for (int i = 0; i < ChangeColorObject.Length; i++)
		{
			if (ChangeColorObject[i].renderer == null)
			{
				continue;
			}

			Material[] Mat = ChangeColorObject[i].renderer.materials;

			for (int j = 0; j < Mat.Length; j++)
			{
				if (true == _IsSet)
				{
					Mat[j].mainTexture = new Texture();
				}
				else
				{
					Texture OriginalTexture = new Texture();
					TextureDic.TryGetValue(Mat[j].name, out OriginalTexture);

					Mat[j].mainTexture = OriginalTexture;
				}
			}
		}
	}

	// 대기 시간 정하기
	private void SetIdleMode(float _MinTime, float _MaxTime)
	{
		// 대기 모드시 전투대기 확률 + 일상 대기 확률
		int IdleRandom = UnityEngine.Random.Range(0, 100);

		// Integer Random.Range excludes the max, so 0 to 99 gives an even 50/50 split.
		if (IdleRandom < 50)
		{
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
		else
		{
			SetAnimation(IDLE_DATA, ActionState.IDLE);
		}

		//대기 시간
		WaitTime = UnityEngine.Random.Range(_MinTime, _MaxTime);

		// 대기 시작 시간
		WaitStartTime = Time.time;

		ResetNavMesh();
	}

	/// <summary>
	///  Nav Mesh 달려있는 것 Enable false로 바꿈
	/// </summary>
	public void EndNavMesh()
	{
		pNavMesh.enabled = false;
	}

	public NavMeshAgent getNaviMesh() { return pNavMesh; }

	// 위치 찾아서 이동 모드 만들기
	private void SetWalkMode()
	{
		// z축 0.7~2 거리로 타겟 위치 잡음
		Vector3 FirstDestination = new Vector3(0f, 0f, pNavMesh.speed * UnityEngine.Random.Range(0.7f, 2.0f));
		Quaternion Rotation = Quaternion.identity;
		Vector3 CalPosition = Vector3.zero;
		Vector3 DestinationPosition = Vector3.zero;

		// 36번 체크해서 땅 일때만 저장
		for (int i = 0; i < 36; i++)
		{
			// Integer range -180 to 180 degrees.
			Rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(-180, 181), 0f);

			//회전 계산한 목표 상대 위치
			CalPosition = Rotation * FirstDestination;

			//원래 위치에서 상대위치 더해서 월드 기준 목표지점 만들기
			DestinationPosition = CurrentTransform.position + CalPosition;

			//회전을 계산한 벡터를 이용해 목표 지점 만들기 ( y값은 위에에서 아래로 체크(border도 계산하기 위해) 0으로 하면 정확히 계산 안됨 )
			RaycastHit[] Hits = Physics.RaycastAll(DestinationPosition + Vector3.up, Vector3.down * 2f);

			for (int j = 0; j < Hits.Length; j++)
			{
				if (Hits[j].transform.tag.Equals("MAP_COLLIDER"))
				{
					pNavMesh.SetDestination(DestinationPosition);
					MoveTargetPosition = DestinationPosition;

					// 시작 단계에서는 walk 타겟으로 바로 걸어가는데 타겟을 바라보면 안되서 로컬엔 1.8 계산 넣으면 애니메이션은 그대로 나오지만 각도가 타겟과 비스듬하게 나옴
					Vector3 Dir = CurrentTransform.InverseTransformPoint(DestinationPosition);
					// Angle of the target in local space, so the body turns straight toward it;
					// the model's own rotation is then zeroed so it faces the same way.
					float degree = Mathf.Atan2(Dir.x, Dir.z) * Mathf.Rad2Deg;

					CurrentTransform.Rotate(0f, degree, 0f);

					AnimationObject.transform.localRotation = Quaternion.identity;

					SetAnimation(WALK_DATA, ActionState.WALK);
					WaitStartTime = Time.time;
					WaitTime = 2.0f;
					WalkStartTime = Time.time;

					Debug.Log("-------------------- 이동 세팅 ---------" + MoveTargetPosition);

					return;
				}
			}
		}

		// After 36 failed tries it idles 0 to 0.5 s and tries again.
		SetIdleMode(0f, 0.5f);
		Debug.Log("--- 타겟위치 설정 실패 ---");
	}

	// 점프 모드 여부 체크
	private void SetJumpMode()
	{
		// 점프 모드 체크가 되어있으면 실행하지 말하(밑에 UpdateJumpMode에 코드로 실행함) 
		if (IsJumpMode == true)
		{
			return;
		}

		if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			// In the twist dungeon the escape is driven by the battle manager's time-out, not the
			// goblin's own timer.
			if (pBattleManager.GetTwistTimeOutDie())
			{
				// 점프 모드로 바꾸고
				SetAnimation(BATTLE_IDLE_DATA, ActionState.JUMP);

				ResetNavMesh();

				IsJumpMode = true;
				GameObject PortalResource = Resources.Load("Re_Effect/event/e_portal") as GameObject;

				Vector3 CreatePosition = CurrentTransform.position;
				Quaternion CreateRotation = PortalResource.transform.rotation;

				GameObject PortalObject = Instantiate(PortalResource, CreatePosition, CreateRotation) as GameObject;
				// The portal is placed 3 units ahead and becomes the run target.
				PortalObject.transform.position += CurrentTransform.forward * 3f;

				MoveTargetPosition = PortalObject.transform.position;

				// Timeline: battle idle for 2 s, jump motion at 2 s, run to the portal at speed 9
				// from 3.1 s, object destroyed at 4 s by UpdateJumpMode.
				StartCoroutine(CorutineJumpAction());
				StartCoroutine(CorutineJumpMove());

				WaitStartTime = Time.time;
				WaitTime = 4.0f;
			}
		}
		else
		{

			// 시간 체크 모드가 아니면
			if (false == IsTimeStartMode)
			{
				// The timer only starts once the leader comes within 10 units, or on the first hit
				// (setHit sets IsTimeStartMode).
				float Distance = Vector3.Distance(CurrentTransform.position, ManagerCS.instance.LeaderObject.transform.position);

				// 리더랑 거리가 10보다 낮으면 시간 체크 시작
				if (Distance <= 10.0f)
				{
					IsTimeStartMode = true;
				}
				else
				{
					return;
				}
			}

			// 고블린 제한 시간 체크하다가
			GoblinStartTime += Time.deltaTime;

			// 제한 시간이 지나면 점프 시작
			if (GoblinStartTime > GoblinInfoData.timeLimit)
			{
				// 점프 모드로 바꾸고
				SetAnimation(BATTLE_IDLE_DATA, ActionState.JUMP);

				ResetNavMesh();

				IsJumpMode = true;
				GameObject PortalResource = Resources.Load("Re_Effect/event/e_portal") as GameObject;

				Vector3 CreatePosition = CurrentTransform.position;
				Quaternion CreateRotation = PortalResource.transform.rotation;

				GameObject PortalObject = Instantiate(PortalResource, CreatePosition, CreateRotation) as GameObject;
				PortalObject.transform.position += CurrentTransform.forward * 3f;

				MoveTargetPosition = PortalObject.transform.position;

				StartCoroutine(CorutineJumpAction());
				StartCoroutine(CorutineJumpMove());

				WaitStartTime = Time.time;
				WaitTime = 4.0f;
			}
		}
	}

	// 맞는 모드 설정
	private void SetHitMode()
	{
		SetAnimation(HIT_DATA, ActionState.HIT);

		// 자동길찾기 멈추기
		ResetNavMesh();
	}

	// 죽는 모드 설정
	private void SetDieMode()
	{
		// 체력바 없에기
		HP_Gauge.gameObject.SetActive(false);

		SetAnimation(DIE_DATA, ActionState.DIE);

		// 자동길찾기 멈추기
		ResetNavMesh();

		// 고블린 죽는거 체크용
		ManagerCS.instance.DieGoblin.bSlay = true;
		// Switching the goblin button off here and after the escape run covers both ways the
		// goblin leaves.
		pBattleManager.ActiveGoblinBtn(false);
	}

	// 액션 설정
	private void SetAnimation(AnimationData _Motion, ActionState _ActionState)
	{
		// 모션 데이터가 없는거는 패스시킴(attack04패스시 사용)
		if (null == _Motion)
		{
			return;
		}

		// 애니메이션 표현 방법에 맞게
		if (true == _Motion.CrossFade_Mode)
		{
			AnimationObject.animation.CrossFade(_Motion.Animation_Name, 0.2f);
		}
		else
		{
			AnimationObject.animation.Stop();
			AnimationObject.animation.Play(_Motion.Animation_Name);
		}

		// 모션 실행 설정
		AnimationObject.animation.wrapMode = _Motion.Animation_Wrap;

		// 애니메이션 속도 조절
		AnimationObject.animation[_Motion.Animation_Name].speed = 1.0f;

		// 경과 시간 초기화
		_Motion.AnimationStartTime = 0f;

		// 이동시작 포지션
		_Motion.MoveStartPosition = CurrentTransform.position;

		// 공격 모션 체크
		switch (_ActionState)
		{
			case ActionState.ATTACK_1:
			case ActionState.ATTACK_2:
			case ActionState.ATTACK_3:
			case ActionState.ATTACK_4:
			case ActionState.SKILL_01:
			case ActionState.SKILL_02:
			case ActionState.SKILL_03:
			case ActionState.SKILL_04:
				_Motion.IsAttackType = true;
				break;
			default:
				_Motion.IsAttackType = false;
				break;
		}

		// 사운드 처리를 위해 모션 데이터로 재설정
		CurrentAnimationData = _Motion;

		// 액션 상태로 바꿔주고
		CurrentActionState = _ActionState;

		// 메시지 호출 체크 전부 false로 바꾸기 - 재사용시에 메시지 보내기 가능으로
		for (int j = 0; j < _Motion.SendMsgList.Length; j++)
		{
			_Motion.SendMsgList[j].AlreadyCall = false;
		}

		// 모든 이펙트 다시 초기화 시켜서 원할때 나오게
		for (int k = 0; k < _Motion.EffectSetting.Length; k++)
		{
			_Motion.EffectSetting[k].isEffect = false;
		}

		// 모든 사운드 다시 초기화 시켜서 원할때 나오게
		for (int k = 0; k < _Motion.SoundSetting.Length; k++)
		{
			_Motion.SoundSetting[k].isSoundOn = false;
		}

		// 모든 이동 다시 초기화
		for (int k = 0; k < _Motion.MoveSetting.Length; k++)
		{
			_Motion.MoveSetting[k].IsMoveStart = false;
		}
	}

	// 밀려나기 설정
	void SetKnockBack(float _StartTime, float _MoveStartTime, float _MoveEndTime, float _MoveDistance, EaseType _EaseCurve)
	{
		IsKnockBack = true;

		KnockBack_StartPosition = CurrentTransform.position;
		// The end point is along the goblin's current forward, so set facing before calling this.
		KnockBack_EndPosition = CurrentTransform.position + CurrentTransform.forward * _MoveDistance;

		KnockBack_PlayStartTime = _StartTime;
		KnockBack_MoveStartTime = _MoveStartTime;
		KnockBack_MoveEndTime = _MoveEndTime;

		KnockBack_EaseCurve = _EaseCurve;
	}

	// 숫자 생성
	void SetDamageCount_Billboard(float nDamageCount)
	{
		GameObject newText = NGUITools.AddChild(UI_BillboardNumberObject, DamageNumberObject);

		newText.layer = LayerMask.NameToLayer("SubCamera_Layer");

		TweenPosition MovePosition = newText.GetComponent<TweenPosition>();
		// Start height is one of 5, 15, 25 or 35, rising 200 above it.
		MovePosition.from.y = 5 + (UnityEngine.Random.Range(0, 4) * 10);
		MovePosition.to.z = -60;
		MovePosition.to.y = 200 + MovePosition.from.y;

		UILabel Label = newText.GetComponent<UILabel>();
		Label.text = nDamageCount.ToString();
		newText.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

		// Numbers within 0.7 s of the last one get a higher depth so the newest draws on top;
		// after a gap depth returns to 0.
		if ((Time.time - NumberStartTime) > 0.7f)
		{
			NumberTextDepth = 0;
		}
		else
		{
			NumberTextDepth++;
		}

		Label.depth = NumberTextDepth;

		NumberStartTime = Time.time;

		Destroy(newText, 0.7f);
	}

	// 몹 체력바 보이게 하기
	void SetHP_Gauge()
	{
		HP_Gauge.gameObject.SetActive(true);
		HpGaugeStartTime = Time.time;
	}

	// Hero가 떄렸을 때 호출해서 고블린 체력 닳게하는 함수
	public void setHit(AttackData _AD, Transform _AttackTransform, CombatData _AttackCombatData)
	{
		// 고블린이 BattleManager의 AttackMode동작을 못하게 하기위해 막음
		if (true == IsActionStart)
		{
			return;
		}

		// 다이 모드면 패스
		if (CurrentActionState == ActionState.DIE)
		{
			return;
		}

		// Any hit starts the escape timer even if the leader is far away.
		IsTimeStartMode = true;

		// 데미지 계산
		int Damage = 0;
		if (_AttackCombatData != null)
		{
			// The cast binds to atkPW before the multiply, so the fraction is dropped first: atkPW
			// 7.9 gives 7 * 50 / 100 = 3. The product is int, so atkPW must stay under about 42.9
			// million.
			Damage = (int)_AttackCombatData.atkPW * 50 / 100;
		}

		// Every hit takes at least 1 HP.
		if (Damage < 1)
		{
			Damage = 1;
		}

		GoblinHP -= Damage;

		// 숫자 생성
		SetDamageCount_Billboard(Damage);

		Vector3 DamageStartPosition = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + (pNavMesh.height / 2), CurrentTransform.position.z);
		GameObject DamageObject = Instantiate(pBattleManager.NormalDamageResource, DamageStartPosition, Quaternion.identity) as GameObject;
		DamageObject.transform.parent = CurrentTransform;

		SoundPlay.instance.Play(113, SOUND_TYPE.MONSTER_HIT_TYPE);

		// 색상 변경
		SetColorChange();

		// 체력 바 생성
		SetHP_Gauge();

		// 체력이 0보다 작으면 사망하기
		if (GoblinHP <= 0)
		{
			// Goblin의 Drop 정보에서 정보 골드 드랍 (1.5초 딜레이)
			for (int i = 0; i < GoblinInfoData.dropArtifactList.Count; i++)
			{
				if (GoblinInfoData.dropArtifactList[i].type == RewardType.Gold)
				{
					pBattleManager.SetMakeCoin(gameObject, 1.5f, GoblinGold, GOLD_DROP_TYPE.GOBLIN_TYPE);
				}
				// 코스튬 처리는 BattleManager의 SetMakeEquipment()에서 팀원 Index가 2일 경우에 해준다.
				else
				{
					// Goblin의 Drop 정보에서 정보 장비 드랍 (0.0초 딜레이이)
					pBattleManager.SetMakeEquipment(gameObject, (int)GoblinInfoData.dropArtifactList[i].type, GoblinInfoData.dropArtifactList[i].v1, 0.0f);
				}
			}

			if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE && TwistDropInfo != null)
			{
				for (int i = 0; i < TwistDropInfo.Count; i++)
				{
					pBattleManager.SetMakeDropItems(gameObject, TwistDropInfo[i], TwistDropMonsterInfo);
				}
			}

			// 다이모드 세팅
			SetDieMode();
		}
		else
		{
			if (GoblinGold <= 0)
			{
				GoblinGold = 0;
			}
			else
			{
				// Integer Random.Range gives 1 to 10, so a packet is 0.1% to 1% of goldMax:
				// goldMax 5000 and roll 4 give 20. It is at least 1 and never more than the gold
				// left.
				int GoldPacket = GoblinInfoData.goldMax * UnityEngine.Random.Range(1, 11) / 1000;

				if (GoldPacket < 1)
				{
					GoldPacket = 1;
				}

				if (GoldPacket >= GoblinGold)
				{
					GoldPacket = GoblinGold;
				}

				GoblinGold -= GoldPacket;

				pBattleManager.SetMakeCoin(gameObject, 1.5f, GoldPacket, GOLD_DROP_TYPE.GOBLIN_TYPE);
			}

			// 점프 상태이면
			if (CurrentActionState == ActionState.JUMP)
			{
				return;
			}

			// 막 시작할때 밀림 방지
			if (Time.time - WalkStartTime <= 0.5f)
			{
				return;
			}

			if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_DIRECTION_TYPE)
			{
				// Faces opposite the attacker's heading, so an attacker facing the goblin is faced
				// back.
				float rot = _AttackTransform.rotation.eulerAngles.y + 180;
				CurrentTransform.rotation = Quaternion.Euler(0f, rot, 0f);
				AnimationObject.transform.localRotation = Quaternion.identity;
			}
			else if (_AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE)
			{
				CurrentTransform.LookAt(_AttackTransform.position);
				AnimationObject.transform.localRotation = Quaternion.identity;
			}

			// Each staggering hit speeds the goblin up by 0.1 for the rest of its life.
			pNavMesh.speed += 0.1f;
			SetHitMode();
		}
	}

	/// <summary>
	/// 액션 기본 설정
	/// </summary>
	/// <param name="_SeedNumber">그냥 넘버(현재 안쓰고 있음)</param>
	public void InitGoblinAction(GoblinInfo _GoblinInfoData, int _SeedNumber, GameObject _AnimationObject, GameObject _CostumeObject,
		List<TwistMonsterDropInfo> _DropInfo = null, int _SpawnNum = 0, int _PositionIndex = 0)
	{
		// 캐릭터 정보 넣기
		GoblinInfoData = new GoblinInfo();
		// HP and gold start from this info; maxHp is also the divisor for the gauge.
		GoblinInfoData = _GoblinInfoData;

		// Goblin아이디 찾기용
		GoblinID = _SeedNumber;

		// 시간 체력 골드 초기화
		GoblinHP = GoblinInfoData.abilities.maxHp;
		GoblinGold = GoblinInfoData.goldMax;

		GoblinStartTime = 0f;

		// Start단계 임을 알려서 동작안하기 시작
		IsActionStart = false;

		// 배틀매니저 체크
		pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();

		// 트랜스폼 체크
		CurrentTransform = transform;


		// 캐릭터 기본 리소스 생성
		AnimationObject = Instantiate(_AnimationObject) as GameObject;
		// Keeps the prefab's name so children can be found by it.
		AnimationObject.name = _AnimationObject.name.Replace("(Clone)", string.Empty);			// 같은 이름으로 바꿈

		// NavMesh 위치 체크용으로 애니메이션 오브젝트 체크
		AnimationObject.transform.parent = CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		AnimationObject.transform.localScale = _AnimationObject.transform.localScale;

		// 모두 재생시키는 애니메이션 설정
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

		// 코스튬 및 컬러 셋팅
		StartCoroutine(CorutineCostumeObject(_CostumeObject));

		// 고블린 태그
		CurrentTransform.tag = "GOBLIN";

		// 고블린 레이어 설정
		gameObject.layer = LayerMask.NameToLayer("Character_Layer");

		// 자동길찾기 설정
		InitNavMesh(0.001f, 2f);

		// 빌보드 체력바 캐릭터에 달기
		LoadBillboardObject();

		// 데미지 숫자 텍스트 가져오기
		LoadDamageNumberObject();

		//처음엔 idle로 시작
		SetIdleMode(2f, 2f);

		if (ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			GameObject swpwnEffect = Instantiate(pBattleManager.SpawnResource, CurrentTransform.position, pBattleManager.SpawnResource.transform.rotation) as GameObject;

			TwistDropMonsterInfo = new TwistDungeonSlayMonsterInfo();
			TwistDropMonsterInfo.round = ManagerCS.instance.CurrentSceneNumber + 1;
			TwistDropMonsterInfo.km.Add(new Numeric32(_SpawnNum));
			TwistDropMonsterInfo.posindex = _PositionIndex;

			//트위스트 던전 경험치 드랍
			if (_DropInfo != null)
			{
				TwistDropInfo = new List<RewardValueDesc>();

				for (int i = 0; i < _DropInfo.Count; i++)
				{
					// Only drop lists whose idx matches this goblin's spawn number are kept.
					if (_DropInfo[i].idx == _SpawnNum)
					{
						for (int j = 0; j < _DropInfo[i].dl.Count; j++)
						{
							TwistDropInfo.Add(_DropInfo[i].dl[j]);
						}
					}
				}
			}
		}
	}

	// 고블린 코스튬 설정
	IEnumerator CorutineCostumeObject(GameObject _CostumeResource)
	{
		// 코스튬 체크
		if (_CostumeResource != null)
		{
			ClothChangeCS _ClothChange = AnimationObject.GetComponentInChildren<ClothChangeCS>();
			if (_ClothChange == null)
			{
				GameObject clothObj = new GameObject();
				clothObj.transform.parent = AnimationObject.transform;
				clothObj.name = AnimationObject.name;
				_ClothChange = clothObj.AddComponent<ClothChangeCS>();
			}
			else
			{
				_ClothChange.transform.name = AnimationObject.name;
			}

			_ClothChange.SetHeroCostume(AnimationObject, _CostumeResource);
		}
		else
		{
			Debug.LogError(CurrentTransform.name + " : 코스튬 데이터 없음!");
		}

		// 원래 오브젝트 컬러 가져오기
		InitObjectColor();

		yield return null;
	}

	// 자동길찾기 설정
	private void InitNavMesh(float _Radius, float _Height)
	{
		pNavMesh = CurrentTransform.GetComponent<NavMeshAgent>();

		if (null == pNavMesh)
		{
			pNavMesh = gameObject.AddComponent<NavMeshAgent>();
		}

		pNavMesh.enabled = true;
		pNavMesh.radius = _Radius;
		pNavMesh.height = _Height;
		pNavMesh.speed = MoveSpeed;
		pNavMesh.acceleration = 100f;
		pNavMesh.angularSpeed = 360f;
		pNavMesh.stoppingDistance = 0f;

		//몹끼리 길찾기 충돌 처리(숫자가 적으면 우선순위가 높다) - 최소 : 0, 최대 : 99
		pNavMesh.avoidancePriority = 40;

		//설정 완료후 stay
		pNavMesh.ResetPath();
		// Setting the destination to its own position keeps the agent standing still.
		pNavMesh.SetDestination(CurrentTransform.position);
	}

	// 원래 오브젝트 컬러 가져오기
	private void InitObjectColor()
	{
		// 텍스쳐 딕셔너리
		TextureDic = new Dictionary<string, Texture>();

		// 색상 바꾸기
		Transform[] ChangeColorObject = AnimationObject.transform.GetComponentsInChildren<Transform>();

		for (int i = 0; i < ChangeColorObject.Length; i++)
		{
			if (ChangeColorObject[i].renderer == null)
			{
				continue;
			}

			Material[] Mat = ChangeColorObject[i].renderer.materials;

			for (int j = 0; j < Mat.Length; j++)
			{
				// 텍스쳐 담기
				if (false == TextureDic.ContainsKey(Mat[j].name))
				{
					TextureDic.Add(Mat[j].name, Mat[j].mainTexture);
				}

				if (true == Mat[j].HasProperty("_Color"))
				{
					// Ends as the colour of the last material with _Color; that one colour is
					// restored on every material.
					ObjectColor = Mat[j].GetColor("_Color");
				}
			}
		}
	}

	/// <summary>
	/// 넘버 땡겨오기
	/// </summary>
	/// <returns>그냥 보낸 번호(현재 사용하지 않음)</returns>
	public int GetGoblinID()
	{
		return GoblinID;
	}

	// 몬스터 현재 애니메이션이 재생중인지 체크
	private bool IsPlayAnimation(AnimationData motion)
	{
		// Returns false once a non-looping clip ends or another clip replaces it.
		return AnimationObject.animation.IsPlaying(motion.Animation_Name);
	}

	// 네비메쉬 초기화 함수
	private void ResetNavMesh()
	{
		// After EndNavMesh disables the agent, resets become no-ops.
		if (null == pNavMesh)
		{
			return;
		}

		//Enabled가 false이면 return
		if (!pNavMesh.enabled)
		{
			return;
		}

		//새로운 경로 현재 위치로 설정(가만히 있는 것)
		pNavMesh.ResetPath();
		pNavMesh.SetDestination(CurrentTransform.position);
	}

	// 데미지 텍스트프리팹 Load
	private void LoadDamageNumberObject()
	{
		DamageNumberObject = Resources.Load("Prefab/Etc/NumberText") as GameObject;
	}

	// 체력바 프리팹 Load
	private void LoadBillboardObject()
	{
		// 몬스터 체력바 생성
		GameObject LoadData = Resources.Load("Prefab/Etc/UI_Billboard") as GameObject;

		UI_BillboardObject = Instantiate(LoadData) as GameObject;
		HP_Gauge = UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
		// The gauge stays hidden until the first hit.
		UI_BillboardObject.transform.FindChild("E_HP_Gauge").gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);

		// 체력바 캐릭터 기준 높이 잡고
		UI_BillboardObject.transform.parent = transform;
		UI_BillboardObject.transform.localScale = LoadData.transform.localScale;
		// Height is agent height 2 times the x scale.
		UI_BillboardObject.transform.localPosition = Vector3.up * pNavMesh.height * CurrentTransform.localScale.x;
		UI_BillboardObject.transform.localRotation = Quaternion.identity;

		// 몬스터 체력바 생성
		LoadData = Resources.Load("Prefab/Etc/UI_Billboard_Number") as GameObject;

		UI_BillboardNumberObject = Instantiate(LoadData) as GameObject;

		// 체력바 캐릭터 기준 높이 잡고
		UI_BillboardNumberObject.transform.parent = transform;
		UI_BillboardNumberObject.transform.localScale = LoadData.transform.localScale;
		UI_BillboardNumberObject.transform.localPosition = Vector3.up * pNavMesh.height * CurrentTransform.localScale.x;
		UI_BillboardNumberObject.transform.localRotation = Quaternion.identity;
		UI_BillboardNumberObject.layer = LayerMask.NameToLayer("SubCamera_Layer");

		NumberStartTime = 0.0f;
		NumberTextDepth = 0;
	}

	#region 코루틴 함수들

	/// <summary>
	/// 점프직전 2초동안 애니메이션 실행 후 캐릭터 점프
	/// </summary>
	IEnumerator CorutineJumpAction()
	{
		yield return new WaitForSeconds(2.0f);

		if (CurrentActionState == ActionState.DIE)
		{
			yield break;
		}

		// 점프 모션 설정
		SetAnimation(JUMP_DATA, ActionState.JUMP);
	}

	/// <summary>
	/// 점프 이펙트 후에 위치 이동
	/// </summary>
	IEnumerator CorutineJumpMove()
	{
		yield return new WaitForSeconds(3.1f);

		// 이동 목적지
		pNavMesh.SetDestination(MoveTargetPosition);

		// 달리기 모션
		pNavMesh.speed = 9.0f;

		pBattleManager.ActiveGoblinBtn(false);
	}

	#endregion

	public void SetGameReady(bool _isReady)
	{
		IsGameReady = _isReady;
	}

	/// <summary>
	/// 튜토리얼인지 설정, 고블린 제한 시간 체크 ON/OFF
	/// </summary>
	public void SetTutorial(bool _IsTutorial)
	{
		IsTutorialPause = _IsTutorial;
	}

	#region 스킬 및 버프처리

	/// <summary>
	/// Lowers the caller's curhp, not GoblinHP, and has no 1-point minimum; the flash is blue, with
	/// no texture swap.
	/// </summary>
	public void SetElectricDamageCount(ref int curhp, PlayersData pdata)
	{
		int damage = (int)(pdata.Datas.atkPW * 50 / 100);

		curhp = curhp - damage;

		// 숫자 생성
		SetDamageCount_Billboard(damage);

		//피격 색상 변경
		HP_Gauge.gameObject.SetActive(true);
		HpGaugeStartTime = Time.time;

		if (true == IsColorChange)
		{
			return;
		}

		// 색상변경 체크하는 곳을 켜서 color_check함수에서 컬러 확인시작
		ColorChangeStartTime = Time.time;

		IsColorChange = true;

		// 색상 바꾸기
		SetObjectColor(new Color(0.278f, 0.611f, 1.0f, 1.0f));
	}

	public void SetAreaEffectDamageCount(int AtkPw, AWAKENING_SKILL_TYPE _awakenType, BUFF_TYPE _buffType, GameObject _Resource)
	{
		// Lowers GoblinHP without checking for death here; the colour depends on the awakening
		// skill type.
		int Damage = AtkPw * 50 / 100;
		GoblinHP -= Damage;

		// 숫자 생성
		SetDamageCount_Billboard(Damage);

		//피격 색상 변경
		HP_Gauge.gameObject.SetActive(true);
		HpGaugeStartTime = Time.time;

		if (true == IsColorChange)
		{
			return;
		}

		// 색상변경 체크하는 곳을 켜서 color_check함수에서 컬러 확인시작
		ColorChangeStartTime = Time.time;

		IsColorChange = true;
		Color ColorVal;

		if (_awakenType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE)
		{
			ColorVal = new Color(1f, 0.321f, 0.074f, 1f);
		}
		else if (_awakenType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE)
		{
			ColorVal = new Color(0.36f, 0.815f, 0.964f, 1f);
		}
		else
		{
			ColorVal = new Color();
		}

		Vector3 _pos = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + (pNavMesh.height / 2), CurrentTransform.position.z);

		if (_Resource != null)
		{
			GameObject dmgEffect = Instantiate(_Resource, _pos, Quaternion.identity) as GameObject;
			dmgEffect.transform.parent = CurrentTransform;
		}

		SetObjectColor(ColorVal);
	}

	#endregion
}
