/*
 * Room models: InsRoomInfo and Room each describe one room by fbId, roomId, state and member uids,
 * the first with fields and the second with properties. Use pairs a Room with its User entries,
 * InsRoomList holds a list of Use, and InsRoomRoles lists InsRoomRoleInfo entries with level,
 * fight power, name and uid.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InsRoomInfo
{
    /*副本ID*/
    public int fbId;
    /*房间ID*/
    public int roomId;
    /*当前房间内玩家列表*/
    public List<string> uids;
    /*当前房间的状态*/
    public int state;
}


public class Room
{
    public Room() { }

    public int fbId { get; set; }

    public int roomId { get; set; }

    public int state { get; set; }

    public List<string> uids { get; set; }
}

public class User
{
    public User() { }

    public int fight_power { get; set; }

    public int level { get; set; }

    public string r_name { get; set; }

    public string uid { get; set; }
}

public class Use
{
    public Use() { }

    public Room room { get; set; }

    public List<User> users { get; set; }
}

/*当前副本存在的员工列表*/
public class InsRoomList
{
    public InsRoomList() { }

    public List<Use> use { get; set; }
}

[Serializable]
public class InsRoomRoles
{
    public List<InsRoomRoleInfo> roleList;
}

public class InsRoomRoleInfo
{
    public int level;
    public int fight_power;
    public string r_name;
    public string uid;
}
