/*
 * Keeps a buff effect at a fixed offset from the object it belongs to and plays its start, loop
 * and end animation clips in order. SetBuffEffectData starts it, and ReSetBuffEffectData asks it
 * to finish. Update then plays the end clip and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class EffectBuffAction : MonoBehaviour
{
    public AnimationClip StartAnimation;
    public AnimationClip LoopAnimation;
    public AnimationClip EndAnimation;

    GameObject BaseObject;
    Vector3 RePosition;

    int EffectState;
    bool IsEffectStart;
    bool IsEffectEnd;

    void Awake()
    {
        BaseObject = null;
        EffectState = 0;
        IsEffectStart = false;
        IsEffectEnd = false;
    }

    void Update()
    {        
        if (!IsEffectStart)
        {
            return;
        }

        // The offset is applied in world space on every frame, so the buff follows its base
        // object's position but not its rotation.
        if (BaseObject != null)
        {
            transform.position = BaseObject.transform.position + RePosition;
        }

        if (StartAnimation != null)
        {
            // 0 plays the start clip. 1 waits for it to end and then loops. 2 waits for the end
            // request and then plays the end clip. 3 waits for that clip to finish and then
            // destroys the object. LoopAnimation and EndAnimation are used whenever StartAnimation
            // is set.
            switch (EffectState)
            {
                case 0:
                    animation.Play(StartAnimation.name);
                    EffectState = 1;
                    break;
                case 1:
                    if (!animation.isPlaying)
                    {
                        animation.Play(LoopAnimation.name);
                        EffectState = 2;
                    }
                    break;
                case 2:
                    if (IsEffectEnd)
                    {
                        animation.Stop();
                        animation.Play(EndAnimation.name);
                        EffectState = 3;
                    }
                    break;
                case 3:
                    if (!animation.isPlaying)
                    {
                        transform.parent = null;
                        Destroy(gameObject);
                    }
                    break;
            }
        }
        else
        {
            // Without a start clip nothing is played, and the object is simply destroyed once the
            // end is requested.
            if (IsEffectEnd)
            {
                transform.parent = null;
                Destroy(gameObject);
            }
        }
    }

    public void SetBuffEffectData(GameObject _BaseObject, Vector3 _RePosition)
    {
        // Resetting the state means a repeated call starts again from the start clip.
        EffectState = 0;
        IsEffectStart = true;
        IsEffectEnd = false;   

        BaseObject = _BaseObject;
        RePosition = _RePosition;
    }

    public void ReSetBuffEffectData()
    {
        // This only sets a flag. Update performs the end on a later frame.
        IsEffectEnd = true;
    }

    IEnumerator checkAlive()
    {
        while (true)
        {
            Debug.Log("EffectAction");
            // 파티클 이펙트가 끝날때까지 대기 시간
            yield return new WaitForSeconds(0.5f);
            transform.parent = null;
            Destroy(gameObject);
            break;
        }
    }
}
