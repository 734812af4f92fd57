/*
 * Drives one arena combatant's targeting and the moment it starts an attack. Update finds the
 * arena manager and the combatant's action component on first use. It does nothing while the
 * manager's Receiver flag is set, before the action starts, while IsGameReady is set, under a
 * movement lock or when not moving. It then drops a held enemy that is dead, inactive, in shadow
 * mode or reservation-ready. Before bFirstTargeting is set the unit advances until an opponent is
 * in range or it crosses an x threshold; after that it holds the nearest opponent, waits out a
 * cooldown and enters reservation mode, which starts the attack once close enough.
 */
using UnityEngine;
using System.Collections.Generic;

public class RTA_AI : MonoBehaviour
{
	/// <summary>
	/// Current target; null means the getters fall back to ExitPosition. Set_TargetObject and
	/// ProvocationObject also write it.
	/// </summary>
	public GameObject EnemyObject;
	
	//AI用の情報
	Transform RootTransform;
	/// <summary>
	/// Both references are resolved lazily in Update; pRTAManager stays null until an object named
	/// RTAManager exists.
	/// </summary>
	RealTimeArenaAction pRTAAction;
	RealTimeArenaManager pRTAManager;

	/// <summary>
	/// Fallback destination when no enemy is held. Before first targeting it is one unit ahead of
	/// the root; afterwards it is reset each frame to the unit's own position.
	/// </summary>
	Vector3 ExitPosition; //退場時に上がる
	public bool IsNormalMoveMode;
	public bool IsAccelMoveMode;
	public bool IsAttackReservationMode; //攻撃直前のモード
	public bool IsSkillReservationMode; //攻撃直前のモード

	//出撃時間関係
	float PvpCoolStartTime;
	/// <summary>
	/// PvpCoolStartTime accumulates deltaTime and reservation begins only once it reaches
	/// PvpCoolMaxTime. Starting at 1.0 against 0.5, the first cooldown check passes at once; after
	/// each StartAttack it resets to 0, so later attacks wait 0.5 s.
	/// </summary>
	float PvpCoolMaxTime;

	//最初にターゲティングが開始されたかチェック
	bool bFirstTargeting;

	//回転初期値
	Quaternion firstRotate;

	//ヘイトちゃん
	bool bEyeCatchingActive = false;//ちらちら見てくるフラグ
	
	void Awake()
	{
		//敵オブジェクト
		EnemyObject = null;

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
		IsAttackReservationMode = false;
		IsSkillReservationMode = false;

		PvpCoolStartTime= 1.0f;//最初だけ気持ち遅く動く
		PvpCoolMaxTime = 0.5f;

		// GetComponentInParent also checks this object itself. The parent rotation captured next
		// is restored every frame of the advance phase.
		RootTransform = gameObject.GetComponentInParent<RealTimeArenaAction>().transform;

		//回転初期値
		firstRotate = transform.parent.rotation;
	}

	
	void Update()
	{
		//RTAマネージャーコンポネントを取得
		if(pRTAManager==null)
		{
			// Searched by name every frame until found; until then Update exits here.
			GameObject obj = GameObject.Find("RTAManager");
			if(obj != null)
			{
				pRTAManager = obj.GetComponent<RealTimeArenaManager>();
			}
			else
			{
				return;
			}
		}

		//剣士コンポーネントを取得。ここのタイミングじゃないと遅かった
		if(pRTAAction == null)
		{
			// Pets start with bFirstTargeting already true, so they skip the advance phase; their
			// agent radius is shrunk to 0.001.
			pRTAAction = RootTransform.gameObject.GetComponent<RealTimeArenaAction>();

			//攻撃開始距離記録
			pRTAAction.NowTargetDistance = pRTAAction.AttackTargetDistance;

			//眷属は動きを固くする
			if(pRTAAction._WhoAmI==WHO_AM_I.IM_PET)
			{
				bFirstTargeting = true;
				pRTAAction.GetComponent<NavMeshAgent>().radius = 0.001f;
			}

		}//--初期化
		
		//-- 時間とまってるので何もしない
		if(pRTAManager.Receiver)
		{
			return;
		}
		
		//毎時間退場する座標を更新する
		if(bFirstTargeting)
			ExitPosition = pRTAAction.transform.position;//移動-1

		//-- 初期アクションが開始されていない
		if(pRTAAction.IsActionStart==false)
		{
			return;
		}

		//--試合開始フラグが立っていない
		if(pRTAAction.IsGameReady==true)
		{
			return;
		}

		// The target is dropped under a movement lock, so a new nearest opponent is searched once
		// the lock lifts.
		if(pRTAAction.GetTroubleMoveLock() && pRTAAction.GetSilenceMode()==false)
		{
			EnemyObject = null;

			return;
		}

		if (pRTAAction.IsNowMove()==false)
		{
			return;
		}

		//1.保持した敵オブジェクトを検査

		//--保持してる敵オブジェクトがいるか
		if (EnemyObject != null)
		{
			RealTimeArenaAction enemy = EnemyObject.GetComponent<RealTimeArenaAction>();

			//眷属なら死んでもそのまま追い詰める
			if(enemy._WhoAmI==WHO_AM_I.IM_PET)
			{
				// A held pet is never re-validated, and returning here also skips the cooldown and
				// attack steps for this frame.
				return;
			}

			//--既に死んでいる
			if (enemy.pLeaderData.CurrentHP <= 0)
			{
				EnemyObject = null;
			}
			else
			{
				//--Destroyされて存在しない
				if (!enemy.gameObject.activeSelf)
				{
					EnemyObject = null;
				}
				else
				{
					//--ゲストは狙われない
					if (enemy.GetShadowMode())
					{
						EnemyObject = null;
					}

					//消える前は狙われない
					if(enemy.GetReservationReady())
					{
						EnemyObject = null;
					}
				}
			}

		}

		if(bFirstTargeting == false)
		{
			//2.近くに敵がいたらチームフラグ立てて近接ターゲット
			GameObject obj = Find_TargetObject(10000.0f);
			float Distance = 10000.0f;

			IsNormalMoveMode = true;
			
			if(obj!=null)
			{
				Distance = Vector3.Distance( obj.transform.position , transform.root.position);
			}

			//リアルタイムバトル中は回転してない
			transform.root.rotation = firstRotate;

			ExitPosition = transform.root.position + (transform.root.forward * 1.0f);//移動-1

			//遠隔
			if(Distance < transform.root.GetComponent<RealTimeArenaAction>().SkillTargetDistance)
			{
				bFirstTargeting = true;
			}else
			//近接
			if(Distance < transform.root.GetComponent<RealTimeArenaAction>().AttackTargetDistance)
			{
				bFirstTargeting = true;
			}
			
			GameObject EnterSwordObj=null;
			
			GameObject[] SwordArrays ;
			
			if(pRTAAction.pvpType==CREATURE_TYPE.RTA_MYTEAM)
			{
				SwordArrays = pRTAManager.EnterEnemy_Team;
			}else
			{
				SwordArrays = pRTAManager.EnterMy_Team;
			}
			
			// The x threshold depends on the opponent count: ±5.5 below five, otherwise ±1.0. For
			// example, with the grandparent tagged PVP_MYTEAM and x = 3.0, three opponents trigger
			// targeting (3.0 < 5.5) but five do not. With an empty list the loop never runs, so no
			// crossing check happens.
			if(SwordArrays.Length < 5)
			{
				for(int i=0;i<SwordArrays.Length;i++)
				{
					EnterSwordObj = SwordArrays[i];
					
					//対戦相手なら
					if(transform.parent.parent.tag=="PVP_MYTEAM")
					{
						if(transform.root.position.x < 5.5f)
						{
							bFirstTargeting = true;
						}
						
					}else
					{
						if(transform.root.position.x > -5.5f)
						{
							bFirstTargeting = true;
						}
					}
					
				}
			}else
			{
				//対戦相手なら
				if(transform.parent.parent.tag=="PVP_MYTEAM")
				{
					if(transform.root.position.x < 1.0f)
					{
						bFirstTargeting = true;
					}
					
				}else
				{
					if(transform.root.position.x > -1.0f)
					{
						bFirstTargeting = true;
					}
				}
			}
			
		}else
		//-- 敵オブジェクトがないなら探す
		if (EnemyObject == null)
		{
			// The search falls back to any distance, so any valid opponent is taken. Returning
			// delays the attack checks to the next frame.
			EnemyObject = Find_TargetObject(100.0f);
			
			IsNormalMoveMode = false; //まっすぐ移動しないこと
			IsAccelMoveMode = false; //まっすぐ走らないこと
			return;
		}

		if (IsAttackReservationMode)
		{
			UpdateAttackReservationMode();
			return;

		}//--攻撃直前モード

		//--攻撃ボタン押し中は何もしない
		if(pRTAAction.GetPressAttack())
		{
			return;
		}

		// Time only accumulates on frames that reach this point; the early returns above pause the
		// cooldown.
		PvpCoolStartTime += Time.deltaTime;

		//--Coolを持つ
		if (PvpCoolStartTime < PvpCoolMaxTime)
		{
			return;
		}

		//静かに攻撃開始

		if(bFirstTargeting)
		{
			IsNormalMoveMode = false; //-- 撃つとき
			IsAccelMoveMode = false; //--また移動開始しないように
		}

		IsAttackReservationMode = true;

	}


	//==============================================================
	//攻撃直前モード
	void UpdateAttackReservationMode()
	{
		//--敵オブジェクトがない 保険
		if (EnemyObject == null)
		{
			IsAttackReservationMode = false;
			return;
		}

		// This uses the radius-adjusted distance. For example, NowTargetDistance 2 and an adjusted
		// distance 2.5 keep the unit moving; at 1.8 the attack starts.
		float enemyDist = GetEnemyDistance(EnemyObject);

		//--敵との距離が開いていた
		if (enemyDist > pRTAAction.NowTargetDistance)
		{
			IsNormalMoveMode = true;
			return;

		}//--もっとまで近づいて

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
		IsAttackReservationMode = false;
		pRTAAction.StartAttack();
		
		PvpCoolStartTime = 0.0f;
		
		//攻撃開始距離記録
		pRTAAction.NowTargetDistance = pRTAAction.AttackTargetDistance;
	}



	//============================================================
	//ターゲットオブジェクトを捜す
	//============================================================
	public GameObject Find_TargetObject(float _MaxDistance)
	{
		// Makes two passes over the opposing list: the first is limited to _MaxDistance, the
		// second has no limit, so the result is non-null whenever any valid opponent exists. The
		// strict < keeps the lowest index on ties, and centres 10000 or more away are never
		// picked.
		GameObject TargetObj = null;	//ターゲット

		float MinDist = 10000;		// 距離を比較する用
		float Distance = 0.0f;		//ターゲットまでの距離
		int NearIndex = -1;//敵リストの中で自分から近い相手がふってあるエリアの配列番号
		
		//RTA初期化
		if(pRTAManager==null)
		{
			return null;
		}
		
		GameObject[] SwordArrays ;
		
		// RTA_MYTEAM units read the enemy list; all others read the my-team list. The same rule
		// appears in Update and Find_AllTargetObjects.
		if(pRTAAction.pvpType==CREATURE_TYPE.RTA_MYTEAM)
		{
			SwordArrays = pRTAManager.EnterEnemy_Team;
		}else
		{
			SwordArrays = pRTAManager.EnterMy_Team;
		}
		
		for( int i =0; i<SwordArrays.Length; i++)
		{
			TargetObj=SwordArrays[i];
			
			
			if(TargetObj==null){continue;}
			
			//--敵が死んでる
			if(TargetObj.GetComponent<RealTimeArenaAction>().pLeaderData.CurrentHP <= 0)
			{
				continue;
			}
			
			//透明なら無視
			if(TargetObj.GetComponent<RealTimeArenaAction>().GetShadowMode())
			{
				continue;
			}
			
			//攻撃判定がないなら無視
			if(TargetObj.GetComponent<RealTimeArenaAction>().GetReservationReady())
			{
				continue;
			}
			
			//アクティブでない奴ら無視
			if(TargetObj.gameObject.activeSelf==false)
			{
				continue;
			}
			

			Distance = Vector3.Distance(pRTAAction.transform.position , TargetObj.transform.position);
			
			if(Distance > _MaxDistance)
			{
				continue;
			}
			
			//--チェックしてるより近い距離にいる
			if (Distance < MinDist)
			{
				//--近い距離の記録
				MinDist = Distance;
				NearIndex = i;
			}
			
		}//キャラ分ループ
		
		//近い対象とれてる
		if(NearIndex>-1)
		{
			//－－　目標をつけました
			return SwordArrays[NearIndex];
		}

		//近距離でなくても再検索

		MinDist = 10000;		// 距離を比較する用
		NearIndex = -1;//敵リストの中で自分から近い相手がふってあるエリアの配列番号
		
		for( int i =0; i<SwordArrays.Length; i++)
		{
			TargetObj=SwordArrays[i];
			
			if(TargetObj==null){continue;}
			
			//--敵が死んでる
			if(TargetObj.GetComponent<RealTimeArenaAction>().pLeaderData.CurrentHP <= 0)
			{
				continue;
			}
			
			//透明なら無視
			if(TargetObj.GetComponent<RealTimeArenaAction>().GetShadowMode())
			{
				continue;
			}
			
			//攻撃判定がないなら無視
			if(TargetObj.GetComponent<RealTimeArenaAction>().GetReservationReady())
			{
				continue;
			}
			
			//アクティブでない奴ら無視
			if(TargetObj.gameObject.activeSelf==false)
			{
				continue;
			}
			
			
			Distance = Vector3.Distance(pRTAAction.transform.position , TargetObj.transform.position);
			
			//--チェックしてるより近い距離にいる
			if (Distance < MinDist)
			{
				//--近い距離の記録
				MinDist = Distance;
				NearIndex = i;
			}
			
		}//キャラ分ループ
		
		//近い対象とれてる
		if(NearIndex>-1)
		{
			//－－　目標をつけました
			return SwordArrays[NearIndex];
		}
		
		
		return null;
	}


	//赤ちゃん用
	public List<MultiTargetData> Find_AllTargetObjects(float _MaxDistance)
	{
		// Returns all valid opponents within _MaxDistance, sorted nearest first. Filters dead,
		// shadow-mode and reservation-ready entries, but not inactive ones.
		List<MultiTargetData> targetObjectList = new List<MultiTargetData>();

		//RTA初期化
		if(pRTAAction==null)
		{
			// Resolved here because this method can run before Update has set the reference.
			pRTAAction = RootTransform.gameObject.GetComponent<RealTimeArenaAction>();
		}
		
		if(pRTAManager==null)
		{
			return targetObjectList;
		}

		GameObject[] SwordArrays ;
		
		if(pRTAAction.pvpType==CREATURE_TYPE.RTA_MYTEAM)
		{
			SwordArrays = pRTAManager.EnterEnemy_Team;
		}else
		{
			SwordArrays = pRTAManager.EnterMy_Team;
		}
		
		if(SwordArrays.Length <=0)
		{
			Debug.Log("EnemyList.Count = 0 ERROR!");
			return targetObjectList;
		}
		
		GameObject envObj = null;
		float Distance = 0.0f;
		
		for( int i =0; i<SwordArrays.Length; i++)
		{
			envObj=SwordArrays[i];
			
			if(envObj==null){continue;}
			
			//--死んでる
			if(envObj.GetComponent<RealTimeArenaAction>().pLeaderData.CurrentHP <= 0)
			{
				continue;
			}
			
			if (envObj.GetComponent<RealTimeArenaAction>().GetShadowMode())
			{
				continue;
			}
			
			if (envObj.GetComponent<RealTimeArenaAction>().GetReservationReady())
			{
				continue;
			}
			
			Distance = Vector3.Distance(pRTAAction.transform.position , envObj.transform.position);

			if(Distance > _MaxDistance)
			{
				continue;
			}
			
			MultiTargetData MultiTargetDataObj = new MultiTargetData();
			
			MultiTargetDataObj.Distance			= Distance;
			MultiTargetDataObj.TargetObject		= envObj;
			
			targetObjectList.Add(MultiTargetDataObj);
			
		}
		
		if (targetObjectList.Count == 0)
			return targetObjectList;
		
		//------------
		targetObjectList.Sort((MultiTargetData m1, MultiTargetData m2) => m1.Distance.CompareTo(m2.Distance));
		
		return targetObjectList;
	}



	//============================================================
	//目的地の移動ベクトルをとる
	//赤ちゃん用
	public Vector3 Get_TargetMoveVector(float _TargetDistance)
	{
		// Returns a point on the line toward the enemy that stops _TargetDistance short, allowing
		// 0.1 of overlap. For example, an adjusted distance of 3 with a target of 2 gives a point
		// 1.1 along the line. The distance is clamped at 0, so an enemy already in range yields
		// the unit's own position.
		Vector3 dirVec = Vector3.zero; //自分から相手の方の向きベクトル
		Vector3 moveVec = Vector3.zero; //移動ベクトル
		
		float Distance = 0.0f;	// 距離
		
		if(EnemyObject == null)
		{
			// With no enemy the point lies toward ExitPosition, stopping 0.2 short; within 0.2 it
			// returns the current position.
			dirVec = (ExitPosition - pRTAAction.transform.position).normalized;

			//距離求める
			Distance = Vector3.Distance( pRTAAction.transform.position , ExitPosition);

			//マイナスなら無い
			Distance -= 0.2f;

			if (Distance <= 0.0f)
			{
				Distance = 0.0f;
			}
			//移動座標求める
			moveVec = pRTAAction.transform.position + dirVec * Distance;

			return moveVec;
		}
		
		dirVec = (EnemyObject.transform.position - pRTAAction.transform.position).normalized;
		
		//距離求める
		Distance = GetEnemyDistance(EnemyObject) - _TargetDistance + 0.1f;
		
		//マイナスなら無い
		if(Distance <= 0.0f)
		{
			Distance = 0.0f;
		}
		
		
		//移動座標求める
		moveVec =  pRTAAction.transform.position + dirVec * Distance;

		return moveVec;
	}


	//赤ちゃん用
	//攻撃クリック位置移動用
	public Vector3 Get_TargetAttackVector()
	{
		//退場用

		if(EnemyObject==null)
		{
			// Same result as Get_TargetMoveVector() and Get_TargetPosition: the enemy position or
			// ExitPosition.
			return ExitPosition;
		}
		
		return EnemyObject.transform.position;
	}

	//移動先座標を攻撃ボタンを押しか見て変える関数
	public Vector3 Get_TargetMoveVector()
	{
		if(EnemyObject==null)
		{
			return ExitPosition;
		}

		return EnemyObject.transform.position;
	}



	//============================================================
	//保存しているターゲットオブジェクトを返す
	//============================================================
	public GameObject Get_TargetObject()
	{
		// Returns null for a dead, shadow-mode or reservation-ready target but leaves EnemyObject
		// set; Update clears it on the next validation.
		if(EnemyObject==null)
		{
			return null;
		}
		
		//死んでたら参照切る
		RealTimeArenaAction rta = EnemyObject.GetComponent<RealTimeArenaAction>();
		if(rta!=null)
		{
			if(rta.pLeaderData.CurrentHP <= 0)
			{
				return null;
			}
		}

		if (rta != null)
		{
			//透明
			if (rta.GetComponent<RealTimeArenaAction>().GetShadowMode())
			{
				return null;
			}

			//消える前
			if (rta.GetComponent<RealTimeArenaAction>().GetReservationReady())
			{
				return null;
			}

		}

		return EnemyObject;
	}

	//============================================================
	//保存しているターゲットオブジェクトのセット
	//最初のターゲティング前なら出来ない
	//============================================================
	public void Set_TargetObject(GameObject _targetObject)
	{
		//最初のターゲティング済みでない場合は上書き出来ない
		if(bFirstTargeting==false) return;

		// Ignored before first targeting, unlike ProvocationObject, which writes the target
		// unconditionally.
		EnemyObject = _targetObject;
	}

	//============================================================
	//通常移動モードかどうか
	//============================================================
	public bool IsMove_Mode()
	{
		return IsNormalMoveMode;
	}
	
	//============================================================
	//加速移動モードかどうか
	//============================================================
	public bool IsMoveAccel_Mode()
	{
		return IsAccelMoveMode;
	}


	//============================================================
	//敵が範囲内にいるかフラグを返す
	//============================================================
	public bool IsTargetRange(float _Distance)
	{
		//ターゲットがいない＝退場に移動
		if(EnemyObject==null)
		{
			// No target counts as in range, since the unit is then heading to ExitPosition. The
			// comparison is inclusive.
			return true;
		}
		
		float enemyDist = GetEnemyDistance(EnemyObject);


		if ( enemyDist <= _Distance)
		{
			return true;
		}
		
		return false;
	}
	
	
	//自分と敵との距離を返す
	public float GetEnemyDistance(GameObject _EnemyObject)
	{
		//距離を出す
		float Distance = Vector3.Distance(pRTAAction.transform.position, _EnemyObject.transform.position);
		
		// Subtracts 70% of each collider radius, scaled by x scale, so units may overlap slightly.
		// For example, radii 0.5 and 0.5 at scale 1 with a centre gap of 3 give 3 − 0.7 = 2.3. The
		// result can go negative.
		RealTimeArenaAction rta = _EnemyObject.GetComponent<RealTimeArenaAction>();

		if(rta!=null)
		{
			//それぞれのキャラの当たり判定の半径を計算して、距離からさっぴく。僅かに重なっていいように補正してる
			float disRadius = rta.charController.radius * 0.7f * _EnemyObject.transform.localScale.x + pRTAAction.pNavMesh.radius*0.7f * pRTAAction.transform.localScale.x;

			Distance -= disRadius;
		}
		return Distance;
	}

	//ヘイトちゃん用
	public void ProvocationObject(bool Active = false, GameObject enemyObj = null)
	{
		// Calling with the defaults clears the target, and bFirstTargeting is not checked.
		EnemyObject = enemyObj;
		bEyeCatchingActive = Active;
	}

	public void SetFirstTargeting(bool _Tageting)
	{
		// Setting false sends the unit back into the advance phase on the next Update.
		bFirstTargeting = _Tageting;
	}

	//ターゲット座標
	public Vector3 Get_TargetPosition()
	{
		if (EnemyObject == null)
			return ExitPosition;

		return EnemyObject.transform.position;
	}
}
