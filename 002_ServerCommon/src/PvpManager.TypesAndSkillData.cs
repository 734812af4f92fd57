/*
 * Builds the PVP battle statistics rows and turns skill table entries into per-player skill data,
 * and also drives per-frame recovery and the timer label. StatisticsHeroInfo takes a hero's UI row
 * and a flat list of figures in which each even position holds a team total and the next odd
 * position that hero's own value. SetInfo caches the UI parts first, and then SetGauge and
 * InitStatistics read that list. BattleInfoStatisticsState values 1 to 3 select a pair in the
 * list. SetSecondaryData and SetPrimaryAndPrimary2Data look up skill indexes in the hero skill
 * tables and either fill or reset the matching skill data inside PlayersData, while
 * CheckNaturalRecoveryChargeBP walks both teams once the match has started.
 */
using UnityEngine;
using ServerCommon.DataTables;
using System.Collections.Generic;
using Soccer;
using System;
using ServerCommon;

public partial class PvpManager : MonoBehaviour
{
	/// <summary>
	/// One hero's row in the statistics panel, holding cached UI widgets and that hero's figures
	/// taken from the damage list.
	/// </summary>
	private class StatisticsHeroInfo
	{
		/// <summary>
		/// Layout of the damage list: an even position holds the team total and the following odd
		/// position holds the hero's own value for the same measure, and InitStatistics and
		/// SetGauge both rely on this pairing.
		/// </summary>
		public enum DamageType
		{
			TeamsDeliverDamage	= 0,
			DeliverDamage		= 1,
			TeamsReceiveDamage	= 2,
			ReceiveDamage		= 3,
			TeamsDeliverHeal	= 4,
			DeliverHeal			= 5,
		}

		public GameObject	Obj;
		public UITexture	HeroIcon;
		public UILabel		RankLabel;
		public UILabel		HeroName;
		public UIProgressBar PointValueProgress;
		public float		DeliverDamage;
		public float		ReceiveDamage;
		public float		DeliverHeal;
		public float 		TeamSlotIdx;
		public float		CurTypeValue;																// 단지 텍스트에만 출력하기 위해 보관하는 변수.. 실제 all teams damage 수치를 대하는 만큼 계산에 갖고 있으면 안됨..

		/// <summary>
		/// Private copy of the list passed to SetInfo, so later changes to the caller's list do not
		/// move these gauges.
		/// </summary>
		private List<float> DamageList;

		/// <summary>
		/// Must run before SetGauge or InitStatistics, because both read DamageList and
		/// PointValueProgress, which are assigned here. _Obj needs children named icon, rank, name
		/// and gauge, and icon needs a child named black, since every lookup result is used without
		/// a null check.
		/// </summary>
		public void SetInfo( GameObject _Obj, List<float> _DamageList, PvpAction _Action, int _SlotIdx )
		{
			Obj				 = _Obj;
			Transform objTrans = _Obj.transform;

			// 영웅 정보
			HeroIcon			= objTrans.FindChild("icon").GetComponent<UITexture>();
			// HP is cast to int before the test, so a hero with 0.5 HP left counts as dead and
			// gets the black overlay.
			if (((int)_Action.pLeaderData.CurrentHP) <= 0)			// 죽었으면
			{
				HeroIcon.transform.FindChild("black").gameObject.SetActive(true);
			}
			HeroBases data		= TableManagerCS.instance.HeroTable.FindHeroBase(_Action.pLeaderData.Index);
			string HeroCostumeIcon = ManagerCS.instance.GetHeroCostumeIcon(data.uidx, _Action.CostumeIdx, 0);

			HeroIcon.mainTexture = (UnityEngine.Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroCostumeIcon);

			RankLabel			= objTrans.FindChild("rank").GetComponent<UILabel>();
			HeroName			= objTrans.FindChild("name").GetComponent<UILabel>();
			HeroName.text		= data.heroname;
			PointValueProgress	= objTrans.FindChild("gauge").GetComponent<UIProgressBar>();
		
			// 오리지널 데이터 전체를 보관한다.
			DamageList			= new List<float>(_DamageList);
			TeamSlotIdx			= _SlotIdx;

			// SetGauge only colours and fills the bar here, and the per-type fields are filled by
			// InitStatistics right after it.
			SetGauge(BattleInfoStatisticsState.Deliver_Damage);											// 초기화 셋팅은 상대 가한 데미지로...

			InitStatistics();																			// 데이터 목록에서 각 데미지 셋팅
		}

		// 개별 다른 게이지임.. 리스트 홀수 짝수마다 다른 게이지...
		// 게이지 계산은 약간... 팀총합과 팀개별으로 계산해야함..
		public void InitStatistics()
		{
			// Counts the odd positions, so index 1, 2 and 3 map to positions 1, 3 and 5:
			// DeliverDamage takes DamageList[1], ReceiveDamage DamageList[3] and DeliverHeal
			// DamageList[5]. Each value is truncated to a whole number first, so 123.8 becomes
			// 123. Positions past 5 give an index with no case and are ignored, and a shorter list
			// leaves the later fields at their previous values.
			int index =0;

			for (int i = 0; i < DamageList.Count; ++i)
			{
				int Count = i %2;
				if (Count == 1)
				{
					index ++;
					switch((BattleInfoStatisticsState)index)
					{
						case BattleInfoStatisticsState.Deliver_Damage:
							{
								DeliverDamage = (int)DamageList[i];
							}
							break;

						case BattleInfoStatisticsState.Receive_Damage:
							{
								ReceiveDamage = (int)DamageList[i];
							}
							break;
						case BattleInfoStatisticsState.Deliver_Heal:
							{
								DeliverHeal = (int)DamageList[i];
							}
							break;

					}
				}
			}

		}

		/// <summary>
		/// Colours the fill by type, then sets the bar to the hero's share of the team total for
		/// that type and writes the raw value and the percentage to the damage and percent labels.
		/// </summary>
		public void SetGauge( BattleInfoStatisticsState _Statistics )
		{
			UISprite fillSpr = PointValueProgress.transform.FindChild("Sprite").GetComponent<UISprite>();
			// Statistics에 따른 게이지와 텍스트 셋팅
			switch(_Statistics )
			{
				case BattleInfoStatisticsState.Deliver_Damage:
					fillSpr.color = DefineClass.getColor((byte)219, (byte)53, (byte)53, (byte)255 ) ; 
					break;

				case BattleInfoStatisticsState.Receive_Damage:
					fillSpr.color = DefineClass.getColor((byte)50, (byte)111, (byte)229, (byte)255 ) ; 
					break;

				case BattleInfoStatisticsState.Deliver_Heal:
					fillSpr.color = DefineClass.getColor((byte)114, (byte)221, (byte)24, (byte)255 ) ; 
					break;
			}

			for (int i = 0; i < DamageList.Count; ++i)
			{
				// i / type equals 1 for i from type up to 2*type-1. Deliver_Damage (1) visits only
				// i=1, Receive_Damage (2) visits i=2 and 3, and Deliver_Heal (3) visits i=3, 4 and
				// 5. Each visit overwrites the bar and labels, so the last index wins: 1, 3 or 5,
				// divided by the team total just before it. A list too short to reach these
				// indexes leaves the bar unchanged.
				if (i / (int)_Statistics == 1)			// Statistics과 DamageList의 개별로 인덱스 구하기 위해.. 정확한 구분이 필요..
				{
					if ((DamageList[i-1] > 0) )
					{
						// Example: a team total of 1000 and a hero value of 250 give a bar of
						// 0.25, a damage label of 250 and a percent label of 25.0%.
						double ratio = DamageList[i] / DamageList[i-1];							// 프로그래스바 갯수는 상대 팀들이 가한 특정 데미지의 총량..
						PointValueProgress.value = (float)ratio;
						CurTypeValue = DamageList[i];
						PointValueProgress.transform.FindChild("damage").GetComponent<UILabel>().text	 = ((int)CurTypeValue).ToString();
						ratio = System.Math.Round(ratio*100,1);
						PointValueProgress.transform.FindChild("percent").GetComponent<UILabel>().text	= string.Format("{0:f1}%",ratio) ;
					}
					else
					{
						// A team total of zero or less skips the division and shows an empty bar
						// and 0.0%, while still printing the hero's raw value.
						float ratio = 0.0f;
						PointValueProgress.value = ratio;
						CurTypeValue = DamageList[i];
						PointValueProgress.transform.FindChild("damage").GetComponent<UILabel>().text	 = ((int)CurTypeValue).ToString();
						PointValueProgress.transform.FindChild("percent").GetComponent<UILabel>().text	= string.Format("{0:f1}%",(int)ratio) ;
					}
				}
			}
		}
	}
	

	public class LoadCharacter
	{
		/// <summary>
		/// Both lists are created with the instance, so callers can add to them without first
		/// assigning them.
		/// </summary>
		public List< GameObject > list_Prefab = new List< GameObject >();
		public List< GameObject > list_Resource = new List< GameObject >();
	}

	/// <summary>
	/// Values 1 to 3 also serve as the pair number in StatisticsHeroInfo's damage list, and None
	/// has no colour or pair.
	/// </summary>
	private enum BattleInfoStatisticsState
	{
		None		= 0,
		Deliver_Damage = 1,
		Receive_Damage = 2,
		Deliver_Heal = 3,
	}

	private enum BattleInfoStatisticsStateTeamInfo
	{
		None		= 0,
		MyTeam = 1,
		EnemyTeam = 2,
	}
	
	/// <summary>
	/// 스킬 테이블로 세컨 버프 셋팅.
	/// </summary>
	/// <param name="_Abilities">Abilities.</param>
	/// <param name="_PlayersData">Players data.</param>
	void SetSecondaryData(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
	{
		// Filled by the table lookup through ref parameters; they start null, so any that the
		// lookup leaves unset count as absent below.
		SkillDesc __thisSkillDesc	= null;
		SkillOptionDesc __OptionDesc1 = null;
		SkillOptionDesc __OptionDesc2 = null;

		// An index of zero means no secondary skill, and the data is cleared without a table
		// lookup.
		if( _Abilities.skillsecondary == 0)							// 세컨드스킬 인덱스가 없으면
		{
			_PlayersData.SecondarySkillData.ResetSecondaryData(); 																	// 세컨셋팅 리셋
		}
		else
		{
			bool Secondary_Buff = TableManagerCS.instance.SkillSecondaryHeroTable.Find( _Abilities.skillsecondary , ref __thisSkillDesc, ref __OptionDesc1,ref __OptionDesc2 );
			#region  ==================스킬 테이블에서 버프 타입 설정. ================올바른 인덱스가 SecondBuff테이블에 설정된 경우===================
			if(Secondary_Buff == true)
			{
				#region ======일단 디버프 타입없이 초기화=====
				// 일단 디버프 타입, PlayersData 초기화
				_PlayersData.SecondarySkillData.BuffType1 = BUFF_TYPE.NONE_TYPE;								// 디버프 타입 1
				_PlayersData.SecondarySkillData.BuffType2 = BUFF_TYPE.NONE_TYPE; 								// 디버프 타입 2
				#endregion 

				#region ======테이블에 설정된 버프만  타입 설정. ====
				// 디버프 타입 1
				if ( __OptionDesc1 != null )
				{
					// Each option's idx is cast straight to BUFF_TYPE, and because both types were
					// set to NONE_TYPE just above, a missing option leaves NONE_TYPE instead of an
					// older buff.
					_PlayersData.SecondarySkillData.BuffType1 = (BUFF_TYPE)__OptionDesc1.idx ; 
					Debug.Log("SecondarySkillData Number 1 =" + __OptionDesc1.idx);
				}
				// 디버프 타입2
				if ( __OptionDesc2 != null  )
				{
					_PlayersData.SecondarySkillData.BuffType2 = (BUFF_TYPE)__OptionDesc2.idx  ;
					Debug.Log("SecondarySkillData Number 2 =" + __OptionDesc2.idx);
				}
				#endregion =======버프타입 셋팅 종료

				#region ====버프 인덱스 설정.
				// Without a skill description, BuffIndex and the stored description keep whatever
				// they held before this call.
				if ( __thisSkillDesc != null )
				{
					_PlayersData.SecondarySkillData.BuffIndex = (BUFF_TYPE)__thisSkillDesc.Skillidx ;
					_PlayersData.SecondarySkillData.SetSkillDesc( __thisSkillDesc );
				}
				#endregion
			}
			#endregion==================스킬 테이블에서 버프 리셋. ===============올바른 인덱스가 SecondBuff테이블에 없는 경우=================
			else {
				// An index the table does not know is treated the same as zero and resets the
				// data.
				_PlayersData.SecondarySkillData.ResetSecondaryData();
			}
		}

	}
	/// <summary>
	/// 스킬 테이블로 프라이어리버프 셋팅.
	/// </summary>
	/// <param name="_Abilities">Abilities.</param>
	/// <param name="_PlayersData">Players data.</param>
	void SetPrimaryAndPrimary2Data(CombatUnitAbilities _Abilities, ref PlayersData _PlayersData)
	{
		// These two locals are shared by the Primary and Primary2 lookups below.
		SkillDesc __thisSkillDesc	= null;
		SkillOptionDesc __OptionDesc1 = null;
		#region ===================PrimarySkillData 셋팅====================
		if(_Abilities.skillprimary == 0)
		{
			// 초기화.
			_PlayersData.PrimarySkillData.ResetPrimarySkillData();
		}
		else 														
		{
			// Same pattern as SetSecondaryData: zero or an unknown index resets the slot, and a
			// found index fills the skill type and description.
			bool Primary_Buff = TableManagerCS.instance.SkillPrimaryHeroTable.Find( _Abilities.skillprimary, ref __thisSkillDesc, ref __OptionDesc1 );
			#region  ==================스킬 테이블에서 버프 타입 설정. ================올바른 인덱스가 Primary 테이블에 설정된 경우===================
			if(Primary_Buff == true)
			{
				#region ==========스킬 타입 설정
				// 스킬 타입 설정	- 일단 특별 타입 없이 버프만
				
				if (__OptionDesc1 != null )
				{
					// Option idx 40 maps to an instant heal, 41 to a heal over time, and any other
					// idx to an attack skill. With no option row, SkillType is not touched and
					// keeps its earlier value.
					if ( __OptionDesc1.idx == 40 )
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
					}
					else if ( __OptionDesc1.idx == 41 )
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
					}
					else 
					{
						_PlayersData.PrimarySkillData.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
					}
				}
				#endregion
				#region ====버프 인덱스 설정.
				if ( __thisSkillDesc != null )
				{
					_PlayersData.PrimarySkillData.SetSkillDesc( __thisSkillDesc );
				}
				#endregion
			}
			#endregion==================스킬 테이블에서 버프 리셋. ===============올바른 인덱스가 Primary 테이블에 없는 경우=================
			else {
				_PlayersData.PrimarySkillData.ResetPrimarySkillData();
			}

		}
		#endregion
		#region ===================PrimarySkillData2 셋팅====================
		if(_Abilities.skillprimary2 == 0)
		{
			// 초기화.
			_PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
		}
		else 														
		{
			// Primary2 uses its own table and its own reset method, but the same option mapping as
			// the first slot.
			bool Primary_Buff = TableManagerCS.instance.SkillPrimaryHeroTable2.Find( _Abilities.skillprimary2, ref __thisSkillDesc, ref __OptionDesc1 );
			#region  ==================스킬 테이블에서 버프 타입 설정. ================올바른 인덱스가 Primary 테이블에 설정된 경우===================
			if(Primary_Buff == true)
			{
				#region ==========스킬 타입 설정
				// 스킬 타입 설정	- 일단 특별 타입 없이 버프만
				if( __OptionDesc1 != null )
				{
					if ( __OptionDesc1.idx == 40 )
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
					}
					else if ( __OptionDesc1.idx == 41 )
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.TICK_HEAL_TYPE;
					}
					else
					{
						_PlayersData.PrimarySkillData2.SkillType = SKILL_TYPE.ATTACK_SKILL_TYPE;
					}
				}
				#endregion
				#region ====버프 인덱스 설정.
				if ( __thisSkillDesc != null )
				{
					_PlayersData.PrimarySkillData2.SetSkillDesc( __thisSkillDesc );
				}
				#endregion
			}
			#endregion==================스킬 테이블에서 버프 리셋. ===============올바른 인덱스가 Primary 테이블에 없는 경우=================
			else {
				_PlayersData.PrimarySkillData2.ResetPrimarySkillData2();
			}
			
		}
		#endregion
	}

	// 영웅이 죽었을 때 리젠 타임 카운트
	void CheckNaturalRecoveryChargeBP()
	{
		// **** 팀전 영웅 죽을 때 리젠 게이지 설정.
		
		if ( IsStart == false )
			return;
		
		// Nothing runs before the match starts. Each occupied slot in both teams either has its
		// awaken battle points reset while its hero is dead, or advances its natural recovery
		// charge while alive.
		PvpAction _PvpAction = null;
		
		// 내 팀
		for( int ii = 0 ; ii < MyTeam.Length ; ii++ )
		{
			
			if (MyTeam[ii] == null)
				continue;
			
			_PvpAction = MyTeam[ii].GetComponent<PvpAction>();
			
			if ( _PvpAction.IsHeroDeath )
			{
				// 고유 비기 리젠 초기화.
				if ( _PvpAction.pLeaderData.PrimarySkillData2 != null  )
					_PvpAction.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();			// 영웅 죽을 때 각성비기 데이터 리젠 초기화.
				// Only the own-team loop turns off the awaken skill button effect, using the array
				// slot ii as the slot number.
				DeActiveAwakenPrimary2SkillBtnEff( ii );
			}
			else
			{
				if ( _PvpAction != null )
				{
					_PvpAction.UpdateNaturalRecoveryChargeBP();
				}
			}
		}

		_PvpAction = null;
		
		// 상대 팀
		for( int ii = 0 ; ii < EnemyTeam.Length ; ii++ )
		{
			
			if (EnemyTeam[ii] == null)
				continue;
			
			_PvpAction = EnemyTeam[ii].GetComponent<PvpAction>();
			
			// Mirrors the own-team loop except that no button effect is changed.
			if ( _PvpAction.IsHeroDeath )
			{
				// 고유 비기 리젠 초기화.
				if ( _PvpAction.pLeaderData.PrimarySkillData2 != null  )
					_PvpAction.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();			// 영웅 죽을 때 각성비기 데이터 리젠 초기화.
			}
			else
			{
				if ( _PvpAction != null )
				{
					_PvpAction.UpdateNaturalRecoveryChargeBP();
				}
			}
		}
		
	}

	private void SetTimerText()
	{
		// PvpStartTime is truncated to whole seconds, so 90.7 becomes 90. Because TotalSeconds is
		// printed, the label shows plain seconds such as "90" rather than minutes and seconds.
		TimeSpan ts = new TimeSpan(0, 0, (int)(float)PvpStartTime);
		UILabel TimeText = InGamePanel.transform.FindChild("anchor/Timer").GetComponent<UILabel>();
		TimeText.text = ts.TotalSeconds.ToString();

		// The label colour is set back to white on every call.
		TimeText.color = Color.white;
}
}
