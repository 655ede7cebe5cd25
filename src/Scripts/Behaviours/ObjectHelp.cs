/*
 * Extension helpers for GameObject and Transform that destroy objects, get or add components, find
 * children and set layers across a hierarchy.
 */
using UnityEngine;


public static class ObjectHelp {
    /// <summary>
    /// In edit mode, Unity does not allow the deferred Destroy, so the object is destroyed
    /// immediately instead.
    /// </summary>
    public static void Destroy(Object obj) {
        if (Application.isPlaying) {
            Object.Destroy(obj);
        }
        else {
            Object.DestroyImmediate(obj);
        }
    }

    /// <summary>
    /// Returns the existing T or adds one, so repeated calls do not add a second T.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject root) where T : Component {
        var cmp = root.GetComponent<T>();
        if (cmp == null) {
            cmp = root.AddComponent<T>();
        }
        return cmp;
    }


    /// <summary>
    /// path goes to Transform.Find, so it may name nested children separated by slashes; a missing
    /// child gives null instead of an exception.
    /// </summary>
    public static T GetChildComponent<T>(this GameObject root, string path)where T : Component
    {
        var child = root.transform.Find(path);
        return child == null ? null : child.GetComponent<T>();
    }

    public static T GetChildComponent<T>(this Transform root, string path)where T : Component
    {
        var child = root.Find(path);
        return child == null ? null : child.GetComponent<T>();
    }
 

    /// <summary>
    /// Searches depth-first: each child is tested, then its whole subtree, before the next sibling;
    /// trans itself is not tested, and the first match found is returned.
    /// </summary>
    public static Transform GetChildByName(this Transform trans, string name)
    {
        var childNum = trans.childCount;
        for (var i = 0; i < childNum; ++i )
        {
            var node = trans.GetChild(i);
            if (node.name == name)
            {
                return node;
            }
            var gnode = GetChildByName(node , name);
            if (gnode!= null)
            {
                return gnode;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the layer on obj and every active descendant, because GetComponentsInChildren skips
    /// inactive objects by default.
    /// </summary>
    public static void SetLayer(this GameObject obj ,string lname)
    {
        var trans = obj.GetComponentsInChildren<Transform>();
        foreach (var comp in trans)
        {
            comp.gameObject.layer = LayerMask.NameToLayer(lname);
        }
    }
    /// <summary>
    /// lname here is a layer index, assigned directly to obj and its active descendants.
    /// </summary>
    public static void SetLayer(this MonoBehaviour  obj, int lname)
    {
        var trans = obj.GetComponentsInChildren<Transform>();
        foreach (var comp in trans)
        {
            comp.gameObject.layer = lname;
        }
    }
 

    /// <summary>
    /// Checks go itself, then recurses to each parent in turn, and returns null once it passes the
    /// root without finding T.
    /// </summary>
    public static T GetComponentUpwords<T>(this GameObject go)
        where T :MonoBehaviour
    {
        while(true)
        {
            var c = go.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
            if (go.transform.parent != null)
            {
                return go.transform.parent.GetComponentUpwords<T>();
            }
            return null;
        }
    }

    public static T GetComponentUpwords<T>(this Component comp)
           where T : MonoBehaviour
    {
        while (true)
        {
            var c = comp.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
            if (comp.transform.parent != null)
            {
                return comp.transform.parent.GetComponentUpwords<T>();
            }
            return null;
        }
    }

}
