/// <summary>
/// Per-account store under the Lottery prefix; it defines no keys of its own.
/// </summary>
public class SLotteryData : PlayerStoreData
{
    public SLotteryData(string uid, string server) : base(uid, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Lottery; }
    }
}
