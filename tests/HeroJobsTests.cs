// Heroes and items. Each runs online as the program joins it: the host logs in against
// stubs/GameServer (heroes and bag from its answers), a main-UI button is tapped, then the open panel's buttons are
// sent their handlers as their UIButtonMessage would, down to the result (the request sent, PlayerData, the panel
// shown). Then the rules the jobs rest on: a need not met, an error answer, the exp pills running out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class HeroJobsTests
    {
        // 赵云 level 3, no equipment; 关羽 level 1 with exp 90 and all six equipment parts on
        private const string Generals = "{\"state\":0,\"generals\":{"
            + "\"1\":{\"general_id\":4200033,\"level\":3,\"quality\":1,\"star_level\":1},"
            + "\"2\":{\"general_id\":4200034,\"level\":1,\"exp\":90,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1"
            + SixParts + "}}}";

        private const string SixParts = ",\"pos_weapon\":{\"9\":5100001,\"1\":5100002,\"2\":5100003,\"5\":5100004,\"7\":5100005,\"8\":5100006}";

        // A hero answer for the hero of the request (general_id), level 3, with those fields.
        private static string Hero(string fields)
        {
            return "{\"state\":0,\"general\":{\"general_id\":{{general_id}},\"level\":3,\"quality\":1,\"star_level\":1" + fields + "}}";
        }

        #region Jobs

        [Fact]
        public void HeroUIListsTheServersHeroesAndATapOpensTheHeroInfo()
        {
            using (Game g = new Game(Bag("9", "4200033", 40)))
            {
                HeroListPanel list = g.Tap<HeroListPanel>(EmMainUIBtnFuncType.HeroUI);

                Assert.True(g.Sent("api=general&c=getGeneral"));
                Assert.True(g.Sent("api=bag&c=getBag"));
                Transform grid = list.Grid_list[0].transform;
                Assert.Equal(2, grid.childCount);
                HeroListControl zhao = grid.Find("97").GetComponent<HeroListControl>(); // named 100 - level
                Assert.Equal("赵云", zhao.Lab_heroName.text);
                Assert.Equal("3", zhao.Lab_lv.text);
                Assert.Equal("99", grid.GetChild(1).name);

                g.Send(list, "OnHeroSelectBtnClick", zhao.gameObject);

                HeroPanel info = g.Wait<HeroPanel>();
                Assert.Same(PlayerData.GetRedHero(4200033), info.Data);
                Assert.Equal("赵云", info.Lab_name.text);
                Assert.Equal("LV.3", info.Lab_lv.text);
                Assert.Equal("30", info.Lab_piece2.text); // 40 pieces, the second star costs 30
                Assert.True(info.M_star.transform.GetChild(0).gameObject.activeSelf);
                Assert.False(info.M_star.transform.GetChild(1).gameObject.activeSelf);
            }
        }

        [Fact]
        public void ExpPillLevelsAHeroOfTheExpListAndEvolvingShowsTheUpgrade()
        {
            using (Game g = new Game(Bag("7", "5500060", 5),
                "bag.useValueItem.json", Hero(",\"exp\":90" + SixParts).Replace("\"level\":3", "\"level\":2"),
                "general.evolve.json", "{\"state\":0,\"general\":{\"general_id\":4200034,\"level\":2,\"quality\":2,\"star_level\":1,\"hp_max\":1500}}"))
            {
                // the bag's exp pill: its tip's use button opens the hero list in exp mode
                TownBagPanel bag = g.Tap<TownBagPanel>(EmMainUIBtnFuncType.BagUI);
                g.Send(bag, "OnPropMouseDown", Item(bag, 7));
                PropViewPanel tip = g.Wait<PropViewPanel>();
                Assert.Equal("经验丹（小）", tip.LbName.text);
                g.Send(tip, "OnBtn1Click", tip.Btn1);
                HeroListPanel list = g.Wait<HeroListPanel>();
                Assert.Equal(7, list.BIndex);
                Assert.Equal(100, list.AddExp);

                HeroExpControl row = list.Grid_list[0].transform.Find("99").GetComponent<HeroExpControl>();
                g.Send(row, "OnClick", null);

                Assert.Equal("2", row.Lab_Lv.text); // LevelData: level 1 holds 100 exp, so 90 + 100 is level 2 with 90
                Assert.True(g.Sent("c=useValueItem&b_index=7&use_count=1&general_id=4200034"));
                RedHeroData guan = PlayerData.GetRedHero(4200034);
                Assert.Equal(2, (int)guan.BattleData.Level);
                Assert.Equal(90, (int)guan.BattleData.Exp);
                Assert.Equal(4, PlayerData.GetPropByIndex(7).Count);

                // 关羽 wears all six: the hero info's evolve button evolves him and shows the upgrade
                list.Close(); // back to the bag
                g.Wait<TownBagPanel>().Close();
                list = g.Tap<HeroListPanel>(EmMainUIBtnFuncType.HeroUI);
                g.Send(list, "OnHeroSelectBtnClick", list.Grid_list[0].transform.Find("98").gameObject);
                HeroPanel info = g.Wait<HeroPanel>();
                Assert.Equal("9", info.Btn_onejian_jinjie.spriteName);
                g.Send(info, "OnClickJinjie", info.Btn_onejian_jinjie.gameObject);

                Assert.True(g.Sent("c=evolve&general_id=4200034"));
                Assert.Equal(2, (int)guan.BattleData.Quality);
                Assert.Empty(guan.EquipmentDatas);
                HeroUpgrandUI upgrade = g.Wait<HeroUpgrandUI>();
                Assert.Equal("frame2", upgrade.FrameIcon1_NoSkill.spriteName);
                Assert.Equal("+" + (1500 - int.Parse(upgrade.LabHpO.text)), upgrade.AddLabHp.text);
            }
        }

        [Fact]
        public void HeroInfoStarsUpUpgradesASkillAndShowsThePartnerGrowth()
        {
            using (Game g = new Game(Bag("9", "4200033", 40),
                "general.upgradeGeneralStar.json", Hero("").Replace("\"star_level\":1", "\"star_level\":2"),
                "general.upgradeGeneralSkill.json", "{\"state\":0,\"general_id\":4200033,\"gold\":4000}"))
            {
                HeroPanel info = g.HeroInfo("97");
                Assert.Equal("6.0", info.Heropartner.Lab_atk.text); // GrowAtk 6 at one star

                g.Send(info, "OnClickUpStar", info.Start);
                g.Host.Run(60); // the star-up effect plays 2 s before the request

                Assert.True(g.Sent("c=upgradeGeneralStar&general_id=4200033"));
                Assert.Equal(2, (int)info.Data.BattleData.StarLevel);
                Assert.Equal(10, PlayerData.GetOneHeroPiece(4200033));
                Assert.Equal("9.0", info.Heropartner.Lab_atk.text);
                Assert.Equal("4200033", g.Wait<HeroUpStarPanel>().SprIcon.spriteName);

                g.Send(info, "OnClickSkillUpBtn", info.M_list.Find("Jineng/skill1/btn_up").gameObject);

                Assert.True(g.Sent("c=upgradeGeneralSkill&general_id=4200033&op_skill_id=130001"));
                Assert.Equal(1, (int)info.Data.BattleData.BigSkillLvl);
                Assert.Equal(4000, PlayerData.RoleData.gold);
                Assert.Equal("1级", info.m_lbskilllv1.text);
            }
        }

        [Fact]
        public void EquipmentIsCompoundedFromItsMaterialsThenWornFromTheHeroInfo()
        {
            // 护腿 5100006: 铁盔 and four 强化石 (EquipCompoundData 6100002, 1000 gold)
            using (Game g = new Game(Bag("12", "5100002", 1, "11", "5500020", 4),
                "general.composeEquipment.json", "{\"state\":0,\"consumeGold\":1000,\"consumeItems\":{\"11\":null,\"12\":null},\"composeItem\":{\"b_index\":30,\"item_id\":\"5100006\",\"item_count\":1}}",
                "equipment.wearGeneralWeapon.json", Hero(",\"pos_weapon\":{\"8\":5100006}")))
            {
                HeroPanel info = g.HeroInfo("97");
                HeroViewEquip slot = info.Hv_equip[0];
                Assert.Equal(15, slot.State); // can be compounded

                g.Send(info, "OnClickEquip", slot.gameObject);
                EquipViewPanel tip = g.Wait<EquipViewPanel>();
                Assert.True(tip.Compound.gameObject.activeSelf);
                Assert.Equal("1000", tip.Compound.Hc_gold.text);
                g.Send(tip.Compound, "OnClickBtnHc", tip.Compound.gameObject);

                Assert.True(g.Sent("c=composeEquipment&item_id=5100006"));
                Assert.Equal(3321, PlayerData.RoleData.gold);
                Assert.Null(PlayerData.GetPropByIndex(11));
                Assert.Null(PlayerData.GetPropByIndex(12));
                Assert.False(tip.Compound.gameObject.activeSelf);
                Assert.Equal(14, slot.State); // in the bag, can be worn

                tip.Close();
                g.Send(info, "OnClickEquip", slot.gameObject);
                tip = g.Wait<EquipViewPanel>();
                Assert.Equal("装备", tip.Btn1.GetComponent<UILabel>().text);
                g.Send(tip, "OnBtn1Click", tip.Btn1);

                Assert.True(g.Sent("c=wearGeneralWeapon&b_index=30&general_id=4200033"));
                Assert.Equal("5100006", info.Data.EquipmentDatas[8].RealID);
                Assert.Null(PlayerData.GetPropByIndex(30));
                Assert.True(slot.Spr_equip.enabled);
            }
        }

        [Fact]
        public void SmeltFeedsBagEquipmentToTheHerosWeapon()
        {
            using (Game g = new Game(Bag("14", "5100004", 2),
                "general.upgradeWeapon.json", Hero(",\"weapon_level\":2,\"weapon_exp\":5")))
            {
                HeroPanel info = g.HeroInfo("97");
                g.Send(info, "OnSmeltBtnClick", null);
                SmeltPanel2 smelt = g.Wait<SmeltPanel2>();
                SmeltItem item = smelt.M_smeltItems[0];
                Assert.Equal(14, item.Bindex);
                Assert.Equal("2", item.Lab_num.text);

                g.Send(item, "OnClick", null);
                Assert.Equal("1/2", item.Lab_num.text);
                g.Send(smelt, "OnClickSmelt", smelt.gameObject);

                Assert.True(g.Sent("c=upgradeWeapon&general_id=4200033&b_indexs=14&counts=1"));
                Assert.Equal(2, (int)info.Data.BattleData.WeaponLevel);
                Assert.Equal(1, PlayerData.GetPropByIndex(14).Count);
                Assert.Equal("5", smelt.Lab_exp1.text);
            }
        }

        [Fact]
        public void HeroPiecesComposeAHeroAndTheTrialShowsItsCounts()
        {
            using (Game g = new Game(Bag("10", "4200035", 30),
                "general.composeGeneral.json", "{\"state\":0,\"general\":{\"general_id\":4200035,\"level\":1,\"quality\":1,\"star_level\":1}}",
                "hero.getHeroTrialInfo.json", "{\"state\":0,\"bCount\":\"2\",\"rCount\":\"3\"}"))
            {
                HeroPiecePanel pieces = g.Tap<HeroPiecePanel>(EmMainUIBtnFuncType.HeroPieceUi);
                g.Send(pieces.M_uicheckBox[1], "OnClick", null); // the 蜀 tab
                Assert.Equal(3, pieces.M_grid[1].transform.childCount);
                Assert.Equal(new[] { false, true, false, false }, pieces.M_grid.Select(grid => grid.gameObject.activeInHierarchy).ToArray());
                Assert.Equal("关羽", pieces.Lab_heroName.text); // the middle one is chosen

                g.Send(pieces, "OnHeroSelectBtnClick", pieces.M_grid[1].transform.Find("2").gameObject);
                Assert.Equal("张飞", pieces.Lab_heroName.text);
                g.Send(pieces, "OnClickWushuangji", null); // his special skill shown, then the screen is free again
                g.Host.Run(120);
                Assert.False(pieces.GetComponent<BoxCollider>().enabled);
                Assert.False(pieces.HeroRightDrag.IsWushuangji);
                Assert.True(pieces.Btn_lingqu.GetComponent<BoxCollider>().enabled);
                g.Send(pieces, "OnClickPiece", null);

                Assert.True(g.Sent("c=composeGeneral&general_id=4200035"));
                Assert.NotNull(PlayerData.GetRedHero(4200035));
                Assert.Equal(0, PlayerData.GetOneHeroPiece(4200035));
                Assert.Equal("已拥有", pieces.Btn_lingqu.Find("1/lab_wenzi").GetComponent<UILabel>().text);

                pieces.Close();
                BattlePiece trial = g.Tap<BattlePiece>(EmMainUIBtnFuncType.Piece);
                Assert.True(g.Sent("api=hero&c=getHeroTrialInfo"));
                Assert.Equal("2", trial.LabBCount.text);
                Assert.Equal("3", trial.LabRCount.text);
            }
        }

        [Fact]
        public void BagSellsUsesAndOpensPacks()
        {
            using (Game g = new Game(Bag("12", "5100002", 1, "15", "5500030", 1, "13", "5500010", 1),
                "bag.sellItem.json", "{\"state\":0,\"gold\":10,\"count\":1}",
                "bag.useValueItem.json", "{\"state\":0,\"useCount\":\"1\",\"valueItem\":{\"item_id\":5500030,\"eft_type\":4,\"eft_value\":500}}",
                "bag.usePacks.json", "{\"state\":0,\"bagItems\":[{\"b_index\":20,\"item_id\":\"5500061\",\"item_count\":2}]}"))
            {
                TownBagPanel bag = g.Tap<TownBagPanel>(EmMainUIBtnFuncType.BagUI);
                Assert.Equal("5100002", Item(bag, 12).GetComponentInChildren<UISprite>().spriteName);

                g.Send(bag, "OnPropMouseDown", Item(bag, 12)); // equipment: sell
                EquipViewPanel equip = g.Wait<EquipViewPanel>();
                Assert.Equal("出售", equip.Btn1.GetComponent<UILabel>().text);
                g.Send(equip, "OnBtn1Click", equip.Btn1);
                Assert.True(g.Sent("c=sellItem&b_index=12&count=1"));
                Assert.Equal(4331, PlayerData.RoleData.gold);
                Assert.Null(PlayerData.GetPropByIndex(12));

                g.Send(bag, "OnPropMouseDown", Item(bag, 15)); // consumable: use
                PropViewPanel tip = g.Wait<PropViewPanel>();
                Assert.Equal("使用", tip.Btn1.GetComponent<UILabel>().text);
                g.Send(tip, "OnBtn1Click", tip.Btn1);
                Assert.True(g.Sent("c=useValueItem&b_index=15&use_count=1"));
                Assert.Equal(4831, PlayerData.RoleData.gold);
                Assert.Null(PlayerData.GetPropByIndex(15));

                g.Send(bag, "OnPropMouseDown", Item(bag, 13)); // pack: open
                tip = g.Wait<PropViewPanel>();
                g.Send(tip, "OnBtn1Click", tip.Btn1);
                Assert.True(g.Sent("c=usePacks&b_index=13"));
                Assert.Null(PlayerData.GetPropByIndex(13));
                Assert.Equal(2, PlayerData.GetPropByIndex(20).Count);
                Assert.NotNull(Item(bag, 20));
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void StarUpSkillUpSmeltAndAHerosClaimAreRefusedBelowTheirNeeds()
        {
            // 关羽: level 1, big skill already 1, weapon level 1, no pieces of his own
            using (Game g = new Game(Bag("9", "4200033", 40)))
            {
                HeroPanel info = g.HeroInfo("99");

                g.Send(info, "OnClickUpStar", info.Start);
                Assert.Contains("未满足升星条件", g.Words());
                g.Send(info, "OnClickSkillUpBtn", info.M_list.Find("Jineng/skill1/btn_up").gameObject);
                Assert.Contains("技能等级最多与武将等级持平", g.Words());
                g.Send(info, "OnSmeltBtnClick", null);
                Assert.Contains("神器等级不能超过武将等级！", g.Words());

                g.Host.Run(90);
                Assert.False(g.Sent("c=upgradeGeneralStar") || g.Sent("c=upgradeGeneralSkill"));
                Assert.Null(Object.FindObjectOfType<SmeltPanel2>());
                Assert.Equal(1, (int)info.Data.BattleData.StarLevel);

                // 张飞 without pieces: the pieces panel shows 0/30 and its claim button takes no tap
                info.Close(); // back to the hero list
                g.Wait<HeroListPanel>().Close();
                HeroPiecePanel pieces = g.Tap<HeroPiecePanel>(EmMainUIBtnFuncType.HeroPieceUi);
                g.Send(pieces.M_uicheckBox[1], "OnClick", null);
                g.Send(pieces, "OnHeroSelectBtnClick", pieces.M_grid[1].transform.Find("2").gameObject);
                Assert.Equal("张飞", pieces.Lab_heroName.text);
                Assert.False(pieces.Btn_lingqu.GetComponent<BoxCollider>().enabled);
                Assert.Equal("0", pieces.Btn_lingqu.Find("0/lab_num1").GetComponent<UILabel>().text);
                Assert.Equal("30", pieces.Btn_lingqu.Find("0/lab_num2").GetComponent<UILabel>().text);
            }
        }

        [Fact]
        public void CompoundIsRefusedWithoutTheGoldAndAnErrorAnswerLeavesHeroAndBagAsTheyWere()
        {
            using (Game g = new Game(Bag("12", "5100002", 1, "11", "5500020", 4, "9", "4200033", 40),
                "user.json", Game.User.Replace("\"gold\":4321", "\"gold\":900"),
                "general.upgradeGeneralStar.json", "{\"state\":3}",
                "bag.sellItem.json", "{\"state\":3}"))
            {
                HeroPanel info = g.HeroInfo("97");
                g.Send(info, "OnClickEquip", info.Hv_equip[0].gameObject);
                EquipViewPanel tip = g.Wait<EquipViewPanel>();
                g.Send(tip.Compound, "OnClickBtnHc", tip.Compound.gameObject);

                Assert.Contains("合成金币不足", g.Words());
                Assert.False(g.Sent("c=composeEquipment"));
                Assert.Equal(4, PlayerData.GetPropByIndex(11).Count);
                tip.Close();

                g.Send(info, "OnClickUpStar", info.Start);
                g.Host.Run(60);
                Assert.True(g.Sent("c=upgradeGeneralStar"));
                Assert.Equal(1, (int)info.Data.BattleData.StarLevel);
                Assert.Equal(40, PlayerData.GetOneHeroPiece(4200033));

                info.Close();
                g.Wait<HeroListPanel>().Close();
                TownBagPanel bag = g.Tap<TownBagPanel>(EmMainUIBtnFuncType.BagUI);
                g.Send(bag, "OnPropMouseDown", Item(bag, 12));
                EquipViewPanel sell = g.Wait<EquipViewPanel>();
                g.Send(sell, "OnBtn1Click", sell.Btn1);
                Assert.True(g.Sent("c=sellItem&b_index=12"));
                Assert.Equal(900, PlayerData.RoleData.gold);
                Assert.NotNull(PlayerData.GetPropByIndex(12));
            }
        }

        [Fact]
        public void ExpListClosesBackToTheBagWhenThePillsRunOut()
        {
            using (Game g = new Game(Bag("7", "5500060", 2), "bag.useValueItem.json", Hero("")))
            {
                TownBagPanel bag = g.Tap<TownBagPanel>(EmMainUIBtnFuncType.BagUI);
                g.Send(bag, "OnPropMouseDown", Item(bag, 7));
                PropViewPanel tip = g.Wait<PropViewPanel>();
                g.Send(tip, "OnBtn1Click", tip.Btn1);
                HeroListPanel list = g.Wait<HeroListPanel>();
                HeroExpControl zhao = list.Grid_list[0].transform.Find("97").GetComponent<HeroExpControl>();

                g.Send(zhao, "OnClick", null);
                Assert.Equal(1, PlayerData.GetPropByIndex(7).Count);
                Assert.True(list != null);

                g.Send(zhao, "OnClick", null); // the last pill
                Assert.Contains("经验丹已用完", g.Words());
                Assert.Null(PlayerData.GetPropByIndex(7));
                Assert.True(list == null);
                Assert.NotNull(g.Wait<TownBagPanel>());
            }
        }

        #endregion

        #region Helpers

        // A bag answer: b_index, item id, count, ...
        private static string[] Bag(params object[] items)
        {
            List<string> props = new List<string>();
            for (int i = 0; i < items.Length; i += 3)
            {
                props.Add(string.Format("\"{0}\":{{\"b_index\":{0},\"item_id\":\"{1}\",\"item_count\":{2}}}", items[i], items[i + 1], items[i + 2]));
            }
            return new[] { "bag.getBag.json", "{\"state\":0,\"bag\":{" + string.Join(",", props) + "}}" };
        }

        // The bag's grid (ani/center/items/itemN) that shows the prop of that bag index.
        private static GameObject Item(TownBagPanel bag, int bindex)
        {
            for (int i = 1; i <= 16; i++)
            {
                Transform item = bag.transform.Find("ani/center/items/item" + i);
                BagPropData prop = item.GetComponentInChildren<PropUIData>().Prop as BagPropData;
                if (prop != null && prop.Index == bindex)
                {
                    return item.gameObject;
                }
            }
            return null;
        }

        /// <summary>The game started online and logged in, in its town; the server's answers and request log.</summary>
        private sealed class Game : IDisposable
        {
            public const string User = "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\",\"role\":{\"uid\":\"20002\",\"r_name\":\"online\",\"sex\":2,\"level\":5,\"gold\":4321,\"food\":678,\"gold_bond\":9,\"energy\":40,\"energy_max\":60},\"general\":{\"uid\":\"20002\",\"general_id\":4999000,\"type\":4999000,\"level\":5,\"quality\":1,\"star_level\":1}}";

            public readonly GameHost Host = new GameHost();
            private readonly List<string> m_requests = new List<string>();
            private readonly GameServer.Server m_server;

            public Game(string[] bag, params string[] answers)
            {
                Dictionary<string, string> all = new Dictionary<string, string>
                {
                    { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}" },
                    { "user.json", User },
                    { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1}}" },
                    { "general.getGeneral.json", Generals },
                    { bag[0], bag[1] },
                };
                for (int i = 0; i < answers.Length; i += 2)
                {
                    all[answers[i]] = answers[i + 1];
                }
                m_server = GameServer.Server.Start(0, 0, all, line => { lock (m_requests) { m_requests.Add(line); } });
                EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "herojobs-prefs-" + Environment.ProcessId + ".json");
                File.Delete(EngineLoop.PrefsPath);
                Host.ServerListUrl = "http://127.0.0.1:" + m_server.Port + "/serverconf/?pf={0}&area={1}";
                Host.Start();
                Host.Run(1800, () => Host.TownShown);
                Assert.True(Host.TownShown);
            }

            /// <summary>A main-UI button tapped; the panel it opens.</summary>
            public T Tap<T>(EmMainUIBtnFuncType button) where T : Component
            {
                Host.Run(5);
                Host.TapMainUIButton(button);
                return Wait<T>();
            }

            /// <summary>The hero list's hero of that name (100 - level) tapped; the hero info it opens.</summary>
            public HeroPanel HeroInfo(string hero)
            {
                HeroListPanel list = Tap<HeroListPanel>(EmMainUIBtnFuncType.HeroUI);
                Send(list, "OnHeroSelectBtnClick", list.Grid_list[0].transform.Find(hero).gameObject);
                return Wait<HeroPanel>();
            }

            /// <summary>A panel of that script once it is open and its answers are in.</summary>
            public T Wait<T>() where T : Component
            {
                Host.Run(90, () => Object.FindObjectOfType<T>() != null);
                Host.Run(15);
                return Object.FindObjectOfType<T>();
            }

            /// <summary>A button's handler sent as its UIButtonMessage sends it, then the answer waited for.</summary>
            public void Send(Component target, string handler, object arg)
            {
                int count = Count;
                target.SendMessage(handler, arg);
                Host.Run(20, () => Count > count);
                Host.Run(10);
            }

            /// <summary>A request whose query holds that text was sent.</summary>
            public bool Sent(string query)
            {
                lock (m_requests)
                {
                    return m_requests.Exists(line => line.Contains(query));
                }
            }

            /// <summary>The words rising on the screen (GameUIManager.ShowWord).</summary>
            public List<string> Words()
            {
                List<string> words = new List<string>();
                foreach (RiseWord word in Object.FindObjectsOfType<RiseWord>())
                {
                    words.Add(word.Label.text);
                }
                return words;
            }

            private int Count
            {
                get { lock (m_requests) { return m_requests.Count; } }
            }

            public void Dispose()
            {
                m_server.Dispose();
            }
        }

        #endregion
    }
}
