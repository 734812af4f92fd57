using System;

namespace ServerCommon.RoomContents
{
	public enum ActType
	{
		/// <summary>
		/// Implicit 0 to 5; the enemy skill starts at 10001 to keep clear of player actions.
		/// </summary>
		CommonAttack	,	// 통상 공격
		ActiveSkill		,	// 액티브 스킬
		BossRaidSkill	,	// 보스레이드 다중 소환 스킬
		UsingItem		,	// 아이템 사용
		AwakeningSkill	,	// 각성 스킬

		ActiveSkill2	,	// 액티브 스킬2
		Enemy_Skill = 10001, //	적의 스킬 1
		NONE = 20000,
	}

	/// <summary>
	///  대미지 정보에 대한 세부 정보를 위한 Enum
	/// </summary>
	public enum DamageAdditionalType
	{
		/// <summary>
		/// Normal is the default 0.
		/// </summary>
		Normal,			//보통
		Critical,		//치명타
		Shock,		//쇼크
		StoneDamage,	//석화
	}

	/// <summary>
	/// 어떠한 스킬인지 특수한 효과를 표현하기 위한 Flag
	/// </summary>
	public enum DamageFlag
	{
		/// <summary>
		/// Values are powers of two, so further flags need 4, 8 and so on if the flags are
		/// combined.
		/// </summary>
		BF_IgnoreDefence = 1,	// 방어력 무시
		BF_Stone = 2,	//스톤
	}


}
