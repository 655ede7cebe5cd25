/*
 * Serializable node holding an ID and its children's IDs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskLineNode2
{
    public string ID;

    public List<string> Children;
}
