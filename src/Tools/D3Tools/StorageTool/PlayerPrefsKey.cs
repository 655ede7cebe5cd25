/// <summary>
/// 本地存储(PlayerPrefs)键的前缀, 每类存储数据一个
/// </summary>
public enum PlayerPrefsKey
{
    Account,
    Building,
    Date,
    Game,
    League,
    Level,
    Lottery,
    OneClickSlider,
    Operator,
    Role,
    Sign,
    SoftBoot,
    Task,
    TaskEveryDay,
    Team,
}
