// The bar (drink with a hero, the bar scene), the recruit hall, hiring a friend's hero in the
// battle preparation, the lottery (free, one and ten draws) and the shop. Each starts from the host logged in online
// against stubs/GameServer and reaching the town, taps the job's button (a main-UI or building button), then the
// buttons, tabs and rows of the panel (or its own handlers, as their UIButtonMessage sends them), and reads the result:
// the request the server logged, PlayerData, LocalStoreData, the panel shown. The player's data comes from the answers.
// (Lending one's own heroes for hire, the other side of hiring, is the friends screen's employ tab: SocialJobsTests.)
using System;
using System.Collections.Generic;
using System.IO;
using GameData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class RecruitJobsTests
    {
        private const string ServerConf = "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}";
        private const string Role = "\"role\":{\"uid\":\"20002\",\"r_name\":\"online\",\"sex\":1,\"level\":5,\"gold\":4321,\"food\":678,\"gold_bond\":3000,\"tokens\":0,\"energy\":40,\"energy_max\":60}";
        private const string PlayerHero = "{\"uid\":\"20002\",\"general_id\":4999000,\"type\":4999000,\"level\":5,\"quality\":1,\"star_level\":1}";

        private readonly Dictionary<string, string> m_answers = new Dictionary<string, string>
        {
            { "serverconf.json", ServerConf },
            { "user.json", "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\"," + Role + ",\"general\":" + PlayerHero + ",\"lottery_info\":{\"freeCount\":0,\"freeLastTime\":0,\"goldLastTime\":100}}" },
            { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1}}" },
            { "general.getGeneral.json", "{\"state\":0,\"generals\":{\"0\":" + PlayerHero + ",\"1\":{\"uid\":\"20002\",\"general_id\":4200033,\"level\":3,\"quality\":1,\"star_level\":1}}}" },
        };
        private readonly List<string> m_requests = new List<string>();
        private GameHost m_host;

        #region Bar

        [Fact]
        public void BarDrinkRequestTakesTheHeroIntoTheBarSceneAndBackToTown()
        {
            m_answers["wine.wineQualificationsList.json"] = "{\"state\":0,\"list\":[{\"general_id\":4200034,\"time\":600}]}";
            m_answers["wine.startWine.json"] = "{\"state\":0,\"wineState\":{\"uid\":\"20002\",\"role_wine\":678,\"general_id\":{{general_id}},\"general_wine\":0,\"general_wine_max\":300}}";
            using (Town())
            {
                BarUIPanel bar = Tap<BarUIPanel>(EmMainUIBtnFuncType.BuildBarUI);
                Assert.True(Sent("api=wine&c=wineQualificationsList"));

                bar.SendMessage("OnDrinkClick");
                m_host.Run(300, () => Application.loadedLevelName == "Game_Bar" && Object.FindObjectOfType<BarPanel>() != null);

                Assert.True(Sent("api=wine&c=startWine&general_id=4200034&type=1"));
                Assert.Equal(4200034, AppRoot.GetInstance<BarManager>().winRes.general_id);
                BarPanel scene = Object.FindObjectOfType<BarPanel>();
                m_host.Run(2);
                Assert.True(scene.BuyHeroBtn.activeSelf); // 关羽 can be bought (ModelData CanBuy 1)

                scene.SendMessage("OnCloseBtnClick");
                m_host.Run(300, () => m_host.TownShown);
                Assert.True(m_host.TownShown);
            }
        }

        [Fact]
        public void BarDrinkErrorStaysInTownAndAHeroNotForSaleHidesTheBuyButton()
        {
            m_answers["wine.wineQualificationsList.json"] = "{\"state\":0,\"list\":[{\"general_id\":4200034,\"time\":600}]}";
            m_answers["wine.startWine.json"] = "{\"state\":5}";
            using (Town())
            {
                BarUIPanel bar = Tap<BarUIPanel>(EmMainUIBtnFuncType.BuildBarUI);
                bar.SendMessage("OnDrinkClick");
                m_host.Run(100, () => Sent("api=wine&c=startWine"));
                m_host.Run(60);
                Assert.Null(AppRoot.GetInstance<BarManager>().winRes);
                Assert.Equal(GameManager.TownTag, Application.loadedLevelName);

                m_answers["wine.startWine.json"] = "{\"state\":0,\"wineState\":{\"general_id\":4100001}}"; // ModelData CanBuy 0
                bar.SendMessage("OnDrinkClick");
                m_host.Run(300, () => Object.FindObjectOfType<BarPanel>() != null);
                m_host.Run(2);
                Assert.False(Object.FindObjectOfType<BarPanel>().BuyHeroBtn.activeSelf);
            }
        }

        #endregion

        #region Recruit hall

        [Fact]
        public void RecruitHallBuysTheSelectedHeroForWine()
        {
            m_answers["wine.buyGeneral.json"] = "{\"state\":0,\"general\":{\"uid\":\"20002\",\"general_id\":{{general_id}},\"level\":1,\"quality\":1,\"star_level\":1}}";
            using (Town())
            {
                ShueishaPanel hall = Tap<ShueishaPanel>(EmMainUIBtnFuncType.ShueishaUI);
                m_host.Run(100, () => hall.Roles.Count > 0);
                Assert.Equal(new[] { "4200034", "4200035" }, hall.Roles.ConvertAll(r => r.name)); // ShueishaData rows not owned
                Assert.Equal("关羽", hall.m_name.text);
                Assert.Equal("3", hall.WineText.text); // ModelData DrinkMaxCount

                hall.SendMessage("OnStartDrink");
                m_host.Run(100, () => PlayerData.GetRedHero(4200034) != null);
                m_host.Run(5);

                Assert.True(Sent("api=wine&c=buyGeneral&general_id=4200034"));
                Assert.NotNull(PlayerData.GetRedHero(4200034));
                Assert.Equal(678 - 3, PlayerData.Food);
                Assert.Equal(1, LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_zhaomu"));
                Assert.Equal("关羽", Object.FindObjectOfType<BarWinUIPanel>().Name.text);
                Assert.Equal(new[] { "4200035" }, hall.Roles.ConvertAll(r => r.name));
            }
        }

        [Fact]
        public void RecruitHallRefusesAHeroAboveTheRankOrWithoutTheWine()
        {
            m_answers["user.json"] = m_answers["user.json"].Replace("\"food\":678", "\"food\":2"); // 关羽 takes 3
            using (Town())
            {
                ShueishaPanel hall = Tap<ShueishaPanel>(EmMainUIBtnFuncType.ShueishaUI);
                m_host.Run(100, () => hall.Roles.Count > 0);
                Assert.Equal("关羽", hall.m_name.text);
                hall.SendMessage("OnStartDrink");
                m_host.Run(5);
                Assert.Equal("条件不足无法购买", Object.FindObjectOfType<ConfirmPanel>().LbMsg.text);

                hall.Roles[1].SendMessage("OnClick"); // 张飞: ShueishaData CheckPoint 2, RankData 伍长 needs 100 tokens
                Assert.Equal("需要官职：伍长", hall.LockText.text);
                Assert.Equal("rank2", hall.Bg5.GetComponent<UISprite>().spriteName);
                hall.SendMessage("OnStartDrink");
                m_host.Run(30);

                Assert.False(Sent("c=buyGeneral"));
                Assert.Null(PlayerData.GetRedHero(4200034));
            }
        }

        #endregion

        #region Hire a friend's hero

        [Fact]
        public void FriendsHeroIsHiredInTheBattlePreparationAndJoinsTheBattle()
        {
            m_answers["cps.getMaxCpid.json"] = "{\"state\":0,\"maxCpid_Normal\":10110008}";
            m_answers["employ.getEmploys.json"] = "{\"state\":0,\"infos\":[" + Employ("friend", true, "30003", 4200035, 800) + "]}";
            using (Town())
            {
                HeroIntoBattlePanel team = Preparation();
                Assert.True(team.panel2.activeSelf); // friends help from stage 10110007 on
                FriendBattleControl friend = Object.FindObjectOfType<FriendBattleControl>();
                Assert.Equal("friend", friend.LabRoleName.text);

                friend.SendMessage("OnClick");
                team.SendMessage("OnAtkBtnClick", team.gameObject);
                m_host.Run(600, () => Object.FindObjectOfType<BattleField>() != null && Object.FindObjectOfType<BattleField>().Arg != null);

                Assert.True(Sent("api=employ&c=decideEmploy&target_uid=30003&target_general_id=4200035"));
                RedHeroData hired = ((PVEBattleArg)Object.FindObjectOfType<BattleField>().Arg).Employe;
                Assert.Equal(4200035, hired.BattleData.GeneralID);
                Assert.Equal("30003", hired.BattleData.Uid);
            }
        }

        [Fact]
        public void StrangersHeroCostsGoldForItsPowerAndOnlyOneHelperJoins()
        {
            m_answers["employ.getEmploys.json"] = "{\"state\":0,\"infos\":[" + Employ("stranger", false, "30004", 4200034, 60000) + "," + Employ("friend", true, "30003", 4200035, 60000) + "," + Employ("other", false, "30005", 4200034, 900) + "]}";
            using (Town())
            {
                HeroIntoBattlePanel team = Preparation();
                Assert.False(team.panel2.activeSelf); // stage 0: the friend list stays hidden
                FriendBattleControl[] helpers = team.GetComponentsInChildren<FriendBattleControl>(true);
                Assert.Equal(6000, helpers[0].Gold); // power / 10 > 4321 gold

                helpers[0].SendMessage("OnClick");
                Assert.Equal(0, team.grid_friend.transform.childCount);
                helpers[1].SendMessage("OnClick"); // a friend's hero is free
                helpers[2].SendMessage("OnClick");

                HeroControl joined = team.grid_friend.GetComponentInChildren<HeroControl>();
                Assert.Equal(1, team.grid_friend.transform.childCount);
                Assert.Equal("30003", joined.Data.BattleData.Uid);
            }
        }

        #endregion

        #region Lottery

        [Fact]
        public void LotteryFreeOneAndTenDraws()
        {
            using (Town())
            {
                LotteryPanel lottery = Tap<LotteryPanel>(EmMainUIBtnFuncType.Lottery);
                Assert.Equal("今日免费次数剩余5/5", lottery.Lab_des1.text);

                m_answers["lottery.lottery.json"] = "{\"state\":0,\"items\":[{\"b_index\":20,\"item_id\":\"5500060\",\"item_count\":2}],\"itemCounts\":[2],\"rewards\":[" + Reward(5500060, 0) + "],\"gold\":0}";
                Draw(lottery, 1);
                Assert.Equal(1, AppRoot.GetInstance<RedPointManager>().Lottery_res.freeCount);
                Assert.Equal(2, PlayerData.GetPropByIndex(20).Count);
                Assert.Equal("获得经验丹（小）*2", lottery.Lof.Lab_Des.text);
                Assert.Equal(4321, PlayerData.Gold);
                lottery.OnCloseOneFa();

                m_answers["lottery.lottery.json"] = "{\"state\":0,\"rewards\":[" + Reward(4200035, 1) + "],\"generals\":[{\"uid\":\"20002\",\"general_id\":4200035,\"level\":1,\"quality\":1,\"star_level\":1}],\"gold_b2\":280}";
                Draw(lottery, 2);
                Assert.Equal(3000 - 280, PlayerData.Ingot);
                Assert.Equal("张飞", lottery.Lbw.Name.text);
                Assert.NotNull(PlayerData.GetRedHero(4200035));
                lottery.CloseGetHeroPanel();

                string rewards = Reward(5500060, 0);
                for (int i = 1; i < 10; i++)
                {
                    rewards += "," + Reward(5500060, 0);
                }
                m_answers["lottery.lottery.json"] = "{\"state\":0,\"items\":[{\"b_index\":20,\"item_id\":\"5500060\",\"item_count\":12}],\"rewards\":[" + rewards + "]}";
                Draw(lottery, 3);
                m_host.Run(400, () => lottery.Ltf.Two_btn.activeSelf); // the ten cards turned one by one
                Assert.Equal(3000 - 280 - 2500, PlayerData.Ingot);
                Assert.Equal(12, PlayerData.GetPropByIndex(20).Count);
                Assert.True(lottery.Ltf.Two_btn.activeSelf);
                Assert.Equal(new Vector3(196f, 0f, 0f), lottery.Ltf.Ltfc[9].transform.localPosition); // the last card in its place
            }
        }

        [Fact]
        public void FreeDrawWaitsForItsTimeAndPaidDrawsNeedTheirPrice()
        {
            m_answers["user.json"] = m_answers["user.json"].Replace("\"freeLastTime\":0", "\"freeLastTime\":3").Replace("\"gold_bond\":3000", "\"gold_bond\":100");
            m_answers["lottery.lottery.json"] = "{\"state\":0,\"rewards\":[" + Reward(5500060, 0) + "]}";
            using (Town())
            {
                LotteryPanel lottery = Tap<LotteryPanel>(EmMainUIBtnFuncType.Lottery);
                foreach (string button in new[] { "btn_bf1", "btn_bf2", "btn_bf3" })
                {
                    lottery.OnClickBf(new GameObject(button)); // 10000 gold (4321), 280 ingots, 2500 ingots (100)
                }
                m_host.Run(30);
                Assert.False(Sent("c=lottery&type"));
                Assert.True(Shown("金币不足10000"));

                m_host.Run(200, () => AppRoot.GetInstance<RedPointManager>().Lottery_res.freeLastTime <= 0); // the free draw's countdown
                Draw(lottery, 1);
                Assert.Equal(4321, PlayerData.Gold);
            }
        }

        #endregion

        #region Shop

        [Fact]
        public void ShopListsATabAndBuysItemsForIngots()
        {
            m_answers["shop.shopItems.json"] = ShopItems;
            m_answers["shop.buy.json"] = "{\"state\":0,\"bagItem\":{\"b_index\":21,\"item_id\":\"5500060\",\"item_count\":{{count}}}}";
            using (Town())
            {
                ShopPanel shop = Tap<ShopPanel>(EmMainUIBtnFuncType.ShopUi);
                Assert.Equal("3000", shop.Lab_gold.text);
                ShopControl item = OpenTab(shop);
                Assert.True(Sent("api=shop&c=shopItems&tag_id=2"));
                Assert.Equal("经验丹（小）", item.Lab_name.text);
                Assert.Equal("20", item.Lab_cost.text);

                item.transform.Find("btn_buy").SendMessage("OnClick");
                Assert.Equal("20", shop.yijianBuy.Lab_cost.text);
                shop.yijianBuy.yijianTure();
                m_host.Run(100, () => PlayerData.GetPropByIndex(21) != null);

                Assert.True(Sent("api=shop&c=buy&shop_id=11&tag_id=2&count=1"));
                Assert.Equal(1, PlayerData.GetPropByIndex(21).Count);
                Assert.Equal(3000 - 20, PlayerData.Ingot);
                Assert.Equal("2980", shop.Lab_gold.text);
            }
        }

        [Fact]
        public void ShopCountStopsAtWhatTheIngotsPayAndAFailedBuyCostsNothing()
        {
            m_answers["shop.shopItems.json"] = ShopItems;
            m_answers["shop.buy.json"] = "{\"state\":7}";
            m_answers["user.json"] = m_answers["user.json"].Replace("\"gold_bond\":3000", "\"gold_bond\":50");
            using (Town())
            {
                ShopPanel shop = Tap<ShopPanel>(EmMainUIBtnFuncType.ShopUi);
                ShopControl item = OpenTab(shop);

                item.transform.Find("btn_buy").SendMessage("OnClick");
                Assert.True(shop.yijianBuy.Spr_Minus_Add_Max[2].GetComponent<BoxCollider>().enabled);
                shop.yijianBuy.OnClickMax();
                Assert.Equal("2", shop.yijianBuy.Lab_num.text); // 50 / 20
                shop.yijianBuy.yijianTure();
                m_host.Run(100, () => Sent("c=buy"));
                m_host.Run(10);

                Assert.Equal(50, PlayerData.Ingot);
                Assert.Null(PlayerData.GetPropByIndex(21));
            }
        }

        #endregion

        #region Helpers

        // The host logged in online against the stand-in server (answers: m_answers), in the town with its main UI.
        private GameServer.Server Town()
        {
            PlayerData.AppShopData = null; // the shop lists a program keeps once asked for: none yet in a new run
            GameServer.Server server = GameServer.Server.Start(0, 0, m_answers, line => { lock (m_requests) { m_requests.Add(line); } });
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "jobs8a-prefs-" + Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            m_host = new GameHost { ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}" };
            m_host.Start();
            m_host.Run(1800, () => m_host.TownShown);
            Assert.True(m_host.TownShown);
            m_host.Run(30);
            return server;
        }

        // Taps a main-UI button and returns the panel it shows, once started; `prefab` completes the cached prefab first.
        private T Tap<T>(EmMainUIBtnFuncType button, Action prefab = null) where T : Component
        {
            if (prefab != null)
            {
                prefab();
            }
            m_host.TapMainUIButton(button);
            m_host.Run(100, () => Object.FindObjectOfType<T>() != null);
            m_host.Run(30);
            return Object.FindObjectOfType<T>();
        }

        private bool Sent(string query)
        {
            lock (m_requests)
            {
                return m_requests.Exists(r => r.Contains(query));
            }
        }

        private bool Shown(string word)
        {
            return Array.Exists(Object.FindObjectsOfType<UILabel>(), l => l.text == word);
        }

        private static string Employ(string role, bool friend, string uid, int hero, int power)
        {
            return "{\"roleName\":\"" + role + "\",\"isFriend\":" + (friend ? "true" : "false") + ",\"general\":{\"uid\":\"" + uid + "\",\"general_id\":" + hero + ",\"level\":10,\"quality\":2,\"star_level\":2,\"fight_power\":" + power + "}}";
        }

        private static string Reward(int item, int hero)
        {
            return "{\"lottery_id\":1,\"type\":1,\"item_id\":" + item + ",\"count\":1,\"is_general\":" + hero + "}";
        }

        private const string ShopItems = "{\"state\":0,\"shopItems\":{\"1\":{\"shop_id\":\"11\",\"tag_id\":\"{{tag_id}}\",\"name\":\"经验丹（小）\",\"gold_bond\":\"20\",\"tokens\":\"0\",\"gold\":\"0\",\"item_id\":\"5500060\",\"item_count\":\"1\",\"state\":\"1\"}}}";

        // The battle preparation of a daily battle (stage 20010001): the daily battles' panel, its stage button.
        private HeroIntoBattlePanel Preparation()
        {
            DayBattlePanel daily = Tap<DayBattlePanel>(EmMainUIBtnFuncType.DialyBattle);
            daily.transform.Find("Controls/bscomtrol2/levels/20010001").SendMessage("OnClick");
            m_host.Run(100, () => Sent("c=getEmploys"));
            m_host.Run(5);
            return Object.FindObjectOfType<HeroIntoBattlePanel>();
        }

        // A draw button of the lottery tapped and answered.
        private void Draw(LotteryPanel lottery, int type)
        {
            lottery.OnClickBf(new GameObject("btn_bf" + type));
            m_host.Run(100, () => Sent("c=lottery&type=" + type));
            m_host.Run(10);
            Assert.True(Sent("c=lottery&type=" + type));
        }

        // The shop's items tab (its checkbox "btn_1") tapped: the list of tag 2 asked for and its first item.
        private ShopControl OpenTab(ShopPanel shop)
        {
            shop.transform.Find("tabs/btn_1").SendMessage("OnClick");
            m_host.Run(100, () => Sent("api=shop&c=shopItems&tag_id=2"));
            m_host.Run(5);
            return shop.m_listTwoPanel.GetComponentInChildren<ShopControl>();
        }

        #endregion
    }
}
