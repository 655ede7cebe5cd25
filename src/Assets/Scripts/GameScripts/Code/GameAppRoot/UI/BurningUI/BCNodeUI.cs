/*
 * Popup describing one enemy stage. Show fills the text and portrait and remembers the map object.
 * SetHeros then adds one hero card per enemy, reading battle info from that map object, so Show
 * must run first.
 */
using UnityEngine;
using GameData;
using SerData;
using System.Collections.Generic;

public class BcNodeUI : PopUIPanel
{
    public UILabel LabID;
    public UILabel LabName;
    public UILabel LabJuntuan;
    public UILabel LabPower;
    public UISprite RoleImg;
    public UIGrid Grid;
    public ENameConfig FirstName;
    public ENameConfig SecondName;
    public GameObject HeroControlPre;
    
    public GameObject SendMsgObj;
    
    public void Show(string id, string name, string juntuan, string power, int role,string uid, GameObject sendObj)
    {
        LabName.text = name;
        // The stage label is the passed id over a fixed total of 15.
        LabID.text = "关卡: " + id + "/15";
        LabJuntuan.text = juntuan;
        LabPower.text = power;
        // The portrait sprite name is 11000 + role*10, so role 2 gives "11020".
        RoleImg.spriteName = ((11000 + role*10)).ToString();
        SendMsgObj = sendObj;
    }

    public void SetHeros(List<RedHeroData> redHeros)
    {
        BcMapField bcField = SendMsgObj.GetComponent<BcMapField>();
        BurningBattleInfo burningBattle = bcField.GetBurningBattle();
        foreach (RedHeroData data in redHeros)
        {
            // Each card is parented to the grid at unit scale and z -1, and the grid is re-laid
            // out after every card.
            GameObject obj = (GameObject)Instantiate(HeroControlPre);
            obj.transform.parent = Grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0,0,-1.0f);
            Grid.Reposition();
            HeroControl control = obj.GetComponent<HeroControl>();
            control.Data = data;
            // Cards start dead and are revived when their general id is a key in targetInfo, or
            // always when targetInfo is null. This matches the fight-power rule in BcMapField.
            control.SetDead(true);
            string ind = data.Data.GeneralID.ToString();
            if (burningBattle.targetInfo != null)
            {
                if (burningBattle.targetInfo.ContainsKey(ind))
                {
                    control.SetDead(false);
                }
            }
            else
            {
                control.SetDead(false);
            }

        }
    }

    /// <summary>
    /// Closes itself before asking the map object to open the team screen.
    /// </summary>
    public void OnAttackClick()
    {
        OnClose();
        SendMsgObj.SendMessage("OnClickShowAttUI");
    }

}
