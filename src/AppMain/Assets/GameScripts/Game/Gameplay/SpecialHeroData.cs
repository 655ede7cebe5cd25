/// <summary>
/// 特殊战斗（赤壁、百战千军）中武将的剩余状态，与服务器往来
/// </summary>
[System.Serializable]
public class SpecialHeroData
{
    public int general_id;
    /// <summary>
    /// 剩余血量
    /// </summary>
    public int hp;
    /// <summary>
    /// 怒气
    /// </summary>
    public int sp;
}
