/*
 * Popup that lists the revenge log. When shown, it requests the log from the server. The reply is
 * sorted with the highest id first, and each entry becomes a row from one of two prefabs, chosen
 * by is_win and placed under the grid. Closing restores the main UI and clears a red-point flag
 * before the base close runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RevengePanel : PopUIPanel
{
    public GameObject ControlPrefabLost;
    public GameObject ControlPrefabWin;
    UIGrid m_grid;

    internal override void Awake()
    {
        base.Awake();
        m_grid = ObjectHelp.GetChildComponent<UIGrid>(gameObject, "ani/panel/grid");
    }
    protected override void OnClose()
    {
        ShowMainUI();
        RedPointManager redPointManager = AppRoot.GetInstance<RedPointManager>();
        redPointManager.BoolZhangongRed = false;
        base.OnClose();
    }
    public override void OnUIShow(object[] args)
    {
        base.OnUIShow(args);

        NetworkManager nM = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(nM.GetLogRevenge(OnGetInfo));
    }

    /// <summary>
    /// A null log adds no rows. A nonzero is_win uses the Lost prefab and zero uses the Win prefab.
    /// </summary>
    void OnGetInfo(PvPHateRes obj)
    {
        if (obj.logRevenge != null)
        {
            var list = GetSort(obj.logRevenge);
            for (int i = 0; i < list.Count; i++)
            {
                var hate = list[i];
                if (hate.is_win != 0)
                {
                    AddControlLost(hate, i);
                }
                else
                {
                    AddControlWin(hate, i);
                }
            }
            // With sorting off, the grid keeps the order in which rows were added. Sorting by
            // their index names would put "10" before "2".
            m_grid.sorted = false;
            m_grid.Reposition();
        }
    }
    private List<LogRevenge> GetSort(Dictionary<string, LogRevenge> logRevenge)
    {

        List<LogRevenge> list = logRevenge.Values.ToList();
        // The list is sorted ascending by id and then reversed, so ids 3, 7, 5 end up as 7, 5, 3.
        list.Sort((x1, x2) => { return x1.id.CompareTo(x2.id); });
        list.Reverse();
        return list;
    }

    private void AddControlLost(LogRevenge hateData, int i)
    {
        if (hateData == null)
        {
            return;
        }
        GameObject control = (GameObject)Instantiate(ControlPrefabLost);
        // Setting parent keeps the world transform, so local scale and position are reset to fit
        // the grid.
        control.transform.parent = m_grid.transform;
        control.transform.localScale = Vector3.one;
        control.transform.localPosition = Vector3.zero;
        // Each row is named by its index in the sorted list.
        control.name = i.ToString();

        RevengeControlLost rcL = control.GetComponent<RevengeControlLost>();
        rcL.ShowData(hateData);
    }

    private void AddControlWin(LogRevenge hateData, int i)
    {
        if (hateData == null)
        {
            return;
        }
        GameObject control = (GameObject)Instantiate(ControlPrefabWin);
        control.transform.parent = m_grid.transform;
        control.transform.localScale = Vector3.one;
        control.transform.localPosition = Vector3.zero;
        control.name = i.ToString();

        RevengeControlWin rcW = control.GetComponent<RevengeControlWin>();
        rcW.ShowData(hateData);
    }
}
