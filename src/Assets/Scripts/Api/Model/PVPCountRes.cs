/// <summary>
/// PvP count response nesting a PVPCount with leftCount and allCount values.
/// </summary>
public class PVPCountRes : GameResponseBase
{
    public PVPCountRes()
    {

    }

    public PVPCount pvpInfo { get;set;}

    public class PVPCount
    {
        public PVPCount() { }
        public int leftCount { get;set;}
        public int allCount { get; set; }
    }
}
