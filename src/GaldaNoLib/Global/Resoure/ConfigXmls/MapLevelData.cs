/*
 * Per-level record of uid, cp_id and a gettime string.
 */
using System;

[Serializable]
public class MapLevelData
{
    public string uid;
    public int cp_id;
    public string gettime;
}
