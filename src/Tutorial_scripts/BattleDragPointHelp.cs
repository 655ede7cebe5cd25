/*
 * Tutorial hint that shows a pointer sliding from a red hero button to a battlefield spot.
 * ShowDragNodeToBattle leaves only that button's collider enabled on its layer and places the
 * start marker and pointer just above the button. It then locks camera dragging, maps the target
 * from main-camera space into UI-camera space and starts a looping slide. HideDrag re-enables
 * colliders and hides both markers. Update times itself with realtimeSinceStartup, so the slide
 * runs even when timeScale is 0.
 */
using UnityEngine;

public class BattleDragPointHelp : MonoBehaviour
{
    private BattleUIPanel m_ui;
    private Camera m_maincam;
    private Camera m_uicam;
    private float speed = 200f;
    private float m_time;
    private float m_curtime;
    private bool m_needdrag;
    private float m_movetime;
    private Vector3 m_oripos;
    private Vector3 m_tarpos;

    void Awake()
    {
        // Seeds the clock so the first Update delta stays small.
        m_time = Time.realtimeSinceStartup;
        m_ui = GetComponent<BattleUIPanel>();
    }

    public void ShowDragNodeToBattle(int index, Vector3 targetPos)
    {
        UIRedHeroData selecter = m_ui.RedHeroDatas[index];

        GameObject sGo = selecter.gameObject;
        SetOnlyCollider(sGo);
        Vector3 myPos = selecter.transform.position + new Vector3(0f, 30f, 0f);
        m_ui.Point.transform.position = myPos;

        m_ui.Point.SetActive(true);
        ShowStartPos(myPos);
        m_maincam = m_ui.UI.MainCam;
        m_maincam.GetComponent<CameraDrag>().Lock = true;
        m_uicam = m_ui.UI.UICam;
        Vector3 battlePos = m_maincam.WorldToViewportPoint(targetPos);
        battlePos = m_uicam.ViewportToWorldPoint(battlePos);
        // Keeps the pointer on this object's z so it stays in the UI plane.
        battlePos.z = transform.position.z;

        StartDragAni(myPos, battlePos);
    }

    private void ShowStartPos(Vector3 pos)
    {
        m_ui.StartPos.SetActive(true);
        m_ui.StartPos.transform.position = pos;
    }

    public void HideDrag()
    {
        // Re-enables every collider found, including ones that SetOnlyCollider did not disable.
        Collider[] colls = GameObject.FindObjectsOfType<Collider>();
        foreach (Collider c in colls)
        {
            c.enabled = true;
        }
        m_ui.StartPos.SetActive(false);
        m_ui.Point.SetActive(false);

        m_needdrag = false;
    }

    private void SetOnlyCollider(GameObject go)
    {
        Collider[] colls = GameObject.FindObjectsOfType<Collider>();
        Collider coll = go.GetComponentInChildren<Collider>();
        foreach (Collider c in colls)
        {
            if (c.gameObject.layer == go.layer)
            {
                // On go's layer, only the first collider among go's children stays on.
                c.enabled = (coll == c);
            }
        }
    }

    private void StartDragAni(Vector3 from, Vector3 to)
    {
        m_oripos = from;
        m_tarpos = to;
        // The slide's duration comes from distance at 200 units per second; for example, points
        // 400 apart take 2 s.
        m_movetime = Vector3.Distance(from, to) / speed;
        m_needdrag = true;
    }
    void Update()
    {
        float newTime = Time.realtimeSinceStartup;
        float del = newTime - m_time;
        m_time = newTime;


        if (m_needdrag)
        {
            m_curtime += del;
            if (m_curtime >= m_movetime)
            {
                // Wraps the time so the slide loops: with a move time of 2, an elapsed 2.1
                // restarts at 0.1.
                m_curtime -= m_movetime;
            }
            m_ui.Point.transform.position = Vector3.Lerp(m_oripos, m_tarpos, m_curtime / m_movetime);
        }
    }
}
