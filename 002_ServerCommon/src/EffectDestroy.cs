/*
 * Removes a short-lived effect object DestroyTime seconds after Awake, or as soon as it is
 * disabled, unless SetDontDestroy ran first; Awake also raises the renderer material's render
 * queue by RenderQueue.
 */
using UnityEngine;
using System.Collections;

public class EffectDestroy : MonoBehaviour {
	
	public float DestroyTime = 0.5f;
	
	public int RenderQueue = 1;

    private bool IsDontDestroy;
    void Awake()
    {
        if (transform.renderer != null)
        {
            transform.renderer.material.renderQueue += RenderQueue;
        }
        StartCoroutine(checkAlive());
    }

    void OnDisable()
    {
        if (!IsDontDestroy)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator checkAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(DestroyTime);
            if (!IsDontDestroy)
            {
				if(gameObject != null)
				{
                	Destroy(gameObject);
				}
            }
            // The loop body runs once, so the check is made a single time.
            break;
        }
    }

    public void SetDontDestroy()
    {
        IsDontDestroy = true;
    }
}
