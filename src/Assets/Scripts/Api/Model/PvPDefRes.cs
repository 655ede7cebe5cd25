/*
 * PvP defense formation string, exposed read-only as Formation for IFormation.
 */
using SerData;

public class PvPDefRes : GameResponseBase,IFormation
{
    public PvPDefRes()
    {

    }
    public string formation { get; set;}
		public string Formation{
			get{ return formation;}
		}
}
