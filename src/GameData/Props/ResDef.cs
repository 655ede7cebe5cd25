/*
 * Builds display props for the currency resources. Each known resource type chooses an icon id and
 * a localization key. The name is the localized word followed by "X" and the count. RealID, Grade
 * and PropType stay at their defaults.
 */
using System;

namespace GameData
{
    public class ResPropData:IProp
    {
        public ResPropData() 
        {}

        public int Grade
        {
            get;
            set;
        }

        public EmPropType PropType { get; set; }

        public int Count { get; set; }

        public string RealID { get; set; }

        public string Icon { get; set; }
        public string Name { get; set; }

        public static ResPropData GenResProp(EmResPropType resProp,int count)
        {
            string icon,name;
            switch (resProp)
            {
                // None gives no prop, and callers get null. Any value outside the listed cases
                // throws ArgumentOutOfRangeException.
                case EmResPropType.None:
                    return null;
                case EmResPropType.Gold:
                    icon = "5500003";
                    name = "PropGold";
                    break;
                case EmResPropType.Food:
                    icon = "5500002";
                    name = "PropFood";
                    break;
                case EmResPropType.Ingot:
                    icon = "5500001";
                    name = "PropIngot";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("resProp");
            }
            // Resolves the key chosen above through the shared localization table.
            var nameStr = LocalizationManager.GetCommonWord(name);

            var prop = new ResPropData()
                           {
                               Name = nameStr+"X"+count,
                               Count = count,
                               Icon = icon
                           };
            return prop;
        }
    }
}
