/*
 * Animates a chain effect by stretching its local z scale to size: it grows toward a target, then
 * shrinks, and the object is destroyed DestoryTime seconds after Start.
 */
using UnityEngine;

public class ChainObject : MonoBehaviour
{
	public GameObject ChainHead;

	private float size = 0f;
	Transform Target = null;
	
	private byte State = 0; 
	private float EffectTime;
	
	public float TargetTime = 0.4f;
	public float DestoryTime = 1.0f;
	public float EffectSpeed = 20.0f;

	void Start()
	{
		EffectTime = Time.time;
	}

    void Update()
    {
		if((Time.time - EffectTime) > DestoryTime)
		{
			Destroy(gameObject);
		}
		
		if(Target != null)
		{
			if((Time.time - EffectTime) > TargetTime)
			{
				State = 2;
			}
			
			float distance = Vector3.Distance(ChainHead.transform.position, Target.position);
			
			// Growth stops at state 1, when the head comes within 2 units, after one extra 5x
			// step; with EffectSpeed 20 and a 0.02 s frame, that step is 2 units. Shrinking at
			// 1.5x speed begins once TargetTime has passed.
			if(distance < 2.0f && State == 0)
			{
				State = 1;
				size += EffectSpeed * Time.deltaTime * 5;
			}
			else if(State == 0)
			{
				size += EffectSpeed * Time.deltaTime;
			}
		}
		else
		{
			if((Time.time - EffectTime) < 0.2f)
			{
				size += EffectSpeed * Time.deltaTime * 0.5f;
			}
			else
			{
				State = 2;
			}
		}
		
		if(State == 2 && size >= 0)
		{
			size -= EffectSpeed * Time.deltaTime * 1.5f;
		}
		
		if(size < 0)
		{
			size = 0;
		}
		
		transform.localScale = new Vector3(0.3f, 0.3f, size);
    }
	
	public void SetTarget(Transform obj)
	{
		Target = obj;
	}
}
