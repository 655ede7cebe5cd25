/*
 * Timer state that ClockManager drives by adding or subtracting frame time to CurSeconds while
 * Enable is true; Reverse makes it count down. Subclasses react to value and enable changes
 * through the virtual hooks.
 */
using System;
using UnityEngine;
[Serializable]
public class Clock {
    private float m_cur = 0;
    private bool m_enable;
    


    public Clock(int id,bool reverse)
    {
        ID = id;
        Reverse = reverse;
        Enable = false;
    }

    #region 属性
    public  int ID{get; private set;}


    /// <summary>
    /// Whole seconds formatted as hh:mm:ss; for example, 3725.9 truncates to 3725 and gives
    /// "01:02:05".
    /// </summary>
    public string Time
    {
        get
        {
            return ClockManager.GetTime(IntSeconds);
        }
    }

    public bool Reverse{get; private set;}

    public float CurSeconds
    {
        get
        {
            return m_cur;
        }
        set
        {
            // Runs on every set, which ClockManager does each frame for an enabled clock.
            m_cur = value;
            OnSetCur();
        }
    }
    protected virtual void OnSetCur()
    {

    }


    public int IntSeconds
    {
        get
        {
            return (int)CurSeconds;
        }
    }


    /// <summary>
    /// The hooks fire only on a real change, so the constructor's false triggers no OnDisable.
    /// </summary>
    public bool Enable
    {
        get
        {
            return m_enable;
        }
        set
        {
            if (m_enable == value)
            {
                return;
            }
            m_enable = value;
            if (m_enable)
            {
                OnEnable();
                return;
            }
            OnDisable();
        }
    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void OnEnable()
    {

    }

    #endregion
}
