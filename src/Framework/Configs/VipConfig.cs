/*
 * Defines a config table whose rows keep every split column in Args and use column 0 as ID.
 */
using System;

public class VipConfig : ConfigData<VipConfigItem>
{ 
}

[Serializable]
public class VipConfigItem : ConfigItem
{
    public string[] Args;

    public override void Init(string[] contents)
    {
        ID = contents[0];
        Args = contents;
    }
}
