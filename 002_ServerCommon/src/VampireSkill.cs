/*
 * Spawns a ring of ChildObject copies around the parent monster once per SetSkill. The next Update
 * places ChildNumber copies evenly around the monster at Height and ChildDistance, turns each
 * toward the root and sets up its EffectAction as a missile tied to the monster. It then clears
 * the flag.
 */
using UnityEngine;

public class VampireSkill : MonoBehaviour {

    // 몬스터 스킬 생성용 변수	
    public GameObject   ChildObject;
    public float        Height;
    public float        ChildDistance;
    public float        StartDelayTime;
    public float        MoveSpeed       = 1.0f;
    public int          ChildNumber     = 0;
    public float        StopPower    = 0;                
	
    private bool IsSetSkill;

    private Transform RootTransform;

    void Awake () 
    {
        IsSetSkill = false;
        // Needs a MonsterAction on this object or a parent, and keeps that object's transform as
        // the ring centre.
        RootTransform = this.gameObject.GetComponentInParent<MonsterAction>().transform;

    }

    void Update () 
    {
        if(IsSetSkill == false)
            return;	
		
		GameObject BasicObject = null;
		EffectAction BasicAction = null;
		
        //몬스터 스킬 발동용 변수
        float PerNum = 360f / ChildNumber;

        for (int i = 0; i < ChildNumber; i++)
        {
			BasicObject = Instantiate(ChildObject) as GameObject;
            BasicObject.transform.rotation = RootTransform.rotation;
			

            BasicObject.transform.Rotate(0, PerNum * i, 0);
            BasicObject.transform.position = RootTransform.position + new Vector3(0,Height,0);
            
            // The rotation is applied first, so this moves each copy outward along its own rotated
            // forward direction.
            BasicObject.transform.Translate(Vector3.forward * ChildDistance);
            

            BasicObject.transform.LookAt(this.transform.root);
			
			
			BasicAction = BasicObject.GetComponent<EffectAction>();
			
			if(BasicAction != null)
			{
                BasicAction.setEffectAction(5.0f, false);
                BasicAction.setEffectMissile(RootTransform.gameObject, StartDelayTime, MoveSpeed, StopPower, false);
			}			
        }

        // Cleared after one pass, so each SetSkill spawns exactly one ring.
        IsSetSkill = false;

    }

    public void SetSkill()
    {
        IsSetSkill = true;
    }

}
