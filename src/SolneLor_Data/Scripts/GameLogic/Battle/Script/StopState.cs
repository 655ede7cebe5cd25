/// <summary>
/// 暂停状态:战斗单位被暂停(BattleNode.IsPasue)时什么也不做
/// </summary>
public class StopState : BattleNodeAction
{
}
