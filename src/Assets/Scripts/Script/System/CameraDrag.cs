/*
 * Lets the player pan the camera by dragging with the left mouse button, with optional inertia
 * after release and clamping to a box. LateUpdate tracks the press, drag and release state and
 * moves the camera every frame. On release with Easing on, it starts a DoShowDown coroutine that
 * keeps moving the camera while the speed decays. Every move goes through LimitPos, which applies
 * the bounds and ignores NaN positions.
 */
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 摄像机拖动管理器
/// </summary>
public class CameraDrag:MonoBehaviour
{
    public bool Draging { get; private set; }
    private Vector3 m_ori,m_screen;
    public bool Lock;
    private GameUIManager m_sui;
    /// <summary>
    /// 是否有缓动效果
    /// </summary>
    public bool Easing;

    private Vector3 m_oldpos;
    /// <summary>
    /// 忽略UI影响
    /// </summary>
    public bool IngornUI;

    public Vector3 MinPos=Vector3.zero;
    public Vector3 MaxPos=Vector3.zero;
    private bool m_slowing;
    public float ShowDown;
    internal void LateUpdate()
    {
        var pos = transform.position;
        if (Lock)
        {
            // A locked camera is still clamped, so changing the bounds pulls it back inside.
            LimitPos(pos);
            return;
        }
        if (Camera.main == null)//主相机不存在则不拖动
            return;
        if (!IngornUI)
        {
            if (m_sui == null)
            {
                m_sui = AppRoot.GetInstance<GameUIManager>();
            }
            // A focused or missing UI manager blocks new drags, but a drag already in progress
            // continues.
            if (m_sui == null || m_sui.Fouced)
            {
                if (!Draging)//当ui被锁定，并且非拖拽状态
                    return;
            }
        }
        if (Draging)
        {
            var sp = Input.mousePosition;
            var vstart = Camera.main.ScreenToWorldPoint(m_screen);
            var vend = Camera.main.ScreenToWorldPoint(sp);
            var v3 = vstart - vend;
            var f = transform.eulerAngles.x;
            var dt = Mathf.Sin(f * Mathf.Deg2Rad);
            // Depth is scaled by 1/sin² of the pitch: at 30° the sine is 0.5, so z is multiplied
            // by 4. At 0° the factor is forced to 0 instead of dividing by zero.
            var fc = dt.Equals(0f) ? 0f : 1/(dt*dt);
            
            v3.z = v3.z*fc;
            // Zeroing y keeps the camera's height fixed while panning.
            v3.y = 0;
            pos = m_ori + v3;
        }
        LimitPos(pos);
        if (!Draging && Input.GetMouseButtonDown(0))
        {
            m_ori = transform.position;
            m_screen = Input.mousePosition;
            Draging = true;
            if (Easing)
            {
                // A new press clears m_slowing, which ends any running inertia loop.
                m_slowing = false;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (Draging)
            {
                Draging = false;
                if (Easing)
                {
                    m_slowing = true;
                    StartCoroutine(DoShowDown(m_oldpos, transform.position));
                }
            }
        }
        // Storing the position after this frame's move means the release frame sees the last
        // frame's displacement as the fling.
        m_oldpos = transform.position;
    }

    private IEnumerator DoShowDown(Vector3 oldpos,Vector3 position)
    {
        // The initial speed is the last frame's distance divided by deltaTime. It drops by
        // ShowDown every frame until it reaches zero, a new drag starts, or a step moves less than
        // Gap.
        var delta = (position - oldpos).normalized;
        var len = Vector3.Distance(oldpos,position);
        var speed = len/Time.deltaTime;
        while (speed>0f && m_slowing)
        {
            speed -= ShowDown;
            var posdelta = delta*speed*Time.deltaTime;
            var pos = transform.position;
            LimitPos(pos+posdelta);
            if (Vector3.Distance(pos, transform.position) < Gap)
                break;
            yield return 1;
        }
    }

    public float Gap = 1f;

    private void LimitPos(Vector3 pos)
    {
        // Clamping applies only when at least one bound is non-zero, so leaving both at zero means
        // unbounded.
        if (MinPos != Vector3.zero || MaxPos != Vector3.zero)
        {
            pos.x = Mathf.Clamp(pos.x, MinPos.x, MaxPos.x);
            pos.y = Mathf.Clamp(pos.y, MinPos.y, MaxPos.y);
            pos.z = Mathf.Clamp(pos.z, MinPos.z, MaxPos.z);
        }
        if(float.IsNaN(pos.x) || float.IsNaN(pos.y) || float.IsNaN(pos.z))
            return;
        transform.position = pos;
    }
}
