/*
 * Exposes four inspector fields for a buff; both Awake and SetSkill have empty bodies.
 */
using UnityEngine;

public class SwordBuffSkill : MonoBehaviour {
	
	public GameObject BuffEffectName;
	public string BuffTargetName;
	public float	BuffStartTime;
	public float	BuffContinueTime;
	
	void Awake()
	{
	}
	
	public void SetSkill()
	{
	}
}
