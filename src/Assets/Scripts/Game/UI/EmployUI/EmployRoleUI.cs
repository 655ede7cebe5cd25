/*
 * Builds the popup list of heroes that can be employed and applies the player's pick to the
 * EmployUI slot that opened it. Init packs the eligible heroes three to an EmployListUI row and
 * remembers which row and slot hold the hero already in that slot. Each tap arrives through
 * SetActive, which toggles battle states and calls OnClose for a new pick. OnClose registers the
 * pick with the server, updates the slot and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;


public class EmployRoleUI : SUIMaskPanel
{
    
    public GameObject employList;
    public UIGrid grid;
    public EmployUI eUI;
    /// <summary>
    /// Row and slot of the current pick; cleared when the same slot is tapped twice.
    /// </summary>
    private EmployListUI backupElui;
    private int backupIndex;

    private EmployListUI EuiHeroData;
    private int EuiHeroIndex;
    private bool bFirstClick = true;
    

    /// <summary>
    /// Must be called before the panel is used, since Init compares heroes with eUI.hd.
    /// </summary>
    public void SetEui(EmployUI ui)
    {
        eUI = ui;
        Init();
    }

    private void Init()
    {
        int count = 5;
        int temp = 0;
        GameData.RedHeroData[] hd = PlayerData.RedHeros;
        if (hd != null)
        {
            EmployListUI elui = null;
			List<int> _team = LocalStoreData.STeam.GetTeam();
            foreach (var item in hd)
            {
                int _battleState = item.BattleData.State;
                // Heroes already at state 2 and the player's own hero are not listed.
                if ((_battleState == 2) || (item.IsPlayer))
                {
                    continue;
                }
                else
                {
                    // temp is the slot for the next hero, 0 to 2; a row is only created at slot 0,
                    // so five heroes give two rows, the second holding two.
                    if (temp == 0)
                    {
                        elui = CreateRole();
                        elui.SetSendMessageObj(this.gameObject);
                        elui.SetEmployData(item, null, null);
                        temp++;
                    }
                    else if (temp == 1)
                    {
                        elui.SetEmployData(null, item, null);
                        temp++;
                    }
                    else if (temp == 2)
                    {
                        elui.SetEmployData(null, null, item);
                        temp = 0;
                    }
                    if (item == eUI.hd)
                    {
                        EuiHeroData = elui;
                        // temp has already advanced: slot 1 leaves it at 1, slot 2 at 2, and slot
                        // 3 wraps it to 0, which is mapped back to 3.
                        if (temp == 0)
                        {
                            EuiHeroIndex = 3;
                        }
                        else
                        {
                            EuiHeroIndex = temp;
                        }                       
                    }
                }
            }
        }

    }

    private EmployListUI CreateRole()
    {
        GameObject go = (GameObject)Instantiate(employList);
        go.transform.parent = grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.one;

        // Lays the rows out again after each new row.
        grid.Reposition();

        return go.GetComponent<EmployListUI>();
    }

    private void OnClose()
    {
        if(backupElui != null)
        {
           GameData.RedHeroData rhd= backupElui.GetData();

            // State 2 means the pick was kept; the slot's previous hero is released first, unless
            // it is the same hero or has no GeneralID.
            if(rhd.BattleData.State == 2)
            {
                NetworkManager NM = AppRoot.GetInstance<NetworkManager>();

                if (eUI.hd != null && eUI.hd.BattleData != null && eUI.hd.BattleData.GeneralID != 0 && eUI.hd != rhd)
                {
                    eUI.hd.BattleData.State = 0;
                    StartCoroutine(NM.UnRegisterEmploy(UnRegisterOk, eUI.hd.BattleData.GeneralID.ToString()));
                }

                eUI.SetData(rhd.ModelData.ID, 0, 0, rhd);
                eUI.SetImgActive(true);

                StartCoroutine(NM.RegisterEmploy(OnRegisterOK, rhd.BattleData.GeneralID.ToString()));
            }
            else
            {
                // The pick was toggled back off, so the slot is emptied.
                eUI.SetImgActive(false);
                eUI.hd = null;
            }
        }
        Destroy(this.gameObject);
        AppRoot.GetInstance<GameUIManager>().HideBgMask();// 关闭遮罩
    }

    private void UnRegisterOk(GameResponseBase grb)
    {

    }

    private void OnRegisterOK(GameResponseBase grb)
    {

    }

    private void SetActive(EmployListUI elui)
    {
        GameData.RedHeroData rhd = elui.GetData();
        // Tapping a hero already at state 2 is ignored.
        if( rhd.BattleData.State == 2)
        {
            return;
        }

        if (backupElui != null)
        {
            // Undoes the previous pick by toggling its state back.
            backupElui.SetData(backupIndex);
        }
      
        // A different row or slot is a new pick; tapping the same slot again only undoes it and
        // leaves no pick stored.
        if (backupElui != elui || backupIndex != elui.select)
        {
            elui.SetData(elui.select);
            backupElui = elui;
            backupIndex = elui.select;
            OnClose();
        }
        else
        {
            backupElui = null;
        }
    }
}
