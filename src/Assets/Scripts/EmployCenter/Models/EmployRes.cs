/*
 * Employment list; each EmployData holds a uid, hero id, count and money amount.
 */
using System.Collections.Generic;
using System;
[Serializable]
public class EmployRes:GameResponseBase
{
    /// <summary>
	/// 雇佣列表
	/// </summary>
	public List<EmployData> employs;
    public EmployRes()
    {
    }
}

public class EmployData
{
	public string uid;
    public int general_id;
    public int count;
    public int money;
}
