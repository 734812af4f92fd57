/*
 * Loads Unity objects by path. It prefers resources held in NetworkStorageCS and otherwise reads
 * the asset bundles that ManagerCS.instance.Asset_Datas stores by asset type. Only the last
 * segment of a path is used as the bundle entry name, and the extension picks the requested type:
 * prefab for GameObject, png for Texture2D, and anything else untyped. AssetLoad loads a missing
 * bundle on demand and falls back to Load, and the texture helpers first try a variant with a
 * _panho suffix when ApplicationData.loginIndex is 4.
 */
using UnityEngine;

public class Resmanager
{
	public static Object Load (string path, string extension = "prefab")
	{
		Object tempObj = null;
    	
        if (NetworkStorageCS.IsContainsResKey(path) == true)
    	{
			return NetworkStorageCS.LoadRes(path);
        }
    	else
    	{
			tempObj = PreLoad(path, extension);
    	}
    	
    	return tempObj;	
	}
	
	public static T Load<T> (string path, string extension = "prefab") where T : Object
	{
		// The as cast returns null when the loaded object is not a T.
		return Load(path, extension) as T;
	}

	public static Object PreLoad (string path, string extension = "prefab")
	{
		// Returns null when the bundle array or the static resource bundle has not been set up
		// yet.
		if(ManagerCS.instance.Asset_Datas == null) {
			return null;
		}
		
		if(ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.STATICRESOURCE_ASSET] == null) {
			return null;
		}
    	
    	// For example, the path UI/Icon/sword is looked up in the bundle as sword.
    	string[] _patharray = path.Split('/');
    	
    	Object LoadObj;
    	
    	if(extension.Equals("prefab") == true)
            LoadObj = ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.STATICRESOURCE_ASSET].Load(_patharray[_patharray.Length - 1], typeof(GameObject));
    	else if (extension.Equals("png") == true)
    		LoadObj = ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.STATICRESOURCE_ASSET].Load(_patharray[_patharray.Length - 1], typeof(Texture2D));
		else
			LoadObj = ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.STATICRESOURCE_ASSET].Load(_patharray[_patharray.Length - 1]);
    	
    	return LoadObj;
	}

	
	public static Object AssetLoad(ASSET_TYPE assettype, string path, string extension = "prefab")
	{
		Object LoadObj = null;

		string[] _patharray = path.Split('/');
		
		if(ManagerCS.instance.Asset_Datas == null){
			return null;
		}
		
		if(ManagerCS.instance.Asset_Datas[(int)assettype] == null){
			// A bundle that is missing for this type is fetched through the asset list row's name
			// and version and then stored, so later calls reuse it.
			AssetListTable.Node _node = TableManagerCS.instance.AssetListTable.list[(int)assettype];
			string _AssetPath = ManagerCS.instance.GetFileAssetDataPathLocation(_node.assetname);

			using (WWW _assetwww = WWW.LoadFromCacheOrDownload(_AssetPath, _node.version))
			{
				ManagerCS.instance.Asset_Datas[(int)assettype] = _assetwww.assetBundle;
			}
		}

		if(extension.Equals("prefab") == true)
			LoadObj = ManagerCS.instance.Asset_Datas[(int)assettype].Load(_patharray[_patharray.Length - 1], typeof(GameObject));
		else if (extension.Equals("png") == true)
        {
            //panho 한정판 이벤트. 전용 리스트 셋.
            if (ApplicationData.loginIndex == 4)
            {
                string panho_iconName = string.Format("{0}_panho", _patharray[_patharray.Length - 1]);
                // The suffixed name is read from bundle slot 131, and a miss leaves LoadObj null
                // for the fallback below.
                LoadObj = ManagerCS.instance.Asset_Datas[131].Load(panho_iconName, typeof(Texture2D));
            }

            //Panho 한정판이 아니거나 데이터 없으면 원래 것 사용
            if (LoadObj == null)
            LoadObj = ManagerCS.instance.Asset_Datas[(int)assettype].Load(_patharray[_patharray.Length - 1]);
        }
        else
            LoadObj = ManagerCS.instance.Asset_Datas[(int)assettype].Load(_patharray[_patharray.Length - 1]);

		if(LoadObj == null) {
			// Falls back to network storage and then to the static resource bundle, using the full
			// path.
			LoadObj = Load(path, extension);
		}

		return LoadObj;
	}

    public static Texture2D LoadTextureToAsset(ASSET_TYPE _type, string _name)
    {
        Texture2D objTexture = null;

        //panho 한정판 이벤트. 전용 리스트 셋.
        if (ApplicationData.loginIndex == 4)
        {
            // When the suffixed texture is not found, this falls through to the normal bundle for
            // the given type.
            objTexture = LoadTextureToAsset_Panho(_name);
        }

        if (objTexture != null)
        {
            return objTexture;
        }

        AssetBundle Asset = ManagerCS.instance.Asset_Datas[(int)_type];

        // Unlike AssetLoad, this does not load a missing bundle.
        if (Asset == null)
        {
            return null;
        }
        else
        {
            // The explicit cast throws if the entry is found but is not a Texture2D.
            objTexture = (Texture2D)Asset.Load(_name);
            if (objTexture != null)
                return objTexture;
            else
                Debug.LogError("Texture Asset " + _name + " is NULL ERROR!");
        }

        return null;
    }

    //panho 한정판 이벤트 전용.
    public static Texture2D LoadTextureToAsset_Panho(string _name)
    {
        string panho_iconName = string.Format("{0}_panho", _name);
        Texture2D objTexture = null;

        // AssetLoad applies its own _panho suffix for png when loginIndex is 4. It therefore first
        // tries name_panho_panho in slot 131, then name_panho in the UI_IMAGE bundle, then Load.
        objTexture = AssetLoad(ASSET_TYPE.UI_IMAGE, "UI_Image/PanhoImage/" + panho_iconName, "png") as Texture2D;

        if (objTexture != null)
            return objTexture;
        else
            Debug.LogError("Texture Asset " + panho_iconName + " is NULL ERROR!");

        return null;
    }

}
