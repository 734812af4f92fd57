/*
 * On start, swaps the shader of each child renderer's shared material, inactive renderers
 * included, for the shader Shader.Find returns under the same name. Names it cannot resolve are
 * left as they were.
 */
using UnityEngine;

public class ShaderLoad : MonoBehaviour
{        
    private void Start()
    {
        Renderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Material sharedMaterial = componentsInChildren[i].sharedMaterial;
            if (null != sharedMaterial && null != sharedMaterial.shader)
            {
                string name = sharedMaterial.shader.name;
                Shader shader = Shader.Find(name);
                if (null != shader)
                {
                    // Assigning through sharedMaterial changes the material asset itself, so every
                    // renderer sharing that material sees the new shader.
                    componentsInChildren[i].sharedMaterial.shader = shader;
                }
            }
        }
    }    
}
