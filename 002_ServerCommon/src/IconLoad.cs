/*
 * Puts a texture on the UITexture ut from the asset loader, a local file cache filled from the
 * CDN, or any URL. LoadImage and LoadImageWWW are coroutines and need StartCoroutine to run.
 * LoadImage reads the file at the given path if it exists. Otherwise it downloads the same path
 * from the CDN host and writes the result back as PNG, so a later call takes the local branch.
 * ReleaseTexture clears the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class IconLoad : MonoBehaviour {
    public UITexture ut;
    string filename = "101_Rat_Brave.png";

    /// <summary>
    /// When the loader returns null, the current texture is left in place.
    /// </summary>
    public void LoadImageToAsset(ASSET_TYPE _type, string _name)
    {
        Texture2D texture = Resmanager.LoadTextureToAsset(_type, _name);
        if(texture != null)
        {
            ut.mainTexture = texture;
        }
    }

    public IEnumerator LoadImage(string name)
    {
        filename = name;
        Texture2D mTex;
        // The same name serves as a file path, relative to the working directory, and as the URL
        // path on the CDN.
        System.IO.FileInfo file = new System.IO.FileInfo(filename);
        if(!file.Exists)
        {
            string _tempwww = string.Empty;
            // The Developer server uses http and QA or Commercial use https; any other value
            // leaves the prefix empty, so the URL starts with "/".
            switch (SceneStarter.sGameServer)
            {
                case SceneStarter.SelectServer.Developer_Server:
                    _tempwww = "http://" + NetworkCS.instance.serverCDNip;
                    break;
                case SceneStarter.SelectServer.QA_Server:
                case SceneStarter.SelectServer.Commercial_Server:
                    _tempwww = "https://" + NetworkCS.instance.serverCDNip;
                    break;
            }

            using (WWW www = new WWW(_tempwww + "/" + filename))
            {
                yield return www;
                mTex = www.texture;
                if (mTex != null)
                {
                    ut.mainTexture = mTex;
                }

                FileStream fs = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(mTex.EncodeToPNG());
                fs.Close();
                bw.Close();
            }
        }
        else
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader bw = new BinaryReader(fs);
            // The 112x112 size is only initial; Texture2D.LoadImage resizes the texture to the
            // decoded image.
            mTex = new Texture2D(112, 112, TextureFormat.ARGB32, false);
            mTex.LoadImage(bw.ReadBytes((int)fs.Length));
            fs.Close();
            bw.Close();

            if (mTex != null)
            {
                ut.mainTexture = mTex;
            }
        }
    }

	public IEnumerator LoadImageWWW(string name, GameObject _nopic)
	{
		Texture2D mTex = null;
		using (WWW www = new WWW (name)) {
			yield return www;
			// Only a download without error changes anything; it enables ut and hides the _nopic
			// placeholder if one was given.
			if(www.error == null) {
				mTex = www.texture;
				if (mTex != null)
				{
					ut.mainTexture = mTex;

					if(ut != null) {
						ut.enabled = true;
						if(_nopic != null) {
							_nopic.SetActive(false);
						}
					}
				}
			}
		}
	}

    public void ReleaseTexture()
    {
        ut.mainTexture = null;
    }
}
