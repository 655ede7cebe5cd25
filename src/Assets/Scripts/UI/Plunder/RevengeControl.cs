/*
 * Fills one revenge row from a HateData record and turns a click on its btn_fc child into a
 * request for that attacker's battle data. ShowData stores the attacker uid that OnBtnDown later
 * sends, so ShowData must run before the button is used. The server reply reaches
 * OnGetRevengeInfo, which opens the plunder screen in revenge mode.
 */
using UnityEngine;

public class RevengeControl : MonoBehaviour
{
    UISprite m_spheadframe;
    UISprite m_sphead;
    UISprite m_splistbg;
    GameObject m_bad;
    UIImageLabel m_lbkill;
    UILabel m_lbgold;
    UILabel m_lbfood;
    UILabel m_lblv;
    UILabel m_lbname;
    UILabel m_lbpower;
    UILabel m_lb1;
    UILabel m_lb2;
    UILabel m_lb3;
    UILabel m_lb4;
    UILabel m_lb5;
    bool m_isBad;

    void Awake()
    {
        m_spheadframe = ObjectHelp.GetChildComponent<UISprite>(gameObject, "btn_head");
        m_sphead = ObjectHelp.GetChildComponent<UISprite>(gameObject, "headicon");
        m_splistbg = ObjectHelp.GetChildComponent<UISprite>(gameObject, "listBg");
        // Unlike the other lookups, this one uses transform.Find directly, so a missing "bad"
        // child throws here.
        m_bad = transform.Find("bad").gameObject;
        m_lbkill = ObjectHelp.GetChildComponent<UIImageLabel>(gameObject, "killnum/num");
        m_lbgold = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbgold");
        m_lbfood = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbfood");
        m_lblv = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lblv");
        m_lbname = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbname");
        m_lbpower = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbpower");
        m_lb1 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lb1");
        m_lb2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lb2");
        m_lb3 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lb3");
        m_lb4 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lb4");
        m_lb5 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lb5");
    }

    #region 基础

    public string Uid
    {
        get;
        private set;
    }
    /// <summary>
    /// isbad picks the "1" frame and background sprites when true and the "2" ones when false, and
    /// shows the bad marker. The head sprite is "p" plus the sex value, so sex 2 gives "p2".
    /// </summary>
    public void ShowData(HateData hateData, bool isbad)
    {
        m_isBad = isbad;
        Uid = hateData.attack_uid;

        m_bad.SetActive(isbad);
        m_spheadframe.spriteName = (isbad ? "headicon1" : "headicon2");
        m_splistbg.spriteName = (isbad ? "fuchoulist1" : "fuchoulist2");

        //设置界面
        m_sphead.spriteName = "p" + hateData.attack_sex;
        m_lbkill.Text = hateData.re_attack_count.ToString();
        m_lbgold.text = hateData.golds.ToString();
        m_lbfood.text = hateData.foods.ToString();
        m_lblv.text = hateData.attack_level.ToString();
        m_lbname.text = hateData.attack_name;
        m_lbpower.text = hateData.attack_fight_power.ToString();

    }

    #endregion
    void OnBtnDown(GameObject sender)
    {
        NetworkManager nM = AppRoot.GetInstance<NetworkManager>();
        // Only btn_fc does anything; every other name falls into an empty case.
        switch (sender.name)
        {
            case "btn_fc":
                // The request runs as a coroutine of this row, so it stops if the row is destroyed
                // or deactivated before the reply arrives.
                StartCoroutine(nM.GetRoleBattleDataRequire(Uid, OnGetRevengeInfo));
                break;
            case "btn_head":
                break;
            case "btn_zb":
                break;
            default:
                break;
        }
    }

    void OnGetRevengeInfo(SerData.PvPSearchRes obj)
    {
        GameUIManager gameui = AppRoot.GetInstance<GameUIManager>();
        gameui.ShowPlunder(obj, EmPVPType.Revenge);
    }

}
