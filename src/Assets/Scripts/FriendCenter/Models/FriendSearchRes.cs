/*
 * Friend search result holding a single FriendBaseData role.
 */
using System;

[Serializable]
public class FriendSearchRes : GameResponseBase
{
    public FriendBaseData role;
    public FriendSearchRes()
    {
    }
}
