/// <summary>
/// Per-account store under the League prefix; Inited is an in-memory flag that starts false.
/// </summary>
public class SLeagueData : PlayerStoreData {
	public SLeagueData(string uid, string server) : base(uid, server)
    {
		Inited = false;
    }
    public bool Inited { get; set; }
	protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.League; }
    }
}
