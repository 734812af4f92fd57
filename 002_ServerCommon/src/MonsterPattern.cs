/*
 * Spawns monster waves through BattleManager at marker blocks listed in mobMake_List.
 * InitPatternData or InitTwistPatternData stores the spawn data and marks the pattern ready, and
 * SetActivePattern arms it. Update then spawns one wave across every group, may add a goblin, and
 * either ends the pattern or counts a regen. In regen mode SetMonsterDie counts deaths and re-arms
 * the next wave. Tower rush and defense modes skip Update and spawn through SetTowerRushMonster
 * and CreateDefenseMonster instead; these fill CreateMonsterList, which IsMonsterDie and the
 * defense helpers walk.
 */
using UnityEngine;
using System.Collections.Generic;

#region 클래스 주석
/**********************************************************************
 * @file		MonsterPattern.cs
 * @brief		몬스터등장 클래스 
 * @details	
 * @date		2014.09.08
 **********************************************************************/
#endregion
public class MonsterPattern : MonoBehaviour
{
#region 변수
	public int patternNumber; //패턴 번호
	/// <summary>
	/// Each group's mobPos_List holds marker blocks whose transforms are the spawn points. Awake
	/// walks this array unconditionally, so it must be assigned.
	/// </summary>
	public MonsterMakeList[] mobMake_List;

	/// <summary>
	/// Replaced by InitPatternData, InitTwistPatternData or the caller's object. Awake gives it
	/// empty sub-objects so every field can be read before then.
	/// </summary>
	private MonsterSpawnInfo MonsterSpawnData;              //몬스터 생성정보
	/// <summary>
	/// Passed straight through to BattleManager. In SetTowerRushMonster a set bBoss forces an
	/// immediate spawn with no delay.
	/// </summary>
	private TowerRushBossData BossSpawnData;

	/// <summary>
	/// Set from regenCnt &gt; 0 by the Init methods. It decides whether Update keeps the pattern
	/// alive after a wave and whether SetMonsterDie counts deaths.
	/// </summary>
	private bool IsRegenType;               //몬스터 리젠 상태 확인 변수
	private BattleManager pBattleManager;   //몬스터 생성 클래스
	/// <summary>
	/// One-shot arm for a single wave. SetActivePattern or SetMonsterDie sets it, and the end of
	/// Update clears it.
	/// </summary>
	private bool IsPatternCreate;           //몬스터 생성을 시작 확인 변수
	/// <summary>
	/// Only Awake sets this false, so SetActivePattern arms a pattern once. Later waves are
	/// re-armed by SetMonsterDie.
	/// </summary>
	private bool IsSetPatternTrigger;       //패턴 작동 트리거 시작 확인 변수

	/// <summary>
	/// Set by the Init methods and CreateDefenseMonster. Update clears it once no regens remain.
	/// </summary>
	public bool IsSetPatternData;           //패턴 데이터 정해졌는지 확인
	/// <summary>
	/// While true, Update returns before spawning and IsPatternCreate stays set, so the wave spawns
	/// as soon as the pause is lifted.
	/// </summary>
	public bool IsPatternPause;             //패턴 일시정지 변수
	public bool IsMonsterCreate;

	/// <summary>
	/// Counts regen waves already spawned and is compared against regenCnt.
	/// </summary>
	private int MonsterRegenCount;          //몬스터 리젠 횟수 저장변수
	/// <summary>
	/// Overwritten for each group inside the spawn loops, so afterwards it holds the cap of the
	/// last group. It is also the death threshold in SetMonsterDie and the position range for the
	/// goblin.
	/// </summary>
	private int MaxCreateMonsterCount;      //총 몬스터 생성 갯수 확인 변수
	private int CurrentDieMonsterCount;     //죽은 몬스터 카운트

	/// <summary>
	/// Filled only by SetTowerRushMonster and CreateDefenseMonster, and nothing in this class
	/// removes entries.
	/// </summary>
	List<GameObject> CreateMonsterList;

#endregion
#region 초기화_함수
	/// <summary>
	/// A null marker only logs here, but the spawn loops read mobPosBlock.transform without a
	/// check, so every marker used for spawning must be assigned.
	/// </summary>
	void Awake () 
	{
		GameObject MobPosBlock = null;

		//몬스터 생성박스를 모두 비활성화 시킨다.
		for( int nMakeList = 0; nMakeList < mobMake_List.Length; nMakeList++ )
		{
			for( int nPosList = 0; nPosList < mobMake_List[nMakeList].mobPos_List.Length; nPosList++ )
			{
				MobPosBlock = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock;
				if( MobPosBlock != null )
				{
					// Only the renderer is turned off; the marker's transform is still used as the
					// spawn point.
					MobPosBlock.GetComponent<MeshRenderer>().enabled = false;
				}
				else
				{
					Debug.Log ("---- Monster Box NULL ----");
				}
			}
		}
		
		IsSetPatternData = false;       //몬스터 정보 설정 확인 변수 비활성화
		IsPatternCreate = false;        //몬스터 생성 시작 확인 변수 비활성화
		IsSetPatternTrigger = false;    //트리거 작동시작 확인 변수 비활성화
		IsPatternPause = false;         //몬스터 생성 일시정지
		IsMonsterCreate = false;		//몬스터 생성

		MonsterRegenCount = 0;          //몬스터 리젠 횟수 저장 하는 변수 초기화
		CurrentDieMonsterCount = 0;     //죽은몬스터 횟수 저장 하는 변수 초기화
		
		MonsterSpawnData = new MonsterSpawnInfo();
		MonsterSpawnData.MonsterCreateData = new ServerCommon.MonsterPointParameter();
		MonsterSpawnData.MonsterStatData = new ServerCommon.CombatUnitAbilities();
		MonsterSpawnData.TwistMonsterData = new ServerCommon.SpecialDungeon.TwistMonsterPointParameter();
		BossSpawnData = new TowerRushBossData();
		pBattleManager = null;          //BattleManager 초기화

		CreateMonsterList = new List<GameObject>();
	}
#endregion
#region 업데이트
	void Update ()
	{
		// These modes never spawn from Update; they call SetTowerRushMonster or
		// CreateDefenseMonster directly.
		if( ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{
			return;
		}

		// Every gate below must pass before a wave spawns: data set by an Init method, trigger
		// armed by SetActivePattern, creation armed, and no pause.
		if( IsSetPatternData == false )      //몬스터 정보 설정이 안되었을 때 리턴
		{
			return;
		}

		if( IsSetPatternTrigger == false )      //트리거 작동하기 전 이면 리턴
		{
			return;
		}
       
		if( IsPatternCreate == false )          //몬스터 생성 시작 확인 변수가 비활성화 되어있으면 리턴
		{
			return;
		}

		if( IsPatternPause == true )          //패턴이 일시정지 상태면 리턴
		{
			return;
		}

		if( pBattleManager == null )            //BattleManager 창조되지 않았으면 검색후 스크립트 가져오기
		{
			// Looked up by object name the first time it is needed; this throws if no object named
			// BattleManager exists.
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();        
		}

		// Twist dungeons read TwistMonsterData instead of MonsterCreateData and also pass the
		// position index.
		if ( ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE )
		{
			for( int nMakeList = 0; nMakeList < mobMake_List.Length; nMakeList++ )
			{
				// The count is capped per group by its number of markers. For example, usecnt 5
				// with 3 markers spawns at positions 0 to 2, while usecnt 2 uses only positions 0
				// and 1.
				MaxCreateMonsterCount = MonsterSpawnData.MonsterCreateData.usecnt;
				if( MaxCreateMonsterCount > mobMake_List[nMakeList].mobPos_List.Length )
				{
					MaxCreateMonsterCount = mobMake_List[nMakeList].mobPos_List.Length;
				}      
		
				for( int nPosList = 0; nPosList < MaxCreateMonsterCount; nPosList++ )
				{
					Transform mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;
					// An aprType of 1 spawns at once with a zero delay; any other value spawns
					// delayed by aprDelay.
					if( MonsterSpawnData.MonsterCreateData.aprType == 1){

						pBattleManager.AddMonster( mobTransform, MonsterSpawnData, BossSpawnData, false, 0.0f);
					}else{

						float mobTime = MonsterSpawnData.MonsterCreateData.aprDelay;
						pBattleManager.AddMonster( mobTransform, MonsterSpawnData, BossSpawnData, true, mobTime);
					}
				}
			}
		}
		else
		{
			for( int nMakeList = 0; nMakeList < mobMake_List.Length; nMakeList++ )
			{
				MaxCreateMonsterCount = MonsterSpawnData.TwistMonsterData.usecnt;
				if( MaxCreateMonsterCount > mobMake_List[nMakeList].mobPos_List.Length )
				{
					MaxCreateMonsterCount = mobMake_List[nMakeList].mobPos_List.Length;
				}      

				for( int nPosList = 0; nPosList < MaxCreateMonsterCount; nPosList++ )
				{
					Transform mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;
					if( MonsterSpawnData.TwistMonsterData.aprType == 1){
							
						pBattleManager.AddTwistDungeonMonster( mobTransform, MonsterSpawnData, BossSpawnData, false, 0.0f, nPosList);
					}else{
							
						float mobTime = MonsterSpawnData.TwistMonsterData.aprDelay;
						pBattleManager.AddTwistDungeonMonster( mobTransform, MonsterSpawnData, BossSpawnData, true, mobTime, nPosList);
					}
				}
			}
		}

		// 적차원 등장유무
		if(ManagerCS.instance.IsAppearGoblin == true)
		{
			// Random.Range(0, 100) on ints gives 0 to 99, so the test against 50 passes 51 times
			// in 100 on scene 0, and the test against 80 passes 81 times in 100 on other scenes.
			if(ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
			{
                bool bSpawnGoblin = false;

                if (ManagerCS.instance.CurrentSceneNumber == 0)
                {
                    if (UnityEngine.Random.Range(0, 100) <= 50)
                            bSpawnGoblin = true;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) <= 80)
                        bSpawnGoblin = true;
                }

                if (bSpawnGoblin)
                {
                    int nMakeList = UnityEngine.Random.Range(0, mobMake_List.Length);
                    // The range uses MaxCreateMonsterCount as the spawn loop left it, which is the
                    // cap of the last group, not of the group picked above.
                    int nPosList = UnityEngine.Random.Range(0, MaxCreateMonsterCount);
                    Transform mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;
                    int nRandDir = UnityEngine.Random.Range(0, 4);
                    Vector3 pos = mobTransform.position;

                    // The integer Range(-5, 5) gives -5 to 4. Each case puts the goblin 5 units
                    // out on one side of the marker, sliding along that side; for example, case 1
                    // adds (5, 0, z) with z from -5 to 4.
                    switch (nRandDir)
                    {
                        case 0: pos += new Vector3(UnityEngine.Random.Range(-5, 5), 0, 5); break;
                        case 1: pos += new Vector3(5, 0, UnityEngine.Random.Range(-5, 5)); break;
                        case 2: pos += new Vector3(UnityEngine.Random.Range(-5, 5), 0, -5); break;
                        default: pos += new Vector3(-5, 0, UnityEngine.Random.Range(-5, 5)); break;
                    }
                    pBattleManager.SetGoblin(pos, mobTransform.rotation);
                }
			}
			else
			{
                bool bSpawnGoblin = false;

                if (ManagerCS.instance.CurrentSceneNumber == 0)
                {
                    if (UnityEngine.Random.Range(0, 100) <= 50)
                        bSpawnGoblin = true;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) <= 80)
                        bSpawnGoblin = true;
                }

                if (bSpawnGoblin)
                {
                    int nMakeList = UnityEngine.Random.Range(0, mobMake_List.Length);
                    int nPosList = UnityEngine.Random.Range(0, MaxCreateMonsterCount);
                    Transform mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;
                    // The integer Range(-1, 1) yields only -1 or 0, so the goblin sits at most one
                    // unit off the marker on x and z.
                    Vector3 pos = mobTransform.position + new Vector3(UnityEngine.Random.Range(-1, 1), 0, UnityEngine.Random.Range(-1, 1));

                    pBattleManager.SetGoblin(pos, mobTransform.rotation);
                }
			}
		}

		// The check runs after the wave has spawned, so a pattern makes regenCnt + 1 waves. With
		// regenCnt 2, the count goes 0 to 1, then 1 to 2, and the third wave finds 2 >= 2 and ends
		// the pattern.
		if( IsRegenType == true )       //몬스터 생성이후 리젠 상태면
		{
			if ( ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE )
			{
				if( MonsterRegenCount >= MonsterSpawnData.MonsterCreateData.regenCnt  )    //몬스터 리젠 횟수를 만족했으면
				{
					IsSetPatternData = false;           //몬스터 정보 설정이 안되있다고 암호 변경
				}
				else    //만족하지 못했다면
				{
					MonsterRegenCount++;                        //리젠 카운트 증가
				}
			}
			else
			{


				if( MonsterRegenCount >= MonsterSpawnData.TwistMonsterData.regenCnt  )    //몬스터 리젠 횟수를 만족했으면
				{
					IsSetPatternData = false;           //몬스터 정보 설정이 안되있다고 암호 변경
				}
				else    //만족하지 못했다면
				{
					MonsterRegenCount++;                        //리젠 카운트 증가
				}
			}
			// Restarts the death count so SetMonsterDie measures the next wave from zero.
			CurrentDieMonsterCount = 0;     //현재 죽은 몬스터 카운트 수정
		}
		else        //몬스터 생성이후 리젠 상태가 아니라면
		{
			// Without regen the pattern spawns exactly one wave and then stops.
			IsSetPatternData = false;           //몬스터 정보 설정이 안되있다고 암호 변경
		}
		// Cleared so the next frame does not spawn again; only SetActivePattern or SetMonsterDie
		// re-arm it.
		IsPatternCreate = false;            //몬스터 생성 확인 변수 비활성화
	}

	#endregion
	#region 초기화 함수
	/**********************************************
	* @brief   패턴 정보 초기화 함수
	* @para    MonsterSpawnInfo _SpawnInfo
	* @remark
	* @date    15/01/14
	***********************************************/
	public void InitPatternData( MonsterSpawnInfo _SpawnInfo, TowerRushBossData _BossSpawnData)
	{
		MonsterSpawnData = _SpawnInfo;          //몬스터 정보 설정
		BossSpawnData = _BossSpawnData;

		if( pBattleManager == null )            //BattleManager 창조되지 않았으면 검색후 스크립트 가져오기
		{
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();        
		}
		// Registers the resource name with BattleManager before any monster of this pattern is
		// spawned.
		pBattleManager.AddMonsterResource( MonsterSpawnData.MonsterStatData.resname );

		if( MonsterSpawnData.MonsterCreateData.regenCnt > 0 )   //몬스터 패턴 리젠 횟수가 설정 되어 있으면 리젠 타입으로 정의
		{
			IsRegenType = true; 
		}
		else    //설정되어있지 않으면 리젠 안함으로 정의
		{
			IsRegenType = false;  
		}

		// Only after this can SetActivePattern and Update proceed.
		IsSetPatternData = true;                //몬스터 정보 설정 확인 변수 활성화
	}

	/// <summary>
	/// Twist-dungeon variant of InitPatternData: the resource name and regen count come from
	/// TwistMonsterData instead.
	/// </summary>
	public void InitTwistPatternData( MonsterSpawnInfo _SpawnInfo, TowerRushBossData _BossSpawnData)
	{
		MonsterSpawnData = _SpawnInfo;          //몬스터 정보 설정
		BossSpawnData = _BossSpawnData;

		if( pBattleManager == null )            //BattleManager 창조되지 않았으면 검색후 스크립트 가져오기
		{
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();        
		}

		pBattleManager.AddMonsterResource( MonsterSpawnData.TwistMonsterData.monabil.resname );


		if( MonsterSpawnData.TwistMonsterData.regenCnt > 0 )   //몬스터 패턴 리젠 횟수가 설정 되어 있으면 리젠 타입으로 정의
		{
			IsRegenType = true; 
		}
		else    //설정되어있지 않으면 리젠 안함으로 정의
		{
			IsRegenType = false;  
		}

		IsSetPatternData = true;                //몬스터 정보 설정 확인 변수 활성화
	}

	/**********************************************
	* @brief   타워러시모드 몬스터 데이터 가져오기
	* @para    void
	* @remark
	* @date    15/01/15
	***********************************************/
	public MonsterSpawnInfo GetMonsterData()
	{
		// Returns the stored reference, which is either the object passed to an Init method or the
		// Awake default.
		return MonsterSpawnData;
	}

	/**********************************************
	* @brief   타워러시모드 몬스터 설정
	* @para    void
	* @remark
	* @date    15/01/15
	***********************************************/
	public void SetTowerRushMonster(float _DelayTime)
	{
		float fDelayTime = 0;
		bool CreateType = false;
		GameObject TempObj = null;
		Transform mobTransform = null;
		
		if( pBattleManager == null )            //BattleManager 창조되지 않았으면 검색후 스크립트 가져오기
		{
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();        
		}
		
		for( int nMakeList = 0; nMakeList < mobMake_List.Length; nMakeList++ )
		{
			MaxCreateMonsterCount = MonsterSpawnData.MonsterCreateData.usecnt;
			
			Debug.LogWarning(nMakeList+" 몬스터 생성 갯수 :"+MaxCreateMonsterCount);
		
			if( MaxCreateMonsterCount > mobMake_List[nMakeList].mobPos_List.Length )
			{
				MaxCreateMonsterCount = mobMake_List[nMakeList].mobPos_List.Length;
			}      
			
			for( int nPosList = 0; nPosList < MaxCreateMonsterCount; nPosList++ )
			{
				mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;
				fDelayTime = MonsterSpawnData.MonsterCreateData.aprDelay + _DelayTime;
				CreateType = true;
				// 투사체 몬스터는 누군가 파괴시켜주길 기다리는 것이니 무조건 나띄운다.
				if(BossSpawnData != null && BossSpawnData.bBoss)
				{
					CreateType = false;
					fDelayTime = 0.0f;
				}

				TempObj = pBattleManager.AddMonster( mobTransform, MonsterSpawnData, BossSpawnData, CreateType, fDelayTime);
				if(TempObj != null)
				{
					CreateMonsterList.Add( TempObj );
				}
			}
		}
	}

	/**********************************************
	* @brief   타워러시모드 몬스터가 죽었는지 여부
	* @para    void
	* @remark
	* @date    15/01/15
	***********************************************/
	public bool IsMonsterDie()
	{
		MonsterAction _Monster = null;
		for( int i = 0; i < CreateMonsterList.Count; i++ )
		{
			if( CreateMonsterList[i] == null )
			{
				continue;
			}

			_Monster = CreateMonsterList[i].GetComponent<MonsterAction>();		
			if(_Monster.MonsterHP > 0 )		
			{
				return false;
			}
		}
	 	return true;
	}

	/// <summary>
	/// Arms the first wave only once, because the trigger stays set. Defense is not excluded here,
	/// but Update returns early for it anyway.
	/// </summary>
	public void SetActivePattern()
	{
		if( ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE )
		{
			return;
		}

		if( IsSetPatternData == false )      //몬스터 정보 설정이 안되었을 때 리턴
		{
			return;
		}

		if( IsSetPatternTrigger == true )   //트리거 작동 시작했으면 리턴
		{
			return;
		}
		IsSetPatternTrigger =true;
		IsPatternCreate = true;             //몬스터 생성 시작 확인 변수 활성화
	}

	/**********************************************
	 * @brief   몬스터가 죽었을때 작동하는 함수
	 * @para    void
	 * @remark
	 * @date    15/01/15
	 ***********************************************/
	public void SetMonsterDie()
	{
		if( IsRegenType == false )      //리젠 타입이 아니면 리턴
		{
			return;
		}

		CurrentDieMonsterCount++;       //몬스터 카운트 증가
		if( CurrentDieMonsterCount >= MaxCreateMonsterCount ) //몬스터 카운트가 설정해온 몬스터 총갯수를 만족했으면
		{
			IsPatternCreate = true;         //몬스터 생성 확인 변수 활성화
		}
	}
	#endregion

	#region 시간의 탑 몬스터 생성
	/// <summary>
	/// Builds fresh spawn data scaled by the defense table for the current phase and round, then
	/// spawns on every group's capped markers.
	/// </summary>
	public void CreateDefenseMonster( ServerCommon.DefenseWorld.SpawnDesc desc, ServerCommon.CombatUnitAbilities abil )
	{
		IsSetPatternData = true;

		// The record stores phase and round starting at 1; they are shifted to start at 0 for
		// table indexing and the per-round multiplier.
		int phase = ManagerCS.instance.DefenseRecord.phase-1;
		int round = ManagerCS.instance.DefenseRecord.round-1;

		// Percent bonus = start + step × round index. For example, IncAtkstart 10, IncAtk 5 and
		// round 3 give 10 + 5 × 2 = 20, so atkPW 200 becomes 200 + 200 × 20 / 100 = 240. The
		// integer division truncates.
		int addatk = TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncAtkstart + TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncAtk*round;
		int adddef = TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncDefstart + TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncDef*round;
		int addHp  = TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncHpstart + TableManagerCS.instance.DefenseModeTable.phaseBasicList[phase].IncHp*round;

		MonsterSpawnInfo _SpawnInfo = new MonsterSpawnInfo();
		_SpawnInfo.MonsterCreateData = new ServerCommon.MonsterPointParameter();
		_SpawnInfo.MonsterCreateData.scalemin = desc.scalemin;
		_SpawnInfo.MonsterCreateData.scalemax = desc.sacalemax;
		// One random scale is picked per call and shared by every monster spawned in it.
		_SpawnInfo.MonsterCreateData.scalerate = Random.Range(_SpawnInfo.MonsterCreateData.scalemin, _SpawnInfo.MonsterCreateData.scalemax);

		_SpawnInfo.MonsterStatData = new ServerCommon.CombatUnitAbilities();
		// The scaled stats are written to this new copy, so abil itself is left unchanged.
		CopyDefenseData(abil, _SpawnInfo.MonsterStatData);

		_SpawnInfo.MonsterStatData.atkPW = abil.atkPW + abil.atkPW*addatk/100;
		_SpawnInfo.MonsterStatData.defPW = abil.defPW + abil.defPW*adddef/100;
		_SpawnInfo.MonsterStatData.maxHp = abil.maxHp + abil.maxHp*addHp/100;
		// Monsters start at their scaled full health.
		_SpawnInfo.MonsterStatData.curHp = _SpawnInfo.MonsterStatData.maxHp;

		if( pBattleManager == null )            //BattleManager 창조되지 않았으면 검색후 스크립트 가져오기
		{
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();        
		}

		pBattleManager.AddMonsterResource( abil.resname );

		for( int nMakeList = 0; nMakeList < mobMake_List.Length; nMakeList++ )
		{
			// useaxis caps the count per group just as usecnt does in the other loops.
			MaxCreateMonsterCount = desc.useaxis;

			if( MaxCreateMonsterCount > mobMake_List[nMakeList].mobPos_List.Length )
			{
				MaxCreateMonsterCount = mobMake_List[nMakeList].mobPos_List.Length;
			}      

			for( int nPosList = 0; nPosList < MaxCreateMonsterCount; nPosList++ )
			{
				Transform mobTransform = mobMake_List[nMakeList].mobPos_List[nPosList].mobPosBlock.transform;

				// Defense monsters are always delayed by RegenDelay, carry no boss data, and pass
				// mType and aiType through.
				GameObject obj = pBattleManager.AddMonster( mobTransform, _SpawnInfo, null, true, (float)desc.RegenDelay, desc.mType, desc.aiType );
				if(obj != null)
				{
					CreateMonsterList.Add( obj );
				}
			}
		}
	}

	/// <summary>
	/// Starts every tracked monster that still exists, skipping destroyed entries.
	/// </summary>
	public void SetDefenseModeCreateMonster()
	{
		MonsterAction _Monster = null;
		for( int i = 0; i < CreateMonsterList.Count; i++ )
		{
			if( CreateMonsterList[i] == null )
			{
				continue;
			}

			_Monster = CreateMonsterList[i].GetComponent<MonsterAction>();		
			_Monster.SetDefenseMonsterStart();
		}
	}

	/// <summary>
	/// Forwards the decrease to each tracked monster that still exists.
	/// </summary>
	public void SetDefenseModeTimeDecrease(float _DecreaseTime)
	{
		MonsterAction _Monster = null;
		for( int i = 0; i < CreateMonsterList.Count; i++ )
		{
			if( CreateMonsterList[i] == null )
			{
				continue;
			}

			_Monster = CreateMonsterList[i].GetComponent<MonsterAction>();		
			_Monster.SetDefenseModeTimeDecrease(_DecreaseTime);
		}
	}

	/// <summary>
	/// Returns the time reported by the last tracked monster that still exists, or 0 if none
	/// remain.
	/// </summary>
	public float GetDelayTime()
	{
		MonsterAction _Monster = null;
		float defaultTime = 0.0f;
		for( int i = 0; i < CreateMonsterList.Count; i++ )
		{
			if( CreateMonsterList[i] == null )
			{
				continue;
			}

			_Monster = CreateMonsterList[i].GetComponent<MonsterAction>();		
			defaultTime = _Monster.GetDefenseMonsterTime();
		}
		return defaultTime;
	}

	/// <summary>
	/// Field-by-field copy from obj into target. A field added to CombatUnitAbilities must also be
	/// added here, or defense monsters keep the value the new object was constructed with.
	/// </summary>
	private void CopyDefenseData( ServerCommon.CombatUnitAbilities obj, ServerCommon.CombatUnitAbilities target )
	{
		target.idx = obj.idx;
		target.grade = obj.grade;
		target.curHp = obj.curHp;
		target.maxHp = obj.maxHp;

		target.atkPW = obj.atkPW;
		target.atkC = obj.atkC;

		target.dodgeC = obj.dodgeC;
		target.defPW = obj.defPW;

		target.atkSPD = obj.atkSPD;
		target.movSPD = obj.movSPD;

		target.criC = obj.criC;
		target.minCriD = obj.minCriD;
		target.maxCriD = obj.maxCriD;
		target.ccres = obj.ccres;

		target.skillprimary = obj.skillprimary;
		target.skillsecondary = obj.skillsecondary;
		target.skillsecondaryChance = obj.skillsecondaryChance;
		target.skillpower = obj.skillpower;
		target.resname = obj.resname;
		target.nAutoSkill = obj.nAutoSkill;
		target.helperUsingTimes = obj.helperUsingTimes;
		target.skillcool = obj.skillcool;
		target.summontime = obj.summontime;

		target.resFD = obj.resFD;
		target.resID = obj.resID;
		target.resPD = obj.resPD;
		target.resED = obj.resED;
		target.resWD = obj.resWD;
		target.resAll = obj.resAll;
		target.resMelee = obj.resMelee;
		target.resRanged = obj.resRanged;
		target.addSkill2sec = obj.addSkill2sec;
		target.ignoreEnArmor = obj.ignoreEnArmor;
		target.decSkillCool = obj.decSkillCool;
		target.atkType = obj.atkType;
		target.heroType = obj.heroType;
		target.nAutoGameSpeed = obj.nAutoGameSpeed;
		target.nHPFullResurrect = obj.nHPFullResurrect;
		target.nKillEmAll = obj.nKillEmAll;
		target.addHealingRate = obj.addHealingRate;
		target.addDmgToHumanHero = obj.addDmgToHumanHero;
		target.addDmgToFurryHero = obj.addDmgToFurryHero;
		target.addDmgToDevilHero = obj.addDmgToDevilHero;
		target.addDmgToSpiritHero = obj.addDmgToSpiritHero;
		target.addSupportDmg = obj.addSupportDmg;
		target.silenceReg = obj.silenceReg;
		target.confusionReg = obj.confusionReg;
		target.stunReg = obj.stunReg;
		target.lapidifyReg = obj.lapidifyReg;
		target.fearReg = obj.fearReg;
		target.curseReg = obj.curseReg;
		target.frostReg = obj.frostReg;
		target.moveSpeedDownReg = obj.moveSpeedDownReg;
		target.atkSpeedDownReg = obj.atkSpeedDownReg;
		target.atkDownReg = obj.atkDownReg;
		target.defDownReg = obj.defDownReg;
		target.secChance = obj.secChance;
		target.secPW = obj.secPW;
		target.spPW = obj.spPW;
		target.addSkill2secRate = obj.addSkill2secRate;
	}
	#endregion
}
