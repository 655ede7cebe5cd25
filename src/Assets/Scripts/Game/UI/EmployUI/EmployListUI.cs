/*
 * Shows one row of up to three hero slots in the employ list and tracks which slot the player
 * tapped. SetEmployData fills each slot whose hero is not null and keeps that hero. OnClickEmploy
 * stores the tapped slot in select and sends "SetActive" with this row to the registered object.
 * That receiver reads the hero through GetData and flips its battle state through SetData.
 */
using UnityEngine;
using GameData;

public class EmployListUI : MonoBehaviour
{

    public GameObject      sendMessageObj;

    public UISprite        imgSp1;
    public UISprite        imgSp2;
    public UISprite        imgSp3;

    public UISprite        Frame;

    public UISprite        Frame2;

    public UISprite        Frame3;

    public UILabel         lv1;
    public UILabel         lv2;
    public UILabel         lv3;

    public GameObject[]    Stars1;
    public GameObject[]    Stars2;
    public GameObject[]    Stars3;

    private RedHeroData    heroData1;
    private RedHeroData    heroData2;
    private RedHeroData    heroData3;

    /// <summary>
    /// Tapped slot, 1 to 3; it stays 0 until the first tap, and GetData returns null while it is 0.
    /// </summary>
    public int             select;// 被选中的
    public void SetSendMessageObj(GameObject obj)
    {
        sendMessageObj = obj;
    }
    /// <summary>
    /// Each non-null argument fills only its own slot and a null one leaves that slot untouched, so
    /// a row can be filled by three calls, one hero each.
    /// </summary>
    public void SetEmployData(RedHeroData hd1,RedHeroData hd2,RedHeroData hd3)
    {

        if (hd1 != null)
        {
            RedHeroBattleData rhbd = hd1.BattleData;
            imgSp1.transform.parent.gameObject.SetActive(true);

            ModelConfigItem mci = hd1.ModelData;

            imgSp1.spriteName = mci.ID;
            imgSp1.gameObject.name = hd1.BattleData.GeneralID.ToString();

            lv1.text = hd1.Data.Level.ToString();

            // Star levels start at 1, so level 3 turns on Stars1[2]; stars are only switched on
            // here, never off.
            Stars1[((int)hd1.BattleData.StarLevel - 1)].SetActive(true);
            heroData1 = hd1;
            // The frame name is built from the quality, e.g. Quality 4 gives "frame4".
            Frame.spriteName = "frame" + rhbd.Quality;
        }

        if (hd2 != null)
        { 
            RedHeroBattleData rhbd = hd2.BattleData;
            imgSp2.transform.parent.gameObject.SetActive(true);

            ModelConfigItem mci = hd2.ModelData;

            imgSp2.spriteName = mci.ID;
            imgSp2.gameObject.name = hd2.BattleData.GeneralID.ToString();

            lv2.text = hd2.Data.Level.ToString();

            Stars2[((int)hd2.BattleData.StarLevel - 1)].SetActive(true);
            heroData2 = hd2;
            Frame2.spriteName = "frame" + rhbd.Quality;
        }

        if (hd3 != null)
        {
            RedHeroBattleData rhbd = hd3.BattleData;
            imgSp3.transform.parent.gameObject.SetActive(true);

            ModelConfigItem mci = hd3.ModelData;

            imgSp3.spriteName = mci.ID;
            imgSp3.gameObject.name = hd3.BattleData.GeneralID.ToString();

            lv3.text = hd3.Data.Level.ToString();

            Stars3[((int)hd3.BattleData.StarLevel - 1)].SetActive(true);
            heroData3 = hd3;
            Frame3.spriteName = "frame" + rhbd.Quality;
        }

      

    }
    /// <summary>
    /// 雇佣选中事件
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickEmploy(GameObject obj)
    {
        print(obj.name);
        // Matched by identity against the three image objects; any other object leaves select as
        // it was, but the message is still sent.
        if (obj == imgSp1.gameObject)
        {
            select = 1;
        }
        if (obj == imgSp2.gameObject)
        {
            select = 2;
        }
        if (obj == imgSp3.gameObject)
        {
            select = 3;
        }

        sendMessageObj.SendMessage("SetActive", this, SendMessageOptions.DontRequireReceiver);

    }

    /// <summary>
    /// Indexes other than 1 to 3 do nothing.
    /// </summary>
    public void SetData(int index)
    {
         
        if (index == 1)
        {
            bool SetBattleState = SetBattleDataState(heroData1);
        }
        if (index == 2)
        {
            bool SetBattleState = SetBattleDataState(heroData2);
        }
        if (index == 3)
        {
            bool SetBattleState = SetBattleDataState(heroData3);
        }
       
    }

    public RedHeroData GetData()
    {
        RedHeroData heroData = null;
        
        if (select == 1)
        {
            heroData = heroData1;
        }
        else if (select == 2)
        {
            heroData = heroData2;
        }
        else if (select == 3)
        {
            heroData = heroData3;
        }
        
        return heroData;
    }

    /// <summary>
    /// A hero at state 2 is reset to 0 and false is returned; any other state becomes 2 and true is
    /// returned, so two calls leave 2 at 2 and any other state at 0.
    /// </summary>
    private bool SetBattleDataState(RedHeroData hd)
    {
        if (hd.BattleData.State == 2)
        {
            hd.BattleData.State = 0;
            return false;
        }
        else
        {
            hd.BattleData.State = 2;
            return true;
         }
    }


}
