/*
 * Times out a spawned effect. Start raises the material render queue by iRenderQueue and starts a
 * coroutine that adds up 0.1-second waits until fDestroyTime is reached, then hides the object for
 * pooling or destroys it. Reset turns it back on and restarts that timer.
 */
using UnityEngine;
using System.Collections;

public class EffectDestroy2 : MonoBehaviour {
	
	[SerializeField] private float	fDestroyTime = 10f;								// 이펙트 제거 시간
	
	private float	fCheckCycle = 0.1f;										//체크주기
	
	[SerializeField] private int		iRenderQueue = 1;									
	
	private bool	bMemoryPoolMode = true;
	
	// Use this for initialization
	void Start () 
	{
		if(transform.renderer != null)
		{
			transform.renderer.material.renderQueue += iRenderQueue;	
		}
		
		StartCoroutine("DestoryEffect");
	}
	
	public void SetDestroyTime(float destoryTime)	{
		fDestroyTime = destoryTime;
	}
	
	public void Reset(float destroyTime)
	{
		gameObject.SetActive(true);
		// The running countdown is stopped first so two timers never run at once.
		StopCoroutine("DestoryEffect");
		SetDestroyTime(destroyTime);
		StartCoroutine("DestoryEffect");
	}
	
	IEnumerator DestoryEffect()
	{
		float	sumCycle = 0f;
		
		while(true)
		{
			if(sumCycle >= fDestroyTime)
			{
				if(bMemoryPoolMode)
				{
					gameObject.SetActive(false);
				}
				else
				{
					Destroy(gameObject);
				}
				break;
			}
			
			yield return new WaitForSeconds(fCheckCycle);
			sumCycle += fCheckCycle;			
		}
	}
}
