namespace SerData
{
    public class SerBagPropData
    {
		/// <summary>
		/// b_index starts at -1, outside any real index, and item_count at 1, so an item built
		/// without these values reads as one unindexed item.
		/// </summary>
		public SerBagPropData()
        {
            b_index = -1;
			item_count = 1;
        }

		/// <summary>
		/// 数据库索引
		/// </summary>
		/// <value>The index of the b.</value>
		public int b_index { get; set; }

		public string item_id { get; set; }

		public int item_count { get; set; }
    }
}
