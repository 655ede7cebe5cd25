/*
 * Gives a plain prop copy that holds only id, count and grade, either copied from another IProp or
 * given directly. Neither constructor sets Name. PropType is always None.
 */
using SerData;

namespace GameData
{
    public class ModelPropData : IProp
    {
         public ModelPropData(IProp prop) 
        { 
            this.RealID = prop.RealID;
            this.Count = prop.Count;
            this.Grade = prop.Grade;
        }

        public ModelPropData(string itemID,int itemCount,int itemgrade)
        {
            this.RealID = itemID;
            this.Count = itemCount;
            this.Grade = itemgrade;
        }

        public string Name { get; set; }
        public int Count { get; private set; }
        public string RealID { get; private set; }
        public int Grade { get; private set; }
        public EmPropType PropType
        {
            get
            {
                return EmPropType.None;
            }
        }
    }
}
