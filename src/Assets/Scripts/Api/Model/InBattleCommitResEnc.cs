/*
 * In-battle commit response holding only a message string, and SerInBattleCommitData, which
 * carries just the IEncTag tag.
 */
using System;
using SerData;
namespace SerData
{
    /// <summary>
    /// 获取战役历史战绩
    /// </summary>
    [Serializable]
    public class InBattleCommitRes : GameResponseBase, IEncRes
    {
        public string message { get; set; }
    }

    public class SerInBattleCommitData:IEncTag
    {
        public SerInBattleCommitData()
        {

        }
        #region  IEncTag implementation
        public string tag {get; set;}
        #endregion
    }

}
