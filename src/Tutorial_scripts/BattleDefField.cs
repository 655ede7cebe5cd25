using System.Collections;
using System.Collections.Generic;
using GameData;
using UnityEngine;

/// <summary>
/// 布阵战场(Game_Def场景的DefenceManager):在自家城前摆放防守的武将与士兵,保存为防守阵型(PvPDefData)
/// </summary>
public class BattleDefField : BattleFieldCommon
{
    #region 变量部分

    /// <summary>
    /// 站位,下标即阵型中的pos(与掠夺战场上防守方的站位相同)
    /// </summary>
    private static readonly Vector3[] s_poses = new[]
        {
            new Vector3(2.5f, 2f, 0), new Vector3(2.5f, 2f, -7),
            new Vector3(-1f, 0f, 0), new Vector3(-1f, 0f, -3.5f), new Vector3(-1f, 0f, -7),
            new Vector3(6f, 0f, 0), new Vector3(6f, 0f, -3.5f), new Vector3(6f, 0f, -7),
            new Vector3(8.5f, 0f, 0), new Vector3(8.5f, 0f, -3.5f), new Vector3(8.5f, 0f, -7)
        };

    /// <summary>
    /// 放下节点时离站位的最大距离
    /// </summary>
    private const float c_posRange = 1.5f;

    /// <summary>
    /// 各站位上的阴影(拖动时显示空着的站位)
    /// </summary>
    public GameObject[] Shadows;

    /// <summary>
    /// 布阵引导的手指
    /// </summary>
    public GameObject Shouzhi;

    //站位 => 节点
    private readonly Dictionary<int, BattleNode> m_posNodes = new Dictionary<int, BattleNode>();
    private NetworkManager m_net;
    private PvPDefData m_saving;

    #endregion

    /// <summary>
    /// 当前阵型已保存
    /// </summary>
    public bool Saved { get; private set; }

    #region MonoBehaviour

    internal void Start()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
        Saved = true;
        StartCoroutine(WaitStart());
    }

    private IEnumerator WaitStart()
    {
        yield return StartCoroutine(PlayerData.WaitGetHero());
        if (PlayerData.DefData == null)
        {
            yield return StartCoroutine(m_net.GetMyDefData(OnGetMyDefData));
        }
        //布阵没有战斗参数
        yield return StartCoroutine(CreateBattle(null));

        var gui = AppRoot.GetInstance<GameUIManager>();
        var uic = new SUIContainer<BattleDefUIPanel>("battledefui", -10);
        yield return StartCoroutine(gui.ShowUI(uic));
        uic.GetPanel<BattleDefUIPanel>().Init(this);
    }

    #endregion

    #region 创建

    /// <summary>
    /// 摆出已保存的阵型
    /// </summary>
    protected override IEnumerator OnCreateBattle(IBattleArg arg)
    {
        PvPDefData defdata = PlayerData.DefData;
        if (defdata == null)
        {
            yield break;
        }
        if (defdata.redheros != null)
        {
            foreach (RedHeroDefItem red in defdata.redheros)
            {
                RedHeroData hero = PlayerData.GetRedHero(red.ID);
                if (hero != null)
                {
                    yield return StartCoroutine(CreateDefNode(BattleNodeGenerater.GetDataFrom(hero), red.pos));
                }
            }
        }
        if (defdata.blackheros != null)
        {
            foreach (BlackHeroDefItem black in defdata.blackheros)
            {
                BlackHeroData unit = PlayerData.GetBlackHero(black.ID);
                if (unit != null)
                {
                    yield return StartCoroutine(CreateDefNode(BattleNodeGenerater.GetDataFrom(unit), black.pos));
                }
            }
        }
    }

    private IEnumerator CreateDefNode(BattleNodeData data, int pos)
    {
        if (pos < 0 || pos >= s_poses.Length || m_posNodes.ContainsKey(pos))
        {
            yield break;
        }
        GameObject loader = (GameObject)Instantiate(NodeLoader);
        yield return StartCoroutine(CreateModel(loader, s_poses[pos], false, data));
        PutNode(loader, data, pos);
    }

    private void PutNode(GameObject go, BattleNodeData data, int pos)
    {
        go.transform.position = s_poses[pos];
        BattleNode node = go.GetComponent<BattleNode>();
        AddNode(data, false, GetRow(pos), node);
        m_posNodes.Add(pos, node);
    }

    private static int GetRow(int pos)
    {
        return (int)(s_poses[pos].z / -3.5f);
    }

    #endregion

    #region 布阵

    /// <summary>
    /// 把拖动的节点放到最近的空站位上
    /// </summary>
    /// <returns>没有空站位在附近时为false</returns>
    public bool TryAddNode(GameObject go, BattleNodeData data)
    {
        if (go == null || data == null)
        {
            return false;
        }
        int pos = GetFreePos(go.transform.position);
        if (pos < 0)
        {
            return false;
        }
        PutNode(go, data, pos);
        Saved = false;
        return true;
    }

    private int GetFreePos(Vector3 worldpos)
    {
        int ret = -1;
        float min = c_posRange;
        for (int i = 0; i < s_poses.Length; i++)
        {
            if (m_posNodes.ContainsKey(i))
            {
                continue;
            }
            Vector3 p = s_poses[i];
            float dis = Vector3.Distance(new Vector3(p.x, 0, p.z), new Vector3(worldpos.x, 0, worldpos.z));
            if (dis <= min)
            {
                min = dis;
                ret = i;
            }
        }
        return ret;
    }

    /// <summary>
    /// 显示空着的站位
    /// </summary>
    public void ShowShadows()
    {
        for (int i = 0; i < Shadows.Length && i < s_poses.Length; i++)
        {
            Shadows[i].SetActive(!m_posNodes.ContainsKey(i));
        }
    }

    public void HideShadows()
    {
        foreach (GameObject shadow in Shadows)
        {
            shadow.SetActive(false);
        }
    }

    #endregion

    #region 保存与退出

    /// <summary>
    /// 保存阵型
    /// </summary>
    public void Save()
    {
        PvPDefData defdata = new PvPDefData
        {
            redheros = new List<RedHeroDefItem>(),
            blackheros = new List<BlackHeroDefItem>()
        };
        foreach (KeyValuePair<int, BattleNode> item in m_posNodes)
        {
            BattleNodeData data = item.Value.OriData;
            if (data.HeroType == 0)
            {
                defdata.redheros.Add(new RedHeroDefItem { ID = data.HeroID, pos = item.Key });
            }
            else
            {
                defdata.blackheros.Add(new BlackHeroDefItem { ID = data.HeroID, pos = item.Key });
            }
        }
        m_saving = defdata;
        StartCoroutine(m_net.SaveDefData(defdata, OnSaveDefDataRes));
    }

    /// <summary>
    /// 放弃未保存的修改
    /// </summary>
    public void Cancel()
    {
        Saved = true;
    }

    /// <summary>
    /// 回主城
    /// </summary>
    public void Exit()
    {
        GameManager.LoadLevel(GameManager.TownTag, true);
    }

    #endregion

    #region 引导

    public void ShowRuanyindao()
    {
        Shouzhi.SetActive(true);
    }

    public void CloseShouzhi()
    {
        Shouzhi.SetActive(false);
    }

    #endregion

    #region 协议接收

    private void OnGetMyDefData(PvPDefRes obj)
    {
        PlayerData.DefData = DataHelp.GetFormationData(obj);
    }

    //回调按方法名发给本对象(NetworkManager.Require),保存中的阵型记在m_saving
    private void OnSaveDefDataRes(GameResponseBase res)
    {
        PlayerData.DefData = m_saving;
        Saved = true;
    }

    #endregion
}
