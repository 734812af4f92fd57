/*
 * Destroys its GameObject DestroyTime seconds after Awake, 0.5 by default, or immediately when it
 * is disabled, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class ObjectDestroy : MonoBehaviour
{
    public float DestroyTime = 0.5f;

    void Awake()
    {
        StartCoroutine(checkAlive());
    }
    void OnDisable()
    {
        Destroy(gameObject);
    }

    IEnumerator checkAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(DestroyTime);
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
            break;
        }
    }
}
