using UnityEngine;

/// <summary>
/// 待机：播放待机动作
/// </summary>
[AddComponentMenu("SGZ/Battle/Action/NoneAction")]
public class NoneAction : BattleNodeAction
{
    public override void OnActive()
    {
        Node.PlayIdleAni();
    }
}
