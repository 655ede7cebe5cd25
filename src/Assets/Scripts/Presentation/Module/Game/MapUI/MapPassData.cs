/*
 * GetPassLevel counts how many IDs in MapPassLst the current level ID has reached; Start fills
 * that list, so an earlier call returns 0.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; public class MapPassData : MonoBehaviour {
    private List<int> MapPassLst = new List<int>();
	// Use this for initialization
	void Start () {
        MapPassLst.Add(10110020);
        MapPassLst.Add(10210020);
        MapPassLst.Add(10310020);
        MapPassLst.Add(10410020);
	}

    public int GetPassLevel()
    {
        if (LocalStoreData.SLevel != null)
        {
            int level = LocalStoreData.SLevel.CurLevel;//得到当前关卡ID
            int passlevel=0;//当前关卡所在地图部分
            foreach (var lst in MapPassLst)
            {
                if (level >= lst)
                {
                    passlevel++;
                }
        }
            return passlevel;
        }
        return 0;
    
    }
}
