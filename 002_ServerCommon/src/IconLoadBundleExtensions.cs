using UnityEngine;

/// <summary>
/// IconLoad.LoadImageToAsset takes the bundle's ASSET_TYPE slot; older screens hand it the bundle itself
/// (ManagerCS.instance.Asset_Datas[n]). This form loads the texture from that bundle the same way.
/// </summary>
public static class IconLoadBundleExtensions
{
	public static void LoadImageToAsset(this IconLoad icon, AssetBundle _bundle, string _name)
	{
		if (_bundle == null)
			return;

		Texture2D texture = _bundle.Load(_name) as Texture2D;
		if (texture != null)
			icon.ut.mainTexture = texture;
	}
}
