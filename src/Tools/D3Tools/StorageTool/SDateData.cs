/// <summary>
/// Per-account store under the Date prefix; it defines no keys of its own.
/// </summary>
public class SDateData : PlayerStoreData
{
    public SDateData(string uid, string server) : base(uid, server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Date; }
    }
}
