/*
 * Base class shared by the response models: state 0 means success and ErrorMsg is then null;
 * otherwise ErrorMsg returns text such as "Response Error:3" for state 3.
 */
using System.Collections.Generic;

public class GameResponseBase
{
    public GameResponseBase()
    {
    }
    public string ErrorMsg {
        get
        {
            	if (state == 0)
			{
				return null;
			}

			else
            return "Response Error:" + state;
        
        }
    }

    public int state;

    public List<string> achievementReward{ get; set;}

    public double performTime;

	public string err;
}
