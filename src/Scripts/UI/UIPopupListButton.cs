using UnityEngine;

/// <summary>
/// 弹出列表按钮: 点按钮展开/收起选项列表; 点选项后收起列表, 记下选项的精灵名, 向自己和各上层对象发OnPopup
/// </summary>
public class UIPopupListButton : MonoBehaviour
{
    /// <summary>
    /// 选项列表
    /// </summary>
    public GameObject PopList;

    /// <summary>
    /// 选中项的精灵名
    /// </summary>
    public string SelectName { get; private set; }

    internal void OnClick()
    {
        PopList.SetActive(!PopList.activeSelf);
    }

    internal void OnPopItemClick(GameObject item)
    {
        SelectName = item.GetComponentInChildren<UISprite>().spriteName;
        PopList.SetActive(false);
        for (var t = transform; t != null; t = t.parent)
        {
            t.gameObject.SendMessage("OnPopup", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
