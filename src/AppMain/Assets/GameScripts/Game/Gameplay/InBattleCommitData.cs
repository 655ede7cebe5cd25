/// <summary>
/// 战斗中定时提交（NetworkManager.InBattleInterCommit），加密后发送，返回的 tag 更新战斗密钥
/// </summary>
[System.Serializable]
public class InBattleCommitData
{
}
