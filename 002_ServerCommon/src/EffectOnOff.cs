/*
 * Ties a particle effect's emission to whether its owning character's animation object is active.
 * Start hides the effect unless a BattleManager or PVPManager object exists. A coroutine then
 * waits half a second, finds the parent CharacterController, and maps its tag to ParentType along
 * with the matching action component. Only after that does Update run, copying the animation
 * object's active state into enableEmission every frame.
 */
using UnityEngine;
using System.Collections;

public class EffectOnOff : MonoBehaviour {
	private GameObject EffectObject;
	private Transform ParentTransform;
	
	/// <summary>
	/// 1 means leader or phantom, 2 supporter or pet, 3 monster, 4 either PVP team; 0 covers other
	/// tags, which Update ignores.
	/// </summary>
	private int ParentType;
	private bool IsStart;
	private LeaderAction pLeaderAction;
	private SupporterAction pSupporterAction;
	private MonsterAction pMonsterAction;
	private PvpAction pPvpAction;
	
	// Use this for initialization
	void Start () 
	{
		IsStart = false;
		EffectObject = this.gameObject;
		
		// Without a particle system there is nothing to toggle, so the object is switched off.
		if(EffectObject.particleSystem == null)
		{
			EffectObject.SetActive(false);
			return;
		}
				
		if(GameObject.Find("BattleManager") || GameObject.Find("PVPManager"))
		{
			// The renderer stays off until the coroutine finds an owner, so nothing shows during
			// the wait.
			EffectObject.particleSystem.renderer.enabled = false;
			StartCoroutine(CorutineCharType());
		}
		else
		{
			EffectObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(IsStart == false)
			return;
		
		if(ParentType == 1)
		{
			if(pLeaderAction != null)
				EffectObject.particleSystem.enableEmission = pLeaderAction.AnimationObject.activeInHierarchy;
		}
		else if(ParentType == 2)
		{
			if(pSupporterAction != null)
				EffectObject.particleSystem.enableEmission = pSupporterAction.AnimationObject.activeInHierarchy;
		}
		else if(ParentType == 3)
		{
			if(pMonsterAction != null)
			{
				// A monster with no animation object gets its emission turned off instead of left
				// as it was.
				if(pMonsterAction.AnimationObject != null)
					EffectObject.particleSystem.enableEmission = pMonsterAction.AnimationObject.activeInHierarchy;
				else
					EffectObject.particleSystem.enableEmission = false;
			}
		}
		else if(ParentType == 4)
		{
			if(pPvpAction != null)
				EffectObject.particleSystem.enableEmission = pPvpAction.AnimationObject.activeInHierarchy;
		}
	}
	
	IEnumerator CorutineCharType()
	{
		yield return new WaitForSeconds(0.5f);
		
		// With no CharacterController the coroutine stops while IsStart is false, leaving the
		// renderer hidden and Update idle.
		CharacterController _temp = this.gameObject.GetComponentInParent<CharacterController>();
		if(_temp == null)
			yield break;

		ParentTransform = _temp.transform;
			
		if(ParentTransform == null)
			yield break;
		
		if(ParentTransform.tag.Equals("LEADER"))
		{
			ParentType = 1;
			pLeaderAction = ParentTransform.GetComponent<LeaderAction>();
			
			// A leader in lobby mode gets the effect switched off entirely.
			if(pLeaderAction.GetLobbyMode())
			{
				IsStart = false;
				EffectObject.SetActive(false);
				yield break;
			}
		}
		else if(ParentTransform.tag.Equals("SUPPORTER"))
		{
			ParentType = 2;
			pSupporterAction = ParentTransform.GetComponent<SupporterAction>();
		}
		else if(ParentTransform.tag.Equals("MONSTER"))
		{
			ParentType = 3;
			pMonsterAction = ParentTransform.GetComponent<MonsterAction>();
		}
		else if(ParentTransform.tag.Equals("PVP_MYTEAM") || ParentTransform.tag.Equals("PVP_ENEMYTEAM"))
		{
			ParentType = 4;
			pPvpAction = ParentTransform.GetComponent<PvpAction>();
		}
		else if(ParentTransform.tag.Equals("PHANTOM"))
		{
			ParentType = 1;
			pLeaderAction = ParentTransform.GetComponent<LeaderAction>();
		}
		else if(ParentTransform.tag.Equals("PET"))
		{
			ParentType = 2;
			pSupporterAction = ParentTransform.GetComponent<SupporterAction>();
		}
		else
		{
			ParentType = 0;
		}
		
		EffectObject.SetActive(true);		
		EffectObject.particleSystem.renderer.enabled = true;
		
		IsStart = true;
	}	
}
