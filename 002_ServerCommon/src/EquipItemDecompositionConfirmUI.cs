/*
 * Shows the equipment chosen for decomposition. It hides every icon slot, then fills the slots in
 * order with the array's non-null entries, so that gaps are closed up.
 */
using System.Collections.Generic;
using ServerCommon;
using UnityEngine;

public class EquipItemDecompositionConfirmUI : MonoBehaviour
{
    public List<IconManage> ItemList = new List<IconManage>();

    public void SetData(EquipItemContext[] DecompositionSlotList)
    {
        for (int i = 0; i < ItemList.Count; ++i)
        {
            ItemList[i].gameObject.SetActive(false);
        }

        // Advances only on non-null entries. For example, [A, null, B] fills icons 0 and 1.
        var IconIndex = 0;
        for (int i = 0; i < DecompositionSlotList.Length; ++i)
        {
            if (DecompositionSlotList[i] != null)
            {
                ItemList[IconIndex].gameObject.SetActive(true);
                ItemList[IconIndex].SetEquipIcon(DecompositionSlotList[i], 0);
                IconIndex++;
            }
        }
    }
}
