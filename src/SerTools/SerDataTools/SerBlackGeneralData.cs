/*
 * Declares ISerHeroData, the uid, general_id, type and level members shared by hero records.
 */
namespace SerData
{
	public interface ISerHeroData
    {
        //两种数据共有的 应该放的接口//这里是公有数据部分

		string uid { get; set; }

		int general_id { get; set; }

		int type { get; set; }

		int level { get; set; }
    }


}
