/*
 * Shows the result of a sweep: gold, food, added experience, the player hero's level and
 * experience bar, and the dropped items, each filled from Show by a separate coroutine. The
 * sweep-again button either returns control to the MapPassUI that opened the panel or, with none,
 * posts a sweep request itself. The reply handler applies the rewards to PlayerData, calls Show
 * again and counts the sweep. Both the request and the reply read Pcc's sweep id, so Pcc must be
 * set first.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;

public class MultyAtkRewardPanel2 : PopUIPanel
{
    public GetHeroPiece Pcc;

    public UILabel LbGold;
    public UILabel LbExp;
    public UILabel LbWine;
    public UILabel LbLv;
    public UILabel LbSweepCount;//扫荡次数
    public UISlider SilderBar;

    public UIGrid Grid;
    public List<PropUIData> Props;

    public List<BattleRewardHeroControl> Heros;
    public BattleRewardHeroControl Player;

    public MapPassUI mpUI;

    public BoxCollider coll;

    /// <summary>
    /// ReAttClick and OnClose branch on whether mUI is null, and the reply handler always passes
    /// null.
    /// </summary>
    public void Show(SerData.BattleRewardRes res, RewardOldData olddata, int addexp, MapPassUI mUI)
    {
        LbGold.text = res.gold.ToString();
        LbWine.text = res.food.ToString();
        LbExp.text = addexp.ToString();
        mpUI = mUI;
        StartCoroutine(ShowItemsGet(res.items, res.itemsCount));
        StartCoroutine(ShowHeroChange(olddata.OldHeros, res.generals, addexp));
        StartCoroutine(CollActive());

        LbSweepCount.text = GetVipSweepCount().ToString();

    }

    int GetVipSweepCount()
    {
        // The result is 50 minus the sweeps already used, floored at zero: 52 used gives 0, and
        // ReAttClick then refuses.
        int count = 50 - PlayerData.SweepCount;
        if (count < 0) count = 0;
        return count;
    }

    IEnumerator ShowHeroChange(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals, int addexp)
    {
        // Counts the entries before the player hero, which gives its position, or the list length
        // if it is absent; generals is read at the same index.
        var index = oldHeros.TakeWhile(data => data.GeneralID != PlayerData.PlayerHeroID).Count();

        RedHeroBattleData oldhero;
        if (oldHeros.Count > 0)
            oldhero = oldHeros[index];
        else
            oldhero = new RedHeroBattleData(new SerRedHeroData());
        if (generals.Count >  0)
        {
            SerRedHeroData newhero = generals[index];
            LevelConfigItem oldlvdata = ConfigManager.GetConfig<LevelConfigItem>(oldhero.Level + 1);

            // Positions are experience over the Exp of the config for the next level. A level
            // change adds 1 to the end so the tween overshoots: old 50/100 gives 0.5, and new
            // 20/200 gives 1.1.
            float st = (float)oldhero.Exp / oldlvdata.Exp;
            float ed;
            LbLv.text = "Lv. " + newhero.level;
            if (oldhero.Level != newhero.level)
            {
                LevelConfigItem newlvdata = ConfigManager.GetConfig<LevelConfigItem>(newhero.level + 1);
                ed = (float)newhero.exp / newlvdata.Exp + 1;
            }
            else
            {
                ed = (float)newhero.exp / oldlvdata.Exp;
            }
            iTween.ValueTo(SilderBar.gameObject, iTween.Hash("from", st, "to", ed, "time", 0.6f, "onupdate", "SlideChange", "onupdatetarget", gameObject));
        }

        yield return 1;

    }
    void SlideChange(float value)
    {
        // Wraps overshoot values, so 1.1 shows as 0.1: the bar fills, restarts and stops at the
        // new level's share.
        if (value >= 1)
        {
            value -= 1;
        }
        SilderBar.sliderValue = value;
    }

    void OnClose()
    {
        // Without a MapPassUI nothing happens and the panel stays open.
        if (mpUI != null)//是正常关卡的扫荡直接关闭
        {
            GameObject.Destroy((mpUI as Component).gameObject);
            base.OnClose();
        }
    }

    void ReAttClick()
    {
        if (mpUI == null)//在定位关卡 武将 宠物的时候
        {
            if (GetVipSweepCount() == 0)
            {
                GameUIManager game = AppRoot.GetInstance<GameUIManager>();
                game.ShowWord("扫荡次数不足");
                return;
            }

            DoSweep();
        }
        else
        {
            mpUI.gameObject.SetActive(true);
            mpUI.OnSaodangClick();
            base.OnClose();
        }
    }

    void DoSweep()//扫荡特殊处理
    {
        // OnSaodangClick, OnBattleRewardRes and OnClickReturn read Pcc, so they depend on this
        // assignment or on an inspector value.
        Pcc = this.transform.parent.GetComponent<GetHeroPiece>();
        Pcc.OnSaodangClick();
        this.gameObject.SetActive(false);

    }

    UnityEngine.GameObject m_lastSender;
    void OpenBox()
    {
        if (m_lastSender != null)
        {
            m_lastSender.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void OnSaodangClick(GameObject sender)
    {
        m_lastSender = sender;
        // Disabling the sender's collider for half a second, until OpenBox turns it back on,
        // blocks repeated clicks.
        BoxCollider bc = sender.GetComponent<BoxCollider>();
        if (bc != null)
        {
            bc.enabled = false;
            this.Invoke("OpenBox", 0.5f);
        }

        MapHardConfigItem hardItem = ConfigManager.GetConfig<MapHardConfigItem>(Pcc.NowSaodangId);

        if (hardItem.Energy > PlayerData.RoleData.energy)
        {
            AppRoot.GetInstance<GameUIManager>().ShowConfirm("体力值不足 无法攻打！", OnYesBtnClick, null);
            return;
        }

        GetHeroPiece nobj = Pcc.Now_gb.transform.GetComponent<GetHeroPiece>();
        if (nobj.Gid <= LocalStoreData.SLevel.CurLevel)
        {
            int cid = nobj.Gid;

            // The fourth digit is the difficulty, and the first four digits become the first three
            // plus 1: 1023 gives nandu 3 and cid 1021, and 10235 gives 3 and 10215. An id with
            // fewer than four digits makes the index throw.
            int nandu = Convert.ToInt32(cid.ToString()[3].ToString());
            string strcid = cid.ToString();
            string strs = strcid.Substring(0, 4);
            strcid = strcid.Replace(strs, strcid.Substring(0, 3) + 1);
            cid = Convert.ToInt32(strcid);
            StartCoroutine(AttackLevelRequire(cid, nandu));

        }

    }

    IEnumerator AttackLevelRequire(int cid, int nandu)
    {
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        BattleConsume con = new BattleConsume();
        con.result = 1;
        con.heros = new List<int>();
        con.heros.Add(PlayerData.PlayerHeroID);
        yield return StartCoroutine(net.SweepBattlePost(cid, nandu, con, OnBattleRewardRes));
    }

    void OnYesBtnClick()
    {

    }

    void OnBattleRewardRes(SerData.BattleRewardRes obj)
    {
        CacheData cd = AppRoot.GetInstance<CacheData>();
        cd.Num_add(10, 1);
        MapHardConfigItem hardItem = ConfigManager.GetConfig<MapHardConfigItem>(Pcc.NowSaodangId);
        BattleManager BM = AppRoot.GetInstance<BattleManager>();
        // DealResultValueInPVE returns the pre-battle hero data that Show animates from. Show runs
        // before SweepCount rises, so its label counts without this sweep.
        RewardOldData rod = BM.DealResultValueInPVE(obj, true, hardItem.Energy, true);
        Show(obj, rod, hardItem.Exp, null);
        PlayerCost cost = new PlayerCost { Gold = obj.gold };
        PlayerData.Cost(cost);
        PlayerData.Exp += obj.exp;
        if (obj.items != null)
        {
            PlayerData.AddProp(obj.items.ToArray());
        }

        if (obj.roleUpgradeAwards != null)
        {
            AppRoot.GetInstance<GameUIManager>().ShowLevelUpUI(1, PlayerData.RoleData, obj.roleUpgradeAwards, null, true);
        }
        PlayerData.SweepCount++;
    }

    IEnumerator CollActive()
    {
        // coll stays disabled until one second after Show.
        yield return new WaitForSeconds(1f);
        if (coll != null)
        {
            coll.enabled = true;
            var sp = coll.transform.GetComponentInChildren<UISprite>();
            sp.Greyed = false;
        }
    }

    public void OnClickReturn()
    {
        Pcc.DesShow.SetActive(true);
        Pcc.gameObject.SetActive(true);
        Pcc.Show2();
        this.gameObject.SetActive(false);
    }

    IEnumerator ShowItemsGet(List<SerBagPropData> items, List<int> itemsCount)
    {
        // Null entries are skipped but still use up an index, which keeps items, itemsCount and
        // Props aligned. Each slot scales up over 0.1 s and the next one waits 0.1 s, so the items
        // pop in one by one.
        if (items != null)
        {
            int len = items.Count;
            for (int i = 0; i < len; i++)
            {
                SerBagPropData data = items[i];
                if (data == null)
                {
                    continue;
                }
                int ct = itemsCount[i];
                GameObject go = Props[i].transform.parent.gameObject;
                go.SetActive(true);
                go.transform.localScale = Vector3.zero;
                TweenScale.Begin(go, 0.1f, Vector3.one);

                PropGridHelp.ShowIcon(Props[i], new GameData.BagPropData(data), ct, 1);
                yield return new WaitForSeconds(0.1f);

            }
        }
    }
}
