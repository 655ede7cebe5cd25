using UnityEngine;

/// <summary>
/// 一键征兵中一种士兵的数量滑条
/// </summary>
public class OneClickSlider : MonoBehaviour
{
    public UISlider Slider;
    public UILabel Lab_count;
    public GameObject Btn_add;

    /// <summary>
    /// 士兵id
    /// </summary>
    public string M_id;

    /// <summary>
    /// 每个士兵占的人口
    /// </summary>
    public int M_renkou;

    /// <summary>
    /// 已有的士兵数
    /// </summary>
    public int m_nowCount;

    /// <summary>
    /// 选定数量占的人口
    /// </summary>
    public int Now_renkou { get; private set; }

    /// <summary>
    /// 补足选定数量要花的金币
    /// </summary>
    public int Now_gold { get; private set; }

    private int m_maxRenkou;
    private int m_count;

    private OneClickPanel Panel
    {
        get { return NGUITools.FindInParents<OneClickPanel>(gameObject); }
    }

    /// <summary>
    /// 设置滑条
    /// </summary>
    /// <param name="maxRenkou">人口上限</param>
    /// <param name="nowCount">已有的士兵数</param>
    /// <param name="count">选定的士兵数,-1为没有</param>
    public void SetInfo(int maxRenkou, int nowCount, int count)
    {
        m_maxRenkou = maxRenkou;
        m_nowCount = nowCount;
        SetCount(count < 0 ? nowCount : count);
        Panel.SetLabGold(Now_gold);
        Panel.SetLabWdbl1(Now_renkou);
    }

    /// <summary>
    /// 还能否再加一个士兵
    /// </summary>
    /// <param name="leftRenkou">剩余人口</param>
    /// <param name="gold">拥有的金币</param>
    public void CheckAddShow(int leftRenkou, int gold)
    {
        Btn_add.SetActive(leftRenkou >= M_renkou && gold >= Now_gold + GetUnitGold());
    }

    internal void OnSliderChange(float value)
    {
        TryCount(Mathf.RoundToInt(value * m_maxRenkou / M_renkou));
    }

    internal void OnAddClick(GameObject sender)
    {
        TryCount(m_count + 1);
    }

    //总人口与金币够时才改数量
    private void TryCount(int count)
    {
        int old = m_count;
        SetCount(count);
        if (!Panel.check_gold_renkou())
        {
            SetCount(old);
        }
    }

    private void SetCount(int count)
    {
        m_count = Mathf.Max(count, 0);
        Now_renkou = m_count * M_renkou;
        Now_gold = Mathf.Max(m_count - m_nowCount, 0) * GetUnitGold();
        Lab_count.text = m_count.ToString();
        Slider.sliderValue = m_maxRenkou > 0 ? (float)Now_renkou / m_maxRenkou : 0f;
    }

    //招募一个士兵的金币
    private int GetUnitGold()
    {
        var cfg = ConfigManager.GetConfig<HeroOpenConfigItem>(M_id);
        return cfg != null ? cfg.RecruitGoldNeed : 0;
    }
}
