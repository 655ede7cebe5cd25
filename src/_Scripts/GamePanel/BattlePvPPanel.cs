/*
 * Runs the PvP battle result panel. Show takes the reward, activates the win or lose object,
 * counts the gold, food and token labels up from 0 over 1 s through iTween callbacks, and passes
 * the hero lists to PlayUIAnim, which starts PlayAnim. PlayAnim places the player's token total in
 * the RankConfig table and tweens the rank slider from the pre-battle total to the new one. It
 * then either opens a rank-change window after 3 s or shows Btn. Stop halts tweens and goes
 * through PalyPoint to ShowHeroChange; the panel collider is turned on at the end of PlayAnim and
 * off in OnClose.
 */
using System.Collections;
using System.Collections.Generic;
using GameData;
using SerData;
using UnityEngine;

public class BattlePvPPanel : GamePanel
{
    public UILabel Token;
    public UILabel Gold;
    public UILabel Food;
    public GameObject Btn;
    public GameObject Xzhangong;
    public GameObject Xzhanjie;
    public UISprite Multiple;
    public UITexture Img;
    public UISlider RoleSlider;
    public GameObject StarWinImg;
    public BoxCollider collider;


    private BattleField m_battle;
    private LevelUpData m_levelUpData;
    private RewardOldData m_olddata;
    private List<RedHeroBattleData> m_oldhero;
    private List<SerRedHeroData> m_newhero;
    private IReward m_res;
    public List<BattleRewardHeroControl> Heros = new List<BattleRewardHeroControl>();
    private bool s = true;
    private int CurLv;

    public void PlayUIAnim(List<RedHeroBattleData> oldhero, List<SerRedHeroData> newhero, int addexp, IReward res)
    {
        m_oldhero = oldhero;
        m_newhero = newhero;
        m_res = res;

        // The stored lists are read later by PalyPoint, so PlayUIAnim has to run before Stop.
        StartCoroutine(PlayAnim());
    }
    //停止转动
    public void Stop()
    {
        // Stops the running iTween tweens, including the label count-ups and the slider tween,
        // leaving their values where they stopped.
        iTween.Stop();
        PalyPoint();
        s = false;
        
    }
    //播放最终装填
    public void PalyPoint()
    {
        Debug.Log("m_oldhero"+m_oldhero);
        Text(m_oldhero,m_newhero);
        StartCoroutine(ShowHeroChange(m_oldhero, m_newhero, AddHonor));
    }
    private void Text(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals)
    {
        if (oldHeros != null && generals != null)
        {
            int i = 0;
            foreach (RedHeroBattleData data in oldHeros)
            {
                if (data.GeneralID == PlayerData.PlayerHeroID)
                {
                    break;
                }
                i++;
            }
        }
    }

    //战力增加动画开始
    private IEnumerator PlayAnim()
    {
        Food.text = AddFood.ToString();
        Gold.text = AddGold.ToString();
        Token.text = AddHonor.ToString();
        // Multiplier badge: 2 and 3 pick a sprite, and any other value hides it.
        if (AddMultiple == 2)
        {
            Multiple.spriteName = "two";
        }
        else if (AddMultiple == 3)
        {
            Multiple.spriteName = "three";
        }
        else
        {
            Multiple.gameObject.SetActive(false);
        }

        // For a total above 3999, the rank steps are skipped: the label shows the raw total, the
        // slider is full and both rank icons are hidden.
        int getplayerhonor = AppRoot.GetInstance<BattleManager>().Token;  //获得自己战前的EXP
        int honoer = 0;//声明升级的经验
        float oldhonoer = 0;//声明当前位置的经验
        int oldmoney = 0;//声明原来的钱数
        int newmoney = 0;//声明现在的钱数
        //声明显示升级所用的var
        string guanjie = string.Empty;
        string oldxiaoguanjie = string.Empty;
        string guanjieImg = string.Empty;
        string newxiaoguanjie = string.Empty;
        string newguanjieImg = string.Empty;


        if (getplayerhonor > 3999)
        {
            ADhonor.text = getplayerhonor.ToString();
            RoleSlider.sliderValue = 1;
            Xzhangong.gameObject.SetActive(false);
            Xzhanjie.gameObject.SetActive(false);
        }
        else
        {
            // The loops below rely on rc.Datas being ordered by rising level. This one leaves
            // curData as the last rank at or below the new total and nextData as the first rank
            // above it; if no rank is above, nextData keeps its earlier value.
            RankConfig rc = ConfigManager.GetConfigs<RankConfig>();
            foreach (RankConfigItem rcdata in rc.Datas)
            {
                if (getplayerhonor + AddHonor < rcdata.level)
                {
                    nextData = rcdata;
                    break;
                }
                curData = rcdata;
            }
            Img.mainTexture = Resources.Load("RankImg/" + curData.img) as Texture;

            if (nextData != null && m_olddata != null && m_olddata.OldRole.tokens > curData.level)
            {
                print("Show UI");
            }
            int NowHonor = getplayerhonor + AddHonor;
            // Finds the first threshold above the pre-battle total. Its level becomes oldhonoer,
            // the bar's target, and the entry before it supplies the old money, image and number.
            for (int i = 0; i < rc.Datas.Count; i++)
            {
                if (getplayerhonor < rc.Datas[i].level)
                {
                    oldmoney = rc.Datas[i - 1].money;
                    guanjieImg = rc.Datas[i - 1].img;
                    oldxiaoguanjie = rc.Datas[i - 1].Num.ToString();
                    oldhonoer = rc.Datas[i].level;
                    break;
                }
            }
            // Walks the ranks while PlayerData.Honor reaches their level, so the values end at the
            // highest rank reached. honoer is the next rank's level, or the same level at the top
            // of the table.
            for (int i = 0; i < rc.Datas.Count; i++)
            {
                if (PlayerData.Honor >= rc.Datas[i].level)
                {
                    newguanjieImg = rc.Datas[i].img;//新的 班的图片
                    newxiaoguanjie = rc.Datas[i].Num.ToString();
                    guanjie = rc.Datas[i].Name;  //班的名字
                    honoer = i + 1 < rc.Datas.Count ? rc.Datas[i+1].level : rc.Datas[i].level;
                    newmoney = rc.Datas[i].money;
                }else
                {
                    break;
                }
            }
            string nexguanjie = string.Empty;
            ADhonor.text = NowHonor + "/" + oldhonoer;
            int adhonor = honoer;
            // nexguanjie becomes the name of the first rank whose level is above honoer.
            foreach (RankConfigItem rcdata in rc.Datas)
            {
                if (adhonor < rcdata.level)
                {
                    nexguanjie = rcdata.Name;
                    break;
                }
            }
            // oldhonoer is a float, so these are not integer divisions. Example: threshold 1000,
            // pre-battle 900 and 200 gained give a tween from 0.9 to 1.1, and SlideChange shows
            // 1.1 as 0.1.
            float fr = getplayerhonor/oldhonoer;
            float to = NowHonor/oldhonoer;
            iTween.ValueTo(
                RoleSlider.gameObject,
                iTween.Hash(
                    "from", fr,
                    "to", to,
                    "time", 1,
                    "onupdate", "SlideChange",
                    "onupdatetarget", this.gameObject));
            // Sprite names are built from the reached rank's number and image fields.
            Xzhangong.GetComponent<UISprite>().spriteName = "0_" + int.Parse(newxiaoguanjie);
            Xzhangong.GetComponent<UISprite>().MakePixelPerfect();
            Xzhangong.transform.localPosition = new Vector3(-160, -100,0);
            Xzhangong.SetActive(true);
            Xzhanjie.GetComponent<UISprite>().spriteName = "1" + newguanjieImg;
            string Imag = "1" + newguanjieImg;
            // These three image names get their own offset; all other images share the second
            // position.
            if (Imag == "1101" || Imag == "1201" || Imag == "1301")
            {
                Xzhanjie.transform.localPosition = new Vector3(-163.4227f,-94.91992f);
            }
            else
            {
                Xzhanjie.transform.localPosition = new Vector3(-165f,-90.0611f);
            }
            Xzhanjie.GetComponent<UISprite>().MakePixelPerfect();
            // Reaching the threshold that was above the pre-battle total counts as a rank change.
            // After 3 s the window gets the old and new money, names, numbers and images;
            // otherwise Btn is shown.
            if (PlayerData.Honor >= oldhonoer)
            {
                GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                yield return new WaitForSeconds(3f);
                gui.ShowtLueduo(honoer, oldmoney, newmoney, guanjie, nexguanjie, oldxiaoguanjie, newxiaoguanjie,
                                               guanjieImg, newguanjieImg);
            }
            else
            {
                Btn.SetActive(true);
            }

        }
        // The panel collider is enabled 1 s later on every path through PlayAnim.
        yield return new WaitForSeconds(1f);
        collider.enabled = true;
    }

    private void OnActiveWin()
    {
        gameObject.transform.localScale = new Vector3(1f,1f,1f);
    }

    public UILabel ADhonor;
    public GameObject Win;
    public GameObject Lost;
    private int AddHonor;
    private int AddGold;
    private int AddFood;

    private RankConfigItem curData;
    private RankConfigItem nextData;

    public void Show(bool iswin, BattleRewardRes res, BattleField battle, RewardOldData olddata)
    {
        m_battle = battle;
        m_levelUpData = null;
        if (iswin)
        {
            Win.gameObject.SetActive(true);
        }
        else
        {
            Lost.gameObject.SetActive(true);
        }

        m_olddata = olddata;

        BattleConsume cosume = (BattleConsume) m_battle.Consume;
        if (res != null)
        {
            m_levelUpData = res.roleUpgradeAwards;

            Token.text = res.tokens.ToString();


            AddGold = res.gold;
            AddFood = res.food;
            AddHonor = res.tokens;
            AddMultiple = res.multiple;
            // Each label counts from 0 to its reward over 1 s; iTween calls the named LabNumChange
            // method on this object with each value.
            iTween.ValueTo(
                Gold.gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", AddGold,
                    "time", 1,
                    "onupdate", "LabNumChange1",
                    "onupdatetarget", this.gameObject));
            iTween.ValueTo(
                Food.gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", AddFood,
                    "time", 1,
                    "onupdate", "LabNumChange2",
                    "onupdatetarget", this.gameObject));
            iTween.ValueTo(
                Token.gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", AddHonor,
                    "time", 1,
                    "onupdate", "LabNumChange3",
                    "onupdatetarget", this.gameObject));
            PlayUIAnim(olddata.OldHeros, res.generals, res.exp, res); 
        }
        else
        {
            // With no reward, empty lists are passed, so the later loops over the hero lists do
            // nothing.
            List<RedHeroBattleData> a = new List<RedHeroBattleData>();
            List<SerRedHeroData> b = new List<SerRedHeroData>();
            PlayUIAnim(a, b, 0, res);
        }
    }
    private int AddMultiple;


    private void LabNumChange1(int value)
    {
        Gold.text = value.ToString();
    }

    private void LabNumChange2(int value)
    {
        Food.text = value.ToString();
    }
    private void LabNumChange3(int value)
    {
        Token.text = value.ToString();
    }

    /// <summary>
    /// Drops the whole part so a tween past 1 wraps around: 1.25 becomes 0.25, and exactly 1.0
    /// becomes 0.
    /// </summary>
    private void SlideChange(float value)
    {
        if (value>=1)
        {
            value -= (int) value ;
        }
        RoleSlider.sliderValue = value;
    }
    /// <summary>
    /// Clears the stored battle data and, only on a win, starts PlayAnim, which reads whatever
    /// reward amounts are already in the panel's fields.
    /// </summary>
    public void Show(bool iswin, SpecialRewardRes res, BattleField battle)
    {
        m_battle = battle;
        m_levelUpData = null;
        
        m_olddata = null;
        if (iswin)
        {
            PlayUIAnim(null, null, 0, res);
        }
    }

    /// <summary>
    /// Walks the new hero list with a 0.8 s wait per hero, skipping the player's own hero and
    /// stopping once the index passes the old list's length; old and new entries are paired by
    /// index.
    /// </summary>
    private IEnumerator ShowHeroChange(List<RedHeroBattleData> oldHeros, List<SerRedHeroData> generals, int exp)
    {
        if (generals != null && oldHeros != null)
        {
            for (int i = 0; i < generals.Count; i++)
            {
                if (generals[i].general_id == PlayerData.PlayerHeroID)
                {
                    continue;
                }
                if (i >= oldHeros.Count)
                    break;
                yield return new WaitForSeconds(0.8f);
                SerRedHeroData data = generals[i];
                RedHeroBattleData oldhero = oldHeros[i];
            }
        }
        
    }
    protected override void OnClose()
    {
        // Loads the town scene and disables the panel collider.
        GameManager.LoadLevel(GameManager.TownTag, false, false);
        collider.enabled = false;
    }

    

    private PropUIData m_selldata;

    internal void OnItemClick(GameObject sender)
    {
        // Reads the item data from the clicked object's children: equipment opens the equipment
        // tip, and any other type opens the general item tip.
        m_selldata = sender.GetComponentInChildren<PropUIData>();
        var prop = m_selldata.Prop as BagPropData;
        if (prop.PropType == EmPropType.Equipment)
        {
            Gui.ShowEquipTip(prop, null, null, 0);
        }
        else
        {
            Gui.ShowPropTip(prop, null, null, false, string.Empty);
        }
    }
}
