/*
 * FriendRes: response whose only payload is a list of strings.
 */
using System.Collections.Generic;

public class FriendRes : GameResponseBase
{
	public FriendRes()
	{}
        public List<string> list { get;set;}
}
