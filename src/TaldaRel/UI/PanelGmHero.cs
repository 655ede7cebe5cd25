/*
 * Shows a hero tip. Awake caches the labels and skill sprites under obj/anim, and Show fills them
 * from the hero's model config and then binds the yes and no buttons through BindBtns. If the
 * player owns a hero with the same GeneralID, that hero's StarLevel is copied onto hero_data and
 * each stat is scaled by the star multiplier before qiangruo turns it into a coloured rating word.
 * Otherwise the raw model stats are rated. Skill names, descriptions and icon sprite names come
 * from the big and little skill config ids.
 */
using UnityEngine;

public class HeroTipPanel : ConfirmPanelBase
{

		private UILabel m_labWujiangName;
		private UILabel m_labAtk;
		private UILabel m_labDef;
		private UILabel m_labCrit;
		private UILabel m_labDge;
		private UILabel m_labHit;
		private UILabel m_labHP;
		private UILabel m_labSkillName1;
		private UILabel m_labSkillName2;
		private UILabel m_labSkillDes1;
        private UILabel m_labSkillDes2;
		private UISprite m_sprSkill1;
		private UISprite m_sprSkill2;
	

    #region 公共代码


		internal override void Awake()
		{
			m_labWujiangName = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_wujiangName");
			m_labAtk = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_atk");
			m_labDef = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_def");
			m_labCrit = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_crit");
			m_labDge = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_dge");
			m_labHit = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_hit");
			m_labHP = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_hp");
			m_labSkillName1 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_skillName1");
			m_labSkillName2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_skillName2");
			m_labSkillDes1 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_skillDescribe1");
			m_labSkillDes2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "obj/anim/Lab/lab_skillDescribe2");
			m_sprSkill1 = ObjectHelp.GetChildComponent<UISprite>(gameObject, "obj/anim/Spr/spr_skill1");
			m_sprSkill2 = ObjectHelp.GetChildComponent<UISprite>(gameObject, "obj/anim/Spr/spr_skill2");
		}

    public void Show(GameData.RedHeroData hero_data,System.Action onYes = null, System.Action onNo = null)
    {
		/////////////////判断武将是否装备且是否升到一星
		bool flag = false;
		
		// Walks every owned hero without breaking out of the loop. A match overwrites the
		// StarLevel of the hero_data object that was passed in.
		var _redheros = PlayerData.GetAllRedHeros();
		foreach (var _redhero in _redheros)
		{
			if (hero_data.BattleData.GeneralID == _redhero.BattleData.GeneralID)//遍历拥有的武将
			{
				flag = true;
				hero_data.BattleData.StarLevel = _redhero.BattleData.StarLevel;//获得拥有武将的星等级
			}
		}
		//////////////////////升星后的属性值
		if (flag == false)
		{	
			////没有装备或者没到1星
			var modelitem = hero_data.ModelData;
			BattleNodeData node_data = BattleNodeGenerater.GetDataFrom(hero_data);
			m_labWujiangName.text = modelitem.Name;
			m_labAtk.text = qiangruo(modelitem.AtkMax);
			m_labDef.text = qiangruo(modelitem.Def);
			m_labCrit.text = qiangruo(modelitem.Crit);
			m_labDge.text = qiangruo(modelitem.Dge);
			m_labHit.text = qiangruo(modelitem.Hit);
			m_labHP.text = qiangruo(modelitem.HP);
			var bigskillitem = ConfigManager.GetConfig<SkillConfigItem>(modelitem.BigSkillID);
			var litskillitem = ConfigManager.GetConfig<SkillConfigItem>(modelitem.LitSkillID);
			m_labSkillName1.text = bigskillitem.SkillName;
			m_labSkillName2.text = litskillitem.SkillName;
			m_labSkillDes1.text = bigskillitem.Des;
			m_labSkillDes2.text = litskillitem.Des;
			m_sprSkill1.spriteName = modelitem.BigSkillID.ToString();
			m_sprSkill2.spriteName = modelitem.LitSkillID.ToString();
		}
		else
		{
			/////装备并且将星等级是1星及以上
			float x = GetStarLevelXishu((int)hero_data.BattleData.StarLevel);
			var modelitem = hero_data.ModelData;
			BattleNodeData node_data = BattleNodeGenerater.GetDataFrom(hero_data);
			m_labWujiangName.text = modelitem.Name;
			m_labAtk.text = qiangruo(modelitem.AtkMax * x);
			m_labDef.text = qiangruo(modelitem.Def * x);
			m_labCrit.text = qiangruo(modelitem.Crit * x);
			m_labDge.text = qiangruo(modelitem.Dge * x);
			m_labHit.text = qiangruo(modelitem.Hit * x);
			m_labHP.text = qiangruo(modelitem.HP * x);
			var bigskillitem = ConfigManager.GetConfig<SkillConfigItem>(modelitem.BigSkillID);
			var litskillitem = ConfigManager.GetConfig<SkillConfigItem>(modelitem.LitSkillID);
			m_labSkillName1.text = bigskillitem.SkillName;
			m_labSkillName2.text = litskillitem.SkillName;
			m_labSkillDes1.text = bigskillitem.Des;
			m_labSkillDes2.text = litskillitem.Des;
			m_sprSkill1.spriteName = modelitem.BigSkillID.ToString();
			m_sprSkill2.spriteName = modelitem.LitSkillID.ToString();
		}
        // Buttons are bound after the text is filled; when both callbacks are null, only the close
        // button remains.
        BindBtns(onYes, onNo);
    }

		/// <summary>
		/// Maps star levels 1 to 6 to 0.8, 0.9, 1.0, 1.15, 1.3 and 1.45; any other level yields 0.
		/// </summary>
		private float GetStarLevelXishu(int num)
		{
			if (num == 1)
			{
				return 0.8f;
			}
			if (num == 2)
			{
				return 0.9f;
			}
			if (num == 3)
			{
				return 1f;
			}
			if (num == 4)
			{
				return 1.15f;
			}
			if (num == 5)
			{
				return 1.3f;
			}
			if (num == 6)
			{
				return 1.45f;
			}
			return 0f;
		}

		/// <summary>
		/// Turns a stat value into an NGUI colour-tagged word using inclusive upper bounds of 0.9,
		/// 1.05, 1.25, 1.4 and 1.6, with anything above 1.6 getting the last word. Example: exactly
		/// 1.25 still gets the third word, and 1.26 gets the fourth.
		/// </summary>
		private string qiangruo(float num)
		{
			if (num <= 0.9f)
			{
				return "[ffffff]低[-]";
			}
			if (num <= 1.05f)
			{
				return "[ffff00]较低[-]";
			}
			if (num <= 1.25f)
			{
				return "[00ff00]中[-]";
			}
			if (num <= 1.4f)
			{
				return "[3299CC]高[-]";
			}
			if (num <= 1.6f)
			{
				return "[FF7F00]极高[-]";
			}
			return "[9F009F]逆天[-]";
		}
    #endregion
}
