/*
 * Shows one hero slot. Setting Data refreshes the icon, Awake finds the child name label and icon
 * by path, and Update shows the remaining count for heroes that are not red heroes.
 */
using GameData;
using LingKingLib;
using UnityEngine;

public class UIHeroData : MonoBehaviour
{
    /// <summary>
    /// Stored so that a SetEnable call made before Awake is applied once the label and icon exist.
    /// </summary>
    private bool m_enable = true;
    protected UILabel Text;
    protected UISprite Icon;

    private ModelConfigItem m_model;
    private HeroData m_data;
    public HeroData Data
    {
        get { return m_data; }
        set
        {
            m_data = value;
            ShowIcon();
        }
    }

    internal void OnEnable()
    {
        if (m_data != null)
        {
            ShowIcon();
        }
    }
    protected virtual void ShowIcon()
    {
        if (Icon != null)
        {
            m_model = m_data.ModelData;
            // The player's own hero uses the player model for the current sex instead of the model
            // default.
            if (m_data.Data.GeneralID == PlayerData.PlayerHeroID) Icon.spriteName = PlayerData.GetPlayerModel(PlayerData.Sex, 0);
            else Icon.spriteName = m_data.ModelData.DefaultModel;
        }
    }
    internal virtual void Awake()
    {
        Text = ObjectHelp.GetChildComponent<UILabel>(gameObject, "name");
        Icon = ObjectHelp.GetChildComponent<UISprite>(gameObject, "icon");
        SetEnable(m_enable);
    }
    internal virtual void Update()
    {
        if (m_model == null)
            return;
        if (m_model.HeroType != ModelConfigItem.EmHeroType.RedHero)
        {
            // Non-red heroes are cast to BlackHeroBattleData; a count of 0 or less shows an empty
            // label.
            TssSdtInt num = (m_data.Data as BlackHeroBattleData).Count;
            Text.text = (int)num <= 0 ? string.Empty : num.ToString();
        }
    }

    public void SetEnable(bool tf)
    {
        m_enable = tf;
        if (Text != null)
            Text.color = tf ? new Color(1f, 0.8f, 0.15686275f) : Color.red;
        if (Icon != null)
            Icon.Greyed = !tf;
    }
}
