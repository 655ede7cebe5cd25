/*
 * One row in the friend energy list: a tap asks the server for the energy this friend sent. On
 * success it shows the amount and removes the row and its PlayerData entry.
 */
using UnityEngine;

public class EnergyListUI : MonoBehaviour
{

    private string uid;

    private UIGrid grid;

    public UILabel namelab;

    public FriendFindPanel M_FFP;

    public void SetEnergyData(string name,string id,UIGrid gid, FriendFindPanel FFP)
    {
        uid = id;
        namelab.text = name;

        grid = gid;

        M_FFP = FFP;
    }

    private void OnGetEnergyClick()
    {
        NetworkManager NM = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(NM.GetEnergy(uid, AddEnergy));

    }

    private void AddEnergy(GetEnergy obj)
    {
        // Only state 0 counts as success; any other state leaves the row in place.
        if (obj.state == 0)
        {
            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();

            gui.ShowWord("获得体力值" + obj.energy +"点");

            Destroy(gameObject);
            grid.Reposition();

            PlayerData.RemoveFriendEnergy(uid);
            M_FFP.Check_sprRedPoint();
        }
    }



}
