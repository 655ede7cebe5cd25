/*
 * Shows the result of raising a hero's quality: old and new frames, the portrait, the stats before
 * the upgrade with the gain for each, and for some upgrades the small skill that came with it.
 * Show takes the old stats as strings, and StateOld writes them to labels. StateNew parses those
 * labels back and subtracts them from the hero's current values. The skill part depends on
 * HeroPanel.m_color, and ReadLitSkillText fills number placeholders in the skill text from
 * formulas in skill level.
 */
using LingKingLib;
using UnityEngine;
using SerData;

public class HeroUpgrandUI:SUIMaskPanel{
    public UISprite SprIcon;
    public UISprite SprIcon1;
    public UISprite SkillIcon;
    public UISprite FrameIcon_WithSkill;
    public UISprite FrameIcon1_WithSkill;
    public UISprite FrameIcon_NoSkill;
    public UISprite FrameIcon1_NoSkill;
    //角色基础属性栏              改造前
    public UILabel LabAtkO;
    public UILabel LabDefO;
    public UILabel LabCrtO;
    public UILabel LabHitO;
    public UILabel LabDgeO;
    public UILabel LabHpO;
    //角色基础属性栏              改造后
	
    public UILabel AddLabAtk;
    public UILabel AddLabDef;
    public UILabel AddLabCrt;
    public UILabel AddLabHit;
    public UILabel AddLabDge;
    public UILabel AddLabHp;
    public UILabel SkillName;
    public UILabel SkillText;

    public GameObject SceneWithScene;
    public GameObject SceneNoScene;

    private float m_coefficient1;
    private float m_coefficient2;
    private float m_coefficient3;

    private float m_buffCoefficient1;
    private float m_buffCoefficient2;
    private float m_buffCoefficient3;
    
    
    
    
    /// <summary>
    /// The six strings are the stats before the upgrade and must be whole numbers, since StateNew
    /// reads them back with int.Parse, which throws on other text.
    /// </summary>
    public void Show(HeroRes obj,string atk,string def,string hp,string hit ,string dge ,string crt){
        ModelConfigItem modelCfg = ConfigManager.GetConfig<ModelConfigItem>(obj.general.general_id);
        var partId = HeroPanel.m_color;
        // The left frame shows quality - 1 and the right one the current quality; for quality 3
        // that is frame2 and frame3.
        FrameIcon_WithSkill.spriteName = "frame" + (obj.general.quality - 1);
        FrameIcon1_WithSkill.spriteName = "frame" + obj.general.quality;
	    
        FrameIcon_NoSkill.spriteName = "frame" + (obj.general.quality - 1);
        FrameIcon1_NoSkill.spriteName = "frame" + obj.general.quality;
	    
        if (obj.general.general_id == PlayerData.PlayerHeroID) {
            if (PlayerData.Sex == 0) {
                SprIcon.spriteName = obj.general.general_id.ToString();
                SprIcon1.spriteName = obj.general.general_id.ToString();
            }
            else {
                SprIcon.spriteName = (4999001).ToString();
                SprIcon1.spriteName = (4999001).ToString();
            }
        }
        else {
            SprIcon.spriteName = obj.general.general_id.ToString();
            SprIcon1.spriteName = obj.general.general_id.ToString();
        }
        // StateOld has to run first, because StateNew takes its baseline from the label text that
        // StateOld sets.
        StateOld(atk,def,hp,hit,dge,crt);
        StateNew(obj);
        // Only 1 and 2 pick a skill, from LitSkillID and LitSkillID2. Any other value skips
        // ShowSkillManage, so both skill scene objects and the skill icon keep their previous
        // state.
        if (partId==1) {
            ShowSkillManage(partId,modelCfg.LitSkillID,obj);
        }
        else if (partId==2) {
            ShowSkillManage(partId,modelCfg.LitSkillID2,obj);
        }
    }
    //角色基础属性栏              改造前
    void StateOld(string atk,string def,string hp,string hit ,string dge ,string crt)
    {
        LabAtkO.text = atk;
        LabDefO.text = def;
        LabCrtO.text = crt;
        LabHitO.text = hit;
        LabDgeO.text = dge;
        LabHpO.text = hp;
    }

    //角色基础属性栏              改造后
    void StateNew(HeroRes obj)
    {
        // Each gain is the current value minus the old label value; dodge, crit and agile are cast
        // to int, dropping any fraction.
        var Lab_hp = obj.general.hp_max - int.Parse(LabHpO.text);
        var Lab_atk = obj.general.attack_max - int.Parse(LabAtkO.text);
        var Lab_def = obj.general.defense - int.Parse(LabDefO.text);
        var Lab_dge = (int) (obj.general.dodge- int.Parse(LabDgeO.text));
        var Lab_crt = (int) (obj.general.crit- int.Parse(LabCrtO.text));
        var Lab_hit = (int)(obj.general.agile - int.Parse(LabHitO.text));
        // A gain of zero or more gets a leading plus, so an hp_max of 1200 over an old "1000"
        // shows "+200". A loss already carries its minus sign and is printed as is.
        if (Lab_hp >= 0)
        {
            AddLabHp.text = "+" + (obj.general.hp_max - int.Parse(LabHpO.text)).ToString();
        }
        else
        {
            AddLabHp.text =  (obj.general.hp_max - int.Parse(LabHpO.text)).ToString();
        }

        if (Lab_atk >= 0)
        {
            AddLabAtk.text = "+" + (obj.general.attack_max - int.Parse(LabAtkO.text)).ToString();
        }
        else
        {
            AddLabAtk.text =  (obj.general.attack_max - int.Parse(LabAtkO.text)).ToString();
        }

        if (Lab_def >= 0)
        {
            AddLabDef.text = "+" + (obj.general.defense - int.Parse(LabDefO.text)).ToString();
        }
        else
        {
            AddLabDef.text =  (obj.general.defense - int.Parse(LabDefO.text)).ToString();
        }

        if (Lab_dge >= 0)
        {
            AddLabDge.text = "+" + ((int) (obj.general.dodge - int.Parse(LabDgeO.text))).ToString();
        }
        else
        {
            AddLabDge.text =  ((int) (obj.general.dodge - int.Parse(LabDgeO.text))).ToString();
        }

        if (Lab_crt >= 0)
        {
            AddLabCrt.text = "+" + ((int)(obj.general.crit - int.Parse(LabCrtO.text))).ToString();
        }
        else
        {
            AddLabCrt.text =  ((int)(obj.general.crit - int.Parse(LabCrtO.text))).ToString();
        }

        if (Lab_hit >= 0)
        {
            AddLabHit.text = "+" + ((int)(obj.general.agile - int.Parse(LabHitO.text))).ToString();
        }
        else
        {
            AddLabHit.text =  ((int)(obj.general.agile - int.Parse(LabHitO.text))).ToString();
        }
    }

    void ReadLitSkillName(int skillid) {
        SkillConfigItem litskill = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        SkillName.text = litskill.SkillName;
    }

    void ReadLitSkillText(int skillid,HeroRes obj) {
        SkillConfigItem scfg = ConfigManager.GetConfig<SkillConfigItem>(skillid);
        if (scfg==null) {
            return;
        }
        // Skill level comes from small_skill_lvl at quality 2 and from skill_lv3 at quality 6.
        // Every other quality uses 0, which leaves only the constant terms.
        int grade=0;
        if (obj.general.quality==2) {
            grade = obj.general.small_skill_lvl;
        }else if(obj.general.quality == 6)
        {
            grade = obj.general.skill_lv3;
        }
        // In Des, # is replaced by the first buff value, & by the second and @ by the damage
        // value; a zero buff id leaves its mark in place.
        SkillText.text = scfg.Des;
        if (scfg.BufferID!=0) {
            BuffConfigItem buffcfg = ConfigManager.GetConfig<BuffConfigItem>(scfg.BufferID);
            // Coefficient1 squared times level, plus Coefficient2 times level, plus Coefficient3,
            // cut to an int and made positive: with 2, 3 and 5 at level 4 that is 16 + 12 + 5 =
            // 33.
            float bh = Mathf.Pow(buffcfg.Coefficient1,2)*grade+buffcfg.Coefficient2*grade+buffcfg.Coefficient3;
            bh = Mathf.Abs((int)bh);
            SkillText.text=SkillText.text.Replace("#",bh.ToString());
        }
        if (scfg.BufferID2!=0) {
            BuffConfigItem buffcfg = ConfigManager.GetConfig<BuffConfigItem>(scfg.BufferID2);
            float bh = Mathf.Pow(buffcfg.Coefficient1,2)*grade+buffcfg.Coefficient2*grade+buffcfg.Coefficient3;
            bh = Mathf.Abs((int)bh);
            SkillText.text=SkillText.text.Replace("&",bh.ToString());
        }
        // The damage value uses the same formula with the skill's own hurt coefficients.
        float xh = Mathf.Pow(scfg.HurtCoefficient1,2)*grade+scfg.HurtCoefficient2*grade+scfg.HurtCoefficient3;
        xh = Mathf.Abs((int)xh);
        SkillText.text=SkillText.text.Replace("@",xh.ToString());
    }

    /// <summary>
    /// Cases 1 and 2 do the same thing: they show the skill's name, text and icon on the with-skill
    /// scene. Any other value shows the no-skill scene and clears the icon.
    /// </summary>
    void ShowSkillManage(int skill,int skillid,HeroRes obj) {
        if (skill==1) {
            ReadLitSkillName(skillid);
            ReadLitSkillText(skillid,obj);
            SceneWithScene.SetActive(true);
            SceneNoScene.SetActive(false);
            SkillIcon.spriteName = skillid.ToString();
        }
        else if (skill == 2)
        {
            ReadLitSkillName(skillid);
            ReadLitSkillText(skillid,obj);
            SceneWithScene.SetActive(true);
            SceneNoScene.SetActive(false);
            SkillIcon.spriteName = skillid.ToString();
        }
        else{
            SceneWithScene.SetActive(false);
            SceneNoScene.SetActive(true);
            SkillIcon.spriteName = null;
        }
    }


	
	//返回
	public void Brt_X(){
	    Close();
	}
}
