/*
 * Placement grid of 3 rows by 15 columns over the battlefield. Start collects the BattleGridUnit
 * cells named Sprite1 onward under children line1 to line3, sets them to their normal state and
 * deactivates the object. While the grid is active, Update maps the mouse's world point to cell
 * coordinates relative to the start position. It shows PosSprite on the snapped cell when the cell
 * lies within Xmin..Xmax and Ymin..Ymax, and records GridX and GridY. SetAtkArea then marks the
 * cells in attack range ahead of that cell. Show, Reshow and SetGridEnableOnly visit all 45 slots,
 * so every slot must be filled in Start.
 */
using System;
using UnityEngine;
using Random = System.Random;


public class BattleGrid : MonoBehaviour
{
    public UISprite PosSprite;
    public float SizeX = 1.5f;
    public float SizeY = 3f;
    public int Xmax = 13;
    public int Xmin;
    public int Ymax = 1;
    public int Ymin = -1;
    public GodViewBehivor God;
    private Vector3 m_stPos;
    private BattleGridUnit[][] m_grids;

    public Vector3 GridPos
    {
        get { return PosSprite.transform.position; }
    }

    public void SetGridEnableOnly(int x, int row)
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                if (x == j && row == i)
                {
                    // Exactly the matching cell is force-enabled and every other cell forced off.
                    // A column or row out of range leaves none enabled.
                    m_grids[i][j].ForceEnable(true);
                }
                else
                {
                    m_grids[i][j].ForceEnable(false);
                }
            }
        }
    }

    internal void Start()
    {
        m_stPos = transform.position;
        God = Camera.main.GetComponent<GodViewBehivor>();
        m_grids = new BattleGridUnit[3][];
        for (int i = 0; i < 3; i++)
        {
            m_grids[i] = new BattleGridUnit[15];
            int line = i + 1;
            Transform gridline = transform.FindChild("line" + line);
            if (gridline != null)
            {
                int count = gridline.childCount;
                for (int j = 0; j < count; j++)
                {
                    int xgrid = j + 1;
                    BattleGridUnit grid = ObjectHelp.GetChildComponent<BattleGridUnit>(gridline, "Sprite" + xgrid);
                    if (grid != null)
                    {
                        grid.SetNormalState();
                        m_grids[i][j] = grid;
                    }
                }
            }
        }

        // Deactivated right after setup; when reactivated, OnEnable refreshes the cursor at once.
        gameObject.SetActive(false);
    }

    public void Show()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                m_grids[i][j].Show();
            }
        }
    }

    public bool Posable
    {
        get;
        private set;
    }

    public void SetEnable(bool tf)
    {
        // PosSprite turns white when placeable and red otherwise.
        Posable = tf;
        PosSprite.color = tf ? Color.white : Color.red;
    }

    public void SetAtkArea(float atkx, int atky)
    {
        if (!InGrid)
        {
            return;
        }
        // Converts attack distance to columns with a fixed width of 1.5; a remainder of 1 or more
        // adds a column. For example, atkx 4 gives 2 + 1 = 3 and atkx 2.9 gives 1 + 1 = 2. The
        // result is clamped to 1..15.
        int atkXgrid = Mathf.Clamp(((int)(atkx / 1.5f)) + (int)(atkx % 1.5), 1, 15);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                // Marks the cells from GridX to GridX plus the reach whose row distance is under
                // atky, excluding the cell itself. For example, GridX 2, GridY 1, reach 3 and atky
                // 1 mark row 1, columns 3 to 5.
                if (!(j == GridX && i == GridY) && (j >= GridX && j <= GridX + atkXgrid && atky > Mathf.Abs(i - GridY)))
                {
                    m_grids[i][j].SetAtkArea(true);
                }
                else
                {
                    m_grids[i][j].SetAtkArea(false);
                }
            }
        }
    }

    public bool InGrid
    {
        get;
        private set;
    }

    public int GridX
    {
        get;
        private set;
    }

    public int GridY
    {
        get;
        private set;
    }

    internal void OnEnable()
    {
        Update();
    }

    internal void Update()
    {
        // When the mouse is outside the camera, the previous InGrid, GridX, GridY and marker state
        // are kept.
        if (God.InCam)
        {
            Vector3 mp = God.MousePoint.MouseWorldPoint;
            int x = GetGridPos(mp.x - m_stPos.x, SizeX);
            int z = GetGridPos(mp.z - m_stPos.z, SizeY);
            if (z >= Ymin && x >= Xmin && z <= Ymax && x <= Xmax)
            {
                GridX = x;
                // z values of 1, 0 and −1 become rows 0, 1 and 2.
                GridY = 1 - z;
                PosSprite.gameObject.SetActive(true);
                Vector3 worldPos = new Vector3(x * SizeX, 0, z * SizeY);
                PosSprite.transform.localPosition = worldPos;
                InGrid = true;
            }
            else
            {
                InGrid = false;
                PosSprite.gameObject.SetActive(false);
            }
        }
    }

    private int GetGridPos(float worldpos, float size)
    {
        float sign = Mathf.Sign(worldpos);
        float val = Mathf.Abs(worldpos);
        // Rounds half away from zero. With size 1.5, a position of 2.0 gives (int)1.83 = 1, and
        // −2.4 gives −(int)2.1 = −2.
        return (int)((sign * ((val / size) + 0.5f)));
    }

    public int GetGridPosX(float worldposx)
    {
        return GetGridPos(worldposx - m_stPos.x, SizeX);
    }

    public int GetGridPosZ(float worldposz)
    {
        return GetGridPos(worldposz - m_stPos.z, SizeY);
    }

    public void Reshow()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                m_grids[i][j].Reshow();
            }
        }
    }
}
