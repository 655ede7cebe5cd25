// Stand-in for iTweenPath (iTween's path add-on): a named list of points; each enabled iTweenPath registers under
// its pathName, and GetPath hands out the points of the one of that name (an empty array when there is none).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    static readonly Dictionary<string, iTweenPath> s_paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        s_paths[pathName.ToLower()] = this;
    }

    void OnDisable()
    {
        iTweenPath registered;
        if (s_paths.TryGetValue(pathName.ToLower(), out registered) && registered == this)
        {
            s_paths.Remove(pathName.ToLower());
        }
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (requestedName != null && s_paths.TryGetValue(requestedName.ToLower(), out path) && path != null)
        {
            return path.nodes.ToArray();
        }
        return new Vector3[0];
    }
}
