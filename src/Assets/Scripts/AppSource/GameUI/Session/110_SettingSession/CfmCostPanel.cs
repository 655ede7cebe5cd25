/*
 * Confirmation popup before a PvP search. ShowInfo fetches the PvP count if it is unknown, shows
 * it with the gold cost and the player's honor, and picks the rank name and sprites from the rank
 * config. OnBtn starts the search only when the PvP count is positive and the player's gold covers
 * the shown cost.
 */
using UnityEngine;
using System.Collections;

public class CfmCostPanel : PopUIPanel
{
    public UILabel LbGold;
    public UILabel Num;
    public UILabel Guanjie;
    public UILabel Forage;
    public GameObject Xiaoguanjie;
    public GameObject Img;
    RankConfigItem m_curData;
    RankConfigItem m_nextData;
    int m_money = 0;

    public void Show(PlayerCost cost)
    {
        transform.position = new Vector3(0, -10.24536f, 0);
        StartCoroutine(ShowInfo(cost));
    }
    IEnumerator ShowInfo(PlayerCost cost)
    {
        // PVPCount is nullable, and null means it has not been fetched yet. In that case the
        // request runs first and the coroutine waits for it.
        if (!PlayerData.PVPCount.HasValue)
        {
            var go = AppRoot.GetInstance<NetworkManager>();
            yield return StartCoroutine(go.GetPVPCountRequire());
        }
        Num.text = PlayerData.PVPCount.ToString() ;
        // m_money keeps the cost that OnBtn compares with PlayerData.Gold.
        m_money = cost.Gold;
        LbGold.text = cost.Gold.ToString();
        var rc = ConfigManager.GetConfigs<RankConfig>();
        Forage.text = PlayerData.Honor.ToString();
        // Below 4000 honor the rank comes from config. At 4000 or more, a fixed sprite is shown,
        // the small rank sprite is hidden, and Guanjie keeps its current text.
        if (PlayerData.Honor < 4000)
        {
            // Entries are walked in config order, and every entry the honor reaches overwrites the
            // name and sprites, so the last reached entry wins. A reached entry with Num 0 ends
            // the loop before m_curData is set. m_curData therefore ends as the entry before that
            // one, or as the last entry.
            foreach (RankConfigItem rcdata in rc.Datas)
            {
                if (PlayerData.Honor >= rcdata.level)
                {
                    m_nextData = rcdata;
                    Guanjie.text = rcdata.Name;
                    if (rcdata.Num != 0)
                    {
                        Xiaoguanjie.SetActive(true);
                        Xiaoguanjie.GetComponent<UISprite>().spriteName = rcdata.Num.ToString();
                        Xiaoguanjie.GetComponent<UISprite>().MakePixelPerfect();
                        Img.GetComponent<UISprite>().spriteName = rcdata.img;
                        Img.GetComponent<UISprite>().MakePixelPerfect();
                        // Only these sprite names move the two sprites; other names keep their
                        // current positions.
                        if (rcdata.img == "101" || rcdata.img == "201" || rcdata.img == "301")
                        {
                            Img.transform.localPosition = new Vector3(-366f, -224f, 0);
                            Xiaoguanjie.transform.localPosition = new Vector3(-367.0697f, -232.6672f, 0);
                        }
                        else if (rcdata.img == "401" || rcdata.img == "501")
                        {
                            Img.transform.localPosition = new Vector3(-366f, -209.6641f, 0);
                            Xiaoguanjie.transform.localPosition = new Vector3(-367.0697f, -239.8453f, 0);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                m_curData = rcdata;
            }
        }
        else
        {
            Img.GetComponent<UISprite>().spriteName = "601";
            Img.GetComponent<UISprite>().MakePixelPerfect();
            Xiaoguanjie.SetActive(false);
        }

    }
    public void OnBtn(GameObject sender)
    {
        BattleManager br = AppRoot.GetInstance<BattleManager>();
        int gold = int.Parse(LbGold.text);
        // A null count, meaning not fetched yet, is treated like zero.
        if (PlayerData.PVPCount==null || PlayerData.PVPCount<=0)
        {
            var go = AppRoot.GetInstance<GameUIManager>();
            go.ShowWord("征战次数不足", new Vector3(0, 140, 0), new Vector3(0, 200, 0), Color.red); 
        }
        else {
            if (PlayerData.Gold >= m_money)
            {
                br.SearchPvP();
            }
            else
            {
                GameUIManager.ShowTipWord("金币不足！ ");
            }
        }
    }
    public void Change()
    {
    }
    protected override void OnClose()
    {
        if (GameManager.InTown)
            ShowMainUI();
        base.OnClose();
    }

    /// <summary>
    /// Hides the panel by deactivating its object rather than calling Close.
    /// </summary>
    public void OnColseClick(GameObject sender)
    {
        transform.gameObject.SetActive(false);
    }
}
