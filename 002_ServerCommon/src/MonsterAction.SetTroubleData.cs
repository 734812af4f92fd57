/*
 * Decides whether a secondary skill's debuff lands on this monster and, if it does, records it in
 * TroubleDataList. It also picks the pose for the crowd-control modes and drives the
 * back-and-forth wandering of a confused monster. SetTroubleData runs a chain of early exits: dead
 * target, magic shield, rejected buff ranges, zero chance, a failed chance roll, boss resistance
 * by game mode, and a per-type resistance roll. Only then does it set mode flags, compute the two
 * buff powers and the duration, and append a BuffObjectData. SetTroubleMotion reads the mode flags
 * set here. UpdateConfusionMode finds a confusion entry in TroubleDataList and uses its
 * BuffTicStartTime as a phase timer.
 */
using UnityEngine;
using Soccer;
using ServerCommon;

public partial class MonsterAction : MonoBehaviour 
{ 
	///////////////////////////////////////////////////////////////////////////////////////////
	bool	SetTroubleData(Transform _AttackTransform, CombatData 	_AttackCombatData)
	{
		// 죽은놈에겐 아무효과 없음
		if(MonsterHP <= 0)
			return false;
		
		// 마법보호막이 활성화되있으면 디버프는 전부 무효임.
		if(IsMagicShieldMode)
			return false;
		
		// Holds the summed resistance percent for the debuff type being applied; each resistance
		// branch below overwrites it before rolling.
		int mmmtmp = 0;
		// Ally스킬은 절대로 몬스터에겐 효과없음.
		if( _AttackCombatData.SecondSkillData.BuffIndex < BUFF_TYPE.ALLY_POWER_UP_TYPE )
			return false;
		// These two checks depend on the BUFF_TYPE order: any index below ALLY_POWER_UP_TYPE, and
		// any index strictly between SPIRIT_UNITY_TYPE and SACRIL_GIOB_TYPE, is rejected before
		// any roll or effect.
		if( _AttackCombatData.SecondSkillData.BuffIndex > BUFF_TYPE.SPIRIT_UNITY_TYPE && _AttackCombatData.SecondSkillData.BuffIndex < BUFF_TYPE.SACRIL_GIOB_TYPE)	// 소환수 스킬은 효과없음
			return false;
		
		
		// The lookup fills FindAwakenPetSkillDataPer by ref when the attacker's list has a skill
		// for this BuffIndex. The object is created fresh either way, so the synastry adjustments
		// and CopyFrom below still run on its default values when nothing is found.
		bool				IsFindAwakenPetSkill = false;
		AwakenPetSkillData	FindAwakenPetSkillDataPer = new AwakenPetSkillData();
		// If the lookup succeeds and the skill is not IsAwEquipOpt, the pet values replace the
		// skill's chance, powers and time throughout the rest of the method.
		IsFindAwakenPetSkill	= AwakenPetSkillData.FindAwakenPetSkillData( _AttackCombatData.SecondSkillData.BuffIndex, _AttackCombatData.AwakenPetSkillDataList, ref FindAwakenPetSkillDataPer );
		// 전술 스킬이면 각성펫 정보를 무시함
		if(_AttackCombatData.SecondSkillData.IsAwEquipOpt)
			IsFindAwakenPetSkill = false;
		
		
		// 기본	2차스킬 발동확률
		float BuffSkillChance = _AttackCombatData.SecondSkillData.BuffSkillChance;
		// 2차스킬 발동확률(각성펫 기준)
		if(IsFindAwakenPetSkill == true)
			BuffSkillChance = FindAwakenPetSkillDataPer.SkillChance;
		// 발동확률이 0이면 더이상 검사하지 마셈
		if(BuffSkillChance == 0.0f)
			return false;
		
		// Reseeds Unity's global random generator from the current tick count plus a random
		// offset. Every later Random call in the program draws from this new seed, not only the
		// rolls in this method.
		UnityEngine.Random.seed	= (int)System.DateTime.Now.Ticks + UnityEngine.Random.Range(0,100);
		// The debuff goes through only when the roll is below BuffSkillChance. For example, a
		// chance of 30 passes about 30 of every 100 rolls.
		float testint2	= UnityEngine.Random.Range(0.0f, 100.0f);
		if( testint2 >= BuffSkillChance )
			return false;
		
		// 보스(타워러쉬모드일땐 자이언트도 포함)는 디버프면역에 대하여,
		if(ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
		{
			// In tower rush, every DEVIL-type monster gets a resistance roll against
			// TowerBuffManager.ResistanceChance, whatever its name.
			if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				// Range(0,100) on ints yields 0..99, so a ResistanceChance of 25 blocks 25 of 100
				// outcomes. A value of 0 never blocks and 100 always blocks.
				if(UnityEngine.Random.Range(0, 100) < TowerBuffManager.ResistanceChance)
				{
					// 디버프 면역이펙트 남김
					CreateEffectObject("Re_Effect/buff/boss_defence_01", _AttackTransform,true);
					// Both effect objects are spawned at the attacker's transform before returning
					// false, so the resisted hit still shows feedback.
					CreateEffectObject("Re_Effect/buff/boss_defence_03", _AttackTransform,false);
					return false;
				}
			}
		}
		else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
		{
			// Guild tower mirrors the tower rush rule, but reads its chance from
			// GuildTowerSpecialBuffManager.
			if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				// Same 0..99 integer roll as above: the debuff is resisted when the value is below
				// GuildTowerSpecialBuffManager.ResistanceChance.
				if(UnityEngine.Random.Range(0, 100) < GuildTowerSpecialBuffManager.ResistanceChance)
				{
					// 디버프 면역이펙트 남김
					CreateEffectObject("Re_Effect/buff/boss_defence_01", _AttackTransform,true);
					// Same feedback pair as the other resist paths, followed by false, so nothing
					// is added to TroubleDataList.
					CreateEffectObject("Re_Effect/buff/boss_defence_03", _AttackTransform,false);
					return false;
				}
			}
		}
		else
		{
			// 타락1은 CC면역이 있음.
			if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				// In all other modes, only DEVIL monsters with these transform names resist.
				// Equals needs the exact name, while Contains also matches names with extra text
				// around the listed substring.
				if( CurrentTransform.name.Equals("276_Despair_boss"))	// 임시로 타락2으로 변경
				{
					// Resists on rolls 0..49 of 0..99, which is half the time.
					if( UnityEngine.Random.Range(0, 100) < 50)
					{
						// 디버프 면역이펙트 남김
						CreateEffectObject("Re_Effect/buff/boss_defence_01", _AttackTransform,true);
						CreateEffectObject("Re_Effect/buff/boss_defence_03", _AttackTransform,false);
						return false;
					}
				}
				// 임시로 파괴 솔져 디버프가 안먹게함.
				else if( CurrentTransform.name.Equals("279_Chaos_boss"))
				{
					// Resists on rolls 0..69, which is 70 of 100 outcomes.
					if( UnityEngine.Random.Range(0, 100) < 70)
					{
						// 디버프 면역이펙트 남김
						CreateEffectObject("Re_Effect/buff/boss_defence_01", _AttackTransform,true);
						CreateEffectObject("Re_Effect/buff/boss_defence_03", _AttackTransform,false);
						return false;
					}
				}
				else if(CurrentTransform.name.Equals("282_Demolish_boss")      || 
						CurrentTransform.name.Contains("7412_Tyrant_boss")     ||
						CurrentTransform.name.Contains("7413_Despair_boss")    ||
						CurrentTransform.name.Contains("7414_Chaos_boss")      ||
						CurrentTransform.name.Contains("7415_Demolish_boss")    )
				{
					// 디버프 면역이펙트 남김
					CreateEffectObject("Re_Effect/buff/boss_defence_01", _AttackTransform,true);
					// No roll for this group of names: every debuff that reached this point is
					// resisted.
					CreateEffectObject("Re_Effect/buff/boss_defence_03", _AttackTransform,false);
					return false;
				}
			}
		}
		
		
		
		// 우선 저항검사 하시오.
		// 우리한테 오는 CC효과를 계속 "리셋"하지 않고 있으면, 나머지 CC효과 숫자의 차이가 곧 면역 지속시간의 차이가 되버리기 때문에, 
		// CC저항의 경우엔 면역이 발생하면서 동시에 숫자를 리셋시키는 게 중요.
		float BuffPower1 = 0.0f;
		// Both powers start at 0. They keep that value for types whose apply branch below never
		// sets them (freeze, stone, confusion, stun, silence, curse), so the stored BuffSkillPower
		// fields are 0 for those.
		float BuffPower2 = 0.0f;		

		// Dot
		if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FREEZE_DAMAGE_TYPE)	
		{	//동빙
			// Resistance is the type-specific value plus resAll plus the special dungeon bonus.
			// For example, 10+5+0=15 resists on rolls 0..14. A sum of zero or less never resists
			// because of the mmmtmp>0 guard.
			mmmtmp = Datas.resID + Datas.resAll + _SpecialDungeonBuffManager.resID;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0,100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			// 얼음은 그냥"겹치기"를 허용해서 몬스터의 숫자도 오해없도록.!! 계산도 편해져야함!
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.STONE_DAMAGE_TYPE)
		{	//석화
			// From here on, crowd-control and stat-down types add ccres as the general term, while
			// freeze, burn, shock and addiction add resAll.
			mmmtmp = Datas.ccres + Datas.lapidifyReg + _SpecialDungeonBuffManager.lapidifyReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			// GetTroubleOverlab runs only after the resistance roll fails. It is called for
			// freeze, stone, confusion, stun, horror, burn, shock, addiction, silence and curse,
			// but not for move/attack speed down, attack/defence down or frost.
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.CONFUSION_TYPE)
		{	//혼란
			// Confusion resistance: ccres plus confusionReg plus the dungeon bonus.
			mmmtmp = Datas.ccres + Datas.confusionReg + _SpecialDungeonBuffManager.confusionReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.STUN_TYPE)
		{	//기절
			// Stun resistance: ccres plus stunReg plus the dungeon bonus.
			mmmtmp = Datas.ccres + Datas.stunReg + _SpecialDungeonBuffManager.stunReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.HORROR_TYPE)
		{	//공포
			// Horror resistance: ccres plus fearReg plus the dungeon bonus.
			mmmtmp = Datas.ccres + Datas.fearReg + _SpecialDungeonBuffManager.fearReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE)
		{	//화상
			// Burn resistance: resFD plus resAll plus the dungeon bonus.
			mmmtmp = Datas.resFD + Datas.resAll + _SpecialDungeonBuffManager.resFD;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)	
		{	//감전
			// Shock resistance: resED plus resAll plus the dungeon bonus.
			mmmtmp = Datas.resED + Datas.resAll + _SpecialDungeonBuffManager.resED;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)	
		{	//중독
			// Addiction resistance: resPD plus resAll plus the dungeon bonus.
			mmmtmp = Datas.resPD + Datas.resAll + _SpecialDungeonBuffManager.resPD;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
		{	//이속감소
			// Move speed down only rolls resistance; no overlap call follows for this type.
			mmmtmp = Datas.ccres + Datas.moveSpeedDownReg + _SpecialDungeonBuffManager.moveSpeedDownReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
		{	//공속감소
			// Attack speed down uses atkSpeedDownReg, with the same 0..99 roll and resist
			// feedback.
			mmmtmp = Datas.ccres + Datas.atkSpeedDownReg + _SpecialDungeonBuffManager.atkSpeedDownReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
		{	//공격력 감소
			// Attack power down uses atkDownReg.
			mmmtmp = Datas.ccres + Datas.atkDownReg + _SpecialDungeonBuffManager.atkDownReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
		{	//방어력 감소
			// Defence down uses defDownReg.
			mmmtmp = Datas.ccres + Datas.defDownReg + _SpecialDungeonBuffManager.defDownReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.SILENCE_TYPE)
		{	//침묵
			// Silence resistance: ccres plus silenceReg plus the dungeon bonus.
			mmmtmp = Datas.ccres + Datas.silenceReg + _SpecialDungeonBuffManager.silenceReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}		
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
		{	//저주
			// Curse resistance: ccres plus curseReg plus the dungeon bonus.
			mmmtmp = Datas.ccres + Datas.curseReg + _SpecialDungeonBuffManager.curseReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
			
			// For curse only, ResetBuffData runs after the resistance roll and before
			// GetTroubleOverlab.
			if(IsMagicShieldMode==false)
				ResetBuffData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FROST_TYPE)
		{	//냉기 - 이속,공속감소의 복합
			// Frost resistance: ccres plus frostReg plus the dungeon bonus, with no overlap call
			// afterwards.
			mmmtmp = Datas.ccres + Datas.frostReg + _SpecialDungeonBuffManager.frostReg;
			if(mmmtmp > 0 && UnityEngine.Random.Range(0, 100) < mmmtmp)
			{
				// 디버프 면역이펙트 남김
				CreateEffectObject("Re_Effect/buff/boss_defence_01_small", _AttackTransform,true);
				CreateEffectObject("Re_Effect/buff/boss_defence_03_small", _AttackTransform,false);
				return false;
			}
		}

		// The apply stage matches on BuffType1 or BuffType2, not on BuffIndex, and the first
		// branch that matches wins. For example, BuffType1=STUN with BuffType2=FREEZE takes the
		// freeze branch.
		if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE 
		|| _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE)
		{
			// This flag, with the stone, stun, horror and confusion flags, is what
			// SetTroubleMotion checks to choose a pose.
			IsFreezeMode = true;
			// 펫각성
			if(IsFindAwakenPetSkill == true)
			{
				// The pet's SkillPower is stored as the extra damage for this freeze.
				IsPetAwakenFreezeMode = true;					// 펫각성 동빙이 있는가?
				PetAwakenFreezeAddDamage_Damage = FindAwakenPetSkillDataPer.SkillPower;	// 동빙별 추가 데미지
			}
			// Saves the current position, and lowers the agent's avoidance priority number. In
			// Unity, a lower number means more importance, so other agents steer around the frozen
			// monster.
			FreezePosition = CurrentTransform.position;
			pNavMesh.avoidancePriority = 10;
		}
		// 석화
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE
		     ||  _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE)
		{
			// Sets the stone flag, which SetTroubleMotion handles together with freeze.
			IsStoneMode = true;
			// 펫각성
			if(IsFindAwakenPetSkill == true)
			{
				
				// BuffType1 equal to BuffIndex marks the plain stone case; otherwise it is the
				// upgraded one. Without a pet, this picks BuffSkillPower1 or BuffSkillPower2.
				if(_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)	//석화
					StoneDamege = FindAwakenPetSkillDataPer.SkillPower;
				else 	//강화 석화
					StoneDamege = FindAwakenPetSkillDataPer.SkillPower;
				
				// The pet's Trigger value sets the stone count cap; without a pet, the cap comes
				// from GameConstraints.NormalStoneMaxCount.
				StoneMaxCount = FindAwakenPetSkillDataPer.Trigger;
				
				IsPetAwakenGoldenStatueMode = true;					// 펫각성 순수한 함금석상 여부?(석화데미지 강화)
			}
			else
			{
				// Without a pet skill, the plain stone case uses BuffSkillPower1 and the upgraded
				// case uses BuffSkillPower2.
				if(_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)	//석화
					StoneDamege = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				else 	//강화 석화
					StoneDamege = _AttackCombatData.SecondSkillData.BuffSkillPower2;
				
				// Without a pet skill, the stone cap is the shared constant.
				StoneMaxCount = GameConstraints.NormalStoneMaxCount;
			}
			
			// Stone stores the frozen position and lowers avoidance priority, just as freeze does.
			FreezePosition = CurrentTransform.position;
			pNavMesh.avoidancePriority = 10;
		}
		// 혼란
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.CONFUSION_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.CONFUSION_TYPE)
		{
			// Sets the confusion flag, which SetTroubleMotion and UpdateConfusionMode rely on.
			IsConfusionMode = true;
			// 펫각성
			if(IsFindAwakenPetSkill == true)
			{
				IsPetAwakenConfusionMode = true;					// 펫각성 혼란이 있는가?
				PetAwakenConfusionAddDamage_Damage = FindAwakenPetSkillDataPer.SkillPower;	// 혼란별 추가 데미지
			}
			// Restarting at state 0 means a newly applied confusion begins with the 1.5 second
			// idle phase in UpdateConfusionMode.
			ConfusionMoveState = 0;
		}		
		// 기절
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.STUN_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.STUN_TYPE)
		{
			// Sets the stun flag; SetTroubleMotion plays the stun animation for it.
			IsStunMode = true;
			// 펫각성
			if(IsFindAwakenPetSkill == true)
			{
				IsPetAwakenStunMode = true;					// 펫각성 스턴이 있는가?
				PetAwakenStunAddDamage_Damage = FindAwakenPetSkillDataPer.SkillPower;	// 스턴별 추가 데미지
			}
			// Stun lowers avoidance priority but, unlike freeze and stone, saves no
			// FreezePosition.
			pNavMesh.avoidancePriority = 10;
		}
		// 공포
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.HORROR_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.HORROR_TYPE)
		{
			// Sets the horror flag, which SetTroubleMotion maps to the stun animation.
			IsHorrorMode = true;
			if(IsFindAwakenPetSkill == true)
			{
				// Each slot takes the pet SkillPower only when the skill's own power in that slot
				// is positive, so an unused slot stays 0. TempSkillPower2 is attack-scaled: atkPW
				// 2000 with SkillPower2 15 gives 2000*15/100 = 300.
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	FindAwakenPetSkillDataPer.SkillPower;	
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower;	
				FindAwakenPetSkillDataPer.TempSkillPower2 = 	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower2 / 100.0f;	
			}
			else
			{
				// Without a pet, horror uses the skill powers as given, not scaled by atkPW.
				BuffPower1 =	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 화상
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.BURN_DAMAGE_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.BURN_DAMAGE_TYPE)
		{
			// Burn takes no mode flag; its powers are stored only in the list entry.
			if(IsFindAwakenPetSkill == true)
			{
				// Damage-over-time powers are percentages of atkPW. For example, atkPW 2000 with
				// SkillPower 12 gives 240 for each positive slot.
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;
			}
			else
			{
				// Without a pet, both slots are scaled with no positivity check, so a slot power
				// of 0 simply gives 0.
				BuffPower1 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffPower2 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
			}
		}
		// 감전
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
		{
			if(IsFindAwakenPetSkill == true)
			{
				// Shock also precomputes TempSkillPower3 from atkPW and SkillPower3 for the pet
				// case.
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;	// 1스킬 데미지(각성펫 기준)
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;
				FindAwakenPetSkillDataPer.TempSkillPower3 = 	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower3 / 100.0f;	// 3스킬 데미지
			}
			else
			{
				// Without a pet, shock scales both skill powers by atkPW the same way burn does.
				BuffPower1 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffPower2 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
			}
		}
		// 중독
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
		{
			// Addiction follows the burn pattern: an attack-scaled pet power in each positive
			// slot.
			if(IsFindAwakenPetSkill == true)
			{
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;
			}
			else
			{
				// Without a pet, addiction scales both skill powers by atkPW.
				BuffPower1 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffPower2 =	_AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
			}
		}		
		// 이속감소
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
		{
			// Move speed down keeps its powers unscaled; the pet case also precomputes the
			// attack-scaled TempSkillPower2.
			if(IsFindAwakenPetSkill == true)
			{
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	FindAwakenPetSkillDataPer.SkillPower;	
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower;	
				FindAwakenPetSkillDataPer.TempSkillPower2 = 	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower2 / 100.0f;	
			}
			else
			{
				BuffPower1 =	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 공속감소
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
		{
			// Attack speed down uses raw powers, with the pet power filling only the positive
			// slots.
			if(IsFindAwakenPetSkill == true)
			{
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	FindAwakenPetSkillDataPer.SkillPower;	
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower;	
			}
			else
			{
				// Without a pet, attack speed down stores both skill powers unscaled.
				BuffPower1 =	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 공격력 감소
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ATK_POWER_DOWN_TYPE
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
		{
			// Attack power down with a pet skill also sets IsPetAwakenWeaponChangeling, after
			// filling the positive slots with the pet power.
			if(IsFindAwakenPetSkill == true)
			{
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	FindAwakenPetSkillDataPer.SkillPower;	
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower;	

				// 펫각성
				IsPetAwakenWeaponChangeling = true;					// 펫각성 사이킥 체인질링 여부?(기원설 효과 강화)
			}
			else
			{
				// Without a pet, attack power down stores both skill powers unscaled.
				BuffPower1 =	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 방어력 감소
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
		{
			// Defence down with a pet skill fills only the positive slots with the pet power.
			if(IsFindAwakenPetSkill == true)
			{
				if(_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)		BuffPower1 =	FindAwakenPetSkillDataPer.SkillPower;	
				if(_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)		BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower;	
			}
			else
			{
				// Without a pet, defence down stores both skill powers unscaled.
				BuffPower1 =	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 침묵
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.SILENCE_TYPE 
		     || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.SILENCE_TYPE)
		{
			// Silence leaves both powers at 0. Only the pet case stores an attack-scaled value, in
			// TempSkillPower.
			IsSilenceMode = true;
			// 1스킬은 안씀
			if(IsFindAwakenPetSkill == true)
				FindAwakenPetSkillDataPer.TempSkillPower = 	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower / 100.0f;	
		}
		// 저주
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
		{
			// Sets the curse flag, then runs ResetBuffData under the same magic shield check used
			// in the resistance stage.
			IsCurseAddDamageMode = true;
			if(IsMagicShieldMode==false)
				ResetBuffData();
			
			// With a pet skill, IsPetAwakenDestroySoul is set and the pet power becomes the curse
			// damage.
			if(IsFindAwakenPetSkill == true)
			{
				IsPetAwakenDestroySoul = true;					// 펫각성 파멸의 영혼 여부?(존재의 소멸 공격 강화)
				
				// As with stone, BuffType1 equal to BuffIndex marks the plain curse case.
				if(_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)	//저주
					CurseAddDamage_Damage = FindAwakenPetSkillDataPer.SkillPower;
				else 	//강화 저주
					CurseAddDamage_Damage = FindAwakenPetSkillDataPer.SkillPower;
			}
			else
			{
				// Without a pet, the plain curse uses BuffSkillPower1 and the upgraded curse uses
				// BuffSkillPower2.
				if(_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)	//저주
					CurseAddDamage_Damage = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				else 	//강화 저주
					CurseAddDamage_Damage = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		// 냉기 - 이속,공속감소의 복합
		else if(_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.FROST_TYPE || _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.FROST_TYPE)
		{
			// Frost with a pet fills both slots unconditionally, from SkillPower and SkillPower2,
			// unlike the positive-slot checks above.
			if(IsFindAwakenPetSkill == true)
			{
				BuffPower1		= 	FindAwakenPetSkillDataPer.SkillPower;
				BuffPower2 =	FindAwakenPetSkillDataPer.SkillPower2;
			}
			else
			{
				// Without a pet, frost stores both skill powers unscaled.
				BuffPower1		= 	_AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffPower2 =	_AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		
		// 각성펫 일때는 미리 계산해 놓음.
		// 냉기에 대한 각성펫
		if(_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FROST_TYPE)
		{
			// This is keyed on BuffIndex and sits outside the apply chain, so it runs whenever the
			// index is FROST_TYPE, whichever branch above matched.
			if(IsFindAwakenPetSkill == true)
				FindAwakenPetSkillDataPer.TempSkillPower3 = 	_AttackCombatData.atkPW * FindAwakenPetSkillDataPer.SkillPower3 / 100.0f;	// 3스킬 데미지		
		}
		
		// 각종 몬스터의 상성에 의거하여 데미지를 조정합니다.
		BuffPower1 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, BuffPower1);	
		// Every power goes through the synastry adjustment, and so do the pet fields even when no
		// pet skill was found. The Temp values were derived above from the unadjusted pet powers,
		// so their adjustment is applied to already attack-scaled numbers.
		BuffPower2 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, BuffPower2);	
		// The adjusted pet fields are the ones that CopyFrom places into the stored entry.
		FindAwakenPetSkillDataPer.SkillPower = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.SkillPower);
		FindAwakenPetSkillDataPer.SkillPower2 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.SkillPower2);
		FindAwakenPetSkillDataPer.SkillPower3 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.SkillPower3);
		FindAwakenPetSkillDataPer.TempSkillPower = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.TempSkillPower);
		FindAwakenPetSkillDataPer.TempSkillPower2 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.TempSkillPower2);
		FindAwakenPetSkillDataPer.TempSkillPower3 = MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, FindAwakenPetSkillDataPer.TempSkillPower3);
		
		// Each accepted debuff creates a new BuffObjectData; entries already in TroubleDataList
		// are left as they are.
		BuffObjectData TargetData = new BuffObjectData();
		// 버프가 적용된 오브젝트 여러개 리스트
		TargetData.BuffObjectList = InitBuffTroubleObjects(_AttackCombatData.SecondSkillData.BuffIndex, IsFindAwakenPetSkill);		
		// InitBuffTroubleObjects receives the index and the pet flag before any other field of the
		// entry is filled.
		TargetData.BuffIndex 		= _AttackCombatData.SecondSkillData.BuffIndex;
		TargetData.BuffType1 		= _AttackCombatData.SecondSkillData.BuffType1;
		TargetData.BuffSkillPower1 	= BuffPower1;
		TargetData.BuffType2 		= _AttackCombatData.SecondSkillData.BuffType2;
		TargetData.BuffSkillPower2 	= BuffPower2;
		
		// Base duration comes from the skill and is replaced by the pet's SkillTime when a pet
		// skill applies.
		float SkillTime = _AttackCombatData.SecondSkillData.BuffSkillTime;
		
		// 각성펫 스킬일 경우.
		if(IsFindAwakenPetSkill == true)
		{
			SkillTime 				= FindAwakenPetSkillDataPer.SkillTime;
		}
		// 2차스킬 최종 페널티
		float	SkillTimePersent = 0.0f;
		
		// 타워러쉬 특수상황일 경우
		if(ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE)
		{
			// 보스디버프 지속시간 페널티 적용함
			if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				// The penalty is a percentage cut in duration, applied only to DEVIL monsters in
				// tower rush or guild tower; in every other case it stays 0.
				SkillTimePersent = TowerBuffManager.DownSkillTimePersent;
			}
		}
		else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
		{
			// 보스디버프 지속시간 페널티 적용함
			if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				SkillTimePersent = GuildTowerSpecialBuffManager.DownSkillTimePersent;
			}
		}
		
		// 최종 지속시간 계산
		float CalculateSkillTime = SkillTime*SkillTimePersent*0.01f;
		// Example: SkillTime 10 with penalty 30 gives 10*30*0.01 = 3, leaving 7. A penalty above
		// 100 would go negative, which the clamp below turns into 0.
		SkillTime -= CalculateSkillTime;
		
		// 정상치가 아니면 강제조정
		if(SkillTime <= 0.0f)
			SkillTime = 0.0f;
		
		// 각종 데이터 최종 적용
		TargetData.BuffSkillChance 		= BuffSkillChance;
		// Both timers start at 0. UpdateConfusionMode later uses BuffTicStartTime on a confusion
		// entry as its phase timer.
		TargetData.BuffSkillTime 		= SkillTime;
		TargetData.BuffStartTime 		= 0.0f;
		TargetData.BuffTicStartTime 	= 0.0f;
		// Records whether this was an IsAwEquipOpt skill, the same flag that cleared the pet
		// lookup earlier.
		TargetData.IsAwEquipOpt 		= _AttackCombatData.SecondSkillData.IsAwEquipOpt;
		
		// 각성펫 관련
		TargetData.AwakenPetSkilldata.CopyFrom(FindAwakenPetSkillDataPer);
		// The entry stores whether pet values were used, alongside the copied pet data.
		TargetData.IsPetAwakenSkill = IsFindAwakenPetSkill;
		
		// 각종 버프 추가
		TroubleDataList.Add(TargetData);		
		
		// Reached only after the entry has been appended.
		return true;
	}
	///////////////////////////////////////////////////////////////////////////////////////////
	bool SetTroubleMotion()
	{
		// Checked in priority order: freeze or stone, then stun, horror and confusion. Freeze and
		// stone stop the animation and set CurrentAnimationData directly instead of calling
		// SetAnimation.
		if(IsFreezeMode || IsStoneMode)
		{
			// Stopping the animation outright, with no replacement clip played, is the difference
			// between the freeze/stone pose and the other modes.
			AnimationObject.animation.Stop();
			CurrentAnimationData = BATTLE_IDLE_DATA;
			resetNavMesh();
			return true;		
		}
		else if(IsStunMode)
		{
			// Stun plays STUN_DATA and switches to the STUN state before the agent is reset.
			SetAnimation(STUN_DATA, ActionState.STUN);
			resetNavMesh();
			return true;
		}
		else if(IsHorrorMode)
		{
			// Horror reuses the stun animation and STUN state.
			SetAnimation(STUN_DATA, ActionState.STUN);
			resetNavMesh();
			return true;
		}
		else if(IsConfusionMode)
		{
			// Confusion starts from battle idle; the walking itself is driven by
			// UpdateConfusionMode.
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			resetNavMesh();
			return true;		
		}
		// False means none of these flags is set, and no animation or agent change was made.
		return false;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////
	void UpdateConfusionMode()
	{
		// 혼란 데이터 찾기
		BuffObjectData TargetData = null;
		
		// Takes the first entry with confusion in either type slot. If there is none, the method
		// returns without touching the state or the timer.
		for(int i=0; i<TroubleDataList.Count; i++)
		{
			if(TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
			   TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE)
			{
				TargetData = TroubleDataList[i];
				break;
			}
		}
		
		if(TargetData == null) return;
		
		// Accumulates frame time on the entry, so the thresholds below are in seconds only when
		// this runs once per frame.
		TargetData.BuffTicStartTime += Time.deltaTime;
		switch(ConfusionMoveState)
		{
		// State 0 waits 1.5 seconds idle, then picks a direction and starts walking. State 1 walks
		// for 0.5 seconds and then returns here, so one cycle is about 2 seconds.
		case 0:
			{
				if(TargetData.BuffTicStartTime >= 1.5f)
				{
					ConfusionMoveState += 1;
					TargetData.BuffTicStartTime = 0.0f;
					// Integer Range(0,3) yields 0, 1 or 2, so one of the three assignments below
					// always replaces the Vector3.one default.
					int dir = UnityEngine.Random.Range(0,3);
					Vector3 vDir = Vector3.one;
					if(dir == 0){vDir = Vector3.back; }				//앞
					else if(dir == 1){vDir = Vector3.right; }		//오른쪽
					else if(dir == 2){vDir = Vector3.left; }		//왼쪽
					// The chosen direction index is kept in SaveConfusionDirection.
					SaveConfusionDirection = dir;
					Vector3 vTargetPosition = Vector3.zero;
					bool bInWay = false;
					// Probes local offsets from 10 units down to 1 along the chosen direction,
					// casting down from one unit above each point. It stops at the farthest point
					// whose ray hits a MAP_COLLIDER-tagged object; if none hits, the target is the
					// last point probed, 1 unit away.
					for(int ttt=10; ttt>0; ttt--)
					{
						vTargetPosition = CurrentTransform.TransformPoint(vDir*(float)ttt);
						RaycastHit[] InfoList = Physics.RaycastAll( vTargetPosition + Vector3.up , Vector3.down*2.0f);
						for(int j=0; j<InfoList.Length; j++)
						{
							if(InfoList[j].transform.tag.Equals("MAP_COLLIDER"))
							{
								bInWay = true;
								break;
							}
						}
						if(bInWay)
							break;
					}
					
					// The destination is set even when no probe hit the map.
					pNavMesh.SetDestination(vTargetPosition);
					SetAnimation(WALK_DATA, ActionState.WALK);
				}
			}
			break;
			
		// State 1 keeps walking until 0.5 seconds pass, then goes back to idle, resets the agent
		// and returns to state 0.
		case 1:
			{
				if(TargetData.BuffTicStartTime >= 0.5f)
				{
					ConfusionMoveState = 0;
					TargetData.BuffTicStartTime = 0.0f;
					SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
					resetNavMesh();
				}
				else
				{
					// SetAnimation is called again on every frame of the walking phase.
					SetAnimation(WALK_DATA, ActionState.WALK);
				}
			}
			break;
		}
	}
}
