// The town: each job runs from the start (GameHost online against stubs/GameServer, logged in
// as the answers below say: level 3, gold 1020, food 875, ingot 100, energy 60/60, every building at level 1) through
// the game's own code, on the taps that the player gives (a building of the town, a main-UI or building-menu button,
// the button of an open panel, sent to the panel's handler as its UIButtonMessage would), to its result: PlayerData,
// LocalStoreData, RedPointManager, a request sent (the server's log), a panel or word shown. The town's objects come
// from the host's scene setup, the panels' parts from their placeholders; the player's data from the answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class TownJobsTests
    {
        #region The town

        // The answers of a town start; a test adds or replaces some.
        private static Dictionary<string, string> Answers(params string[] more)
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}" },
                { "user.json", "{\"state\":0,\"uid\":\"10001\",\"sessionToken\":\"s-1\",\"isSign\":0,\"role\":{\"uid\":\"10001\",\"r_name\":\"test\",\"sex\":1,\"level\":3,\"gold\":1020,\"food\":875,\"gold_bond\":100,\"energy\":60,\"energy_max\":60,\"league_name\":\"\"},\"general\":{\"general_id\":4999000,\"level\":3,\"quality\":1,\"star_level\":1,\"hp_max\":1000}}" },
                { "cps.getMaxCpid.json", "{\"state\":0,\"maxCpid_Normal\":10110003}" },
                { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1},\"buildResources\":{\"gold\":120,\"food\":0}}" },
                { "general.getGeneral.json", "{\"state\":0,\"generals\":{\"4999000\":{\"general_id\":4999000,\"level\":3,\"quality\":1,\"star_level\":1,\"hp_max\":1000},\"4200033\":{\"general_id\":4200033,\"level\":3,\"quality\":1,\"star_level\":1,\"hp_max\":1000}},\"blackGenerals\":{\"4100001\":{\"general_id\":4100001,\"type\":4100001,\"level\":1,\"count\":3}}}" },
            };
            for (int i = 0; i + 1 < more.Length; i += 2)
            {
                answers[more[i]] = more[i + 1];
            }
            return answers;
        }

        // The game started online and shown in its town; the server's log of the requests it got.
        private sealed class Town : IDisposable
        {
            public GameHost Host;
            public GameServer.Server Server;
            public readonly List<string> Log = new List<string>();

            public bool Sent(string request)
            {
                lock (Log)
                {
                    return Log.Any(line => line.Contains(request));
                }
            }

            public void Run(int frames, Func<bool> until = null)
            {
                Host.Run(frames, until);
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        // The game started online on these answers and shown in its town, as a new player process.
        private static Town StartTown(Dictionary<string, string> answers)
        {
            Town town = new Town();
            town.Server = GameServer.Server.Start(0, 0, answers, line => { lock (town.Log) { town.Log.Add(line); } });
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "town-prefs-" + Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            PlayerData.DefData = null; // a new player process: no formation fetched yet
            PlayerData.Dict_System = null;
            PlayerData.Dict_Normal = null;
            PlayerData.Bofang_system = null;
            PlayerData.Bofang_normal = null;
            town.Host = new GameHost { Account = "tester", ServerListUrl = "http://127.0.0.1:" + town.Server.Port + "/serverconf/?pf={0}&area={1}" };
            town.Host.Start();
            town.Run(1800, () => town.Host.TownShown);
            Assert.True(town.Host.TownShown);
            town.Run(150); // the loading screen closes, RedPointManager.Init (1 s after)
            return town;
        }

        // The words that GameUIManager.ShowWord shows now.
        private static List<string> Words()
        {
            return Object.FindObjectsOfType<RiseWord>().Select(w => w.Label.text).ToList();
        }

        private static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        // The bag opened from the main UI and its item of the player's one prop tapped: the item's tip.
        private static PropViewPanel ItemTip(Town t)
        {
            t.Host.TapMainUIButton(EmMainUIBtnFuncType.BagUI);
            t.Run(30);
            TownBagPanel bag = Find<TownBagPanel>();
            bag.SendMessage("OnPropMouseDown", bag.GetComponentsInChildren<PropUIData>().First(p => p.Prop != null).gameObject);
            t.Run(5);
            return Find<PropViewPanel>();
        }

        // A building of the town (home/Building/<name>), tapped as the player taps it.
        private static BuildingNode TapBuilding(string name)
        {
            BuildingNode building = GameObject.Find("/home/Building/" + name).GetComponent<BuildingNode>();
            building.SendMessage("OnClick");
            return building;
        }

        #endregion

        #region Town, buildings, levels, clocks, a friend's town

        [Fact]
        public void TownShowsBuildingsByLevelAndOpensAFriendsTown()
        {
            Dictionary<string, string> answers = Answers("friend.visit.json",
                "{\"state\":0,\"role\":{\"uid\":\"20002\",\"r_name\":\"buddy\",\"level\":4,\"sex\":1,\"quality\":1},\"helpCount\":2,\"generalIds\":[],\"builds\":{\"101001\":{\"build_id\":101001,\"build_level\":2},\"105001\":{\"build_id\":105001,\"build_level\":2}}}");
            using (Town t = StartTown(answers))
            {
                TownControl town = Find<TownControl>();
                Assert.True(t.Sent("api=build&c=getBuild&build_id=105001"));
                Assert.Equal(1, LocalStoreData.SBuilding.GetBuildingLevel("105001"));
                Assert.False(town.Clock[1].activeSelf); // 金矿 opens at level 2
                Assert.True(town.Clock[3].activeSelf);  // 竞技场 opens at level 5
                Assert.True(town.Btn_buildUp[3].gameObject.activeSelf); // 105001_2: level 2, 1000 gold

                BuildingNode gold = TapBuilding("bd_gold");
                Assert.Same(town.GoldUi, town.m_cur);
                Assert.True(town.GoldUi.activeSelf);
                Assert.True(gold.SelectTexture.activeSelf);
                TownMainUIPanel2 main = Find<TownMainUIPanel2>();
                Assert.False(main.MenuDefault.activeSelf);

                town.GoldUi.transform.Find("back").SendMessage("OnClick");
                Assert.False(town.GoldUi.activeSelf);
                town.transform.Find("ground").SendMessage("OnClick");
                t.Run(3);
                Assert.False(gold.SelectTexture.activeSelf);
                Assert.True(main.MenuDefault.activeSelf);

                GameManager.EnterFriendHome("20002"); // FriendUI's visit button
                t.Run(300, () => Find<FriendHomeUI>() != null && Find<FriendHomeUI>().LbName.text == "buddy");
                Assert.True(t.Sent("api=friend&c=visit&target_uid=20002"));
                Assert.Equal("Game_TownFriend", Application.loadedLevelName);
                FriendTownControl friend = Find<FriendTownControl>();
                Assert.Equal("Lv2", friend.Lab_buildLv[0].text);
                Assert.Equal("Lv2", friend.Lab_buildLv[3].text);
                Assert.Equal("4", friend.UI.LbiLv.text);
                Assert.True(friend.GoldFood[1].activeSelf); // the friend's 酒坛 is open at level 4
                t.Run(5);
                Assert.Equal("今日还可帮助18次", friend.UI.LbCount.text);
                t.Run(60, () => !AppRoot.GetInstance<GameManager>().Loading); // taps wait for the loading screen

                friend.UI.SendMessage("OnBackBtnClick", friend.UI.gameObject);
                t.Run(300, () => t.Host.TownShown);
                Assert.True(t.Host.TownShown);
            }
        }

        [Fact]
        public void LockedBuildingAndUnaffordableUpgradeAreRefused()
        {
            string user = Answers()["user.json"].Replace("\"gold\":1020", "\"gold\":999"); // 105001_2 costs 1000
            using (Town t = StartTown(Answers("user.json", user)))
            {
                TownControl town = Find<TownControl>();
                TapBuilding("bd_pvp");
                Assert.Contains("玩家等级达到5级开放", Words());
                Assert.NotSame(town.PvpUi, town.m_cur);
                Assert.False(town.PvpUi.activeSelf);

                Assert.False(town.Btn_buildUp[3].gameObject.activeSelf);
                Assert.False(town.Btn_buildUp[3].collider.enabled);
            }
        }

        #endregion

        #region Building info, upgrade, collecting, its CD

        [Fact]
        public void BuildingUpgradesAndItsResourcesAreCollected()
        {
            Dictionary<string, string> answers = Answers(
                "build.levelUp.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":2}}",
                "build.collet.json", "{\"state\":0,\"gold\":300,\"food\":0,\"multiple\":1}");
            using (Town t = StartTown(answers))
            {
                TownControl town = Find<TownControl>();
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildGoldMakerLevelUpUI);
                t.Run(30);
                BuildInfoPanel info = Find<BuildInfoPanel>();
                Assert.Equal("1", info.Lv.Text);
                Assert.Equal("120", info.LbRes.text); // the mine's gold from build.getBuild
                Assert.Equal("金矿升至2级", info.Lab_gold2[0].text);
                Assert.Equal("500", info.Lab_gold2[8].text); // 105001_1 costs 500
                info.Brt.SendMessage("OnClick");
                t.Run(60, () => Words().Contains("金矿提升至2级"));
                Assert.True(t.Sent("api=build&c=levelUp&build_id=105001"));
                Assert.Equal(2, LocalStoreData.SBuilding.GetBuildingLevel("105001"));
                Assert.Equal(520, PlayerData.RoleData.gold); // 105001_1 costs 500
                Assert.Null(Find<BuildInfoPanel>());
                Assert.NotNull(Find<TownMainUIPanel2>());
                Assert.Contains("金矿提升至2级", Words());

                BuildNodeRes node = town.Resouses[1].GetComponent<BuildNodeRes>(); // the gold mine's gold
                node.SendMessage("OnClick");
                t.Run(30, () => PlayerData.RoleData.gold != 520);
                Assert.True(t.Sent("api=build&c=collet&build_id=105001"));
                Assert.Equal(820, PlayerData.RoleData.gold);
                Assert.Contains("获得金币300", Words());
                Assert.False(node.Display.activeSelf); // CD: a minute before the next collect
                Assert.False(node.collider.enabled);
                t.Run(61 * 30);
                Assert.True(node.Display.activeSelf);
                Assert.True(node.collider.enabled);
            }
        }

        [Fact]
        public void UpgradeErrorAnswerLeavesTheBuildingAndGold()
        {
            using (Town t = StartTown(Answers("build.levelUp.json", "{\"state\":15}")))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildGoldMakerLevelUpUI);
                t.Run(30);
                BuildInfoPanel info = Find<BuildInfoPanel>();
                info.Brt.SendMessage("OnClick");
                t.Run(60, () => t.Sent("api=build&c=levelUp"));
                t.Run(10);
                Assert.Equal(1, LocalStoreData.SBuilding.GetBuildingLevel("105001"));
                Assert.Equal(1020, PlayerData.RoleData.gold);
                Assert.NotNull(Find<BuildInfoPanel>());
            }
        }

        [Fact]
        public void CampInfoListsTheSoldiersThatItsLevelOpens()
        {
            using (Town t = StartTown(Answers()))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildCampInfoUI);
                t.Run(30);
                Building_info_controll[] rows = Find<BuildInfoPanel>().Info_camp.Bnc;
                Assert.Equal("铜氏", rows[0].Lab_name.text); // open at camp level 1, the camp's level: new
                Assert.True(rows[0].Spr_new.enabled);
                Assert.False(rows[0].Lab_lv.enabled);
                Assert.False(rows[1].gameObject.activeSelf); // 火狼 opens at 3

                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildCampLevelUpUI);
                t.Run(30);
                BuildInfoPanel upgrade = Find<BuildInfoPanel>();
                Assert.Equal("兵营升至2级", upgrade.Lab_camp2[0].text);
                Assert.Equal("22", upgrade.Lab_camp2[1].text); // 20 + 2 a camp level
                rows = upgrade.Info_camp2.Bnc;
                Assert.Equal("Lv10", rows[0].Lab_lv.text); // 铜氏's highest level at camp level 2
                Assert.False(rows[0].Spr_new.enabled);
                Assert.False(rows[1].gameObject.activeSelf);
            }
        }

        #endregion

        #region Camp, soldiers, one-click soldiers

        [Fact]
        public void CampRecruitsASoldierAndOneClickFillsTheRest()
        {
            using (Town t = StartTown(Answers("warWorkShop.json", "{\"state\":0}")))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildCampUI);
                t.Run(30);
                BuildCampPanel camp = Find<BuildCampPanel>();
                Assert.Equal("3/22", camp.lab_miaoshu.text); // 3 铜氏 of population 1; camp level 1: 20 + 2
                Assert.Equal("58", camp.LbRecruitGold.text);
                camp.SendMessage("OnRecruitBtnClick", camp.gameObject);
                t.Run(30);
                Assert.True(t.Sent("api=warWorkShop&c=buildSoldier&general_id=4100001"));
                Assert.Equal(4, (int)PlayerData.GetBlackHero("4100001").BattleData.Count);
                Assert.Equal(962, PlayerData.RoleData.gold);
                Assert.Equal("4/22", camp.lab_miaoshu.text);

                AppRoot.GetInstance<GameUIManager>().ShowOneClickSoldierui(); // the one-click button; no code calls it
                t.Run(2);
                OneClickPanel oneClick = Find<OneClickPanel>();
                Assert.Equal("10", oneClick.Lab_wdbl1.text); // recommended for camp level 1: 10 铜氏
                Assert.Equal("60", oneClick.Lab_gold.text);  // 6 more, 10 gold each
                oneClick.OnClickQueren(oneClick.gameObject);
                t.Run(30);
                Assert.True(t.Sent("api=warWorkShop&c=employSolider&general_ids=4100001&employ_counts=6"));
                Assert.Equal(10, (int)PlayerData.GetBlackHero("4100001").BattleData.Count);
                Assert.Equal(902, PlayerData.RoleData.gold);
                Assert.Equal(1, LocalStoreData.SOneClickSlider.GetInt("OneClickSolider"));
                Assert.Null(Find<OneClickPanel>());
            }
        }

        [Fact]
        public void SoldierAtTheCampLimitAndRefusedRecruitChangeNothing()
        {
            Dictionary<string, string> answers = Answers(
                "general.getGeneral.json", "{\"state\":0,\"generals\":{\"4200033\":{\"general_id\":4200033,\"level\":3,\"quality\":1,\"hp_max\":1000}},\"blackGenerals\":{\"4100001\":{\"general_id\":4100001,\"type\":4100001,\"level\":5,\"count\":3}}}",
                "warWorkShop.buildSoldier.json", "{\"state\":15}");
            using (Town t = StartTown(answers))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuildCampUI);
                t.Run(30);
                BuildCampPanel camp = Find<BuildCampPanel>();
                camp.SendMessage("OnUpgradeBtnClick", camp.gameObject);
                Assert.Contains("需要兵营2级", Words()); // camp level 1 lets 铜氏 reach level 5
                camp.SendMessage("OnRecruitBtnClick", camp.gameObject);
                t.Run(30);
                Assert.True(t.Sent("c=buildSoldier"));
                Assert.False(t.Sent("c=upgradeSoldier"));
                Assert.Equal(3, (int)PlayerData.GetBlackHero("4100001").BattleData.Count);
                Assert.Equal(1020, PlayerData.RoleData.gold);
                Assert.Equal("3/22", camp.lab_miaoshu.text);
            }
        }

        [Fact]
        public void BatchUseCountStaysWithinTheBagAndSellingShowsItsGold()
        {
            using (Town t = StartTown(Answers("bag.getBag.json", "{\"state\":0,\"bag\":{\"4\":{\"b_index\":4,\"item_id\":\"5500030\",\"item_count\":3}}}")))
            {
                PropViewPanel tip = ItemTip(t);
                tip.SendMessage("OnBtn2Click", tip.Btn2); // 出售 three 金币袋: the batch count
                OneClickUse use = tip.Show_Use[1].GetComponent<OneClickUse>();
                Assert.Equal("批量出售", use.Lab_tip.text);
                use.OnPress(5);
                Assert.Equal("3", use.Lab_num.text); // no more than the bag holds
                Assert.Equal("30[-]", use.Lab_sellnum.text); // 10 gold each
                use.OnPress(-9);
                Assert.Equal("10[-]", use.Lab_sellnum.text);
                use.OnClickMax();
                Assert.Equal("30[-]", use.Lab_sellnum.text);
                Assert.False(use.Lab_usenum.enabled);
            }
        }

        #endregion

        #region Defence formation

        private static GameObject Button(UIGrid grid, int heroId)
        {
            return grid.GetComponentsInChildren<UIHeroData>().First(b => b.Data.Data.GeneralID == heroId).gameObject;
        }

        [Fact]
        public void DefenceFormationIsPlacedAndSaved()
        {
            string saved = NetComponent.Encrypt("{\"redheros\":[{\"ID\":4999000,\"pos\":5}],\"blackheros\":[]}", NetComponent.Key);
            Dictionary<string, string> answers = Answers(
                "pvp.getFormation.json", "{\"state\":0,\"formation\":\"" + saved + "\"}",
                "pvp.saveFormation.json", "{\"state\":0}");
            using (Town t = StartTown(answers))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.ToDefSecen);
                t.Run(300, () => Find<BattleDefUIPanel>() != null);
                t.Run(5);
                Assert.Equal("Game_Def", Application.loadedLevelName);
                Assert.True(t.Sent("api=pvp&c=getFormation"));
                BattleDefUIPanel panel = Find<BattleDefUIPanel>();
                BattleDefField field = Find<BattleDefField>();
                Assert.Single(field.Nodes); // the formation saved before (主角 at pos 5), placed again

                GameObject zhaoyun = Button(panel.RedGrid, 4200033);
                panel.SendMessage("OnHeroBtnPress", zhaoyun);
                t.Run(2);
                panel.DragGo.transform.position = new Vector3(-1f, 0f, 0.5f); // near the front row's first place (pos 2)
                panel.SendMessage("OnHeroBtnRelease", zhaoyun);
                Assert.False(field.Saved);
                GameObject soldiers = Button(panel.BlackGrid, 4100001);
                panel.SendMessage("OnHeroBtnPress", soldiers);
                t.Run(2);
                panel.DragGo.transform.position = new Vector3(6f, 0f, -3.5f); // the middle row's second place (pos 6)
                panel.SendMessage("OnHeroBtnRelease", soldiers);
                Assert.Equal(3, field.Nodes.Count); // the saved 主角, 赵云 and 铜氏

                panel.SendMessage("OnDefBtnClick", new GameObject("btn_save"));
                t.Run(30, () => field.Saved);
                Assert.True(t.Sent("api=pvp&c=saveFormation&formation="));
                Assert.True(field.Saved);
                Assert.Equal(new[] { "4200033@2", "4999000@5" }, PlayerData.DefData.redheros.Select(h => h.ID + "@" + h.pos).OrderBy(h => h));
                Assert.Equal(new[] { "4100001@6" }, PlayerData.DefData.blackheros.Select(h => h.ID + "@" + h.pos));

                panel.SendMessage("OnDefBtnClick", new GameObject("btn_back"));
                t.Run(300, () => t.Host.TownShown);
                Assert.True(t.Host.TownShown);
            }
        }

        [Fact]
        public void HeroDroppedAwayFromEveryPlaceIsNotPlaced()
        {
            using (Town t = StartTown(Answers("pvp.getFormation.json", "{\"state\":0,\"formation\":\"\"}")))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.ToDefSecen);
                t.Run(300, () => Find<BattleDefUIPanel>() != null);
                t.Run(5);
                BattleDefUIPanel panel = Find<BattleDefUIPanel>();
                BattleDefField field = Find<BattleDefField>();
                GameObject zhaoyun = Button(panel.RedGrid, 4200033);
                panel.SendMessage("OnHeroBtnPress", zhaoyun);
                t.Run(2);
                GameObject dragged = panel.DragGo;
                dragged.transform.position = new Vector3(20f, 0f, 20f);
                panel.SendMessage("OnHeroBtnRelease", zhaoyun);
                t.Run(1);
                Assert.True(dragged == null);
                Assert.Empty(field.Nodes);
                Assert.True(field.Saved);
                Assert.True(zhaoyun != null); // the hero's button stays
            }
        }

        #endregion

        #region Buying energy

        [Fact]
        public void BuyingEnergySpendsIngotAndAddsEnergy()
        {
            Dictionary<string, string> answers = Answers(
                "role.getHasBuyEnergyCount.json", "{\"state\":0,\"count\":1}",
                "role.buyEnergy.json", "{\"state\":0}");
            using (Town t = StartTown(answers))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuyEngryUI);
                t.Run(30);
                BuyEngryUI buy = Find<BuyEngryUI>();
                Assert.Equal("2", buy.buyCount.text); // the second purchase today
                Assert.Equal("30", buy.forGold.text);
                buy.buyButton.SendMessage("OnClick");
                t.Run(30);
                Assert.True(t.Sent("api=role&c=buyEnergy"));
                Assert.Equal(70, PlayerData.RoleData.gold_bond);
                Assert.Equal(120, PlayerData.RoleData.energy);
                Assert.Contains("购买成功", Words());
                Assert.Null(Find<BuyEngryUI>());
                Assert.NotNull(Find<TownMainUIPanel2>());
            }
        }

        [Fact]
        public void RefusedPurchaseAndAWarWithNoneLeftChangeNothing()
        {
            Dictionary<string, string> answers = Answers(
                "user.json", Answers()["user.json"].Replace("\"level\":3", "\"level\":11"), // the arena's wars from level 11
                "role.getHasBuyEnergyCount.json", "{\"state\":0,\"count\":0}",
                "role.buyEnergy.json", "{\"state\":15}",
                "pvp.getPvpCount.json", "{\"state\":0,\"pvpInfo\":{\"leftCount\":0}}");
            using (Town t = StartTown(answers))
            {
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.BuyEngryUI);
                t.Run(30);
                BuyEngryUI buy = Find<BuyEngryUI>();
                buy.buyButton.SendMessage("OnClick");
                t.Run(30);
                Assert.True(t.Sent("api=role&c=buyEnergy"));
                Assert.Equal(100, PlayerData.RoleData.gold_bond);
                Assert.Equal(60, PlayerData.RoleData.energy);
                Assert.NotNull(Find<BuyEngryUI>());

                // the arena's war (征战): its cost confirmed, but no war left today
                t.Host.TapMainUIButton(EmMainUIBtnFuncType.ToPvPScene);
                t.Run(30, () => Find<CfmCostPanel>() != null && Find<CfmCostPanel>().Num.text == "0");
                CfmCostPanel war = Find<CfmCostPanel>();
                Assert.Equal("165", war.LbGold.text); // 15 a level
                war.OnBtn(war.gameObject);
                Assert.Contains("征战次数不足", Words());
                Assert.False(t.Sent("c=serach"));
                Assert.Equal(1020, PlayerData.RoleData.gold);
            }
        }

        #endregion

        #region Main UI, red points, marquee, level-up

        private static bool Marquee(string text)
        {
            return Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);
        }

        [Fact]
        public void MainUIShowsPlayerDataRedPointsMarqueeAndLevelUp()
        {
            const string levelUp = "{\"role\":{\"uid\":\"10001\",\"r_name\":\"test\",\"sex\":1,\"level\":4,\"gold\":1020,\"food\":875,\"gold_bond\":100,\"energy\":64,\"energy_max\":64}}";
            Dictionary<string, string> answers = Answers("role.heartbeat.json",
                "{\"state\":0,\"energy\":55,\"marquee\":{\"system\":[{\"id\":1,\"sys_id\":11,\"content\":\"服务器维护公告\",\"interval\":10,\"repeat_count\":1}],\"normal\":[{\"id\":7,\"r_name\":\"buddy\",\"type\":4,\"target_value\":[12]}]},\"heart_info\":{\"2\":{\"20002\":1}}}",
                "bag.getBag.json", "{\"state\":0,\"bag\":{\"5\":{\"b_index\":5,\"item_id\":\"5500030\",\"item_count\":1}}}",
                "bag.useValueItem.json", "{\"state\":0,\"useCount\":\"1\",\"valueItem\":{\"item_id\":5500030,\"eft_type\":5,\"eft_value\":100},\"roleUpgradeAwards\":" + levelUp + "}");
            using (Town t = StartTown(answers))
            {
                TownMainUIPanel2 main = Find<TownMainUIPanel2>();
                Assert.Equal("1020", main.LbGold.text);
                Assert.Equal("875", main.LbFood.text);
                Assert.Equal("60/60", main.LbEnergy.text);
                Assert.Equal("100", main.LbIngot.text);
                Assert.Equal("3", main.LbiLv.Text);
                Assert.Equal("test", main.LbName.text);
                Assert.True(main.Spr_sign_RedPoint.enabled); // not signed in today (isSign 0)
                Assert.False(main.Spr_friend_RedPoint.enabled);

                // the heartbeat every 30 s: energy, a friend's gift, the marquee
                t.Run(40 * 30, () => Marquee("服务器维护公告"));
                Assert.True(t.Sent("api=role&c=heartbeat"));
                Assert.Equal("55/60", main.LbEnergy.text);
                Assert.True(main.Spr_friend_RedPoint.enabled);
                Assert.True(Marquee("服务器维护公告"));
                t.Run(10 * 30, () => Marquee("[FF0000]buddy[-]玩家经过不懈的努力,怒于将等级提升到了12级"));
                Assert.True(Marquee("[FF0000]buddy[-]玩家经过不懈的努力,怒于将等级提升到了12级"));
                Assert.Empty(PlayerData.Dict_System); // shown as often as it repeats

                // a level-up: an exp item of the bag used, its answer bringing the next level
                PropViewPanel tip = ItemTip(t);
                tip.SendMessage("OnBtn1Click", tip.Btn1);
                t.Run(30, () => PlayerData.Lv == 4);
                Assert.True(t.Sent("c=useValueItem&b_index=5"));
                TownBagPanel bag = Find<TownBagPanel>();
                bag.SendMessage("OnCloseBtnClick", bag.gameObject); // the bag's close button
                AppRoot.GetInstance<GameUIManager>().ShowLevelUpUI(0, PlayerData.RoleData, LitJson.JsonMapper.ToObject<LevelUpData>(levelUp)); // as a battle's reward shows it
                t.Run(5);
                LevelUpPanel panel = Find<LevelUpPanel>();
                Assert.Equal("3", panel.Lbori1.text);
                Assert.Equal("4", panel.Lbtar1.text);
                Assert.Equal("63", panel.Lbori2.text); // LevelData EnergyMax of levels 3 and 4
                Assert.Equal("64", panel.Lbtar2.text);
                t.Run(4 * 30);
                panel.SendMessage("OnSureBtnClick", panel.gameObject);
                t.Run(2);
                Assert.Null(Find<LevelUpPanel>());
                Assert.Equal("4", Find<TownMainUIPanel2>().LbiLv.Text);
                Assert.Equal("64/64", Find<TownMainUIPanel2>().LbEnergy.text);
            }
        }

        [Fact]
        public void SignedInPlayerHasNoSignRedPointAndHeroRedPointWaitsForSkillGold()
        {
            string user = Answers()["user.json"].Replace("\"isSign\":0", "\"isSign\":1").Replace("\"gold\":1020", "\"gold\":50");
            using (Town t = StartTown(Answers("user.json", user, "build.collet.json", "{\"state\":0,\"gold\":30,\"food\":0,\"multiple\":1}")))
            {
                TownMainUIPanel2 main = Find<TownMainUIPanel2>();
                t.Run(6 * 30);
                Assert.False(main.Spr_sign_RedPoint.enabled);
                Assert.False(main.Spr_hero_RedPoint.enabled); // a skill level costs 80 gold (主角, skill level 0)
                Find<TownControl>().Resouses[1].SendMessage("OnClick"); // the gold mine's 30 gold collected
                t.Run(6 * 30); // RedPointManager checks the heroes every 5 s
                Assert.Equal(80, PlayerData.RoleData.gold);
                Assert.True(main.Spr_hero_RedPoint.enabled);
            }
        }

        #endregion
    }
}
