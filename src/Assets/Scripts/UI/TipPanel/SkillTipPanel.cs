/*
 * Confirm dialog that describes a skill: its icon, name, current and next level, upgrade gold
 * cost, and two effect texts for this level and the next. Awake caches the labels and sprites by
 * path. Each Show overload fills them, passes the callbacks to the base class's BindBtns and shows
 * the close button. The hero overload picks one of three skill slots and reads levels from the
 * hero's battle data. The config overload takes a skill config and a level directly and blanks the
 * upgrade fields. Effect texts start from the config's Des template, and numbers replace its "@",
 * "#" and "&" markers.
 */
using System;
using UnityEngine;

public class SkillTipPanel : ConfirmPanelBase
{
    private UILabel m_labYes;
    private UISprite m_sprSkill;
    private UILabel m_labSkillName;
    private UILabel m_labSkillLevel;
    private UILabel m_labSkillHurt1;
    private UILabel m_labSkillHurt2;
    private UILabel m_labSkillDescribe;
    private UILabel m_labXxLevel;
    private UILabel m_labUpGold;
    private UILabel m_labSkillLab1;
    private UILabel m_labSkillLab2;
    private UISprite m_sprGold;

    void Awake()
    {
        m_labYes = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/down_btn/grid/yesbtn/Label");
        m_sprSkill = ObjectHelp.GetChildComponent<UISprite>(transform, "obj/anim/Spr/spr_skill"); 
        m_labSkillName = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_skillName");
        m_labSkillLevel = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_skillLevel");
        m_labSkillHurt1 = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_skillHurt1");
        m_labSkillHurt2 = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_skillHurt2");
        m_labSkillLab1 = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab1");
        m_labSkillLab2 = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab2");
        m_labSkillDescribe = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_skillDescribe");
        m_labXxLevel = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_xxLevel");
        m_labUpGold = ObjectHelp.GetChildComponent<UILabel>(transform, "obj/anim/Lab/lab_upGold");
        m_sprGold = ObjectHelp.GetChildComponent<UISprite>(transform, "obj/anim/Spr/jinbi");
    }
    //技能的头衔confirm提示框
    public void Show(GameData.RedHeroData heroData, int skillNum, Action onYes = null, Action onNo = null)
    {
        // skillNum 1 selects the big skill with BigSkillLvl, and 2 selects the first small skill
        // with SmallSkillLvl. Any other value selects the second small skill with SmallSkillLv2.
        // All three branches fill the same fields with the same formulas.
        if(skillNum == 1)
        {
            // Shows the 升级 caption while the big skill level is below the hero level. For a level
            // 20 hero, skill level 19 shows 升级 and skill level 20 shows 确认.
            m_labYes.text = heroData.BattleData.BigSkillLvl < heroData.BattleData.Level ? "升级" : "确认";
            var config = ConfigManager.GetConfig<SkillConfigItem>(heroData.ModelData.BigSkillID);
            // The skill id also serves as the icon sprite name.
            m_sprSkill.spriteName = heroData.ModelData.BigSkillID.ToString();
            m_labSkillName.text = config.SkillName;
            m_labSkillLevel.text = heroData.BattleData.BigSkillLvl + "级";
            // The next level is always the current level + 1; no cap is applied here.
            m_labXxLevel.text = ((int)heroData.BattleData.BigSkillLvl + 1).ToString() + "级";
            // Gold cost is 0.3*L^3 + 20*L + 80, truncated to int. For L 5 this gives 37.5 + 100 +
            // 80 = 217.5, shown as 217.
            m_labUpGold.text = ((int)(0.3f * Mathf.Pow(heroData.BattleData.BigSkillLvl, 3) + 20 * heroData.BattleData.BigSkillLvl + 80)).ToString();
            m_labSkillDescribe.text = config.Des2;
            // The effect value is HurtCoefficient1 squared times the level, plus HurtCoefficient2
            // times the level, plus HurtCoefficient3. hurt1 uses the current level and hurt2 the
            // next. Coefficients 2, 3, 10 give 16 + 12 + 10 = 38 at level 4 and 45 at level 5.
            var hurt1 = Mathf.Pow(config.HurtCoefficient1, 2) * heroData.BattleData.BigSkillLvl + config.HurtCoefficient2 * heroData.BattleData.BigSkillLvl + config.HurtCoefficient3;
            // Abs keeps a minus sign out of the text. The value stays a float, but a whole float
            // prints without decimals, so 38 shows as "38".
            hurt1 = (int)Mathf.Abs(hurt1);
            var hurt2 = Mathf.Pow(config.HurtCoefficient1, 2) * (heroData.BattleData.BigSkillLvl+1) + config.HurtCoefficient2 * (heroData.BattleData.BigSkillLvl+1) + config.HurtCoefficient3;
            hurt2 = (int)Mathf.Abs(hurt2);
            // Both labels start from the same Des template and differ only in the numbers put in.
            // Replace swaps every occurrence of a marker.
            m_labSkillHurt1.text = config.Des;
            m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("@", hurt1.ToString());
            m_labSkillHurt2.text = config.Des;
            m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("@",hurt2.ToString());
            // A BufferID of 0 means no first buff, so any "#" in the template stays as written.
            // Otherwise the buff's coefficients go through the same formula as the hurt value, for
            // this level and the next.
            if(config.BufferID != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.BigSkillLvl + buffconfig.Coefficient2 * heroData.BattleData.BigSkillLvl + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.BigSkillLvl + 1) + buffconfig.Coefficient2 * (heroData.BattleData.BigSkillLvl + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);
                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("#", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("#", a2.ToString());
            }
            // The second buff works the same way and fills the "&" marker.
            if (config.BufferID2 != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID2);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.BigSkillLvl + buffconfig.Coefficient2 * heroData.BattleData.BigSkillLvl + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.BigSkillLvl + 1) + buffconfig.Coefficient2 * (heroData.BattleData.BigSkillLvl + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);
                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("&", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("&", a2.ToString());
            }
        }
        else if(skillNum == 2)
        {
            // Below hero level 10 the caption is always 确认. From level 10 on, 升级 shows while the
            // small skill level is under Level - 9. A level 15 hero shows 升级 at skill level 5 and
            // 确认 at skill level 6.
            if (heroData.BattleData.Level < 10)
                m_labYes.text =  "确认";
            else if(heroData.BattleData.SmallSkillLvl < heroData.BattleData.Level - 9) 
                m_labYes.text =  "升级";
            else
                m_labYes.text =  "确认";

            var config = ConfigManager.GetConfig<SkillConfigItem>(heroData.ModelData.LitSkillID);
            m_sprSkill.spriteName = heroData.ModelData.LitSkillID.ToString();
            m_labSkillName.text = config.SkillName;
            m_labSkillLevel.text = heroData.BattleData.SmallSkillLvl + "级";
            m_labXxLevel.text = ((int)heroData.BattleData.SmallSkillLvl + 1).ToString() + "级";
            m_labUpGold.text = ((int)(0.3f * Mathf.Pow(heroData.BattleData.SmallSkillLvl, 3) + 20 * heroData.BattleData.SmallSkillLvl + 80)).ToString();
            m_labSkillDescribe.text = config.Des2;
            var hurt1 = Mathf.Pow(config.HurtCoefficient1, 2) * heroData.BattleData.SmallSkillLvl + config.HurtCoefficient2 * heroData.BattleData.SmallSkillLvl + config.HurtCoefficient3;
            hurt1 = (int)Mathf.Abs(hurt1);
            var hurt2 = Mathf.Pow(config.HurtCoefficient1, 2) * (heroData.BattleData.SmallSkillLvl + 1) + config.HurtCoefficient2 * (heroData.BattleData.SmallSkillLvl+1) + config.HurtCoefficient3;
            hurt2 = (int)Mathf.Abs(hurt2);
            m_labSkillHurt1.text = config.Des;
            m_labSkillHurt2.text = config.Des;
            m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("@", hurt1.ToString());
            m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("@", hurt2.ToString());
            if (config.BufferID != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.SmallSkillLvl + buffconfig.Coefficient2 * heroData.BattleData.SmallSkillLvl + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.SmallSkillLvl + 1) + buffconfig.Coefficient2 * (heroData.BattleData.SmallSkillLvl + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);
                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("#", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("#", a2.ToString());
            }
            if (config.BufferID2 != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID2);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.SmallSkillLvl + buffconfig.Coefficient2 * heroData.BattleData.SmallSkillLvl + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.SmallSkillLvl + 1) + buffconfig.Coefficient2 * (heroData.BattleData.SmallSkillLvl + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);
                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("&", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("&", a2.ToString());
            }
        }
        else
        {
            // The caption uses the same rule and the same SmallSkillLvl field as the first
            // small-skill branch.
            if (heroData.BattleData.Level < 10)
                m_labYes.text =  "确认";
            else if (heroData.BattleData.SmallSkillLvl < heroData.BattleData.Level - 9)
                m_labYes.text =  "升级";
            else
                m_labYes.text =  "确认";
            // From here on, every value is driven by LitSkillID2 and SmallSkillLv2.
            var config = ConfigManager.GetConfig<SkillConfigItem>(heroData.ModelData.LitSkillID2);
            m_sprSkill.spriteName = heroData.ModelData.LitSkillID2.ToString();
            m_labSkillName.text = config.SkillName;
            m_labSkillLevel.text = heroData.BattleData.SmallSkillLv2 + "级";
            m_labXxLevel.text = ((int)heroData.BattleData.SmallSkillLv2 + 1).ToString() + "级";
            m_labUpGold.text = ((int)(0.3f * Mathf.Pow(heroData.BattleData.SmallSkillLv2, 3) + 20 * heroData.BattleData.SmallSkillLv2 + 80)).ToString();
            m_labSkillDescribe.text = config.Des2;
            var hurt1 = Mathf.Pow(config.HurtCoefficient1, 2) * heroData.BattleData.SmallSkillLv2 + config.HurtCoefficient2 * heroData.BattleData.SmallSkillLv2 + config.HurtCoefficient3;
            hurt1 = (int)Mathf.Abs(hurt1);
            var hurt2 = Mathf.Pow(config.HurtCoefficient1, 2) * (heroData.BattleData.SmallSkillLv2 + 1) + config.HurtCoefficient2 * (heroData.BattleData.SmallSkillLv2+1) + config.HurtCoefficient3;
            hurt2 = (int)Mathf.Abs(hurt2);
            m_labSkillHurt1.text = config.Des;
            m_labSkillHurt2.text = config.Des;
            m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("@", hurt1.ToString());
            m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("@", hurt2.ToString());
            if (config.BufferID != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.SmallSkillLv2 + buffconfig.Coefficient2 * heroData.BattleData.SmallSkillLv2 + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.SmallSkillLv2 + 1) + buffconfig.Coefficient2 * (heroData.BattleData.SmallSkillLv2 + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);

                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("#", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("#", a2.ToString());
            }
            if (config.BufferID2 != 0)
            {
                var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(config.BufferID2);
                var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * heroData.BattleData.SmallSkillLv2 + buffconfig.Coefficient2 * heroData.BattleData.SmallSkillLv2 + buffconfig.Coefficient3;
                a1 = (int)Mathf.Abs(a1);
                var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (heroData.BattleData.SmallSkillLv2 + 1) + buffconfig.Coefficient2 * (heroData.BattleData.SmallSkillLv2 + 1) + buffconfig.Coefficient3;
                a2 = (int)Mathf.Abs(a2);
                m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("&", a1.ToString());
                m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("&", a2.ToString());
            }
        }

        // Callbacks are handed over only after all text is set. The close button is shown
        // whichever branch ran.
        BindBtns(onYes, onNo);
        BtnClose.SetActive(true);
    }
    /// <summary>
    /// For use without a hero. The caption is always 确认, the level, gold and two extra labels are
    /// cleared, and the gold icon is hidden. Only the name, icon, description and effect texts
    /// remain.
    /// </summary>
    public void Show(SkillConfigItem cfg,int skilllv,Action onYes = null, Action onNo = null)
    {
        // A null config returns before anything is set, so the panel keeps what it showed before
        // and no callbacks are bound.
        if(cfg == null)
            return;

        m_labYes.text = "确认";
        
        m_sprSkill.spriteName = cfg.ID;
        m_labSkillName.text = cfg.SkillName;
        m_labSkillLevel.text = string.Empty;
        m_labXxLevel.text = string.Empty;
        m_labUpGold.text = string.Empty;
        m_labSkillLab1.text = string.Empty;
        m_labSkillLab2.text = string.Empty;
        m_labSkillDescribe.text = cfg.Des2;
        m_labSkillHurt1.text = cfg.Des;
        m_labSkillHurt2.text = cfg.Des;
        // Buff markers are filled before "@" here, unlike in the hero overload. The order does not
        // change the result, because the numbers put in contain none of the markers.
        if(cfg.BufferID != 0)
        {
            
            var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(cfg.BufferID);
            // Uses the same formula as the hero overload, with skilllv for the current text and
            // skilllv + 1 for the next. For example, coefficients 1, 2, 5 at skilllv 3 give 3 + 6
            // + 5 = 14, and 16 at skilllv 4.
            var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * (skilllv) + buffconfig.Coefficient2 * (skilllv) + buffconfig.Coefficient3;
            a1 = (int)Mathf.Abs(a1);
            var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (skilllv + 1) + buffconfig.Coefficient2 * (skilllv + 1) + buffconfig.Coefficient3;
            a2 = (int)Mathf.Abs(a2);
            m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("#", a1.ToString());
            m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("#", a2.ToString());
        }
        if (cfg.BufferID2 != 0)
        {
            
            var buffconfig = ConfigManager.GetConfig<BuffConfigItem>(cfg.BufferID2);
            var a1 = Mathf.Pow(buffconfig.Coefficient1, 2) * (skilllv) + buffconfig.Coefficient2 * (skilllv) + buffconfig.Coefficient3;
            a1 = (int)Mathf.Abs(a1);
            var a2 = Mathf.Pow(buffconfig.Coefficient1, 2) * (skilllv + 1) + buffconfig.Coefficient2 * (skilllv + 1) + buffconfig.Coefficient3;
            a2 = (int)Mathf.Abs(a2);
            m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("&", a1.ToString());
            m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("&", a2.ToString());
        }
        var hurt1 = Mathf.Pow(cfg.HurtCoefficient1, 2) * (skilllv) + cfg.HurtCoefficient2 * (skilllv) + cfg.HurtCoefficient3;
        hurt1 = (int)Mathf.Abs(hurt1);
        var hurt2 = Mathf.Pow(cfg.HurtCoefficient1, 2) * (skilllv + 1) + cfg.HurtCoefficient2 * (skilllv + 1) + cfg.HurtCoefficient3;
        hurt2 = (int)Mathf.Abs(hurt2);
        m_labSkillHurt1.text = m_labSkillHurt1.text.Replace("@", hurt1.ToString());
        m_labSkillHurt2.text = m_labSkillHurt2.text.Replace("@", hurt2.ToString());

        // The gold icon is hidden because this mode shows no cost.
        m_sprGold.gameObject.SetActive(false);
        BindBtns(onYes, onNo);
        BtnClose.SetActive(true);
    }
}
