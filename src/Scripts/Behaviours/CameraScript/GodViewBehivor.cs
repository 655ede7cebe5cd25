/*
 * Moves the camera it is attached to over a ground plane laid out as XZ or XY. Each Update records
 * the mouse position in screen, viewport and ray-cast world coordinates. It then follows
 * BindData.Target, or, when there is no target, scrolls the view as the mouse nears a screen edge
 * or is dragged with the right button. Every move ends in SetPosition, which clamps the bound axes
 * to LimitData when AutoLimit is on. Target following and speed-based moves leave unbound axes
 * where they are.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("CGZ/CameraScript/GodViewBehivor")]
public class GodViewBehivor : MonoBehaviour
{
    public enum EmPlanType
    {
        XY,
        XZ
    }

    /// <summary>
    /// Chooses which world axis the screen's vertical maps to: Z for XZ, Y for XY.
    /// </summary>
    public EmPlanType PlanType = EmPlanType.XZ;
    /// <summary>
    /// World units per second for edge scrolling; dragging with the right button uses twice this
    /// value.
    /// </summary>
    public float Speed = 0.0f;
    public Vector3 Offset = Vector3.zero;
    /// <summary>
    /// Edge-scroll margin in pixels; zero or less turns edge scrolling off.
    /// </summary>
    public float BoundDelta = 10.0f;

    public CameraMousePoint MousePoint = new CameraMousePoint();

    public CameraBindData BindData = new CameraBindData();
    public CameraLimitData LimitData = new CameraLimitData();
    private Vector3 m_mouseDownPos;



    public void Start()
    {
        Camera.SetupCurrent(camera);
    }


    /// <summary>
    /// Coroutine: the direction is computed once at the start, then the camera moves along it at
    /// speed units per second each frame until it is within 0.5 units of pos.
    /// </summary>
    public IEnumerator WaitMoveToPos(Vector3 pos, float speed)
    {
        Vector3 dir = (pos - transform.position).normalized;
        while (true)
        {
            if (Vector3.Distance(pos,transform.position)<0.5)
            {
                yield break;
            }
            MoveCameraWith(dir, speed);
            yield return null;
        }
    }

    public bool InCam { get; private set; }
    public void Update()
    {
        // Reset every frame, so InCam is true only when this frame's ray cast hit the world layer.
        InCam = false;
        if (Camera.main == null)
        {
            return;
        }
        var mpPos = Input.mousePosition;
        MousePoint.MouseScreenPoint = mpPos;
        MousePoint.MouseViewPoint = Camera.main.ScreenToViewportPoint(mpPos);

        InCam = ScreenToWorld(MousePoint.MouseScreenPoint, out MousePoint.MouseWorldPoint);

       
        // When a return key is bound, releasing it snaps the camera to the target; with a target
        // set, TargetBasedMove then runs again in the same frame.
        var val = BindData.BackBindKey;
        if (val != KeyCode.None)
        {
            CheckKeyBoard();
        }
        if (BindData.Target == null)
        {
            MouseBasedMove();
        }
        else
        {
            TargetBasedMove();
        }
    }


    /// <summary>
    /// Casts a ray from the main camera through the screen point, up to 1000 units, against only
    /// the layer named in MousePoint.WorldLayerName. On a miss, or with no main camera, wpos is
    /// zero and the result is false.
    /// </summary>
    public bool ScreenToWorld(Vector3 spos,out Vector3 wpos)
    {
        if (Camera.main != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(spos);
            int layer = 1 << LayerMask.NameToLayer(MousePoint.WorldLayerName);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, layer))
            {
                wpos = hit.point;
                return true;
            }
        }
        wpos = Vector3.zero;
        return false;
    }

    private void CheckKeyBoard()
    {
        if (Input.GetKeyUp(BindData.BackBindKey) && BindData.Target != null)
        {
            TargetBasedMove();
            return;
        }
    }

    private void TargetBasedMove()
    {
        MoveCameraToGo(BindData.Target);
    }

    /// <summary>
    /// For each unbound axis, the target coordinate is replaced by the current position plus
    /// Offset, so subtracting Offset below leaves that axis unchanged. Example: with Offset.y 10,
    /// BindY false and camera y 20, newPos.y becomes 30 and the final y is 20.
    /// </summary>
    public void MoveCameraToGo(GameObject target)
    {
        Vector3 newPos = target.transform.position;
        if (!BindData.BindX)
        {
            newPos.x = transform.position.x + Offset.x;
        }
        if (!BindData.BindY)
        {
            newPos.y = transform.position.y + Offset.y;
        }
        if (!BindData.BindZ)
        {
            newPos.z = transform.position.z + Offset.z;
        }

        SetPosition(newPos - Offset);
    }

    /// <summary>
    /// Places the camera at vec minus Offset on every axis, bound or not, before clamping.
    /// </summary>
    public void MoveCamera(Vector3 vec)
    {
        SetPosition(vec - Offset);
    }

    /// <summary>
    /// Unbound axes are zeroed, then the step is delta times speed times deltaTime, so the length
    /// of delta scales the step.
    /// </summary>
    private void MoveCameraWith(Vector3 delta, float speed)
    {
        if (!BindData.BindX)
        {
            delta.x = 0;
        }
        if (!BindData.BindY)
        {
            delta.y = 0;
        }
        if (!BindData.BindZ)
        {
            delta.z = 0;
        }
        Vector3 nDelta = new Vector3(delta.x, delta.y, delta.z) * speed * Time.deltaTime;
        SetPosition(transform.position + nDelta);
    }

    /// <summary>
    /// Edge scrolling takes priority: while the mouse is in a margin, that frame's dragging is
    /// skipped. A drag moves along the unit direction from the press point to the current mouse
    /// position, so the speed does not depend on how far the mouse was dragged.
    /// </summary>
    private void MouseBasedMove()
    {
        if (BoundDelta > 0)
        {
            Vector3 boundDir = GetBoundDir(Input.mousePosition);
            if (boundDir != Vector3.zero)
            {
                MoveCameraWith(boundDir, Speed);
                return;
            }
        }
        if(Input.GetMouseButtonDown(1))
        {
            m_mouseDownPos = Input.mousePosition;
        }

        if (Input.GetMouseButton(1))
        {
            var delta = Input.mousePosition - m_mouseDownPos;
            Vector3 dir = delta.normalized;
            if (PlanType == EmPlanType.XZ)
            {
                dir.z = dir.y;
                dir.y = 0;
            }
            MoveCameraWith(dir, Speed*2);
            return;
        }
        // With no input, the current position still passes through SetPosition, so the limits are
        // applied every frame.
        SetPosition(transform.position);
    }

    /// <summary>
    /// Returns a unit step on each axis whose screen edge is within BoundDelta pixels, or zero when
    /// the point is off-screen. Example: with width 800 and BoundDelta 10, x 795 gives dir.x 1, and
    /// y 5 gives dir.z -1.
    /// </summary>
    private Vector3 GetBoundDir(Vector3 pos)
    {
        Vector3 dir = Vector3.zero;
        var cam = GetComponent<Camera>();
        if (camera == null)
        {
            return dir;
        }

        float h = cam.GetScreenHeight();
        float w = cam.GetScreenWidth();

        float left = BoundDelta;
        float right = w - BoundDelta;
        float bottom = BoundDelta;
        float top = h - BoundDelta;

        if (pos.x < 0 || pos.y < 0 || pos.x > w || pos.y > h)
        {
            return dir;
        }

        if (pos.x < left)
        {
            dir.x = -1;
        }
        else if (pos.x > right)
        {
            dir.x = 1;
        }
        if (pos.y < bottom)
        {
            dir.z = -1;
        }
        else if (pos.y > top)
        {
            dir.z = 1;
        }
        // The direction is built for XZ; for XY, the screen-vertical part moves to Y.
        if (PlanType == EmPlanType.XY)
        {
            dir.y = dir.z;
            dir.z = 0;
        }
        return dir;
    }

    /// <summary>
    /// Applying Max and then Min keeps each bound axis within MinPos and MaxPos; unbound axes and
    /// all axes without AutoLimit pass through unchanged.
    /// </summary>
    private void SetPosition(Vector3 pos)
    {
        float x = pos.x;
        float y = pos.y;
        float z = pos.z;

        if (LimitData.AutoLimit)
        {
            if (BindData.BindX)
            {
                x = Mathf.Max(LimitData.MinPos.x, x);
                x = Mathf.Min(LimitData.MaxPos.x, x);
            }
            if (BindData.BindY)
            {
                y = Mathf.Max(LimitData.MinPos.y, y);
                y = Mathf.Min(LimitData.MaxPos.y, y);
            }
            if (BindData.BindZ)
            {
                z = Mathf.Max(LimitData.MinPos.z, z);
                z = Mathf.Min(LimitData.MaxPos.z, z);
            }
        }

        transform.position = new Vector3(x, y, z);
    }
}



/// <summary>
/// The box that SetPosition clamps the camera to when AutoLimit is set.
/// </summary>
[Serializable]
public class CameraLimitData
{
    public Vector3 MinPos = Vector3.zero;
    public Vector3 MaxPos = Vector3.zero;
    public bool AutoLimit;
}


/// <summary>
/// The followed target, the axes the camera follows and moves along, and the key whose release
/// snaps back to the target.
/// </summary>
[Serializable]
public class CameraBindData
{
    public GameObject Target = null;
    public bool BindX = true;
    public bool BindY = true;
    public bool BindZ = true;
    public KeyCode BackBindKey;
}

/// <summary>
/// Mouse positions written each frame by Update; WorldLayerName picks the layer that ScreenToWorld
/// ray-casts against.
/// </summary>
[Serializable]
public class CameraMousePoint
{
    public Vector3 MouseScreenPoint;
    public Vector3 MouseViewPoint;
    public string WorldLayerName;
    public Vector3 MouseWorldPoint;
}
