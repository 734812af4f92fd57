/*
 * Strips the "(Clone)" suffix from the object's name. One frame after Awake, it unloads the
 * textures of UITexture components on direct children of ReleaseTextureObj.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class TextureMemory : MonoBehaviour
{
    public Transform ReleaseTextureObj;

    private void Awake ()
    {
        StartCoroutine(SetImg());
    }

    public IEnumerator SetImg()
    {
        gameObject.name = gameObject.name.Replace("(Clone)",string.Empty);

        // Resumes on the next frame, so unloading happens after Awake, not during it.
        yield return null;

        // Only direct children are visited, not deeper descendants.
        for(int i = 0; i < ReleaseTextureObj.childCount; ++i)
        {
            Transform _trs = ReleaseTextureObj.GetChild(i);

            if(_trs != null)
            {
                UITexture texture = _trs.GetComponent<UITexture>();
                if(texture != null)
                {
                    Resources.UnloadAsset(texture.mainTexture);

                }
            }
        }
    }
}
