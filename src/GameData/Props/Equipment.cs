/*
 * Models one equipment item built from its equipment config. The constructor copies id, body part,
 * grade and required level from the config, and starts count and level at 1. GetAtr turns the
 * config's bonus columns into an AttributeData in the same shape the hero battle data adds and
 * removes.
 */
using System.Collections.Generic;
using SerData;

namespace GameData
{
    /// <summary>
    /// 装备
    /// </summary>
    public class EquipmentData : IProp
    {
        /// <summary>
        /// Looks the config up by id and passes it to the other constructor. If the lookup returns
        /// null, cfg.ID throws NullReferenceException there.
        /// </summary>
        public EquipmentData(string id)
            : this(ConfigManager.GetConfig<EquipmentConfigItem>(id))
        { 
        }

        public EquipmentData(EquipmentConfigItem cfg)
        {
            RealID = cfg.ID;
            Count = 1;
            Level = 1;
            Cfg = cfg;
            Position = cfg.Part;
            Grade = cfg.Grade;
            UseLevel = cfg.Level;
        }

        public EquipmentConfigItem Cfg { get; private set; }

        /// <summary>
        /// 永远为1
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 位置
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// 使用等级
        /// </summary>
        public int UseLevel { get; set; }

        /// <summary>
        /// realid
        /// </summary>
        public string RealID { get; private set; }

        public int Grade { get; private set; }

        public EmPropType PropType {
            get { return EmPropType.Equipment; }
        }

        /// <summary>
        /// Skips zero and negative values, so only positive bonuses make an entry. Dictionary.Add
        /// throws if atrtype is already in tar.
        /// </summary>
        public void AddAtrToList(Dictionary<EmAttribute, BaseAttribute> tar, EmAttribute atrtype, float arg1)
        {
            if (arg1 > 0)
            {
                tar.Add(atrtype, BaseAttribute.GenAtr(atrtype, arg1));
            }
        }

        /// <summary>
        /// Reads the config again by RealID instead of using Cfg. It maps HitAdd to agile and
        /// DgeAdd to dodge, matching how RedHeroBattleData reads agile into Hit and dodge into Dge.
        /// </summary>
        public AttributeData GetAtr()
        {
            var cfg = ConfigManager.GetConfig<EquipmentConfigItem>(RealID);

            return new AttributeData()
                       {
                           agile = cfg.HitAdd,
                           attack_max = cfg.AtkMaxAdd,
                           crit = cfg.CritAdd,
                           defense = cfg.DefAdd,
                           dodge = cfg.DgeAdd,
                           fight_power = cfg.FightPower,
                           hp_max = cfg.HpMaxAdd
                       };
        }
    }
}
