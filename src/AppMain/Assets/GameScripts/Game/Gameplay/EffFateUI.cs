using UnityEngine;

/// <summary>
/// 缘分(桃园结义)触发特效上显示的缘分名字
/// </summary>
public class EffFateUI : MonoBehaviour
{
    public UILabel LbName;

    public void SetName(string fatename)
    {
        LbName.text = fatename;
    }
}
