// Stand-in for UIDraggablePanel (NGUI 2.x): a scrolled list; there are no scroll bars to update, nothing is drawn.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public void UpdateScrollbars(bool recalculateBounds)
    {
    }
}
