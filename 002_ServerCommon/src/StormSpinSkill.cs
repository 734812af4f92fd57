/*
 * Moves the owning creature during a skill. SetSkill must run first: it reads the root object's
 * tag to pick a creature type and caches that type's action component. It also sets the duration
 * to the animation length minus 0.46 seconds, unless SetSkillTime overrides it. While active,
 * Update calls the cached component's move method each frame with SkillMoveSpeed until the
 * duration has passed. Types that match no branch are never moved.
 */
using UnityEngine;

public class StormSpinSkill : MonoBehaviour {
	
	public float SkillMoveSpeed = 5.0f;
	
	/// <summary>
	/// Gate for Update, set by SetSkill and cleared when the duration runs out.
	/// </summary>
	private bool isSetSkill;
	
	private LeaderAction pLeaderAction;
	private SupporterAction pSupporterAction;
	private MonsterAction pMonsterAction;
	private PvpAction pPvpAction;
    private RealTimeArenaAction pRTAAction;
	
	private float StartTime;
	private float SkillTime;
	
	private CREATURE_TYPE ObjectType;
	
	/// <summary>
	/// When set, SetSkillTime replaces the duration taken from the animation.
	/// </summary>
	public bool isSkillTimeUse;
	public float SetSkillTime;
	
	/// <summary>
	/// Only affects the MY type, where it chooses SetTarget_Move instead of UpdateTargetSkillMove.
	/// </summary>
	public bool bDeControl = false;
	
	void Awake()
	{
		isSetSkill = false;
	}
	
	void Update ()
	{
		if(isSetSkill != true)
			return;
		// The flag is cleared but this frame still moves once; the next Update returns early.
		if(Time.time - StartTime > SkillTime)
		{
			isSetSkill = false;
		}
		
		if(ObjectType == CREATURE_TYPE.MY)
		{
			// Only the MY branch checks for a null nav mesh; the other branches read enabled
			// directly.
			if(pLeaderAction.GetNavMesh() == null)
				return;
			
			if(pLeaderAction.GetNavMesh().enabled == false)
				return;
			
			if(bDeControl)
				pLeaderAction.SetTarget_Move(SkillMoveSpeed);
			else
				pLeaderAction.UpdateTargetSkillMove(SkillMoveSpeed);
		}
		else if(ObjectType ==  CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE)
		{
			if(pSupporterAction.GetNaviMesh().enabled == false)
				return;
			
			pSupporterAction.UpdateTargetSkillMove(SkillMoveSpeed);
		}
        else if (ObjectType == CREATURE_TYPE.MONSTER_TYPE)
		{
			if(pMonsterAction.GetNavMesh().enabled == false)
				return;
			
			pMonsterAction.UpdateTargetSkillMove(SkillMoveSpeed);
		}
		else if (ObjectType == CREATURE_TYPE.PVP_MYTEAM || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			if(pPvpAction.GetNavMesh().enabled == false)
				return;
			
			pPvpAction.SetTarget_Move(SkillMoveSpeed);
		}
        else if (ObjectType == CREATURE_TYPE.RTA_MYTEAM || ObjectType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            if (pRTAAction.GetNavMesh().enabled == false)
                return;

            pRTAAction.SetTarget_Move(SkillMoveSpeed);
        }
	}
	
	/// <summary>
	/// 스킬 동작(Particle) 호출
	/// </summary>
	public void SetSkill()
	{
		isSetSkill = true;
		StartTime = Time.time;
		
		Transform RootObject = transform.root;
		
		// The root's tag decides which action component is fetched and which branch Update takes.
		ObjectType = ManagerCS.instance.getObjectType(RootObject.tag);
		
		if(ObjectType == CREATURE_TYPE.MY )
		{
			pLeaderAction = RootObject.GetComponent<LeaderAction>();
			// An animation length of 1.5 seconds gives a move duration of 1.04 seconds.
			SkillTime = pLeaderAction.GetAnimationLength() - 0.46f;
		}
		else if(ObjectType == CREATURE_TYPE.SUPPORTER_TYPE || ObjectType == CREATURE_TYPE.PET_TYPE)
		{
			pSupporterAction = RootObject.GetComponent<SupporterAction>();
			SkillTime = pSupporterAction.GetAnimationLength() - 0.46f;
		}
		else if(ObjectType == CREATURE_TYPE.MONSTER_TYPE)
		{
			pMonsterAction = RootObject.GetComponent<MonsterAction>();
			SkillTime = pMonsterAction.GetAnimationLength() - 0.46f;
		}
		else if(ObjectType == CREATURE_TYPE.PVP_MYTEAM  || ObjectType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			pPvpAction = RootObject.GetComponent<PvpAction>();
			SkillTime = pPvpAction.GetAnimationLength() - 0.46f;
		}
        else if (ObjectType == CREATURE_TYPE.RTA_MYTEAM || ObjectType == CREATURE_TYPE.RTA_ENEMYTEAM)
        {
            pRTAAction = RootObject.GetComponent<RealTimeArenaAction>();
            SkillTime = pRTAAction.GetAnimationLength() - 0.46f;
        }
		
		if(isSkillTimeUse)
		{
			// The override replaces the computed time, but the action component is still fetched
			// above for Update to use.
			SkillTime = SetSkillTime;
		}
		
	}
}
