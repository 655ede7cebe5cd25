/// <summary>
/// 服务器错误码(应答的state, 0为成功). 代码里没有写出数值, 按GameUIManager.IsBad与MsgPanel.IsBad中的先后顺序从1编号
/// </summary>
public enum ErrorMsg
{
    ServerError_NoUser = 1,                 // 用户不存在
    ServerError_Token = 2,                  // token错误
    ServerError_UnLogin = 3,                // 未登录
    ServerError_ArgsInvalid = 4,            // 参数无效
    ServerError_ArgsNotEnough = 5,          // 参数不足
    ServerError_NoCFunc = 6,                // 没有这个方法(c)
    ServerError_NoApi = 7,                  // 没有这个接口(api)
    ServerError_BattleSecurityKeyError = 8, // 战斗校验密钥错误
    ServerError_BattleSecurityTimeError = 9,// 战斗校验时间错误
    ServerError_ApiToMany = 10,             // 请求过于频繁
    ServerError_AttackSelf = 11,            // 攻击自己
    ServerError_PlayerProtect = 12,         // 玩家在保护中
    ServerError_LevelReAttack = 13,         // 关卡重复攻击
    ServerError_LevelNotExist = 14,         // 关卡不存在
    ServerError_LevelUnAttack = 15,         // 关卡不可攻击
}
