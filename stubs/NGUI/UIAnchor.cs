// Stand-in for UIAnchor (NGUI 2.x): keeps the screen side, offset and camera it anchors to; no screen, so it moves nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
}
