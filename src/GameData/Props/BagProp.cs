/*
 * Holds one bag slot as read from a server bag record. It keeps the count, item id and slot index,
 * and looks up the prop config by item id. Grade and PropType read from that config, with
 * fallbacks when no config was found. ToProp builds a server record from the current values.
 */
using SerData;
using System;

namespace GameData
{
    /// <summary>
    /// 玩家背包道具数据
    /// </summary>
    public class BagPropData : IProp
    {
        public BagPropData(SerBagPropData prop)
        {
            this.Count = prop.item_count;
            this.RealID = prop.item_id;
            this.Index = prop.b_index;
            // The lookup runs once here. If no config exists for the id, Cfg stays null, and Grade
            // and PropType return their fallbacks.
            this.Cfg = ConfigManager.GetConfig<PropConfigItem>(RealID);
        }

        public int Count { get; private set; }

        public string RealID { get; private set; }

        public int Index { get; private set; }

        public PropConfigItem Cfg { get; private set; }

        /// <summary>
        /// Returns 0 when no prop config was found.
        /// </summary>
        public int Grade
        {
            get 
            {
                if (Cfg == null)
                {
                    return 0;
                }
                return Cfg.Grade;
            }
        }

        public EmPropType PropType
        {
            get
            {
                if (Cfg == null)
                {
                    return EmPropType.None;
                }
                return (EmPropType)Cfg.PropType;
            }
        }

        /// <summary>
        /// Replaces the count outright rather than adding to it.
        /// </summary>
        public void ChangeCount(int count)
        {
            Count = count;
        }

        /// <summary>
        /// Uses the count as it stands after any ChangeCount call.
        /// </summary>
        public SerBagPropData ToProp()
        { 
            return new SerBagPropData()
            {
                b_index = Index,
                item_count = Count,
                item_id = RealID
            };
        }
    }
}
