// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset. Resources.Load makes one from a JSON
// asset ({"script": ..., "data": ...}).

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
