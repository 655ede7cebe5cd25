/*
 * Shows one red hero slot, using a state over EmUiRedHeroEffect that the bound BattleNode drives
 * each frame. Update sets Dead at 0 HP, Danger at or below 30% HP and Skill when rage reaches 100,
 * and fills the rage bar in between; the State setter applies the frame colour, animator and
 * marker for each state. Binding a node routes clicks to OnSkillBtnClick. ClearAngry leaves the
 * skill state, and SetAnim tweens the rage bar down while cycling through images.
 */
using System;
using GameData;
using LingKingLib;
using UnityEngine;

public class UIRedHeroData : UIHeroData
{
    public enum EmUiRedHeroEffect
    {
        None,
        Danger,
        Skill,
        Dead
    }


    public UISprite SpStateDes;
    public UISprite SpAngry;
    public UIButtonMessage PressMessage;
    public UIButtonMessage ReleaseMessage;
    public UISprite SpFrame;
    public AudioClip audio;
    public UITexture tex;
    public Texture[] texs;
    private Animator m_ani;
    /// <summary>
    /// The state held before the last change; ClearAngry reads and restores it.
    /// </summary>
    private EmUiRedHeroEffect m_oldstate;
    private EmUiRedHeroEffect m_state;
    private BattleNode m_node;
    internal override void Awake()
    {
        base.Awake();
        m_ani = GetComponent<Animator>();
    }
    public EmUiRedHeroEffect State
    {
        get { return m_state; }
        set
        {
            // Setting the same value returns early, so m_oldstate keeps the earlier state.
            if (m_state == value)
            {
                return;
            }
            m_oldstate = m_state;
            m_state = value;
            switch (m_state)
            {
                case EmUiRedHeroEffect.Danger:
                    SpFrame.gameObject.SetActive(true);
                    m_ani.enabled = false;
                    SpFrame.color = new Color32(255, 90, 90, 255);
                    break;
                case EmUiRedHeroEffect.Skill:
                    SpFrame.gameObject.SetActive(true);
                    m_ani.enabled = true;
                    SpFrame.color = Color.white;
                    break;
                case EmUiRedHeroEffect.Dead:
                    SpStateDes.gameObject.SetActive(true);
                    Icon.Greyed = true;
                    SpStateDes.spriteName = "battle_08";
                    SpFrame.gameObject.SetActive(false);
                    m_ani.enabled = false;
                    break;
                case EmUiRedHeroEffect.None:
                    SpFrame.gameObject.SetActive(false);
                    SpFrame.color = Color.white;
                    m_ani.enabled = false;
                    break;
                default:
                    // Throws for any value outside the four enum members.
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }

    public BattleNode BindNode
    {
        get { return m_node; }
        set
        {
            m_node = value;
            SpStateDes.gameObject.SetActive(false);
            // Once a node is bound, a click on the press message calls OnSkillBtnClick and the
            // release message is disabled.
            PressMessage.trigger = UIButtonMessage.Trigger.OnClick;
            PressMessage.functionName = "OnSkillBtnClick";
            ReleaseMessage.enabled = false;
        }
    }
    public void ClearAngry()
    {
        // The setter overwrites m_oldstate, so the check below sees the state held before this
        // call: from Skill with old Danger it goes to Danger and then None, while from Danger with
        // old Skill it ends in Skill.
        State = m_oldstate;
        if (m_oldstate == EmUiRedHeroEffect.Skill)
        {
            State = EmUiRedHeroEffect.None;
        }
        SpAngry.fillAmount = 0;
    }
    internal void Start()
    {
        // Messages triggered on press become PressMessage; any other trigger becomes
        // ReleaseMessage, and the last one found wins.
        UIButtonMessage[] messages = GetComponentsInChildren<UIButtonMessage>();
        foreach (var msg in messages)
        {
            if (msg.trigger == UIButtonMessage.Trigger.OnPress)
            {
                PressMessage = msg;
            }
            else
            {
                ReleaseMessage = msg;
            }
        }
        // The status marker stays visible until a node is bound, because the BindNode setter hides
        // it.
        SpStateDes.gameObject.SetActive(true);
        SpStateDes.spriteName = "battle_11";
    }
    internal override void Update()
    {
        if (State == EmUiRedHeroEffect.Dead)
        {
            return;
        }
        if (m_node == null)
        {
            return;
        }
        if (State != EmUiRedHeroEffect.Dead && m_node.Hp <= 0)
        {
            State = EmUiRedHeroEffect.Dead;
            return;
        }
        // Danger is set at HP at or below 30% of HpMax, for example 300 of 1000, unless the state
        // is already Danger or Skill; nothing in Update leaves Danger when HP rises.
        if (State != EmUiRedHeroEffect.Danger && State != EmUiRedHeroEffect.Skill && m_node.Hp <= m_node.HpMax * 0.3f)
        {
            State = EmUiRedHeroEffect.Danger;
        }
        if (State != EmUiRedHeroEffect.Skill)
        {
            // While not in Skill, the bar follows rage out of 100, so rage 50 fills it halfway.
            SpAngry.fillAmount = m_node.Angry / 100f;
            if (m_node.Angry >= 100)
            {
                State = EmUiRedHeroEffect.Skill;
            }
        }
    }

    public void SetAnim()
    {
        // Both tweens ignore time scale: one runs the rage bar from 1 to 0 over 0.6 s through
        // ChangeSlider, and the other runs 0 to 3 over 0.5 s through ChangeImg, which indexes
        // texs, before TexChangeOver hides tex.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0, "time", 0.6f, "onupdate", "ChangeSlider", "onupdatetarget", gameObject, "ignoretimescale", true));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 3, "time", 0.5f, "onupdate", "ChangeImg", "onupdatetarget", gameObject, "oncomplete", "TexChangeOver", "ignoretimescale", true));
        if (tex != null)
            tex.gameObject.SetActive(true);
    }
    private void ChangeSlider(float value)
    {
        SpAngry.fillAmount = value;
    }
    private void ChangeImg(int index)
    {
        if (tex != null)
            tex.mainTexture = texs[index];
    }
    private void TexChangeOver()
    {
        if (tex != null)
            tex.gameObject.SetActive(false);
    }
    internal void Destroy()
    {
        // The BindNode setter also hides the marker and rewires the button messages.
        BindNode = null;
    }
}
