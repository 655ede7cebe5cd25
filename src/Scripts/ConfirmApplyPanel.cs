using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 军团申请列表: 每条申请一个ApplyControll, 同意、拒绝按钮的消息发给军团界面
/// </summary>
public class ConfirmApplyPanel : MonoBehaviour
{
    public GameObject ApplyPrefab;
    public UIGrid Grid;

    public void Show(Dictionary<string, MemberInfos> applyMembers, GameObject sendObj)
    {
        ClearChild(Grid.transform);
        if (applyMembers != null)
        {
            foreach (KeyValuePair<string, MemberInfos> item in applyMembers)
            {
                AddApply(item.Key, item.Value, sendObj);
            }
        }
        Grid.Reposition();
    }

    private void AddApply(string uid, MemberInfos info, GameObject sendObj)
    {
        GameObject go = (GameObject)Instantiate(ApplyPrefab);
        go.transform.parent = Grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -1);
        ApplyControll control = go.GetComponent<ApplyControll>();
        control.Show(uid, info);
        UIButtonMessage[] btnMsgs = go.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage msg in btnMsgs)
        {
            msg.target = sendObj;
        }
    }

    //清空上次显示的申请
    private void ClearChild(Transform trs)
    {
        int count = trs.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Transform child = trs.GetChild(i);
            child.parent = null;
            Destroy(child.gameObject);
        }
    }
}
