/*
 * Only when ApplicationData.loginIndex is 4, replaces this object's UITexture with a same-named
 * image loaded through Resmanager, or its UISprite with the atlas sprite named with a "_panho"
 * suffix, keeping the original when no replacement exists.
 */
using UnityEngine;

public class ImageChange_Panho : MonoBehaviour 
{
	void Awake()
	{
		if (ApplicationData.loginIndex != 4)
			return;

		string imageName = string.Empty;
		
		UITexture uiT = GetComponent<UITexture>();
		
		if (uiT != null)
		{
			imageName = uiT.mainTexture.name;
			Texture2D t = Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, imageName, "png") as Texture2D;
			
			if (t != null)
				uiT.mainTexture = t;
			
			return;
		}

		UISprite uiS = GetComponent<UISprite>();
		if (uiS != null)
		{
			imageName = string.Format("{0}_panho", uiS.spriteName);
			
			if (uiS.atlas.GetSprite(imageName) != null)
				uiS.spriteName = imageName;
			
			return;
		}
	}
}
