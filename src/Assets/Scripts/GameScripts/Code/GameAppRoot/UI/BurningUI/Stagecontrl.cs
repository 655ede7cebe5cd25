using UnityEngine;

/// <summary>
/// 过关斩将的舞台界面
/// </summary>
public class Stagecontrl : PopUIPanel
{
    public GameObject bg;
}
