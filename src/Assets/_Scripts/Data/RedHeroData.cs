/*
 * Builds a red-side hero's display and equipment data from its battle data. OnInitData looks up
 * the model config by general id, then picks the model name, sound and icon. For the player's own
 * hero these depend on the player's sex and grade. It then copies the power and turns each
 * equipment config id into an EquipmentData under its slot key. If the model config is missing,
 * init returns early, so FightPower, Sound, EquipmentDatas and the model name and icon stay unset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameData
{
  [System.Serializable]
  public class RedHeroData : HeroData<RedHeroBattleData>
  {
    public RedHeroData(RedHeroBattleData battleData) : base(battleData)
    {
    }

    public int FightPower { get; private set; }

    public bool IsMan
    {
      get
      {
        if (IsPlayer)
        {
          return PlayerData.Sex == 1;
        }
        return ModelData.IsMan;
      }
    }

    public bool IsPlayer => this.BattleData.GeneralID == PlayerData.PlayerHeroID;

    public override string Icon => m_icon;

    public override bool IsHero => true;

    public Dictionary<int, EquipmentData> EquipmentDatas { get; private set; }

    protected override void OnInitData(RedHeroBattleData battleData)
    {
      int generalId = this.BattleData.GeneralID;
      m_cfg = ConfigManager.GetConfig<ModelConfigItem>(generalId);

      if (m_cfg == null)
      {
        return;
      }

      // The model follows the hero's grade, but the sound always uses the grade-0 model for the
      // same sex.
      if (this.BattleData.GeneralID == PlayerData.PlayerHeroID)
      {
        int sex = PlayerData.Sex;
        m_mname = PlayerData.GetPlayerModel(sex, this.BattleData.Grade);
        m_icon = m_cfg.ID;
        Sound = PlayerData.GetPlayerModel(sex, 0);
        if (PlayerData.Sex == 1)
        {
          // When sex is 1, the last character of the config id is replaced with "1" to give the
          // icon name.
          m_icon = m_icon.Substring(0, m_icon.Length - 1) + "1";
        }
      }
      else
      {
        m_mname = m_cfg.DefaultModel;
        Sound = m_cfg.DefaultModel;
        m_icon = m_cfg.ID;
      }

      // Power is cast to int, so any fractional part is truncated.
      FightPower = (int)this.BattleData.Power;


      EquipmentDatas = new Dictionary<int, EquipmentData>();

      // Entries with no equipment config are skipped, so EquipmentDatas can hold fewer items than
      // battleData.Equipments.
      if (battleData.Equipments != null)
      {
        foreach (var kv in battleData.Equipments)
        {
          var cfg = ConfigManager.GetConfig<EquipmentConfigItem>(kv.Value);
          if (cfg != null)
          {
            EquipmentData equipmentData = new EquipmentData(cfg);
            EquipmentDatas.Add(kv.Key, equipmentData);
          }
        }
      }
    }
    public override ModelConfigItem ModelData => m_cfg;
    public override string ModelName => m_mname;
    public string Sound { get; private set; }

    private ModelConfigItem m_cfg;
    private string m_mname;
    private string m_icon;
  }
}
