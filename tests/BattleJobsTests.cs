// The world map with its stages, stars and boxes; a PvE stage's battle and its reward; the
// tutorial battle and its dialogs. Each from the start (GameHost online against stubs/GameServer); then the rules
// they rest on: a stage's level, attacks and energy, the sweep, a lost battle and an error answer.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class BattleJobsTests
    {
        private static readonly List<string> s_requests = new List<string>();

        // Stage 10110003 starts with this answer: its key is the stage's (NetworkManager.PvEStartRequire).
        private static readonly string s_beforeBattle = "{\"state\":0,\"message\":\"" + NetComponent.Encrypt("{\"tag\":\"t1\",\"gold\":300,\"exp\":30,\"itemsCount\":1}", NetComponent.Key + "10110003") + "\"}";

        // Online start to the town: the login answers of StartTests, the map's (stages 10110001 with 3 stars and
        // 10110002 with 1 cleared, one attack on each) and the job's own; the player's lord has hp and a fifteenth of
        // it as attack, beside the hero 4200033.
        private static GameServer.Server StartInTown(GameHost host, Dictionary<string, string> answers, int level = 10, int energy = 40, int hp = 3000)
        {
            GameServer.Server server = Start(host, answers, level, energy, hp);
            host.Run(1800, () => host.TownShown);
            Assert.True(host.TownShown);
            return server;
        }

        private static GameServer.Server Start(GameHost host, Dictionary<string, string> answers, int level = 10, int energy = 40, int hp = 3000)
        {
            string lord = "{\"uid\":\"20002\",\"general_id\":4999000,\"level\":3,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1,\"hp_max\":" + hp + ",\"attack_max\":" + hp / 15 + ",\"defense\":30,\"agile\":90,\"dodge\":5,\"crit\":5}";
            Dictionary<string, string> all = new Dictionary<string, string>
            {
                { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}" },
                { "user.json", "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\",\"role\":{\"uid\":\"20002\",\"r_name\":\"me\",\"sex\":1,\"level\":" + level + ",\"gold\":1000,\"food\":600,\"gold_bond\":9,\"energy\":" + energy + ",\"energy_max\":60},\"general\":" + lord + "}" },
                { "general.getGeneral.json", "{\"state\":0,\"generals\":{\"4999000\":" + lord + ",\"4200033\":{\"uid\":\"20002\",\"general_id\":4200033,\"level\":5,\"quality\":1,\"star_level\":1}}}" },
                { "role.heartbeat.json", "{\"state\":0,\"energy\":" + energy + "}" },
                { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1}}" },
                { "cps.getMaxCpid.json", "{\"state\":0,\"maxCpid_Normal\":10110002}" },
                { "cps.getAttackInfo.json", "{\"state\":0,\"infos\":{\"10000000\":{\"star\":1},\"10110001\":{\"star\":3},\"10110002\":{\"star\":1}},\"atkInfos\":{\"10000000\":1,\"10110001\":1,\"10110002\":1}}" },
                { "cps.getMapStarInfo.json", "{\"state\":0}" },
            };
            foreach (KeyValuePair<string, string> a in answers)
            {
                all[a.Key] = a.Value;
            }
            s_requests.Clear();
            GameServer.Server server = GameServer.Server.Start(0, 0, all, line => { lock (s_requests) { s_requests.Add(line); } Console.WriteLine("[server] " + line); });
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "battlejobs-prefs-" + Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            host.ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}";
            host.Start();
            return server;
        }

        private static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        private static bool Sent(string request)
        {
            lock (s_requests)
            {
                return s_requests.Exists(line => line.Contains(request));
            }
        }

        // The words floating up (GameUIManager.ShowWord).
        private static List<string> Words()
        {
            return new List<RiseWord>(Object.FindObjectsOfType<RiseWord>()).ConvertAll(w => w.Label.text);
        }

        // From the town to the map (main-UI button) and a tap on the stage's node: its panel.
        private static MapPassUI OpenStage(GameHost host, string stage)
        {
            if (Application.loadedLevelName != "Game_MapS1")
            {
                host.Click(EmMainUIBtnFuncType.ToMapScene);
                host.Run(600, () => AppRoot.GetInstance<CacheData>().MapStarData.ContainsKey(1));
            }
            GameObject.Find(stage).SendMessage("OnClick");
            host.Run(60, () => Find<MapPassUI>() != null && Find<MapPassUI>().M_gkId.ToString() == stage);
            return Find<MapPassUI>();
        }

        // The stage's attack button, each hero of the team panel's list, then its attack button: the battle scene
        // with its field and UI.
        private static BattleField AttackStage(GameHost host, string stage)
        {
            OpenStage(host, stage).SendMessage("OnAttClick");
            host.Run(120, () => Find<HeroIntoBattlePanel>() != null && Find<HeroIntoBattlePanel>().grid_wujiang.transform.childCount > 0);
            HeroIntoBattlePanel team = Find<HeroIntoBattlePanel>();
            foreach (HeroControl hero in team.panel1.GetComponentsInChildren<HeroControl>())
            {
                hero.SendMessage("OnClick");
            }
            team.SendMessage("OnAtkBtnClick", team.gameObject);
            host.Run(600, () => Find<BattleInUIPanel>() != null && Find<BattleInUIPanel>().Battle != null);
            return Find<BattleField>();
        }

        #region The map

        [Fact]
        public void MapShowsStagesStarsAndBoxes()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "cps.acquiredMapStarRwd.json", "{\"state\":0,\"gold\":50,\"exp\":5,\"bagItems\":[{\"b_index\":1,\"item_id\":\"5500060\",\"item_count\":1}],\"itemCounts\":[1]}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.ToMapScene);
                host.Run(600, () => AppRoot.GetInstance<CacheData>().MapStarData.ContainsKey(1));

                Assert.Equal("Map1(Clone)", Find<MapField>().name);
                MapNodeUI first = GameObject.Find("10110001").GetComponent<MapNodeUI>();
                Assert.True(first.StarObjs[2].activeSelf); // 3 stars
                Assert.False(GameObject.Find("10110002").GetComponent<MapNodeUI>().StarObjs[2].activeSelf); // 1
                Assert.Equal("黄巾之乱1", first.Name.text);
                Assert.True(GameObject.Find("10110003").GetComponent<MapNodeUI>().Arrow.activeSelf); // the next stage
                MapUI ui = Find<MapUI>();
                Assert.Equal("4/9", ui.LbStar.text); // 3 + 1 stars of 3 stages x LockCount 3
                BoxUI box = Array.Find(ui.Boxs, b => b.Msc != null && b.Msc.Step == 1);
                BoxUI box2 = Array.Find(ui.Boxs, b => b.Msc != null && b.Msc.Step == 2);
                Assert.True(box.CanOpenEff.activeSelf); // 3 stars reached
                Assert.False(box2.CanOpenEff.activeSelf); // 6 not

                box.OnClick();
                host.Run(60, () => Find<MapPricePanel>() != null && Find<MapPricePanel>().StarCount.text == "3");
                Find<MapPricePanel>().SendMessage("OnGetPriceClick");
                host.Run(300, () => Find<GetManyItem>() != null);

                Assert.True(Sent("c=acquiredMapStarRwd&map_id=1011&step=1"));
                Assert.Equal(1050, PlayerData.RoleData.gold);
                Assert.Equal(1, PlayerData.GetOnePropByCfgID("5500060").Count);
                Assert.True(box.OpenEff.activeSelf); // taken
            }
        }

        #endregion

        #region A stage's battle and its reward

        [Fact]
        public void StageBattleIsWonAndItsRewardApplied()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "cps.beforeBattle.json", s_beforeBattle },
                { "cps.inBattle.json", "{\"state\":0,\"message\":\"{{message}}\"}" }, // the commit acknowledged
                { "cps.attack.json", "{\"state\":0,\"roleGold\":1300,\"gold\":300,\"exp\":30}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                BattleField battle = AttackStage(host, "10110003");
                Find<BattleInUIPanel>().SendMessage("OnSkillAutoBtnClick"); // all heroes to the field, then all attack
                host.Run(300, () => battle.GameStart);
                Assert.Equal(new[] { "rightboss", "leftboss", "4100001_1", "4200034_2", "4100002_3", "4200033_4", "4999000_5" }, battle.Nodes.ConvertAll(n => n.name));

                host.Run(3000, () => battle.GameOver);

                Assert.True(battle.IsWin);
                Assert.True(Sent("c=inBattle"));
                host.Run(600, () => Find<BattleRewardPanel>() != null && Find<BattleRewardPanel>().Exp.text == "30");
                Assert.Equal("300", Find<BattleRewardPanel>().Gold.text);
                Assert.Equal("win", Find<MusicPlayer>().CurClip.name); // the scene's win sound
                Assert.True(Sent("c=attack&cp_id=10110003"));
                Assert.Equal(1300, PlayerData.RoleData.gold);
                Assert.Equal(10110003, LocalStoreData.SLevel.CurLevel);

                Find<BattleRewardPanel>().SendMessage("OnCloseBtnClick", Find<BattleRewardPanel>().gameObject);
                host.Run(600, () => Application.loadedLevelName == "Game_MapS1" && AppRoot.GetInstance<CacheData>().isLoadOK);
                Assert.Equal(1, AppRoot.GetInstance<CacheData>().MapData["Map1(Clone)"].infos["10110003"].star);
                Assert.True(Find<MapController>().NextBtn.activeSelf); // the map's last stage cleared: on to the next map

                Find<MapController>().NextBtn.SendMessage("OnClick");
                host.Run(300, () => AppRoot.GetInstance<CacheData>().isLoadOK);
                Assert.Equal("Map2(Clone)", AppRoot.GetInstance<CacheData>().SelectMapName);
                Assert.Equal("10210001", Find<MapController>().mapUI.mapField.m_nodeUILst[0].name);
                Find<MapController>().BackBtn.SendMessage("OnClick");
                host.Run(300, () => AppRoot.GetInstance<CacheData>().isLoadOK);
                Assert.Equal("Map1(Clone)", AppRoot.GetInstance<CacheData>().SelectMapName);
            }
        }

        [Fact]
        public void SweepOfAClearedStageShowsItsRewards()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "cps.sweepBattle.json", "{\"state\":0,\"roleGold\":1100,\"gold\":100,\"exp\":10,\"generals\":[{\"general_id\":4999000,\"level\":3,\"exp\":10,\"quality\":1,\"star_level\":1}]}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                OpenStage(host, "10110001").SendMessage("OnSaodangClick");
                host.Run(300, () => Find<MultyAtkRewardPanel>() != null && Find<MultyAtkRewardPanel>().LbExp.text == "10");

                Assert.True(Sent("c=sweepBattle&cp_id=10110001"));
                Assert.Equal("100", Find<MultyAtkRewardPanel>().LbGold.text);
                Assert.Equal(1100, PlayerData.RoleData.gold);
                Assert.Equal(1, PlayerData.SweepCount);
                Assert.Equal(2, AppRoot.GetInstance<CacheData>().MapData["Map1(Clone)"].atkInfos["10110001"]);
            }
        }

        [Fact]
        public void StageNeedsTheLevelAttacksLeftAndEnergy()
        {
            GameHost host = new GameHost();
            using (GameServer.Server server = StartInTown(host, new Dictionary<string, string>(), 3))
            {
                OpenStage(host, "10110003").SendMessage("OnAttClick");
                OpenStage(host, "10110001").SendMessage("OnSaodangClick");
                host.Run(10);
                Assert.Contains("需要提升等级到5后才能攻打", Words());
                Assert.Contains("未达到解锁等级", Words()); // a sweep needs level 7
                Assert.Null(Find<HeroIntoBattlePanel>());
            }
            host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "cps.getAttackInfo.json", "{\"state\":0,\"infos\":{\"10000000\":{\"star\":1},\"10110001\":{\"star\":3},\"10110002\":{\"star\":1}},\"atkInfos\":{\"10000000\":1,\"10110001\":3,\"10110002\":1}}" },
            };
            using (GameServer.Server server = StartInTown(host, answers, 10, 3))
            {
                OpenStage(host, "10110001").SendMessage("OnAttClick");
                host.Run(10);
                Assert.Contains("攻打次数不足", Words()); // 3 of 3
                OpenStage(host, "10110002").SendMessage("OnAttClick");
                host.Run(30, () => Find<ConfirmPanel>() != null && Find<ConfirmPanel>().LbMsg.text != "");
                Assert.Equal("体力值不足 无法攻打！", Find<ConfirmPanel>().LbMsg.text); // 6 needed
                Assert.Null(Find<HeroIntoBattlePanel>());
            }
        }

        [Fact]
        public void LostBattleGivesNoStarAndAnErrorAnswerEndsTheBattle()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "cps.beforeBattle.json", s_beforeBattle },
                { "cps.inBattle.json", "{\"state\":0,\"message\":\"{{message}}\"}" },
                { "cps.attack.json", "{\"state\":0,\"roleGold\":1000}" },
            };
            using (GameServer.Server server = StartInTown(host, answers, 10, 40, 300)) // a weak lord
            {
                BattleField battle = AttackStage(host, "10110003");
                Find<BattleInUIPanel>().SendMessage("OnSkillAutoBtnClick");
                host.Run(3000, () => battle.GameOver);

                Assert.False(battle.IsWin);
                host.Run(600, () => Find<BattleRewardPanel>() != null);
                Assert.True(Sent("c=attack&cp_id=10110003"));
                Assert.Equal(10110002, LocalStoreData.SLevel.CurLevel);
                Assert.False(AppRoot.GetInstance<CacheData>().MapData["Map1(Clone)"].infos.ContainsKey("10110003"));
            }
            host = new GameHost();
            answers = new Dictionary<string, string>
            {
                { "cps.beforeBattle.json", "{\"state\":16}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                AttackStage(host, "10110003");
                Find<BattleInUIPanel>().SendMessage("OnSkillAutoBtnClick");
                host.Run(300, () => Find<ConfirmPanel>() != null && Find<ConfirmPanel>().LbMsg.text != "");
                Find<ConfirmPanel>().SendMessage("OnConfirmBtnClick", Find<ConfirmPanel>().BtnConfirm);
                host.Run(300, () => Application.loadedLevelName == "Game_MapS1");
                Assert.Equal("Game_MapS1", Application.loadedLevelName); // BattleField.OnNetRevierError: out of the battle
            }
        }

        #endregion

        #region The tutorial battle

        [Fact]
        public void FirstLoginPlaysTheTutorialBattleWithItsDialogs()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "user.json", "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\"}" },
                { "role.createRole.json", "{\"state\":0,\"role\":{\"uid\":\"20002\",\"r_name\":\"{{name}}\",\"sex\":{{sex}},\"level\":1,\"gold\":100,\"energy\":40,\"energy_max\":60},\"general\":{\"uid\":\"20002\",\"general_id\":4999000,\"level\":1,\"quality\":1,\"star_level\":1}}" },
                { "cps.getMaxCpid.json", "{\"state\":0}" },
            };
            using (GameServer.Server server = Start(host, answers))
            {
                host.Run(1800, () => Find<RoleCreatePanel>() != null);
                Find<RoleCreatePanel>().SendMessage("OnCreateBtnClick", Find<RoleCreatePanel>().gameObject);
                host.Run(900, () => Find<TutorialsBattleUIPanel>() != null && Find<TutorialsBattleUIPanel>().Battle != null);
                TutorialsBattleUIPanel panel = Find<TutorialsBattleUIPanel>();
                BattleField battle = Find<BattleField>();
                List<string> lines = new List<string>();
                for (int i = 0; i < 3000 && (Find<BattleRewardPanel>() == null || Find<BattleRewardPanel>().Exp.text != "90"); i++)
                {
                    string line = panel.FullDialog.Content.text;
                    if (panel.FullDialog.gameObject.activeSelf && line != "" && (lines.Count == 0 || lines[lines.Count - 1] != line))
                    {
                        lines.Add(line);
                        EngineLoop.Tap(); // the player reads the new line and taps
                    }
                    else if (panel.Point.activeSelf && !battle.GameStart)
                    {
                        panel.SendMessage("OnAllAttackClick", panel.Allatk); // the button that the tutorial points at
                    }
                    host.Run(5);
                }

                Assert.Equal("终于抓到你了,小样还跑!", lines[0]);
                Assert.Contains("我就是未来的你,专程来救你.接下来的旅程,需要你自己走...就此别过", lines); // after the battle
                Assert.Equal("张角", panel.FullDialog.RightControl.Name.text); // the speakers' names
                Assert.Equal("可爱少女", panel.FullDialog.LeftControl.Name.text);
                Assert.True(battle.IsWin);
                Assert.Equal("200", Find<BattleRewardPanel>().Gold.text);
                Assert.Equal(10000000, LocalStoreData.SLevel.CurLevel);
            }
        }

        #endregion
    }
}
