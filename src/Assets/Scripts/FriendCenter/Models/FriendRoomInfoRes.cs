/*
 * Energy responses: EnergyList maps string keys to EnergyInfo, and GetEnergy reports one energy
 * amount.
 */
using System.Collections.Generic;

public class EnergyList : GameResponseBase
{
    public EnergyList()
    {
    }
    public Dictionary<string,EnergyInfo> list { get; set; }
}
	public class GetEnergy : GameResponseBase
	{
		public GetEnergy ()
		{
		}

		public int energy{ get; set; }
	}
