/*
 * Owns clocks keyed by ID and advances each enabled one by the frame time in every Update, upward
 * for normal clocks and downward for reverse ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClockManager:MonoBehaviour
{
    private readonly Dictionary<int, Clock> m_clocks = new Dictionary<int, Clock>();

    /// <summary>
    /// A clock whose ID is already present is ignored, so the first clock added keeps that ID.
    /// </summary>
    public void AddClock(Clock clock)
    {
        if (!m_clocks.ContainsKey(clock.ID))
        {
            m_clocks.Add(clock.ID, clock);
        }
    }

    public Clock GetClock(int id)
    {
        if (!m_clocks.ContainsKey(id))
        {
            return null;
        }
        return m_clocks[id];
    }

    public void DelClock(int id)
    {
        m_clocks.Remove(id);
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown ID throws KeyNotFoundException, unlike GetClock.
    /// </summary>
    public void StopClock(int id)
    {
        m_clocks[id].Enable = false;
    }

    public void StartClock(int id)
    {
        m_clocks[id].Enable = true;
    }

    void Update()
    {
        foreach (var clock in m_clocks.Values)
        {
            if(!clock.Enable)
            {
                continue;
            }
            // A reverse clock is disabled once it is found at or below zero, but that frame's
            // subtraction still runs, so it can end up to one frame's time below zero.
            if (clock.Reverse)
            {
                if (clock.CurSeconds <= 0)
                {
                    StopClock(clock.ID);
                }
                clock.CurSeconds -= Time.deltaTime;
                continue; 
            }
            clock.CurSeconds += Time.deltaTime;
        }
    }

    public void StartClocks()
    {
         foreach (var clock in m_clocks.Values)
         {
             clock.Enable = true;
         }
    }
     public void StopClocks()
    {
         foreach (var clock in m_clocks.Values)
         {
             clock.Enable = false;
         }
    }


    /// <summary>
    /// Example: 3725 gives 1 h, 2 min, 5 s, formatted as "01:02:05"; hours are not capped at 24.
    /// </summary>
    public static string GetTime(int seconds)
    {
        int hour = seconds / 3600;
        int minutes = (seconds % 3600) / 60;
        int s = (seconds % 3600) % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, s);
    }


    /// <summary>
    /// Hours are dropped, so 3725 gives "02:05".
    /// </summary>
    public static string GetTimeOnlyMS(int seconds)
    {
        int minutes = (seconds % 3600) / 60;
        int s = (seconds % 3600) % 60;
        return string.Format("{0:00}:{1:00}", minutes, s);
    }


}
