using System.Collections.Generic;

/// <summary>
/// 平台个人信息查询的结果，PlusinUnitySend.OnRelation 传入
/// </summary>
public class RelationRet
{
    /// <summary>
    /// EmFlag
    /// </summary>
    public int flag;

    public List<PersonInfo> persons;
}

/// <summary>
/// 平台用户信息
/// </summary>
public class PersonInfo
{
    public string nickName;
}
