using SerData;
using UnityEngine;

/// <summary>
/// 武将试炼界面(主界面按钮Piece, 任务跳转): 显示试炼次数(PieceNum);
/// 选择试炼与难度(HeroTrialConfig)后进入布阵出战(GameUIManager.ShowPlunder -> BattleManager.CreatePiece)
/// </summary>
public class BattlePiece : PopUIPanel
{
    /// <summary>
    /// 试炼次数(Pieceres.bCount、rCount)
    /// </summary>
    public UILabel LabBCount;
    public UILabel LabRCount;

    public override void OnUIShow(params object[] args)
    {
        base.OnUIShow(args);
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.PieceNum(OnPieceNumRes));
    }

    private void OnPieceNumRes(Pieceres obj)
    {
        LabBCount.text = obj.bCount;
        LabRCount.text = obj.rCount;
    }

    /// <summary>
    /// 选择试炼: 按钮名为"试炼类型_难度", 试炼类型为HeroTrialConfig的ID, 难度1~3
    /// </summary>
    internal void OnTrialClick(GameObject sender)
    {
        string[] strs = sender.name.Split('_');
        HeroTrialItemConfig cfg = ConfigManager.GetConfig<HeroTrialItemConfig>(strs[0]);
        string mapid;
        string star;
        switch (strs[1])
        {
            case "1":
                mapid = cfg.Difficult1;
                star = cfg.Star1;
                break;
            case "2":
                mapid = cfg.Difficult2;
                star = cfg.Star2;
                break;
            default:
                mapid = cfg.Difficult3;
                star = cfg.Star3;
                break;
        }
        MapHardConfigItem map = ConfigManager.GetConfig<MapHardConfigItem>(mapid);
        Gui.ShowPlunder(cfg.ID, star, map.BgName, 0, mapid, 0);
    }

    protected override void OnClose()
    {
        ShowMainUI();
        base.OnClose();
    }
}
