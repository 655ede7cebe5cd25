/*
 * Vector2 extension helpers for angles in degrees, length and rotation.
 */
using UnityEngine;

public static class Vector2Extra
{
    /// <summary>
    /// Atan2 gives the angle from +X in degrees, within -180 to 180.
    /// </summary>
    public static float GetAngle(this Vector2 v2)
    {
        return Mathf.Rad2Deg * Mathf.Atan2(v2.y, v2.x);
    }
    public static float GetLength(this Vector2 v2)
    {
        return Vector2.Distance(v2, Vector2.zero);
    }

    public static float GetAngleTo(this Vector2 vform, Vector2 vto)
    {
        // The difference is not wrapped: going from 170° to -170° yields -340.
        return vto.GetAngle() - vform.GetAngle();
    }

    /// <summary>
    /// Rotates counter-clockwise by angle degrees; (1,0) rotated by 90 gives about (0,1).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v2, float angle)
    {
        float rad = Mathf.Deg2Rad * angle;
        float sin = Mathf.Sin(rad);
        float cos = Mathf.Cos(rad);

        return new Vector2(v2.x * cos - v2.y * sin,
                           v2.x * sin + v2.y * cos);
    }
}
