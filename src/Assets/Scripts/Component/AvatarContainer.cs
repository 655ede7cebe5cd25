using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 换装容器:骨骼模型与按部位挂上的部件
/// </summary>
public class AvatarContainer : MonoBehaviour
{
    /// <summary>
    /// 模型角度
    /// </summary>
    public Vector3 Angle = Vector3.zero;

    /// <summary>
    /// 模型缩放
    /// </summary>
    public Vector3 Scale = Vector3.one;

    //部位 => 部件资源
    private readonly Dictionary<int, GameObject> m_parts = new Dictionary<int, GameObject>();
    //部位 => 挂在骨骼上的部件
    private readonly Dictionary<int, GameObject> m_partObjs = new Dictionary<int, GameObject>();

    /// <summary>
    /// 骨骼模型
    /// </summary>
    public GameObject Avatar { get; private set; }

    /// <summary>
    /// 设置骨骼
    /// </summary>
    public void SetBone(GameObject model)
    {
        if (Avatar != null)
        {
            Destroy(Avatar);
            m_partObjs.Clear();
        }
        Avatar = (GameObject)Instantiate(model);
        Avatar.name = model.name;
        Avatar.transform.parent = transform;
        Avatar.transform.localPosition = Vector3.zero;
    }

    public void AddPart(int part, GameObject model)
    {
        m_parts[part] = model;
    }

    public void DelPart(int part)
    {
        m_parts.Remove(part);
    }

    public void ClearAllParts()
    {
        m_parts.Clear();
    }

    /// <summary>
    /// 按当前部件重新组装模型
    /// </summary>
    public void UpdateAvatar()
    {
        if (Avatar == null)
        {
            return;
        }
        foreach (var obj in m_partObjs.Values)
        {
            Destroy(obj);
        }
        m_partObjs.Clear();
        foreach (var part in m_parts)
        {
            GameObject obj = (GameObject)Instantiate(part.Value);
            obj.name = part.Value.name;
            obj.transform.parent = Avatar.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            m_partObjs.Add(part.Key, obj);
        }
        Avatar.transform.localEulerAngles = Angle;
        Avatar.transform.localScale = Scale;
    }
}
