// Stand-in for the engine's UnityEngine.AssetBundle: no bundle can be read here, so a bundle holds no assets.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return null; }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

        // the callers hold bundles where older code held the WWW that downloaded them, and read the bundle through it
        public AssetBundle assetBundle { get { return this; } }
    }
}
