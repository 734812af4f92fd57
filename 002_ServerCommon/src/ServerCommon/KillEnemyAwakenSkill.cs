/*
 * Unity component that stores a flag, a maximum percent and time, a current percent, a start time
 * and an effect object. Init clears all of them. ResetData keeps the maxima set through SetMaxData
 * and destroys the effect object.
 */
using UnityEngine;

namespace ServerCommon
{
	namespace DataTables
	{
		public class KillEnemyAwakenSkill : MonoBehaviour
		{
			public bool IsKillEnemyAwakenSkill = false;
			public float KillEnemyAwakenSkillMaxPersent = 0;
			public float KillEnemyAwakenSkillMaxTime = 0;
			
			public float KillEnemyAwakenSkillNowPersent = 0;
			public float KillEnemyAwakenSkillStartTime = 0;
			public GameObject KillEnemyAwakenSkillEffectObject = null;
			
			public void Init()
			{
				IsKillEnemyAwakenSkill = false;
				KillEnemyAwakenSkillNowPersent = 0;
				KillEnemyAwakenSkillMaxPersent = 0;
				KillEnemyAwakenSkillMaxTime = 0;
				KillEnemyAwakenSkillStartTime = 0;
				KillEnemyAwakenSkillEffectObject = null;
			}
			
			public void SetMaxData( float MaxPersent, float MaxTime )
			{
				KillEnemyAwakenSkillMaxPersent = MaxPersent;
				KillEnemyAwakenSkillMaxTime = MaxTime;
			}
			
			public void ResetData()
			{
				IsKillEnemyAwakenSkill = false;
				KillEnemyAwakenSkillNowPersent = 0;
				KillEnemyAwakenSkillStartTime = 0;
				
				if( KillEnemyAwakenSkillEffectObject != null )
				{
					// Unparenting first takes the object out of its parent's hierarchy right away,
					// since Destroy only removes it at the end of the frame.
					KillEnemyAwakenSkillEffectObject.transform.parent = null;
					Destroy( KillEnemyAwakenSkillEffectObject );
				}
			}
		}
	}
}
