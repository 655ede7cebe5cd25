/*
 * Setting Data fills a hero fragment card with the name, icon, piece count against the config
 * NeedCount, and button state. An owned hero (its GeneralID matches one in GetAllRedHeros) always
 * gets a disabled button showing the count. Otherwise the button becomes claimable once pieces
 * reach NeedCount. The GameObject is renamed "1" when claimable and "2" otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieceControl : MonoBehaviour
{
    private GameData.RedHeroData m_data;
    public UILabel LabName;
    public UILabel LabPiece;
    public UISprite SprBtn;
    public UISprite SprIcon;

    private void ShowData(GameData.RedHeroData data)
    {
        bool flag = false;
        List<GameData.RedHeroData> allRedHeros = PlayerData.GetAllRedHeros();
        foreach (GameData.RedHeroData data2 in allRedHeros)
        {
            if (data.BattleData.GeneralID == data2.BattleData.GeneralID)
            {
                flag = true;
                // The owned hero's star level is copied onto the passed data object.
                data.BattleData.StarLevel = data2.BattleData.StarLevel;
            }
        }
        if (!flag)
        {
            ModelConfigItem config = ConfigManager.GetConfig<ModelConfigItem>(data.BattleData.GeneralID.ToString());
            ModelConfigItem modelData = data.ModelData;
            this.LabName.text = modelData.Name;
            int oneHeroPiece = PlayerData.GetOneHeroPiece(data.BattleData.GeneralID);
            int needCount = config.NeedCount;
            // Example: 7 pieces of 10 shows "7/10" with the button disabled. 10 of 10 enables it.
            if (oneHeroPiece < needCount)
            {
                this.SprBtn.spriteName = "piece3";
                this.SprBtn.GetComponent<BoxCollider>().enabled = false;
                this.LabPiece.text = oneHeroPiece.ToString() + "/" + needCount.ToString();
                base.name = "2";
                // With zero pieces, the label turns grey and the icon drops to alpha 0.2.
                this.LabPiece.color = (oneHeroPiece == 0) ? new Color(0.55f, 0.55f, 0.55f, 1f) : new Color(0.95f, 0.85f, 0.6f, 1f);
            }
            else
            {
                this.SprBtn.spriteName = "piece4";
                this.SprBtn.GetComponent<BoxCollider>().enabled = true;
                this.LabPiece.text = "领取";
                base.name = "1";
            }
            this.SprIcon.spriteName = data.ModelName;
            this.SprIcon.alpha = (oneHeroPiece == 0) ? 0.2f : 1f;
        }
        else
        {
            ModelConfigItem item2 = ConfigManager.GetConfig<ModelConfigItem>(data.BattleData.GeneralID.ToString());
            ModelConfigItem item3 = data.ModelData;
            this.LabName.text = item3.Name;
            int num3 = PlayerData.GetOneHeroPiece(data.BattleData.GeneralID);
            int num4 = item2.NeedCount;
            this.SprBtn.spriteName = "piece3";
            this.SprBtn.GetComponent<BoxCollider>().enabled = false;
            this.LabPiece.text = num3.ToString() + "/" + num4.ToString();
            base.name = "2";
            this.SprIcon.spriteName = data.ModelName;
            this.SprIcon.alpha = 1f;
            this.LabPiece.color = new Color(0.95f, 0.85f, 0.6f, 1f);
        }
    }

    public GameData.RedHeroData Data
    {
        get
        {
            return this.m_data;
        }
        set
        {
            this.m_data = value;
            this.ShowData(this.m_data);
        }
    }
}
