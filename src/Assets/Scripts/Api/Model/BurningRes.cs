using System.Collections.Generic;
using SerData;

namespace SerData
{
	public class BurningShowTag:GameResponseBase
	{

		/// <summary>
		/// Shop entries keyed by string. This type sets no default, so it stays null unless the
		/// payload fills it.
		/// </summary>
		public Dictionary<string,ShopItems> shop{ get; set; }

		public List<string> buyItemList{get;set;}

		public int forage{ get; set; }
		/// <summary>
		/// 刷新次数
		/// </summary>
		/// <value>The count of the refresh.</value>
		public int refreshCount{ get; set; }
		/// <summary>
		/// 消耗品
		/// </summary>
		/// <value>The count of the consume.</value>
		public SerBagPropData bagItem{ get; set; }
	}


	public class BurningInfo:GameResponseBase
	{
		/// <summary>
		/// 元宵的ID
		/// </summary>
		/// <value>The index.</value>
		public int index;
		/// <summary>
		/// 重置次数
		/// </summary>
		/// <value>The count of the reset.</value>
		public int resetCount;

		/// <summary>
		/// No initializer, unlike selfInfo below, so this can be null.
		/// </summary>
		public Dictionary<string,int> fetch_info;

		/// <summary>
		/// Starts as an empty dictionary, so a new instance never holds null here.
		/// </summary>
		public Dictionary<string,SpecialHeroData> selfInfo=new Dictionary<string, SpecialHeroData>();
	}


    public class BurningBattleInfo:GameResponseBase
    {
        /// <summary>
        /// key就是battle_id,value是info
        /// </summary>
        /// <value>The target info.</value>
        public Dictionary<string,SpecialHeroData> targetInfo{get;set;}

        public BurningBattleData target{get;set;}
    }


    /// <summary>
    /// Target side of a battle: a role, building levels keyed by string, and heroes keyed by
    /// string.
    /// </summary>
    public class BurningBattleData
    {
        public RoleBasicData role{get;set;}
        public Dictionary<string,int> build_levels{ get; set;}
        public string targetFormation{ get; set;}
        public Dictionary<string,SerRedHeroData> targetGenerals{ get; set;}
    }


    public class BurningPriceData:GameResponseBase
    {
        public List<SerBagPropData> items{ get; set;}
        /// <summary>
        /// Kept apart from items; nothing here checks that the two lengths match.
        /// </summary>
        public List<int> itemsCount{get;set;}
    }




}
