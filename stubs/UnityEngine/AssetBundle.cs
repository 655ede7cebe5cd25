// Stand-in for UnityEngine.AssetBundle and AssetBundleCreateRequest (Unity engine): a bundle downloaded through WWW
// is a JSON object of its assets by name, each in the form of a Resources file ({"script": "ResCfg", "data": {...}}
// a ScriptableObject, a string a TextAsset's text), "mainAsset" its main asset; Unity's bundle format is not read, so
// a bundle made from memory comes back at once as null.
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private readonly JObject m_assets;

        internal AssetBundle(JObject assets)
        {
            m_assets = assets;
        }

        public Object mainAsset
        {
            get { return Load("mainAsset"); }
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            Debug.LogWarning("AssetBundle.CreateFromMemory: asset bundles are not read by the engine stand-in");
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.m_isDone = true;
            return request;
        }

        public Object Load(string name)
        {
            return Resources.FromBundle(name, m_assets[name]);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle
        {
            get { return null; }
        }
    }
}
