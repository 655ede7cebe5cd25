// Stand-in for UITable (NGUI 2.x, with the game's Height): lays its children out top-down in rows of `columns`
// (0 = one column), each cell as large as the widgets it holds; Height is the height of the last layout.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;

    float mHeight = 0f;

    public float Height
    {
        get { return mHeight; }
    }

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> list = UIGrid.Children(transform, hideInactive, sorted);

        float yOffset = 0f;
        int index = 0;
        while (index < list.Count)
        {
            int count = columns > 0 ? Math.Min(columns, list.Count - index) : 1;
            float rowHeight = 0f;
            for (int i = 0; i < count; ++i)
            {
                rowHeight = Math.Max(rowHeight, CellSize(list[index + i]).y);
            }
            float xOffset = 0f;
            for (int i = 0; i < count; ++i)
            {
                Transform t = list[index + i];
                Vector2 size = CellSize(t);
                t.localPosition = new Vector3(xOffset + padding.x, -yOffset - padding.y, t.localPosition.z);
                xOffset += size.x + padding.x * 2f;
            }
            yOffset += rowHeight + padding.y * 2f;
            index += count;
        }
        mHeight = yOffset;
    }

    // Size of a child: the largest widget under it (relativeSize times scale), scaled by the child's own scale.
    static Vector2 CellSize(Transform t)
    {
        float w = 0f;
        float h = 0f;
        foreach (UIWidget widget in t.GetComponentsInChildren<UIWidget>())
        {
            Vector2 rel = widget.relativeSize;
            Vector3 scale = widget.transform == t ? Vector3.one : widget.transform.localScale;
            w = Math.Max(w, Math.Abs(rel.x * scale.x));
            h = Math.Max(h, Math.Abs(rel.y * scale.y));
        }
        Vector3 own = t.localScale;
        return new Vector2(Math.Abs(w * own.x), Math.Abs(h * own.y));
    }
}
