/*
 * Links a table screen to the server through NetworkManager coroutines whose callbacks write their
 * results into public fields. A price refresh stores the response, sets IsDirty, and then loads
 * the Game_Table level once GameManager reports ready. Recruit data supplies two counts and two
 * free-time countdowns, which Update lowers by frame time and clamps at zero. GetTime turns a
 * second count into a colon-separated hours, minutes and seconds string for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
public class TableManager : MonoBehaviour
{
    NetworkManager network;
    public SerData.ZpRes priceType;
    public bool IsDirty;
    public bool IsCanClick;

    /// <summary>
    /// Remaining seconds, set by OnRecruitRes and lowered in Update; the g pair comes from the gold
    /// fields and the y pair from the goldBond fields.
    /// </summary>
    public float gDefTime;
    public float yDefTime;
    public int gCount;
    public int yCount;
    public bool IsGoldMod = true;
    void Start()
    {
        network = AppRoot.GetInstance<NetworkManager>();
    }

    public void CreateBar()
    {

        StartCoroutine(Create());
    }

    IEnumerator Create()
    {
        // Polls once per frame until the game is ready, so the level load waits for it.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        GameManager.LoadLevel("Game_Table", false);
    }

    public void GetRefreshPriceZp(int pType, bool isFree = false)
    {
        StartCoroutine(network.RefreshPriceZp(pType, OnRefreshPriceZP, isFree));
    }
    void OnRefreshPriceZP(SerData.ZpRes obj)
    {
        priceType = obj;
        IsDirty = true;
        CreateBar();
    }

    public void GetZPData()
    {
        StartCoroutine(network.GetZPData(OnRecruitRes));
    }

    void OnRecruitRes(SerData.ZpData obj)
    {
        gCount = obj.goldCount;
        yCount = obj.goldBondCount;
        gDefTime = obj.goldFreeTime;
        yDefTime = obj.goldBondFreeTime;
        print("OnTBTimeRes + " + gDefTime + "   " + yDefTime);

    }

    void Update()
    {
        gDefTime -= Time.deltaTime;
        yDefTime -= Time.deltaTime;


        if (gDefTime <= 0)
        {
            gDefTime = 0;
        }

        if (yDefTime <= 0)
        {
            yDefTime = 0;
        }


    }


    /// <summary>
    /// A part is zero-padded only when it is zero. For example, 3725 gives "1:2:5", 3600 gives
    /// "1:00:00" and 45 gives "00:00:45", while zero or negative input ends as "00:00:00".
    /// </summary>
    public string GetTime(int second)
    {
        string strRe = string.Empty;//时分秒
        bool hasH = false;//是否有小时
        bool hasM = false;//是否有分
        int totalM = second;
        if (second >= 3600)
        {
            int h = second / 3600;
            if (h > 0)
            {
                strRe += h.ToString() + ':';
            }
            else
            {
                strRe += "00:";
            }
            second = second % 3600;
            hasH = true;
        }
        if (second >= 60 || totalM > 0)
        {
            int m = second / 60;
            if (!hasH)
            {
                strRe += "00:";
            }
            if (m > 0)
            {
                strRe += m.ToString() + ':';
            }
            else
            {
                strRe += "00:";
            }
            second = second % 60;
            hasM = true;
        }

        // The totalM > 0 test keeps whole-minute input such as 120 from skipping this block, so it
        // ends as "00:2:00".
        if (second > 0 || totalM > 0)
        {
            if (!hasM)
            {
                strRe += "00:";
            }
            if (second > 0)
            {
                strRe += second;
            }
            else
            {
                strRe += "00";
            }
        }
        else
        {
            strRe = "00:00:00";
        }

        return strRe;
    }
}
public class TablePanel : SUIPanel
{

}
