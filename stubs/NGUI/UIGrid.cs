// Stand-in for UIGrid (NGUI 2.x): lays its children out in cells of cellWidth x cellHeight, in child order
// (by name when sorted), maxPerLine to a line; repositionNow lays them out on the next Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> list = Children(transform, hideInactive, sorted);

        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) :
                new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null)
        {
            drag.UpdateScrollbars(true);
        }
    }

    // The children that a grid or table lays out: the active ones (all when hideInactive is off), by name when sorted.
    internal static List<Transform> Children(Transform parent, bool hideInactive, bool sorted)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (t != null && (!hideInactive || NGUITools.GetActive(t.gameObject)))
            {
                list.Add(t);
            }
        }
        return sorted ? list.OrderBy(t => t.name, StringComparer.Ordinal).ToList() : list;
    }
}
