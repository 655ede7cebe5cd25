using UnityEngine;
using System.Collections.Generic;

public class AvatarHelp
{
    private static void AddAvatarModel(string modelid, string sexname, Dictionary<EmAvatarPart, string> dic, EmAvatarPart part)
    {
        modelid = sexname + modelid.Substring(1);
        if (dic.ContainsKey(part))
        {
            dic[part] = modelid;
        }
        else
        {
            dic.Add(part, modelid);
        }
    }
    static Dictionary<EmAvatarPart, string> GetDefaultAvatarParts(string sexname)
    {
        Dictionary<EmAvatarPart, string> dic = new Dictionary<EmAvatarPart, string>
        {
            { EmAvatarPart.Face,sexname + "00000" },
            { EmAvatarPart.Head,sexname + "01000" },
            { EmAvatarPart.Cloth,sexname + "02000" },
            { EmAvatarPart.Pants,sexname + "03000" },
            { EmAvatarPart.Shoes,sexname + "04000" },
            { EmAvatarPart.Belt,sexname + "07000" },
        };
        return dic;
    }


}
