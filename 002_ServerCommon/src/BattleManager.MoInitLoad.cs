using UnityEngine;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using System.Linq;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;

#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class BattleManager : MonoBehaviour 
{
	void InitMoLeaderLoad(CombatCharacterData _CCData)
	{
		if(TestMode) return;

		bool _MyPlayerCheck = false;
		if (_CCData.accidx == Accidx)
		{
			_MyPlayerCheck = true;
		}

		PlayersData leaderPattern = new PlayersData();

		Debug.Log( "stats idx : " + _CCData.stats.idx + " " + _CCData.cosidx);
		int _costumeIndex = 0;
		if(_CCData.cosidx == 0)
			_costumeIndex = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(_CCData.stats.idx);
		else
			_costumeIndex = _CCData.cosidx;

		if(_MyPlayerCheck)
			_costumeIndex = ManagerCS.instance.CheckCoustumeVisible(_CCData.stats.idx, _costumeIndex);

		GameObject _PrefabData = ManagerCS.instance.GetHeroPrefab(_CCData.stats.idx, _costumeIndex);
		GameObject _ResourceData = ManagerCS.instance.GetHeroResource(_CCData.stats.idx, _costumeIndex);
		GameObject _CostumeData = ManagerCS.instance.GetHeroSkin(_CCData.stats.idx, _costumeIndex);
		
		SetMOLeaderData(_PrefabData, _ResourceData, _CostumeData, _CCData, out leaderPattern);

		Vector3 CurrentPos = new Vector3(_CCData.curPos.x, _CCData.curPos.y, _CCData.curPos.z);
		Vector3 DirPos = new Vector3(_CCData.dirPos.x, _CCData.dirPos.y, _CCData.dirPos.z);

		Vector3 direction = DirPos-CurrentPos;
		Vector3 initialDirection = direction.normalized;
		Quaternion rot1 = Quaternion.LookRotation(initialDirection);
		
		GameObject LeaderChar = null;
		GameObject LeaderPrefab = null;
		GameObject LeaderResource = null;
		GameObject LeaderCostume = null;
		LeaderAction pLeaderAction = null;

		LeaderPrefab = leaderPattern.PrefabData;
		LeaderResource = leaderPattern.ResourceData;
		LeaderCostume = leaderPattern.CostumeData;
		
		LeaderChar = Instantiate(LeaderPrefab, CurrentPos, rot1) as GameObject;

		pLeaderAction = LeaderChar.GetComponent<LeaderAction>();
		pLeaderAction.InitLeaderAction(1000, true, LeaderResource, LeaderCostume, leaderPattern, _MyPlayerCheck, false);

		// AI 셋팅
		pLeaderAction.SetAIUnit(_CCData.bAIUnit);

		// BaseData Set
		pLeaderAction.CachedLeaderStatData(leaderPattern.Datas);
		
		// 닉네임 처리
		string _szNickName = ManagerCS.instance.GetBossRaidUserData(_CCData.accidx).nickname;
		pLeaderAction.InitCuID(_szNickName, _CCData.cu_id,_CCData.accidx);

		if (IsEventMode == false)
		{
			pLeaderAction.SetReloadObjects();
		}

		leaderPattern.PrefabData = null;
		leaderPattern.ResourceData = null;
		leaderPattern.CostumeData = null;

		MoSaveData _MoSaveData = new MoSaveData();
		_MoSaveData.accidx = _CCData.accidx;
		_MoSaveData.cu_id = _CCData.cu_id;
		_MoSaveData.unitType = (UnitCategory)_CCData.unitType;
		_MoSaveData.MoPlayObject = LeaderChar;
		MoSaveDataList.Add(_MoSaveData);
		MoLeaderDataList.Add(_MoSaveData);

		if (_CCData.accidx == Accidx)
		{	
			LeaderList.Add(LeaderChar);
			ManagerCS.instance.LeaderObject = LeaderChar;
			Idx = leaderPattern.Index;
			
			LoadLeaderSkillButtonImage(leaderPattern.Index);
			InitPlayerCameraTartget();
			GameObject PortEffect = Instantiate(Resources.Load("Re_Effect/event/e_defense_warp")) as GameObject;
			PortEffect.transform.parent = LeaderList[0].transform;
			PortEffect.transform.localPosition = Vector3.zero;
			PortEffect.transform.localScale = Vector3.one;
			PortEffect.SetActive(false);

			cu_id = _CCData.cu_id;
			
			// 패시브 스킬 중 사망 시 쿨타임 감축 체크
			BossRaidUser userdata = ManagerCS.instance.GetBossRaidUserData(Accidx);
			for (int i = 0; i < userdata.raidPassiveSkillList.Count; ++i)
			{
				if(userdata.raidPassiveSkillList[i].skillidx == 18)//사망시 해금된 스킬 1초 감소
				{
					// 마스터리 설정 테이블
					ServerCommon.DataTables.BossRaidSkillTable.MakeListInfo _BossRaidSkillIdxData = null;

					_BossRaidSkillIdxData = TableManagerCS.instance.BossRaidSkillTable.makelist.Find(row => row.uidx == userdata.raidPassiveSkillList[i].makeidx1);

					if (_BossRaidSkillIdxData == null)
					{
						_BossRaidSkillIdxData = TableManagerCS.instance.BossRaidSkillTable.makelist.Find(row => row.uidx == userdata.raidPassiveSkillList[i].makeidx2);
					}

					if (_BossRaidSkillIdxData == null)
						continue;

					pLeaderAction.SetResetCoolTime(_BossRaidSkillIdxData.skillchance, _BossRaidSkillIdxData.skillpowerP);
				}
			}

			InitMoPhantomLoad(_CCData);
		}

		var raidUsers = ManagerCS.instance.GetBossRaidRoom().UserDataList;

		for(int i = 0 ; i < MoLeaderDataList.Count ; i ++)
		{
			LeaderAction _TempLeaderAction = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();
			if(_TempLeaderAction != null)
			{
				for(int j = 0 ; j < raidUsers.Count ; j ++)
				{
					if(_TempLeaderAction.accidx == raidUsers[j].accidx)
					{
						_TempLeaderAction.SetRoleType(raidUsers[j].roleType);
					}
				}
			}
		}


	}
	
	public void SetMOLeaderData(GameObject _PrefabData, GameObject _ResourceData, GameObject _CostumeData, CombatCharacterData CCData, out PlayersData _pData)
	{
		_pData = new PlayersData();		
		_pData.InitData();
		_pData.SetMoData(CCData.cu_id, (UnitCategory)CCData.unitType);
		_pData.Index = CCData.stats.idx;
		_pData.PrefabData = _PrefabData;
		_pData.ResourceData = _ResourceData;
		_pData.CostumeData = _CostumeData;
		_pData.Datas = new CombatUnitAbilities_InGame();
		_pData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(CCData.stats);
		
		HeroBases _RowBase = TableManagerCS.instance.HeroTable.FindHeroBase(_pData.Index);
		
		if (_RowBase != null)
		{
			_pData.SetRevisionAtk(_RowBase);
			_pData.Grade = _RowBase.grade;
		}
		
		// 스킬 결정
		SetPrimaryAndPrimary2Data(CCData.stats, ref _pData);
		
		_pData.IsSetOn = true;
		
	}

	void InitMoSupporterLoad(CombatCharacterData _CCData)
	{
		if(TestMode) return;
		
		PlayersData supporterData = new PlayersData();

		int _costumeIndex = 0;
		if(_CCData.cosidx == 0)
			_costumeIndex = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(_CCData.stats.idx);
		else
			_costumeIndex = _CCData.cosidx;


		if(_CCData.accidx == Accidx)
			_costumeIndex = ManagerCS.instance.CheckCoustumeVisible(_CCData.stats.idx, _costumeIndex);
		
		GameObject _PrefabData = ManagerCS.instance.GetHeroPrefab(_CCData.stats.idx, _costumeIndex);
		GameObject _ResourceData = ManagerCS.instance.GetHeroResource(_CCData.stats.idx, _costumeIndex);
		GameObject _CostumeData = ManagerCS.instance.GetHeroSkin(_CCData.stats.idx, _costumeIndex);

		SetMOSupporterData(_PrefabData, _ResourceData, _CostumeData, _CCData, out supporterData);

		Vector3 CurrentPos = new Vector3(_CCData.curPos.x, _CCData.curPos.y, _CCData.curPos.z);
		Vector3 DirPos = new Vector3(_CCData.dirPos.x, _CCData.dirPos.y, _CCData.dirPos.z);
		
		Vector3 direction = (DirPos - CurrentPos).normalized;
		Quaternion rot1 = Quaternion.LookRotation(direction);
		
		GameObject SupporterChar = null;
		GameObject SupportPrefab = null;
		GameObject SupportResource = null;
		GameObject SupportCostume = null;
		SupporterAction pSupporterAction = null;

		SupportPrefab = supporterData.PrefabData;
		SupportResource = supporterData.ResourceData;
		SupportCostume = supporterData.CostumeData;
		
		SupporterChar = Instantiate( SupportPrefab, CurrentPos, rot1) as GameObject;

		pSupporterAction = SupporterChar.GetComponent<SupporterAction>();
		pSupporterAction.InitCuID(_CCData.cu_id, _CCData.accidx);
		pSupporterAction.InitSupporterAction(SupportCount, SupportResource, SupportCostume, supporterData, true, false);
		// AI 셋팅
		pSupporterAction.SetAIUnit(_CCData.bAIUnit);

		MoSaveData _MoSaveData = new MoSaveData();
		_MoSaveData.accidx = _CCData.accidx;
		_MoSaveData.cu_id = _CCData.cu_id;
		_MoSaveData.unitType = (UnitCategory)_CCData.unitType;
		_MoSaveData.MoPlayObject = SupporterChar;
		MoSaveDataList.Add(_MoSaveData);

		if (_CCData.accidx == Accidx)
		{ 
			SupportList.Add( SupporterChar );
			
			SkillDesc _skillDesc = null;
			SkillOptionDesc _skillOptionDesc = null;
			int _idx = 0;
			string _AssetBundlePath = null;

			SkillEff1[SupportCount + 1].SetActive(false);
			SkillEff3[SupportCount + 1].SetActive(false);
		
			_skillDesc = null;
			_skillOptionDesc = null;
			
			HeroBases HeroBase_data = TableManagerCS.instance.HeroTable.FindHeroBase(supporterData.Index);
			// 기존 스킬
			_idx = HeroBase_data.skillprimary;
			
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(_idx, ref _skillDesc, ref _skillOptionDesc);
			
			SkillIcon[SupportCount + 1].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillOptionDesc.g_index);
			
			//현재 영웅 각성 기준(8,9,10 성)
			int _grade = HeroBase_data.grade;
			
			if (_grade > 7)
			{	
				//각성 스킬
				_skillDesc = null;
				_skillOptionDesc = null;
				
				int _idx2 = 0;
				_idx2 = HeroBase_data.skillprimary2;
				
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_idx2, ref _skillDesc, ref _skillOptionDesc);
				
				AwakenPrimarySkillIcon[SupportCount + 1].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillOptionDesc.g_index);
				AwakenPrimarySkillIcon[SupportCount + 1].gameObject.SetActive(false);
				AwakenPrimarySkillIcon[SupportCount + 1].transform.FindChild("lock").gameObject.SetActive(false);
			}
			else
			{
				//각성 이미지 잠금
				AwakenPrimarySkillIcon[SupportCount + 1].transform.FindChild("lock").gameObject.SetActive(true);
			}
			
			_AssetBundlePath = null;
			_AssetBundlePath = ManagerCS.instance.GetHeroCostumeIcon(supporterData.Index, _costumeIndex, supporterData.CostumeManidx);
			
			// 헤로 아이콘
			SkillIcon[SupportCount + 1].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _AssetBundlePath);
			
			// 아이콘 잠금 풀기
			SkillIcon[SupportCount + 1].gameObject.SetActive(true);
				
			SupportCount ++;
		}
	}
	
	void SetMOSupporterData(GameObject _PrefabData, GameObject _ResourceData, GameObject _CostumeData, CombatCharacterData CCData, out PlayersData _pData)
	{
		_pData = new PlayersData();		
		_pData.InitData();
		_pData.SetMoData(CCData.cu_id, (UnitCategory)CCData.unitType);
		_pData.Index = CCData.stats.idx;
		_pData.PrefabData = _PrefabData;
		_pData.ResourceData = _ResourceData;
		_pData.CostumeData = _CostumeData;
		_pData.Datas = new CombatUnitAbilities_InGame();
		_pData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(CCData.stats);
		
		HeroBases _RowBase = TableManagerCS.instance.HeroTable.FindHeroBase(_pData.Index);
		
		if (_RowBase != null)
		{
			_pData.SetRevisionAtk(_RowBase);
			_pData.Grade = _RowBase.grade;
		}
		// 스킬 결정
		SetPrimaryAndPrimary2Data(CCData.stats, ref _pData);
		
		_pData.IsSetOn = true;
	}

	void InitMoPetLoad(CombatCharacterData _CCData)
	{
		if(TestMode) return;
		
		PlayersData PetData = new PlayersData();
		
		ManagerCS.instance.PetData.Clear();
		ManagerCS.instance.PetData.Add(PetData);
		
		ManagerCS.instance.IsPetStart = new bool[ManagerCS.instance.PetData.Count];
		for (int i = 0; i < ManagerCS.instance.IsPetStart.Length; ++i)
		{
			ManagerCS.instance.IsPetStart[i] = false;
		}
		
		GameObject _PrefabData = ManagerCS.instance.GetPetPrefab(_CCData.stats.idx);
		GameObject _ResourceData = ManagerCS.instance.GetPetResource(_CCData.stats.idx);
		GameObject _CostumeData = ManagerCS.instance.GetPetSkin(_CCData.stats.idx);
		
		SetMOPetData(_PrefabData, _ResourceData, _CostumeData, _CCData, out PetData);
		
		Vector3 CurrentPos = new Vector3(_CCData.curPos.x, _CCData.curPos.y, _CCData.curPos.z);
		Vector3 DirPos = new Vector3(_CCData.dirPos.x, _CCData.dirPos.y, _CCData.dirPos.z);
		
		Vector3 direction = (DirPos - CurrentPos).normalized;
		Quaternion rot1 = Quaternion.LookRotation(direction);
		
		GameObject PetChar = null;
		GameObject PetPrefab = null;
		GameObject PetResource = null;
		GameObject PetCostume = null;
		
		SupporterAction pPetAction = null;
		PetPrefab = PetData.PrefabData;
		PetResource = PetData.ResourceData;
		PetCostume = PetData.CostumeData;
		
		PetChar = Instantiate( PetPrefab, CurrentPos, rot1) as GameObject;

		pPetAction = PetChar.GetComponent<SupporterAction>();
		pPetAction.InitCuID(_CCData.cu_id, _CCData.accidx);
		pPetAction.InitPetAction(0, PetResource, PetCostume, PetData, true, false);

		MoSaveData _MoSaveData = new MoSaveData();
		_MoSaveData.accidx = _CCData.accidx;
		_MoSaveData.cu_id = _CCData.cu_id;
		_MoSaveData.unitType = (UnitCategory)_CCData.unitType;
		_MoSaveData.MoPlayObject = PetChar;
		MoSaveDataList.Add(_MoSaveData);

		if (_CCData.accidx == Accidx)
		{
			SetPetEtcSkill_MO(PetData);
			PetList.Add( PetChar );
		}
	}
	
	void SetMOPetData(GameObject _PrefabData, GameObject _ResourceData, GameObject _CostumeData, CombatCharacterData CCData, out PlayersData _pData)
	{
		_pData = new PlayersData();		
		_pData.InitData();
		_pData.SetMoData(CCData.cu_id, (UnitCategory)CCData.unitType);
		_pData.Index = CCData.stats.idx;
		_pData.PrefabData = _PrefabData;
		_pData.ResourceData = _ResourceData;
		_pData.CostumeData = _CostumeData;
		_pData.IsSummonMode = true;
		_pData.Datas = new CombatUnitAbilities_InGame();
		_pData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(CCData.stats);
		
		PetPrime _RowBase = TableManagerCS.instance.PetTable.FindPetBase(_pData.Index);
		
		if (_RowBase != null)
		{
			_pData.SetRevisionAtk(_RowBase);
		}
		
		// 펫 버프 스킬 1,2 셋팅
		PetAbilityInfo _PetAbilityInfo = new PetAbilityInfo();  // 펫 버프 스킬 1,2
		PetAbilityPrime _PetAbilityPrime = new PetAbilityPrime();     // PetAbilities 테이블에서 펫 버프 스킬을 가져옴
		
		PetBuffData _PetBuffData = null;
		
		if (CCData.stats.skillprimary != 0)
		{
			bool _ret = false;
			_ret = TableManagerCS.instance.PetAbilitiesTable.Find(CCData.stats.skillprimary, ref _PetAbilityInfo, ref _PetAbilityPrime);
			if (_ret && _PetAbilityInfo != null && _PetAbilityPrime != null)
			{
				_PetBuffData = new PetBuffData();
				
				_PetBuffData.BuffIndex = (BUFF_TYPE)_PetAbilityPrime.optIdx;
				
				_PetBuffData.BuffSkillChance = _PetAbilityInfo.a1;
				_PetBuffData.BuffSkillPower = _PetAbilityInfo.a2;
				_PetBuffData.BuffSkillTime = _PetAbilityInfo.a3;
				_PetBuffData.BuffSkillEtcValue = _PetAbilityInfo.a4;
				
				_pData.PetBuffSkillData.Add(_PetBuffData);
			}
		}
		
		if (CCData.stats.skillsecondary != 0)
		{
			bool _ret = false;
			_ret = TableManagerCS.instance.PetAbilitiesTable.Find(CCData.stats.skillsecondary, ref _PetAbilityInfo, ref _PetAbilityPrime);
			if (_ret && _PetAbilityInfo != null && _PetAbilityPrime != null)
			{
				_PetBuffData = new PetBuffData();
				
				_PetBuffData.BuffIndex = (BUFF_TYPE)_PetAbilityPrime.optIdx;
				
				_PetBuffData.BuffSkillChance = _PetAbilityInfo.a1;
				_PetBuffData.BuffSkillPower = _PetAbilityInfo.a2;
				_PetBuffData.BuffSkillTime = _PetAbilityInfo.a3;
				_PetBuffData.BuffSkillEtcValue = _PetAbilityInfo.a4;
				
				_pData.PetBuffSkillData.Add(_PetBuffData);
			}
		}
		
		_pData.IsSetOn = true;
	}

	void SetPetEtcSkill_MO(PlayersData _data)
	{
		LeaderAction leaderObj = null;
		
		for (int i = 0; i < LeaderList.Count; ++i)
		{
			leaderObj = LeaderList[i].GetComponent<LeaderAction>();
			
			if (leaderObj != null)
			{
				leaderObj.AddPetBuffSkill(_data.PetBuffSkillData);
			}
		}
	}
	void InitMoPhantomLoad(CombatCharacterData _CCData)
	{
		if(TestMode) return;

		bool _MyPlayerCheck = false;
		if (_CCData.accidx == Accidx)
		{
			_MyPlayerCheck = true;
		}

		
		PlayersData PhantomData = new PlayersData();
		
		Debug.Log( "stats idx : " + _CCData.stats.idx + " " + _CCData.cosidx);
		int _costumeIndex = 0;
		if(_CCData.cosidx == 0)
			_costumeIndex = TableManagerCS.instance.HeroTable.GetBasicSkinNumber(_CCData.stats.idx);
		else
			_costumeIndex = _CCData.cosidx;
		
		if(_MyPlayerCheck)
			_costumeIndex = ManagerCS.instance.CheckCoustumeVisible(_CCData.stats.idx, _costumeIndex);
		
		GameObject _PrefabData = ManagerCS.instance.GetHeroPrefab(_CCData.stats.idx, _costumeIndex);
		GameObject _ResourceData = ManagerCS.instance.GetHeroResource(_CCData.stats.idx, _costumeIndex);
		GameObject _CostumeData = ManagerCS.instance.GetHeroSkin(_CCData.stats.idx, _costumeIndex);
		
		SetMOPhantomData(_PrefabData, _ResourceData, _CostumeData, _CCData, out PhantomData);
		
		Vector3 CurrentPos = new Vector3(_CCData.curPos.x, _CCData.curPos.y, _CCData.curPos.z);
		Vector3 DirPos = new Vector3(_CCData.dirPos.x, _CCData.dirPos.y, _CCData.dirPos.z);
		
		Vector3 direction = (DirPos - CurrentPos).normalized;
		Quaternion rot1 = Quaternion.LookRotation(direction);
		
		GameObject PhantomChar = null;
		GameObject PhantomPrefab = null;
		GameObject PhantomResource = null;
		GameObject PhantomCostume = null;
		LeaderAction pPhantomAction = null;
		
		PhantomPrefab = PhantomData.PrefabData;
		PhantomResource = PhantomData.ResourceData;
		PhantomCostume = PhantomData.CostumeData;
		
		PhantomChar = Instantiate( PhantomPrefab, CurrentPos, rot1) as GameObject;

		pPhantomAction = PhantomChar.GetComponent<LeaderAction>();
		pPhantomAction.InitPhantomAction(PhantomResource, PhantomCostume, PhantomData, _MyPlayerCheck);

		if (IsEventMode == false)
		{
			pPhantomAction.SetReloadObjects();
		}

		PhantomData.PrefabData = null;
		PhantomData.ResourceData = null;
		PhantomData.CostumeData = null;
		
		pPhantomAction.SetLeaderView(false);

		if(_MyPlayerCheck)
		{
			ManagerCS.instance.PhantomObject = PhantomChar;
		}
	}
	
	
	public void SetMOPhantomData(GameObject _PrefabData, GameObject _ResourceData, GameObject _CostumeData, CombatCharacterData CCData, out PlayersData _pData)
	{
		_pData = new PlayersData();		
		_pData.InitData();
		_pData.SetMoData(CCData.cu_id, (UnitCategory)CCData.unitType);
		_pData.Index = CCData.stats.idx;
		_pData.PrefabData = _PrefabData;
		_pData.ResourceData = _ResourceData;
		_pData.CostumeData = _CostumeData;
		_pData.Datas = new CombatUnitAbilities_InGame();
		_pData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(CCData.stats);
		
		_pData.IsSetOn = true;
		
	}

	void InitMoBossMonsterLoad(CombatCharacterData _CCData)
	{
		if(TestMode) return;
		
		//---몬스터 생성 위치
		Transform SpawnPointTransform = null;	//스폰 포인트
		MonsterSpawnInfo _monsterSpawnInfo = new MonsterSpawnInfo();
		
		_monsterSpawnInfo.MonsterCreateData = new MonsterPointParameter();
		_monsterSpawnInfo.MonsterStatData = new ServerCommon.CombatUnitAbilities();
		TowerRushBossData c_tb = new TowerRushBossData();
		
		SpawnPointTransform = transform;	//스폰 포인트
		SpawnPointTransform.position = new Vector3(0, 0, 0);
		
		_monsterSpawnInfo.MonsterCreateData.posindex = 1;
		_monsterSpawnInfo.MonsterCreateData.usecnt = 1;
		_monsterSpawnInfo.MonsterCreateData.monidx = 10001;
		_monsterSpawnInfo.MonsterCreateData.mtype = 0;	//보스 몬스터는 무조건 0
		_monsterSpawnInfo.MonsterCreateData.scalerate = 100;
		_monsterSpawnInfo.MonsterCreateData.scalemin = 100;
		_monsterSpawnInfo.MonsterCreateData.scalemax = 100;
		_monsterSpawnInfo.MonsterCreateData.aprType = 1;
		_monsterSpawnInfo.MonsterCreateData.aprDelay = 0;
		_monsterSpawnInfo.MonsterCreateData.regenCnt = 0;
		_monsterSpawnInfo.MonsterStatData = _CCData.stats;
		_monsterSpawnInfo.MonsterStatData.resname = TableManagerCS.instance.HeroTable.FindHeroBase(_CCData.stats.idx).g_index;

		AddMonsterResource(_monsterSpawnInfo.MonsterStatData.resname);

		MoSaveData _MoSaveData = new MoSaveData();
		_MoSaveData.accidx = _CCData.accidx;
		_MoSaveData.cu_id = _CCData.cu_id;
		_MoSaveData.unitType = (UnitCategory)_CCData.unitType;
		_MoSaveData.MoPlayObject = AddMoDungeonMonster(SpawnPointTransform, _monsterSpawnInfo, false);
		MoSaveDataList.Add(_MoSaveData);

		_MoSaveData.MoPlayObject.GetComponent<MonsterAction>().InitMoMonsterAction(_MoSaveData);
		_MoSaveData.MoPlayObject.GetComponent<MonsterAction>().SetBossIdx(_CCData.stats.idx);

		MoBossObject = _MoSaveData.MoPlayObject;
	}
	
	void InitMoCamera()
	{
		if(TestMode) return;
		
		ManagerCS.instance.IsMoLockCamera = false;
	}

	void InitMoUI_Image()
	{
		if (WaveNumber != null)
			WaveNumber.SetActive(false);
		
		if (StageNumber != null)
			StageNumber.SetActive(false);
		
		if (GamePauseUI != null)
		{
			GamePauseUI.SetActive(false);
			GamePauseUI.transform.FindChild("wordmap").gameObject.SetActive(false);
		}
		
		if (ContinueUI != null)
			ContinueUI.SetActive(false);

		AttackButton = InGameUI.transform.FindChild("AnchorCD/attbtn");
		AttackSprite = InGameUI.transform.FindChild("AnchorCD/Sprite");
		BossHPBar = BossInfo_UI.transform.FindChild("hp").GetComponentsInChildren<UIProgressBar>();
		BossHPLabel = BossInfo_UI.transform.FindChild("hp_num").GetComponent<UILabel>();
		BossHPLayer = BossInfo_UI.transform.FindChild("Label").GetComponent<UILabel>();
		BossCastingBar = BossInfo_UI.transform.FindChild("SkillGauge").GetComponent<UIProgressBar>();
		BossCastingLabel = BossInfo_UI.transform.FindChild("SkillGauge/name").GetComponent<UILabel>();
		BossDefCrash = BossInfo_UI.transform.FindChild("defence_crush").GetComponent<UILabel>();
		BossInfo_UI.SetActive(true);
		BossCastingBar.gameObject.SetActive(false);
		BossCastingLabel.gameObject.SetActive(false);
		BossDefCrash.gameObject.SetActive(false);

		MORemainLabel = InGameUI.transform.FindChild("AnchorCT/time").GetComponent<UILabel>();

		//채팅 오브젝트 활성화
		if (TestMode == false)
		{
			if (ChatModule == null)
			{
				ChatModule = GameObject.Find("Chat");

				if (ChatModule == null)
				{
					ChatModule = Instantiate(Resmanager.Load("UI/Lobby/New_Chat", "prefab")) as GameObject;
					ChatModule.name = ChatModule.name.Replace("(Clone)", string.Empty).Replace("New_", string.Empty);
					DontDestroyOnLoad(ChatModule);
				}
			}
			ChatUI _ChatUI = ChatModule.GetComponent<ChatUI>();
			_ChatUI.NoticeModule.SetActive(false);
			_ChatUI.NormalChatObj.SetActive(true);
			_ChatUI.InitServerSelectBtn();
		}

		// 테스트 버튼 
		for (int i = 0; i < 8; i++)
			InGameUI.transform.FindChild("testbtn" + i).gameObject.SetActive(false);

		InGameUI.transform.FindChild("testbtn8").gameObject.SetActive(false);
		InGameUI.transform.FindChild("testbtn9").gameObject.SetActive(false);
	}

	EventDelegate.Callback CheatSetTactics(int i)
	{
		return delegate()
		{
		};
	}
	EventDelegate.Callback CheatTestCombat(bool b)
	{
		return delegate()
		{	
		};
	}

	bool CheckAllPlayerConnectState()
	{
		for (int i = 0; i < MoUserDataList.Count; i++)
		{
			if (MoUserDataList[i].MoPlayerConnectState != MoPlayerConnectState.CONNECT)
				return false;
		}
		return true;
	}
	void SetPlayerConnectState(long _accidx, MoPlayerConnectState _state)
	{
		for (int i = 0; i < MoUserDataList.Count; ++i)
		{
			if (MoUserDataList[i].accidx == _accidx)
			{
				MoUserDataList[i].MoPlayerConnectState = _state;

				//Connect 상태면 "나"의 UI에서 "연결 끊김" 표시 제거
				if (_state == MoPlayerConnectState.CONNECT)
				{
					int _Idx = MoSaveDataList.Find(row => row.accidx == _accidx).cu_id;

					int _UICount = -1;
					// 슬롯에서 해당 캐릭터가 어느 슬롯에 있는지 찾아낸다.
					for (int j = 0; j < RaidUserInfoIdx.Count; j++)
					{
						if (RaidUserInfoIdx[j] == _Idx)
						{
							_UICount = j;
							break;
						}
					}

					if (_UICount == -1)
						continue;

					GameObject lwObject = RaidUserInfo[_UICount].transform.FindChild("connect").gameObject;
					if (lwObject.activeSelf)
					{
						lwObject.SetActive(false);
					}

					ManagerCS.instance.GetBossRaidUserData(MoUserDataList[i].accidx).playerState = ServerCommon.Enums.PlayerState.DoneLoading;
				}

				break;
			}
		}
	}
	MoPlayerConnectState GetPlayerConnectState(long _accidx)
	{
		for (int i = 0; i < MoUserDataList.Count; ++i)
		{
			if (MoUserDataList[i].accidx == _accidx)
			{
				return MoUserDataList[i].MoPlayerConnectState;
			}
		}
		return MoPlayerConnectState.NONE;
	}
	int GetMOPlayerCount()
	{
		return MoUserDataList.Count;
	}
	
	MO_GamePlayerCount GetMOPlayerCountState()
	{
		if (GetMOPlayerCount() == 0)
		{
			return MO_GamePlayerCount.NONE;
		}
		else if (GetMOPlayerCount() == 1)
		{
			return MO_GamePlayerCount.ONE_PLAYER;
		}
		else
		{
			return MO_GamePlayerCount.MULIT_PLAYER;
		}
	}
	 public void ExitBtnDlg()
	{
		NetworkCS.bMoReconnect = false;
		Destroy(GameObject.Find("MOConnection"));
		ManagerCS.instance.GameType = GAME_TYPE.ADVENTURE_GAME_TYPE;
		SelectBossRaidReady();
		
	}

	 // 핑체크
	 void UpdatePingCheck()
	 {
		 if (MOConnection.instance.bCheckKeepAlive && MOConnection.instance.fKeepAliveResponseStartTime > 0)
		 {
			 long ms = (System.DateTime.Now.Ticks - MOConnection.instance.fKeepAliveResponseStartTime)/10000;
			 if (ms < GameConstraints.BossRaid_Ping_GreenZone)
			 {
				 wifiState.spriteName = "wifi_green";
			 }
			 else if (ms > GameConstraints.BossRaid_Ping_RedZone)
			 {
				 wifiState.spriteName = "wifi_red";
			 }
			 else
			 {
				 wifiState.spriteName = "wifi_yellow";
			 }
		 }	
	 }

	void UpdateMoState()
	{
		if (Mostate == MO_STATE.READY_STATE)
		{
			if (IsEventMode == false)
			{
				if (GameObject.Find("LoadScene") != null)
				{
					return;
				}
				MORemainLabel.text = SSLocalization.Format("BossRaidUI",238);

				MOIntroPlayersPosition();
				MOIntroMonstersPosition();		
				
				ReadyInGameColliderBox.SetActive(true);

				if (GetMOPlayerCountState() == MO_GamePlayerCount.MULIT_PLAYER)
				{
					BossRaidMessageObj.SetActive(true);
					BossRaidMessageObj.GetComponent<UILabel>().text = SSLocalization.Format("BossRaidUI", 131);
				}

				// 카운트 다운 UI 오픈

				if ((Time.time - GameReadyTimer) >= FaidInTime)
				{
					if( bBossRaidLoad == true ) 
					{
						bBossRaidLoad = false;
						StartCoroutine(CoroutineActiveOpenningReady());
						
					}
				}
			}
		}
		else
		{
			activeOpenningStep();

			UpdateReceivePacket();
		}
	}

	
}
