/// <summary>
/// Stores login and guide progress for one account and server under the Account prefix. FirstIn
/// stays true until it is set to false, which writes the firstin key; setting it to true changes
/// nothing. GuideState and the two guide index strings return fixed defaults while their keys are
/// absent. Token returns null when unset, and HasToken and DeleteToken test and remove that same
/// key. LastLoginDate lives only in memory.
/// </summary>
public class SAccountData : PlayerStoreData
{

    public SAccountData(string account,string server):base(account,server)
    {
    }

    protected override PlayerPrefsKey Prefix
    {
        get { return PlayerPrefsKey.Account; }
    }



    public bool FirstIn
    {
        get { return !HasKey("firstin"); }
        set
        {
            if (!value)
            {
                SetString("firstin", "0");
            }
        }
    }

	//状态 是否完成过手动性引导
	public int GuideState
    {
        get
        {
			if (!HasKey("GuideState"))
            {
				return 1;
            }
            else
            {
                return GetInt("GuideState");
            }
        }

		set
        {
			SetInt("GuideState", value);
        }
    }

	public string GuideCurIndex {
		get {
			if (!HasKey("GuideCurIndex")) {
				return "1001";
			}
			else {
				return GetString("GuideCurIndex");
			}
		}

		set {
			SetString("GuideCurIndex", value);
		}
	}

	public string GuideCurIndexStep {
		get {
			if (!HasKey("GuideCurIndexStep")) {
				return "1002";
			}
			else {
				return GetString("GuideCurIndexStep");
			}
		}

		set {
			SetString("GuideCurIndexStep", value);
		}
	}

    public string Token
    {
        get
        {
            string value;
            TryGetString("token", out value);
            return value;
        }
        set { SetString("token", value); }
    }

    public bool HasToken
    {
        get { return HasKey("token"); }
    }

    public void DeleteToken()
    {
        ClearKey("token");
    }

    public string LastLoginDate { get; set; }


}
