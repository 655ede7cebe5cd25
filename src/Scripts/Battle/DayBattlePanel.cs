/*
 * Runs the daily battle popup. On show it requests daily activity info by coroutine, and the reply
 * enables or disables three DayBattleControl entries and writes their used-count labels. Clicking
 * an entry selects it, unless its count has reached 2. Clicking a level inside it checks energy
 * against MapHardConfigItem and opens the team UI. The selected entry, m_con, is shared between
 * the two click handlers: the level click adds the OnlyGirl hero filter only while the third entry
 * is selected.
 */
using GameData;
using UnityEngine;
using System.Collections.Generic;

public class DayBattlePanel : PopUIPanel
{
    NetworkManager m_net;
    public List<DayBattleControl> Controls;

    /// <summary>
    /// The currently selected entry. It is null until the first selection, and the panel never
    /// clears it, so it survives closing and reopening.
    /// </summary>
    DayBattleControl m_con;

    public override void OnUIShow(object[] args)
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
        // The reply is handled later in OnGetDailyActivityInfoRes, so labels and enabled states
        // change only when it arrives.
        StartCoroutine(m_net.GetDailyActivityInfo(OnGetDailyActivityInfoRes));
        if (m_con != null)
        {
            // Reopening plays the previous selection's collapse animation, but m_con still points
            // at that entry.
            m_con.ChangeSelect(false);
        }
        base.OnUIShow(args);
    }

    void OnGetDailyActivityInfoRes(GetDailyActivityInfoRes obj)
    {
        if (obj.info == null)
        {
            // With no info, all three entries are disabled, so Controls must hold at least three
            // items.
            for (int i = 0; i < 3; i++)
            {
                Controls[i].SetEnable(false);
            }
            return;
        }
        foreach (var kv in obj.info)
        {
            var type = kv.Key;
            // Keys other than "1", "2" and "3" give null and are skipped.
            var con = GetControl(type);
            if (con == null)
            {
                continue;
            }
            if (obj.IsOpen(type))
            {
                //显示次数
                var count = obj.GetCount(type);

                con.SetEnable(true);
                // The daily limit is 2. For example, a count of 1 shows "(1/2)" in green, and a
                // count of 2 shows "(2/2)" in red.
                if (count < 2)
                {
                    con.Lab_cishu.text = "挑战次数[00FF00](" + count + "/2)[-]";
                    con.Lab_cishu2.text = "[00FF00](" + count + "/2)[-]";
                }
                else
                {
                    con.Lab_cishu.text = "挑战次数[FF0000](" + count + "/2)[-]";
                    con.Lab_cishu2.text = "[FF0000](" + count + "/2)[-]";
                }
                // Stored so OnBattleSelectBtnClick can refuse selection once the count reaches 2.
                con.Int_cishu = count;
            }
            else
            {
                con.SetEnable(false);
            }
        }
    }

    DayBattleControl GetControl(string type)
    {
        switch (type)
        {
            case "1":
                return Controls[0];
            case "2":
                return Controls[1];
            case "3":
                return Controls[2];
            default:
                return null;
        }
    }

    /// <summary>
    /// The button's name is the MapHardConfigItem key, and its grandparent's name tells which
    /// column it sits in.
    /// </summary>
    void OnBattleHardBtnClick(GameObject sender)
    {
        //体力不足弹框
        var ui = AppRoot.GetInstance<GameUIManager>();
        Debug.Log(sender.name);
        var config = ConfigManager.GetConfig<MapHardConfigItem>(sender.name);
        if (config != null)
        {
            if (PlayerData.RoleData.energy < config.Energy)
            {
                // The shortage message follows the column: x is -300 for bscomtrol0, 0 for
                // bscomtrol1 and 300 otherwise, rising from y 120 to 140.
                if (sender.transform.parent.parent.name == "bscomtrol0")
                {
                    ui.ShowWord("体力不足，请购买体力或使用体力药水", new Vector3(-300, 120, -100), new Vector3(-300, 140, -100), Color.red);
                }
                else if (sender.transform.parent.parent.name == "bscomtrol1")
                {
                    ui.ShowWord("体力不足，请购买体力或使用体力药水", new Vector3(0, 120, -100), new Vector3(0, 140, -100), Color.red);
                }
                else
                {
                    ui.ShowWord("体力不足，请购买体力或使用体力药水", new Vector3(300, 120, -100), new Vector3(300, 140, -100), Color.red);
                }
                return;
            }
        }
        var battle = ConfigManager.GetConfig<MapHardConfigItem>(sender.name);

        // Only when the third entry is selected does the team UI get OnlyGirl as a filter.
        if (m_con == Controls[2])
        {
            ui.ShowTeamUI(battle, GameManager.TownTag, true, OnlyGirl);
        }
        else
        {
            ui.ShowTeamUI(battle, GameManager.TownTag);
        }
    }

    private bool OnlyGirl(RedHeroData arg)
    {
        // Passes heroes that are not male, and always passes the player's own hero.
        return !arg.IsMan || arg.IsPlayer;
    }

    void OnBattleSelectBtnClick(GameObject sender)
    {
        // Here the button's direct parent holds the DayBattleControl and names the column, one
        // level up from the level buttons.
        var dbc = sender.transform.parent.GetComponent<DayBattleControl>();
        if (dbc != null)
        {
            Debug.Log(dbc.Int_cishu);
            // For example, Int_cishu 2 shows the full warning and returns, leaving m_con
            // unchanged.
            if (dbc.Int_cishu >= 2)
            {
                var ui = AppRoot.GetInstance<GameUIManager>();
                if (sender.transform.parent.name == "bscomtrol0")
                {

                    ui.ShowWord("今日次数已满", new Vector3(-300, 120, -100), new Vector3(-300, 140, -100), Color.red);
                }
                else if (sender.transform.parent.name == "bscomtrol1")
                {
                    ui.ShowWord("今日次数已满", new Vector3(0, 120, -100), new Vector3(0, 140, -100), Color.red);
                }
                else
                {
                    ui.ShowWord("今日次数已满", new Vector3(300, 120, -100), new Vector3(300, 140, -100), Color.red);
                }
                return;
            }
        }

        // Only one entry stays selected: the old one animates back before the new one is stored.
        if (m_con != null)
        {
            m_con.ChangeSelect(false);
        }
        m_con = sender.transform.parent.GetComponent<DayBattleControl>();
        m_con.ChangeSelect(true);


    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
}
