/// <summary>
/// Stores three task-completion flags as ints under the Task prefix for one account and server. A
/// missing key reads as 0 through GetInt. IsAnyTaskCompleted is true when any flag is above 0, so
/// flags 0, 0 and 2 give true. MakeData resets all three flags to 0 after marking the store.
/// </summary>
public class SRedPointData : PlayerStoreData
{
    public SRedPointData(string account, string server) : base(account, server)
    {
    }
        public int IsAnyDayTaskCompleted
    {
        get { return GetInt("IsAnyDayTaskCompleted"); }
        set { SetInt("IsAnyDayTaskCompleted", value); }
    }


	public int IsAnyMainTaskCompleted
    {
        get { return GetInt("IsAnyMainTaskCompleted"); }
        set { SetInt("IsAnyMainTaskCompleted", value); }
    }

	public int IsAnyAchiveCompleted
    {
        get { return GetInt("IsAnyAchiveCompleted"); }
        set { SetInt("IsAnyAchiveCompleted", value); }
    }

    public bool IsAnyTaskCompleted
    {
        get
        {
            return IsAnyAchiveCompleted > 0 || IsAnyDayTaskCompleted > 0 || IsAnyMainTaskCompleted > 0;
        }
    }

    protected override void OnMakeData()
    {
        base.OnMakeData();
        IsAnyDayTaskCompleted = 0;
        IsAnyMainTaskCompleted = 0;
        IsAnyAchiveCompleted = 0;
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Task; }
    }
}
