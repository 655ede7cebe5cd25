// Stand-in for UnityEngine.AssetBundle and AssetBundleCreateRequest (Unity engine): no bundle format is read, so a
// bundle made from memory comes back at once as null, and a bundle holds no assets.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public Object mainAsset
        {
            get { return null; }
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
            return null;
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
