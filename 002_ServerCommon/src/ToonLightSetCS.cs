using UnityEngine;

/// <summary>
/// The scene's "ToonLightTextureData" object: holds the scene's toon light (rim) texture, which the
/// battle hands to ManagerCS.setToonLightTexture for the units' materials.
/// </summary>
public class ToonLightSetCS : MonoBehaviour
{
    public Texture ToonLightTexture;
}
