/*
 * Persists stage progress for one account and server: the current position, the current and elite
 * levels, and the current area map. Each property caches its PlayerPrefs value in a field whose
 * sentinel value means not yet loaded, so only the first read touches PlayerPrefs. Setters update
 * both PlayerPrefs and the cache.
 */
using UnityEngine;

public class SLevelData : PlayerStoreData
{
    public SLevelData(string account, string server) : base(account, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Level; }
    }

    /// <summary>
    /// Null means not loaded; a missing cur key loads as an empty string.
    /// </summary>
    string m_curpos;

	public string CurLevelPos
    {
        get
        {
            if (m_curpos == null)
            {
                m_curpos = string.Empty;
                if (HasKey("cur"))
                {
                    m_curpos = GetString("cur");

                }
            }
            return m_curpos;
        }
        set
        {
            SetString("cur", value);
            m_curpos = value;
        }
    }


    /// <summary>
    /// -2 means not loaded; a missing key loads as -1, so a fresh account reads CurLevel as -1.
    /// </summary>
    int m_curlv = -2;

    public int CurLevel
    {
        get
        {
            if (m_curlv == -2)
            {
                m_curlv = -1;
                if (HasKey("curlv"))
                {
                    m_curlv = GetInt("curlv");

                }
            }
            return m_curlv;
        }
        set
        {
            SetInt("curlv", value);
            m_curlv = value;
        }
    }

    int m_elitelv = -2;

    public int EliteLevel
    {
        get
        {
            if (m_elitelv == -2)
            {
                m_elitelv = -1;
                if (HasKey("elitelv"))
                {
                    m_elitelv = GetInt("elitelv");

                }
            }
            return m_elitelv;
        }
        set
        {
            SetInt("elitelv", value);
            m_elitelv = value;
        }
    }
    /// <summary>
    /// -1 means not loaded, and a missing key gives 1. A stored -1 is read from PlayerPrefs again
    /// on every access.
    /// </summary>
    int m_map = -1;

    public int CurAreaMap
    {
        get
        {
            if (m_map == -1)
            {
                m_map = 1;
                if (HasKey("curareamap"))
                {
                    m_map = GetInt("curareamap");
                }
            }
            return m_map;
        }
        set
        {
            SetInt("curareamap", value);
            m_map = value;
        }
    }
}
