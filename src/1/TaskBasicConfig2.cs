/*
 * Serializable tree node storing its ID, its root and parent IDs, and the IDs of its children.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskLineNode
{
    public string ID;

    public string RootID;

    public string ParentID;

    public List<string> Children;

    /// <summary>
    /// Starts as its own root and parent, with an empty child list, so IsRoot is true.
    /// </summary>
    public TaskLineNode(string id)
    {
        this.ID = id;
        this.RootID = id;
        this.ParentID = id;
        this.Children = new List<string>();
    }

    public bool Isleaf { get { return Children==null || Children.Count==0; } }

    public bool IsRoot { get { return RootID == ID; } }
}
