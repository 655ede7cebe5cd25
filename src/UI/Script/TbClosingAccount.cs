/*
 * Plain data holder that pairs a name with an integer count.
 */
using UnityEngine;

public class TbClosingAccount
{
    public string name;
    public int num;
}
