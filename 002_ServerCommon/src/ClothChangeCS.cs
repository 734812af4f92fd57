/*
 * Re-skins this GameObject with a costume: SetHeroCostume clones the costume prefab, and
 * Equip_Parts copies the clone's submeshes, materials and bone bindings onto a SkinnedMeshRenderer
 * on this object. The clone is then destroyed. Bones are matched to the target skeleton by
 * transform name, so the costume and the skeleton must use the same bone names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothChangeCS : MonoBehaviour 
{
    private GameObject AnimationBase;

    public void SetHeroCostume(GameObject _BoneObject, GameObject _CustomObject)
    {
        if(_BoneObject == null || _CustomObject == null) 
        {
            Debug.LogWarning(" Costum Skin Object NULL!! ");
            return;
       }

        // The renderer is set up on the first call and reused afterwards, so each later call
        // replaces the previous costume.
        if (AnimationBase == null)
        {
            AnimationBase = gameObject;
            if (AnimationBase.GetComponent<SkinnedMeshRenderer>() == null)
            {
                AnimationBase.AddComponent<SkinnedMeshRenderer>();
            }
        }

        GameObject _PartsObject = Instantiate(_CustomObject) as GameObject;
        Equip_Parts(_BoneObject, _PartsObject);
        // The clone is only a data source, and Equip_Parts has already copied what it needs.
        Destroy(_PartsObject);      
    }


    void Equip_Parts(GameObject _BoneObject,GameObject _PartsObject)
    {
        List<Transform> BoneList = new List<Transform>();
        List<CombineInstance> CombineMeshList = new List<CombineInstance>();
        List<Material> MaterialList = new List<Material>();     
  
        SkinnedMeshRenderer CurrnetMesh = _PartsObject.GetComponentInChildren<SkinnedMeshRenderer>();
        MaterialList.AddRange(CurrnetMesh.materials);
       
        // One CombineInstance per submesh, and combining with mergeSubMeshes false keeps them
        // separate, so three submeshes still line up with three materials.
        for (int i = 0; i < CurrnetMesh.sharedMesh.subMeshCount; i++)
        {
            CombineInstance newCombine = new CombineInstance();
            newCombine.mesh = CurrnetMesh.sharedMesh;
            newCombine.subMeshIndex = i;
            CombineMeshList.Add(newCombine);
        }

        Transform[] BoneObject_Ary = _BoneObject.GetComponentsInChildren<Transform>();

        // Matching bones are collected in the costume's own bone order, because skin weights refer
        // to bones by index.
        for (int i = 0; i < CurrnetMesh.bones.Length; i++)
        {
            for (int j = 0; j < BoneObject_Ary.Length; j++)
            {
                if (CurrnetMesh.bones[i].name == BoneObject_Ary[j].name)
                {
                    BoneList.Add(BoneObject_Ary[j]);
                    break;
                }
            }
        }
       
        SkinnedMeshRenderer AnimeMesh = AnimationBase.GetComponent<SkinnedMeshRenderer>();

        if (AnimeMesh.sharedMesh == null)
            AnimeMesh.sharedMesh = new Mesh();
        else
            AnimeMesh.sharedMesh.Clear();

        // With useMatrices false, the vertices keep the costume mesh's own space and the
        // CombineInstance transforms are ignored.
        AnimeMesh.sharedMesh.CombineMeshes(CombineMeshList.ToArray(), false,false);
        AnimeMesh.bones = null;
        AnimeMesh.bones = BoneList.ToArray();
        AnimeMesh.material = null;
        AnimeMesh.materials = MaterialList.ToArray();
            
        CombineMeshList.Clear();
        MaterialList.Clear();
        BoneList.Clear();
    }

}//public class ClothChangeCS : MonoBehaviour
