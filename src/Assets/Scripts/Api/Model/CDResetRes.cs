/// <summary>
/// Response model for a CD reset, carrying gold_bond and gold_bond2 values.
/// </summary>
public class CDResetRes : GameResponseBase
{ 
    public CDResetRes()
    {

    }
    public int gold_bond { get;set;}
    public int gold_bond2 { get; set; }
}
