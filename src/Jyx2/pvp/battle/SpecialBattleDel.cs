using UnityEngine;

/// <summary>
/// 自动放技能（BattleUI.AutoDel）
/// </summary>
public class SpecialBattleDel : MonoBehaviour
{
}
