/*
 * Runs the draw screen with three draw types: 1 costs 10000 gold with up to five free draws on a
 * cooldown, 2 costs 280 ingots with its own free cooldown, and 3 costs 2500 ingots with a
 * ten-result reveal. State comes from RedPointManager.Lottery_res, and CheckTime refreshes the
 * labels from it every second. A click checks the cost, stores the type in m_lastType and calls
 * NetworkManager.Lottery. OnLotteryRes routes by m_lastType, charges the player and updates free
 * counters. Child panels call back to show heroes and to repeat or close draws.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;


    public class LotteryPanel : PopUIPanel
    {
        public LotteryBarwin Lbw;

        public LotteryOneFa Lof;

        public LotteryTenFa Ltf;

        public UILabel Lab_cgl;

        public UILabel Lab_des1;
        public UILabel Lab_des2;

        public UISprite Spr_first1;
        public UISprite Spr_first2;
        public UISprite Spr_first3;

        public UIGrid Grid_SpecialRatio;

        public UILabel[] Lab_money;

        private NetworkManager m_net;

        /// <summary>
        /// The panel's own collider, kept on briefly after each draw request by OpenZhezhao.
        /// </summary>
        private BoxCollider m_mBoxcollider;
        private SerData.LotterInfo m_mLotterInfo;

        private RedPointManager m_mRpm;

        /// <summary>
        /// Type of the last request (1, 2 or 3). OnLotteryRes routes the response by it, and
        /// OneFaAgain and CloseGetHeroPanel use it to repeat or resume.
        /// </summary>
        private int m_lastType;

        private static Dictionary<string, int> zf;
        internal override void Awake()
        {
            m_mRpm = AppRoot.GetInstance<RedPointManager>();
            m_mBoxcollider = GetComponent<BoxCollider>();
            m_net = AppRoot.GetInstance<NetworkManager>();
            base.Awake();
        }


        public override void OnUIShow(object[] args)
        {
            base.OnUIShow(args);

                    RedPointManager m_rpm = AppRoot.GetInstance<RedPointManager>();
                    // Nothing is set up until Lottery_res exists; the inner check reads the same
                    // manager through the field cached in Awake.
                    if (m_rpm.Lottery_res != null)
                    {
                        if (m_mRpm.Lottery_res != null)
                        {
                            ShuaxinPanel();
                        }
                    }
        }


        void ShuaxinPanel()
        {
            // Starts the one-second label refresh at once. The times are read from Lottery_res;
            // this panel does not count them down.
            InvokeRepeating("CheckTime", 0, 1f);

            // first records which of types "2" and "3" have been drawn. A first-draw marker shows
            // for each type missing from it, and OnLotteryRes hides the marker after a draw.
            if (m_mRpm.Lottery_res.first == null)
            {
                Spr_first2.enabled = true;
                Spr_first3.enabled = true;
            }
            else
            {
                if (!m_mRpm.Lottery_res.first.ContainsKey("2"))
                {
                    Spr_first2.enabled = true;
                }
                if (!m_mRpm.Lottery_res.first.ContainsKey("3"))
                {
                    Spr_first3.enabled = true;
                }
            }

            // Restores the persisted counter that LotteryOneFa keeps, or 0 when none is stored.
            SetSpecialRatio(!LocalStoreData.SLottery.HasKey("LotterySpecialRatio") ? 0 : LocalStoreData.SLottery.GetInt("LotterySpecialRatio"));
        }

        protected override void OnClose()
        {
            ShowMainUI();
            base.OnClose();
        }

        void CheckTime()
        {
            CheckTime1();
            CheckTime2();
        }

        void CheckTime1()
        {
            // Type 1 has three states. With five or more free draws used, it shows the used-up
            // text and the 10000 price. With no cooldown left, it shows the remaining free draws
            // (freeCount 2 gives 3/5) and a free price. Otherwise it shows a countdown and 10000,
            // and the label moves to a different x for each text.
            if (m_mRpm.Lottery_res.freeCount >= 5)
            {
                Lab_des1.text = "今日免费已用完";
                Lab_des1.transform.localPosition = new Vector3(-70f, -257f, -5f);
                Lab_money[0].text = "10000";
            }
            else if (m_mRpm.Lottery_res.freeLastTime <= 0)
            {
                Lab_des1.text = "今日免费次数剩余" + (5 - m_mRpm.Lottery_res.freeCount) + "/5";
                Lab_des1.transform.localPosition = new Vector3(-97f, -257f, -5f);
                Lab_money[0].text = "免费";
            }
            else
            {
                Lab_des1.text = "距离下次免费：" + MathHelp.SecondsToString(m_mRpm.Lottery_res.freeLastTime);
                Lab_des1.transform.localPosition = new Vector3(-110f, -257f, -5f);
                Lab_money[0].text = "10000";
            }
        }

        void CheckTime2()
        {
            // Type 2 has no count, only a cooldown. At zero or below it is free and the countdown
            // label is hidden; otherwise the countdown and the 280 price show.
            if (m_mRpm.Lottery_res.goldLastTime <= 0)
            {
                Lab_des2.text = "免费";
                Lab_des2.enabled = false;
                Lab_des2.transform.localPosition = new Vector3(-20f, -257f, -5f);
                Lab_money[1].text = "免费";
            }
            else
            {
                Lab_des2.text = "距离下次免费：" + MathHelp.SecondsToString(m_mRpm.Lottery_res.goldLastTime);
                Lab_des2.enabled = true;
                Lab_des2.transform.localPosition = new Vector3(-110f, -257f, -5f);
                Lab_money[1].text = "280";
            }
        }


        public void SetSpecialRatio(int num)
        {
            // 5% per step, capped at 50%: 4 gives "20%" and 12 gives "50%".
            if (num * 5 >= 50)
            {
                Lab_cgl.text = "50%";
            }
            else
            {
                Lab_cgl.text = (num * 5) + "%";
            }

            Transform m_trans = Grid_SpecialRatio.transform;

            // Shows the first min(num, 10) of ten children, so the grid needs at least ten
            // children.
            for (int i = 0; i < 10; i++)
            {
                m_trans.GetChild(i).gameObject.SetActive((i < num));
            }
        }

        public void ShowTenFaHero(int heroId, SerData.SerRedHeroData srhd, bool newHeroPiece)
        {
            // Shows the hero panel and pauses the ten-draw reveal; CloseGetHeroPanel resumes it.
            Lbw.gameObject.SetActive(true);
            Lbw.Show(heroId, srhd, newHeroPiece);
            Ltf.StopGo();
        }

        public void OnClickBf(GameObject sender)
        {
            // The draw type comes from the button's object name; other names do nothing.
            switch (sender.name)
            {
                case "btn_bf1":
                    OnClickBaiFang(1);
                    break;
                case "btn_bf2":
                    OnClickBaiFang(2);
                    break;
                case "btn_bf3":
                    OnClickBaiFang(3);
                    break;
            }
        }

        void OnClickBaiFang(int num)
        {
            if (num == 1)
            {
                // Type 1 is free only when fewer than five free draws are used and the cooldown is
                // over; otherwise it needs 10000 gold. The gold is taken in OnLotteryRes from the
                // amount the response reports, not here.
                if (m_mRpm.Lottery_res.freeCount >= 5)
                {
                    if(PlayerData.RoleData.gold >= 10000)
                    {
                        // Keeps the collider on for half a second and stores the type before the
                        // request, since OnLotteryRes reads m_lastType.
                        OpenZhezhao(0.5f);
                        m_lastType = 1;
                        StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                    }
                    else
                    {
                        GameUIManager m_ui = AppRoot.GetInstance<GameUIManager>();
                        m_ui.ShowWord("金币不足10000", new Vector3(-300f, 140f, -100f), new Vector3(-300f, 160f, -100f), Color.red);
                    }
                }
                else if (m_mRpm.Lottery_res.freeLastTime <= 0)
                {
                    OpenZhezhao(0.5f);
                    m_lastType = 1;
                    StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                }
                else
                {
                    if (PlayerData.RoleData.gold >= 10000)
                    {
                        OpenZhezhao(0.5f);
                        m_lastType = 1;
                        StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                    }
                    else
                    {
                        GameUIManager m_ui = AppRoot.GetInstance<GameUIManager>();
                        m_ui.ShowWord("金币不足10000", new Vector3(-300f, 140f, -100f), new Vector3(-300f, 160f, -100f), Color.red);
                    }
                }
            }
            else if (num == 2)
            {
                // Type 2 is free whenever its cooldown is over; otherwise it needs 280 ingots.
                if (m_mRpm.Lottery_res.goldLastTime <= 0)
                {
                    OpenZhezhao(0.5f);
                    m_lastType = 2;
                    StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                }
                else
                {
                    if (PlayerData.Ingot >= 280)
                    {
                        OpenZhezhao(0.5f);
                        m_lastType = 2;
                        StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                    }
                    else
                    {
                        GameUIManager m_ui = AppRoot.GetInstance<GameUIManager>();
                        m_ui.ShowWord("元宝不足280", new Vector3(0f, 140f, -100f), new Vector3(0f, 160f, -100f), Color.red);
                    }

                }
            }
            else if (num == 3)
            {
                // Type 3 has no free case and needs 2500 ingots; its collider lock lasts one
                // second.
                if (PlayerData.Ingot >= 2500)
                {
                    OpenZhezhao(1f);
                    m_lastType = 3;
                    StartCoroutine(m_net.Lottery(OnLotteryRes, m_lastType));
                }
                else
                {
                    GameUIManager m_ui = AppRoot.GetInstance<GameUIManager>();
                    m_ui.ShowWord("元宝不足2500", new Vector3(300f, 140f, -100f), new Vector3(300f, 160f, -100f), Color.red);
                    Debug.Log("元宝不足2500");
                }
            }
        }

        private void OnLotteryRes(LotteryRes obj)
        {
            CacheData m_cache = AppRoot.GetInstance<CacheData>();
            // Runs for every draw response, whatever the type.
            m_cache.Num_add(7, 1);

            TaskManager task = AppRoot.GetInstance<TaskManager>();
		task.m_baifangCount++;

            // For type 3, the price is charged as a fixed 2500 ingots rather than read from the
            // response. "3" is added to first so the marker stays hidden.
            if (m_lastType == 3)
            {
                this.Ltf.gameObject.SetActive(true);
                this.Ltf.Show(obj);
                PlayerCost cost = new PlayerCost
                {
                    Ingot = 2500
                };
                PlayerData.Cost(cost);
                Spr_first3.enabled = false;

                if (m_mRpm.Lottery_res.first == null)
                {
                    m_mRpm.Lottery_res.first = new Dictionary<string, LogicFirstData>();
                    m_mRpm.Lottery_res.first.Add("3", new LogicFirstData());
                }
                else
                {
                    if (!m_mRpm.Lottery_res.first.ContainsKey("3"))
                    {
                        m_mRpm.Lottery_res.first.Add("3", new LogicFirstData());
                    }
                }
            }
            else if (m_lastType == 2)
            {
                this.Lof.gameObject.SetActive(true);
                this.Lof.Show(obj, true);

                // A positive gold_b2 is the ingot amount paid. Zero means the free draw was used,
                // so a 79200-second (22 hour) cooldown starts and is passed to RedPointManager.
                // The label updates at once instead of waiting for CheckTime.
                if (obj.gold_b2 > 0)
                {
                    PlayerCost cost = new PlayerCost
                    {
                        Ingot = obj.gold_b2
                    };
                    PlayerData.Cost(cost);
                }
                else
                {
                    m_mRpm.Lottery_res.goldLastTime = 79200;
                    RedPointManager m_rpm = AppRoot.GetInstance<RedPointManager>();
                    m_rpm.M_goldLastTime(m_mRpm.Lottery_res.goldLastTime, true);
                    Lab_des2.text = "距离下次免费：" + MathHelp.SecondsToString(m_mRpm.Lottery_res.goldLastTime);
                    Lab_des2.enabled = true;
                    Lab_des2.transform.localPosition = new Vector3(-110f, -257f, -5f);
                    Lab_money[1].text = "280";
                }

                Spr_first2.enabled = false;

                if (m_mRpm.Lottery_res.first == null)
                {
                    m_mRpm.Lottery_res.first = new Dictionary<string, LogicFirstData>();
                    m_mRpm.Lottery_res.first.Add("2", new LogicFirstData());
                }
                else
                {
                    if (!m_mRpm.Lottery_res.first.ContainsKey("2"))
                    {
                        m_mRpm.Lottery_res.first.Add("2", new LogicFirstData());
                    }
                }
            }
            else if (m_lastType == 1)
            {
                this.Lof.gameObject.SetActive(true);
                this.Lof.Show(obj);

                // A positive gold means a paid draw. Otherwise the free draw is counted. At five,
                // RedPointManager gets 999999 with false and the used-up text shows; below five, a
                // 600-second cooldown starts.
                if (obj.gold > 0)
                {
                    PlayerCost cost = new PlayerCost
                    {
                        Gold = obj.gold
                    };
                    PlayerData.Cost(cost);
                }
                else
                {
                    
                    RedPointManager m_rpm = AppRoot.GetInstance<RedPointManager>();
                    m_rpm.Lottery_res.freeCount++;
                    if (m_rpm.Lottery_res.freeCount >= 5)
                    {
                        m_rpm.M_freeLastTime(999999, false);
                        Lab_des1.text = "今日免费已用完";
                        Lab_des1.transform.localPosition = new Vector3(-70f, -257f, -5f);
                        Lab_money[0].text = "10000";
                    }
                    else
                    {
                        m_mRpm.Lottery_res.freeLastTime = 600;
                        m_rpm.M_freeLastTime(m_mRpm.Lottery_res.freeLastTime, true);
                        Lab_des1.text = "距离下次免费：" + MathHelp.SecondsToString(m_mRpm.Lottery_res.freeLastTime);
                        Lab_des1.transform.localPosition = new Vector3(-110f, -257f, -5f);
                        Lab_money[0].text = "10000";
                    }
                }
            }
        }

        void OpenZhezhao(float delay)
        {
            // Collider on now, off after delay seconds via Openzz.
            m_mBoxcollider.enabled = true;
            Invoke("Openzz", delay);
        }

        void Openzz()
        {
            m_mBoxcollider.enabled = false;
        }
        public void ShowGetHeroPanel(int heroId, SerData.SerRedHeroData srhd, bool newHeroPiece=false)
        {
            Lbw.gameObject.SetActive(true);
            Lbw.Show(heroId, srhd, newHeroPiece);
        }

        public void CloseGetHeroPanel()
        {
			Debug.Log("CloseGetHeroPanel");
            Lbw.gameObject.SetActive(false);
            // After a ten draw, closing the hero panel resumes the reveal where it paused.
            if (m_lastType == 3)
                Ltf.GoAgain();
        }

        public void OneFaAgain()
        {
            // Hides the result and repeats the last single draw type through the same cost checks;
            // after a type 3 draw it only hides.
            Lof.gameObject.SetActive(false);
            if (m_lastType == 1)
                OnClickBaiFang(1);
            else if (m_lastType == 2)
                OnClickBaiFang(2);
        }

        public void OnCloseOneFa()
        {
            Lof.gameObject.SetActive(false);
        }

        public void TenFaAgain()
        {
            Ltf.gameObject.SetActive(false);
            OnClickBaiFang(3);

        }
        public void OnCloseTenFa()
        {
            Ltf.gameObject.SetActive(false);
        }
    }
