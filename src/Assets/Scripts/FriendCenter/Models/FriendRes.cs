/*
 * Random friend response: a list of FriendBaseData users.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class RandFriendRes:GameResponseBase
{
    public RandFriendRes()
    {
    }
    public List<FriendBaseData> users{ get; set; }
}
