/*
 * Rotates background layers around Center. DoRote adds the pointer's angular change about Center
 * to a running angle. If the result stays within MinAngle..MaxAngle, it turns each transform in
 * Trans by that change times its Rates entry. Update records the pointer's world position on press
 * and clears the pressed state on release.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownBgControl : MonoBehaviour
{

    public float Speed = 5;

    public Transform Center;
    public List<Transform> Trans;
    public List<float> Rates;

    public float MaxAngle;
    public float MinAngle;
    public float StopA;
    public float DeltaLimit;

    private Vector3 m_downpos;
    private bool m_down;

    private float m_delta;

    private float m_curangle;

    void Update()
    {
        var ui = AppRoot.GetInstance<GameUIManager>();

        if (Camera.main == null)
        {
            return;
        }
        // Input is ignored while the UI manager is missing or focused, unless a press is already
        // in progress.
        if (ui == null || ui.Fouced)
        {
            if (!m_down)
            {
                return;
            }
        }
        Vector3 _mousePosition = Input.mousePosition;
        Vector3 _worldPosition = Camera.main.ScreenToWorldPoint(_mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (!m_down)
            {
                m_down = true;
                m_downpos = _worldPosition;
            }
            else
            {
                if (_worldPosition != m_downpos)
                {
                    var angle = ((Vector2)(_worldPosition - Center.position)).GetAngle();
                    var downangle = ((Vector2)(m_downpos - Center.position)).GetAngle();
                    DoRote(angle - downangle);
                    m_downpos = _worldPosition;
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (m_down)
            {
                m_down = false;
            }
        }



    }

    /// <summary>
    /// A step is applied whole or not at all. With m_curangle 28, MaxAngle 30 and a step of 5, the
    /// sum 33 is out of range, so nothing turns. Rates needs an entry for every item in Trans.
    /// </summary>
    private void DoRote(float angle)
    {
        var c = m_curangle + angle;
        if (c < MinAngle || c > MaxAngle)
        {
            return;
        }
        m_curangle = c;
        for (var i = 0; i < Trans.Count; i++)
        {
           var obj = Trans[i];
            obj.RotateAround(Center.position, new Vector3(0, 0, 1), angle*Rates[i]);
        }
    }
}
