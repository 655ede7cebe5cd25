using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场节点：武将、士兵、建筑。持有战斗中的数值（由 BattleNodeData 初始化）、怒气、Buff 计数，
/// 驱动动作播放，并把状态切换交给子物体上的 AI（BattleNodeAI）
/// </summary>
public class BattleNode : MonoBehaviour
{
    #region 常量
    /// <summary>
    /// 行间距（第 0、1、2 行的 z 为 0、-3.5、-7）
    /// </summary>
    private const float c_rowSpace = 3.5f;

    /// <summary>
    /// 怒气上限
    /// </summary>
    private const float c_maxAngry = 100f;

    /// <summary>
    /// 击杀武将回怒
    /// </summary>
    private const float c_killHeroAngry = 10f;

    /// <summary>
    /// 击杀士兵回怒
    /// </summary>
    private const float c_killSoldierAngry = 5f;

    /// <summary>
    /// 攻击动作播放到此比例时触发命中帧事件
    /// </summary>
    private const float c_hitPoint = 0.5f;

    /// <summary>
    /// 命中帧事件类型
    /// </summary>
    private const int c_hitEvent = 1;
    #endregion

    #region 设置
    /// <summary>
    /// 死亡后延迟销毁的时间
    /// </summary>
    public float DeadDelay = 2f;

    /// <summary>
    /// 每秒回怒（预制上设置，Buff 可加减）
    /// </summary>
    public float sencodAngry;

    /// <summary>
    /// 攻击回怒
    /// </summary>
    public float attAngry;

    /// <summary>
    /// 禁止移动计数（Buff 叠加）
    /// </summary>
    public int CantMove;

    /// <summary>
    /// 禁止攻击计数
    /// </summary>
    public int CantAtt;

    /// <summary>
    /// 眩晕计数
    /// </summary>
    public int Dizziness;

    /// <summary>
    /// 跳舞计数
    /// </summary>
    public int Dance;
    #endregion

    private BattleNodeAI m_ai;
    private Animation m_ani;
    private float m_angry;
    private readonly List<BuffStatus> m_buffs = new List<BuffStatus>();

    #region 属性
    /// <summary>
    /// 原始数据
    /// </summary>
    public BattleNodeData OriData { get; private set; }

    /// <summary>
    /// 所在战场
    /// </summary>
    public BattleFieldCommon Battle { get; private set; }

    /// <summary>
    /// 是否进攻方（左边）
    /// </summary>
    public bool IsLeft { get; private set; }

    /// <summary>
    /// 阵营 1 左边 2 右边
    /// </summary>
    public int Side
    {
        get { return IsLeft ? 1 : 2; }
    }

    /// <summary>
    /// 所在行
    /// </summary>
    public int Row { get; set; }

    public int Hp { get; set; }

    public int HpMax { get; set; }

    public int AtkMax { get; set; }

    public int Def { get; set; }

    /// <summary>
    /// 命中
    /// </summary>
    public float Hit { get; set; }

    /// <summary>
    /// 暴击
    /// </summary>
    public float Crt { get; set; }

    /// <summary>
    /// 闪避
    /// </summary>
    public float Dge { get; set; }

    public float MoveSpeed { get; set; }

    /// <summary>
    /// 攻击范围
    /// </summary>
    public float AtkAreaX { get; set; }

    public int AtkAreaY { get; set; }

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AtkRate { get; set; }

    /// <summary>
    /// 怒气 0~100，满 100 可放大招
    /// </summary>
    public float Angry
    {
        get { return m_angry; }
        set { m_angry = Mathf.Clamp(value, 0, c_maxAngry); }
    }

    /// <summary>
    /// 被暂停（大招特写时其他单位暂停）
    /// </summary>
    public bool IsPasue { get; set; }

    /// <summary>
    /// AI 是否运行（战斗开始后 ReStart，结束时 Stop）
    /// </summary>
    public bool AIRun { get; private set; }

    /// <summary>
    /// 是否还在战场范围内（左边单位不超过 Xmax，右边单位不超过 Xmin）
    /// </summary>
    public bool InBattleGround
    {
        get
        {
            if (Battle == null)
            {
                return false;
            }
            float x = transform.position.x;
            return IsLeft ? x <= Battle.Xmax : x >= Battle.Xmin;
        }
    }

    /// <summary>
    /// 模型的动画
    /// </summary>
    public Animation Ani
    {
        get
        {
            if (m_ani == null)
            {
                m_ani = GetComponentInChildren<Animation>();
            }
            return m_ani;
        }
    }

    /// <summary>
    /// 当前动作的播放时长
    /// </summary>
    public float CurAniTime { get; private set; }
    #endregion

    #region 行
    /// <summary>
    /// 行的 z 坐标
    /// </summary>
    public static float GetRowPos(int row)
    {
        return -c_rowSpace * row;
    }

    /// <summary>
    /// z 坐标所在的行（最近的一行，超出 0~2 的由调用者判断）
    /// </summary>
    public static int GetRow(float z)
    {
        return Mathf.RoundToInt(z / -c_rowSpace);
    }
    #endregion

    #region 初始化与控制
    /// <summary>
    /// 加入战场时初始化
    /// </summary>
    public void Init(BattleFieldCommon battle, BattleNodeData data, bool isleft, int row)
    {
        Battle = battle;
        OriData = data;
        IsLeft = isleft;
        Row = row;
        HpMax = data.MaxHp;
        Hp = data.HP;
        AtkMax = data.AtkMax;
        Def = data.Def;
        Hit = data.Hit;
        Crt = data.Crt;
        Dge = data.Dge;
        MoveSpeed = data.MoveSpeed;
        AtkAreaX = data.AtkAreaX;
        AtkAreaY = data.AtkAreaY;
        AtkRate = data.AtkRate;
        Angry = data.Angry;
        gameObject.tag = isleft ? "leftTeam" : "rightTeam";
        m_ai = GetComponentInChildren<BattleNodeAI>();
        if (m_ai != null)
        {
            m_ai.Init(this);
        }
    }

    /// <summary>
    /// 切换 AI 状态
    /// </summary>
    public T SetState<T>() where T : BattleNodeAction
    {
        if (m_ai == null)
        {
            return null;
        }
        return m_ai.SetState<T>();
    }

    /// <summary>
    /// 开始（继续）战斗
    /// </summary>
    public void ReStart()
    {
        AIRun = true;
    }

    /// <summary>
    /// 停止战斗
    /// </summary>
    public void Stop()
    {
        AIRun = false;
    }

    /// <summary>
    /// 隐藏模型（死亡离场）
    /// </summary>
    public void HideModel()
    {
        foreach (Renderer render in GetComponentsInChildren<Renderer>())
        {
            render.enabled = false;
        }
    }

    /// <summary>
    /// 面向目标
    /// </summary>
    public void LookAt(BattleNode target)
    {
        AvatarCreator avatar = GetComponent<AvatarCreator>();
        if (target == null || avatar == null || avatar.Model == null)
        {
            return;
        }
        float dx = target.transform.position.x - transform.position.x;
        avatar.Model.transform.localEulerAngles = new Vector3(0, dx >= 0 ? 90 : -90, 0);
    }

    internal void Update()
    {
        if (Battle == null || Hp <= 0)
        {
            //没有AI的节点（静态建筑）血量耗尽后由自己离场
            if (Battle != null && m_ai == null && Battle.Nodes.Contains(this))
            {
                Battle.DelNode(this);
            }
            return;
        }
        if (AIRun && Battle.GameStart && !Battle.GameOver)
        {
            Angry += sencodAngry * Time.deltaTime;
        }
    }
    #endregion

    #region 动作
    /// <summary>
    /// 播放动作，time 为允许的最长时间（动作更长时加速）；攻击动作在中途触发命中帧事件
    /// </summary>
    public IEnumerator PlayAni(EmAnimation ani, float time)
    {
        float anitime = PlayClip(ani.ToString().ToLower(), time);
        CurAniTime = anitime;
        if (ani == EmAnimation.Atk11 || ani == EmAnimation.Atk12)
        {
            yield return new WaitForSeconds(anitime * c_hitPoint);
            SendFrameEvent(c_hitEvent);
            yield return new WaitForSeconds(anitime * (1 - c_hitPoint));
        }
        else
        {
            yield return new WaitForSeconds(anitime);
        }
    }

    /// <summary>
    /// 按名字播放动作
    /// </summary>
    public IEnumerator PlayAni(string aniname, float time)
    {
        float anitime = PlayClip(aniname, time);
        CurAniTime = anitime;
        yield return new WaitForSeconds(anitime);
    }

    /// <summary>
    /// 播放攻击动作，random 时在两个攻击动作中随机
    /// </summary>
    public void PlayAttackAni(bool random, float time)
    {
        EmAnimation ani = EmAnimation.Atk11;
        if (random && BattleRandom.Range(0, 2) == 1)
        {
            ani = EmAnimation.Atk12;
        }
        StartCoroutine(PlayAni(ani, time));
    }

    /// <summary>
    /// 播放待机动作（不改变 CurAniTime）
    /// </summary>
    public void PlayIdleAni()
    {
        PlayClip(EmAnimation.Idle11.ToString().ToLower(), 0);
    }

    /// <summary>
    /// 上场的感叹音效
    /// </summary>
    public void PlayPrepareSound()
    {
        if (OriData == null || OriData.Sound == null || string.IsNullOrEmpty(OriData.Sound.Prepare))
        {
            return;
        }
        AudioClip clip = Resources.Load("Sound/" + OriData.Sound.Prepare) as AudioClip;
        AudioSource source = GetComponent<AudioSource>();
        if (clip != null && source != null)
        {
            source.clip = clip;
            source.Play();
        }
    }

    private float PlayClip(string aniname, float time)
    {
        Animation ani = Ani;
        if (ani == null)
        {
            return 0;
        }
        AnimationState state = ani[aniname];
        if (state == null)
        {
            return 0;
        }
        float speed = 1f;
        if (time > 0 && state.length > time)
        {
            speed = state.length / time;
        }
        state.speed = speed;
        ani.Play(aniname);
        return state.length / speed;
    }

    /// <summary>
    /// 把帧事件发给攻击动作：实现 IAniEventRecive 的收 int，其余收 EmAnimationEventType
    /// </summary>
    private void SendFrameEvent(int eventType)
    {
        foreach (AttackAction action in GetComponentsInChildren<AttackAction>())
        {
            if (action is IAniEventRecive)
            {
                action.SendMessage("OnFrameEvent", eventType, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                action.SendMessage("OnFrameEvent", (EmAnimationEventType)eventType, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    #endregion

    #region Buff
    /// <summary>
    /// 记录附加的 Buff，覆盖ID相同（非0）的旧 Buff 被替换
    /// </summary>
    public void AddBuff(int coverId, BuffStatus buff)
    {
        if (coverId != 0)
        {
            foreach (BuffStatus old in m_buffs.ToArray())
            {
                if (old != null && old != buff && old.bci.CoverID == coverId)
                {
                    old.DettchBuff();
                }
            }
        }
        if (!m_buffs.Contains(buff))
        {
            m_buffs.Add(buff);
        }
    }

    /// <summary>
    /// 移除 Buff 记录
    /// </summary>
    public void RemoveBuffData(BuffStatus buff)
    {
        m_buffs.Remove(buff);
    }
    #endregion

    #region 怒气
    /// <summary>
    /// 攻击回怒
    /// </summary>
    public void AddAtkAngry()
    {
        Angry += attAngry;
    }

    /// <summary>
    /// 受击回怒：每损失 1% 生命回复 DefAngry 怒气
    /// </summary>
    public void AddDefAngry(int hurt)
    {
        if (HpMax <= 0 || OriData == null)
        {
            return;
        }
        Angry += OriData.DefAngry * hurt * 100f / HpMax;
    }

    /// <summary>
    /// 击杀回怒
    /// </summary>
    public void AddDeadAngry(bool ishero)
    {
        Angry += ishero ? c_killHeroAngry : c_killSoldierAngry;
    }
    #endregion
}
