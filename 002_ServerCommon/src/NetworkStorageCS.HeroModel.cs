using UnityEngine;

public static partial class NetworkStorageCS
{
    public static GameObject SaveAnimationObject;
    public static GameObject SaveCostumeObject;

    /// <summary>
    /// Loads the model and costume of hero _heroidx in costume _cosidx into SaveAnimationObject and
    /// SaveCostumeObject.
    /// </summary>
    public static void SetObjectData(int _heroidx, int _cosidx)
    {
        SaveAnimationObject = ManagerCS.instance.GetHeroResource(_heroidx, _cosidx);
        SaveCostumeObject = ManagerCS.instance.GetHeroSkin(_heroidx, _cosidx);
    }
}
