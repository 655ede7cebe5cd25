/*
 * Lays out its children in rows or columns of fixed-size cells, then shifts each child by an
 * offset computed from Pivot so the block is anchored at that point. Layout runs on Start, on
 * Reposition, or on the next Update after repositionNow is set; calls made before Start are
 * deferred that way. Under the TopCenter pivot, children from position index onward get an extra
 * downward gap of OffSetY.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start and Update also run in the editor, so the layout updates outside play mode.
/// </summary>
[ExecuteInEditMode]
public class FriendUIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// Cells per row (Horizontal) or per column (Vertical); a value of 0 or less never wraps.
    /// </summary>
    public int maxPerLine;
    public bool repositionNow;
    public bool sorted;
    public bool hideInactive = true;
    public Alignment Pivot;
    public float OffSetY = 40f;
    /// <summary>
    /// A value of 0 turns the TopCenter gap off; FriendFindPanel writes the selected row's position
    /// here.
    /// </summary>
    public int index = 3;
    bool mStarted;


    void Start()
    {
        mStarted = true;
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

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    public void Reposition()
    {
        // Before Start has run, the request is only flagged, and Update performs it later.
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }

        var myTrans = transform;
        var x = 0;
        var y = 0;

        if (sorted)
        {
            var list = new List<Transform>();
            for (int i = 0; i < myTrans.childCount; i++)
            {
                Transform t = myTrans.GetChild(i);
                if (t)
                {
                    if (hideInactive)
                    {
                        if (NGUITools.GetActive(t.gameObject))
                            list.Add(t);
                    }
                    else
                        list.Add(t);
                }
            }

            // In this path idx counts only the kept, sorted children.
            list.Sort(SortByName);

            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform t = list[i];

                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                var z = t.localPosition.z;

                // Horizontal fills x across and then wraps down; Vertical swaps the axes. Example:
                // Horizontal, maxPerLine 2 and 200-unit cells place children at (0,0), (200,0) and
                // (0,-200) before offsets. z is kept as it was.
                t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);

                t.localPosition += GetOffset(i);

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    y++;
                }
            }
        }
        else
        {
            // Here idx is the raw child index, so skipped inactive children still count toward
            // index.
            for (int i = 0; i < myTrans.childCount; i++)
            {
                Transform t = myTrans.GetChild(i);

                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                var z = t.localPosition.z;

                t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);

                var off = GetOffset(i);
                t.localPosition += off;
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    y++;
                }
            }
        }

        // Refreshes the enclosing draggable panel's scrollbars for the new extent.
        UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (panel != null) panel.UpdateScrollbars(true);
    }

    /// <summary>
    /// Offset for child idx: it starts at half a cell so positions mark cell centres, then moves by
    /// the block size according to Pivot. Example: Horizontal, maxPerLine 0, four active children,
    /// 200-unit cells, TopCenter and index 0 give totalW 800 and offset (-300,-100), centring the x
    /// positions at -300, -100, 100 and 300.
    /// </summary>
    Vector3 GetOffset(int idx)
    {
        var count = transform.childCount;

        if (hideInactive)
        {
            var actives = 0;

            for (int i = 0; i < count; i++)
            {
                Transform t = transform.GetChild(i);
                if (NGUITools.GetActive(t.gameObject))
                    actives++;
            }
            count = actives;
        }

        var maxX = 0;
        var maxY = 0;
        if (arrangement == Arrangement.Horizontal)
        {
            maxX = maxPerLine != 0 ? Mathf.Min(maxPerLine, count) : count;
            // Rows are count / maxPerLine + 1; for example, 3 children at 2 per line give 2 rows.
            maxY = maxPerLine != 0 ? (count / maxPerLine) + 1 : 1;
        }
        if (arrangement == Arrangement.Vertical)
        {
            maxY = maxPerLine != 0 ? Mathf.Min(maxPerLine, count) : count;
            maxX = maxPerLine != 0 ? (count / maxPerLine) + 1 : 1;
        }

        var totalW = maxX * cellWidth;
        var totalH = maxY * cellHeight;
        float ox = totalW / 2;
        float oy = totalH / 2;

        var vector = new Vector3(cellWidth / 2, -cellHeight / 2);

        switch (Pivot)
        {
            case Alignment.TopLeft:
                break;
            case Alignment.TopCenter:
                // Children at idx >= index drop by OffSetY, opening space below the selected row.
                if (index > 0 && idx >= index)
                    vector += new Vector3(-ox, -OffSetY);
                else
                    vector += new Vector3(-ox, 0);
                break;
            case Alignment.TopRight:
                vector += new Vector3(-totalW, 0);
                break;
            case Alignment.CenterLeft:
                vector += new Vector3(0, oy);
                break;
            case Alignment.Center:
                vector += new Vector3(-ox, oy);
                break;
            case Alignment.CenterRight:
                vector += new Vector3(-totalW, oy);
                break;
            case Alignment.BottomLeft:
                vector += new Vector3(0, totalH);
                break;
            case Alignment.BottomCenter:
                vector += new Vector3(-ox, totalH);
                break;
            case Alignment.BottomRight:
                vector += new Vector3(-totalW, totalH);
                break;
            default:
                // Any Pivot value not handled above throws.
                throw new ArgumentOutOfRangeException();
        }
        return vector;
    }
}
