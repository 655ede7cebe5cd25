/// <summary>
/// 战斗中使用的雇佣武将(BattleConsume.employ)
/// </summary>
[System.Serializable]
public class EmployUse
{
    public int target_general_id;
    public string target_uid;
}
