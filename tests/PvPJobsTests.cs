// PvP search and fight, revenge and plunder, team-map special battles, the burning
// expedition, daily battles and battle report replay, each from the start (GameHost online against stubs/GameServer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class PvPJobsTests
    {
        private static readonly List<string> s_requests = new List<string>();

        // Online start to the town with the answers given (the login answers of StartTests, the stages cleared, the
        // player's heroes, plus the job's own).
        private static GameServer.Server StartInTown(GameHost host, Dictionary<string, string> answers, int level = 25, int gold = 5000, int energy = 40)
        {
            Dictionary<string, string> all = new Dictionary<string, string>
            {
                { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}" },
                { "user.json", "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\",\"role\":{\"uid\":\"20002\",\"r_name\":\"me\",\"sex\":2,\"level\":" + level + ",\"gold\":" + gold + ",\"food\":600,\"gold_bond\":9,\"energy\":" + energy + ",\"energy_max\":60,\"tokens\":100},\"general\":{\"uid\":\"20002\",\"general_id\":4999000,\"type\":4999000,\"level\":5,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1,\"hp_max\":3000,\"attack_max\":200,\"defense\":30,\"agile\":90,\"dodge\":5,\"crit\":5}}" },
                { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1}}" },
                { "cps.getMaxCpid.json", "{\"state\":0,\"maxCpid_Normal\":10110003}" }, // the arena opens after stage 10110003
                { "general.getGeneral.json", "{\"state\":0,\"generals\":{\"0\":{\"general_id\":4999000,\"level\":5,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1,\"hp_max\":3000,\"attack_max\":200,\"defense\":30,\"agile\":90,\"dodge\":5,\"crit\":5},\"1\":{\"general_id\":4200033,\"level\":8,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1,\"hp_max\":900,\"attack_max\":120,\"defense\":20},\"2\":{\"general_id\":4200034,\"level\":6,\"quality\":1,\"star_level\":1,\"big_skill_lvl\":1,\"hp_max\":800,\"attack_max\":100,\"defense\":20}}}" },
            };
            foreach (KeyValuePair<string, string> a in answers)
            {
                all[a.Key] = a.Value;
            }
            s_requests.Clear();
            GameServer.Server server = GameServer.Server.Start(0, 0, all, line => { lock (s_requests) { s_requests.Add(line); } Console.WriteLine("[server] " + line); });
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "pvpjobs-prefs-" + Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            host.ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}";
            host.Start();
            host.Run(1800, () => host.TownShown);
            Assert.True(host.TownShown);
            return server;
        }

        private static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        // The words floating up (GameUIManager.ShowWord) and the open confirm box's message.
        private static List<string> Words()
        {
            return Array.ConvertAll(Object.FindObjectsOfType<RiseWord>(), w => w.Label.text).ToList();
        }

        private static string ConfirmMessage()
        {
            ConfirmPanel confirm = Find<ConfirmPanel>();
            return confirm == null || string.IsNullOrEmpty(confirm.LbMsg.text) ? null : confirm.LbMsg.text;
        }

        private static bool Sent(string request)
        {
            lock (s_requests)
            {
                return s_requests.Exists(line => line.Contains(request));
            }
        }

        // Taps each hero of the panel's hero list, then its attack button.
        private static void PickTeamAndAttack(GamePanel panel, UIGrid heroList)
        {
            foreach (Transform item in heroList.transform)
            {
                item.SendMessage("OnClick");
            }
            panel.SendMessage("OnAtkBtnClick", panel.gameObject);
        }

        // The target of a PvP search, revenge or look-up: its buildings, gold and food, and one defending hero.
        private static string Target(string uid)
        {
            string formation = NetComponent.Encrypt("{\"redheros\":[{\"ID\":4200035,\"pos\":2}]}", NetComponent.Key);
            return "{\"state\":0,\"targetInfos\":{\"build_levels\":{\"101001\":1,\"105001\":1,\"106001\":1},\"targetFormation\":\"" + formation + "\",\"targetGenerals\":{\"4200035\":{\"general_id\":4200035,\"level\":3,\"quality\":1,\"star_level\":1,\"hp_max\":300,\"attack_max\":30,\"defense\":5,\"agile\":80}},\"role\":{\"uid\":\"" + uid + "\",\"r_name\":\"enemy\",\"sex\":1,\"level\":12,\"gold\":800,\"food\":300}}}";
        }

        // The answers of a PvP battle: its start (encrypted with the target's uid), the commits during it, its result.
        private static void PvPBattleAnswers(Dictionary<string, string> answers, string uid)
        {
            answers["pvp.startAttack.json"] = "{\"state\":0,\"message\":\"" + NetComponent.Encrypt("{\"tag\":\"t1\",\"gold\":0,\"exp\":0,\"itemsCount\":0}", NetComponent.Key + uid) + "\"}";
            answers["cps.inBattle.json"] = "{\"state\":0,\"message\":\"{{message}}\"}";
            answers["pvp.endAttack.json"] = "{\"state\":0,\"gold\":500,\"food\":200,\"tokens\":12,\"multiple\":1}";
        }

        // The battle from its UI: every unit sent in (the auto button), run until the result panel.
        private static BattleField Fight<TResult>(GameHost host) where TResult : Object
        {
            host.Run(3000, () => Find<BattleInUIPanel>() != null && Find<BattleInUIPanel>().Battle != null);
            Find<BattleInUIPanel>().SendMessage("OnSkillAutoBtnClick");
            host.Run(20000, () => Find<TResult>() != null);
            return Find<BattleField>();
        }

        [Fact]
        public void PvPSearchFindsATargetAndTheFightIsWon()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "pvp.getPvpCount.json", "{\"state\":0,\"pvpInfo\":{\"leftCount\":3}}" },
                { "pvp.serach.json", Target("30003") },
            };
            PvPBattleAnswers(answers, "30003");
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.ToPvPScene);
                host.Run(300, () => Find<CfmCostPanel>() != null && PlayerData.PVPCount != null);
                CfmCostPanel war = Find<CfmCostPanel>();
                Assert.Equal("375", war.LbGold.text); // CostGenHelp.GetPvPSearchCost: level 25 x 15

                war.SendMessage("OnBtn", war.gameObject);
                host.Run(300, () => Find<PlunderControl>() != null && Find<PlunderControl>().m_heroGrid.transform.childCount > 0);
                PlunderControl plunder = Find<PlunderControl>();
                Assert.Equal(5000 - 375, PlayerData.RoleData.gold);

                PickTeamAndAttack(plunder, plunder.m_heroGrid);
                BattleField battle = Fight<BattlePvPPanel>(host);
                Assert.True(battle.IsWin);
                Assert.Equal("bgm_pvp", AppRoot.GetInstance<BgmHelp>().GetComponent<AudioSource>().clip.name); // BattleManager.EnterBattle
                Assert.True(Sent("c=startAttack&targetUid=30003"));
                Assert.True(Sent("&fight_info=&targetUid=30003&is_revenge=0")); // the report that a replay would read: empty
                Assert.Equal(5000 - 375 + 500, PlayerData.RoleData.gold); // BattleManager.DealResultValueInPVP
                Assert.Equal(600 + 200, PlayerData.RoleData.food);
                Assert.Equal(100 + 12, PlayerData.Honor);
                Assert.Equal(2, PlayerData.PVPCount);
                Assert.Equal("12", Find<BattlePvPPanel>().Token.text);
            }
        }

        [Fact]
        public void RevengeOfALostDefenceFightsTheAttacker()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "pvp.getLogRevenge.json", "{\"state\":0,\"logRevenge\":{\"7\":{\"id\":7,\"uid\":\"30003\",\"name\":\"robber\",\"sex\":1,\"level\":20,\"is_win\":1,\"gold\":300,\"wine\":50,\"l_tokens\":6,\"time\":\"10:00\",\"is_done\":0},\"8\":{\"id\":8,\"uid\":\"30004\",\"name\":\"loser\",\"sex\":2,\"level\":18,\"is_win\":0,\"time\":\"11:00\"}}}" },
                { "pvp.getPvpCount.json", "{\"state\":0,\"pvpInfo\":{\"leftCount\":2}}" },
                { "pvp.revenge.json", Target("30003") },
            };
            PvPBattleAnswers(answers, "30003");
            answers["pvp.endAttack.json"] = answers["pvp.endAttack.json"].Replace("\"tokens\":12", "\"tokens\":200"); // to the highest rank
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.RevengeUI);
                host.Run(300, () => Find<RevengePanel>() != null && Find<RevengePanel>().transform.Find("ani/panel/grid").childCount == 2);
                Transform rows = Find<RevengePanel>().transform.Find("ani/panel/grid");
                RevengeControlLost lost = rows.GetComponentInChildren<RevengeControlLost>();
                Assert.Equal("robber", lost.Name.text);
                Assert.Equal("-300", lost.Gold.text);
                Assert.Equal("loser", rows.GetComponentInChildren<RevengeControlWin>().Name.text);

                lost.transform.Find("Brt_revege").SendMessage("OnClick");
                host.Run(300, () => Find<PlunderControl>() != null && Find<PlunderControl>().m_heroGrid.transform.childCount > 0);
                Assert.Equal(2, PlayerData.PVPCount);
                Assert.False(AppRoot.GetInstance<RedPointManager>().BoolZhangongRed);

                PlunderControl plunder = Find<PlunderControl>();
                PickTeamAndAttack(plunder, plunder.m_heroGrid);
                BattleField battle = Fight<BattlePvPPanel>(host);
                Assert.True(Sent("c=revenge&targetUid=30003&revenge_id=7"));
                Assert.True(battle.IsWin);
                Assert.True(Sent("targetUid=30003&is_revenge=1"));
                Assert.Equal(5000 + 500, PlayerData.RoleData.gold); // a revenge costs no search
                Assert.Equal(1, PlayerData.PVPCount);
                host.Run(300, () => Find<BattlePvPPanel>().ADhonor.text != "");
                Assert.Equal("300/300", Find<BattlePvPPanel>().ADhonor.text); // RankData's last rank: 300
            }
        }

        [Fact]
        public void TeamMapSpecialBattleStartsFromTheNextStageOfTheAnswer()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "redcliff.getRedCliffInfo.json", "{\"state\":0,\"nextCpId\":30110001,\"count\":0,\"maxCount\":3,\"difficulty\":1,\"redCliff\":{\"pay\":80,\"hp\":20}}" },
                { "redcliff.beforeBattle.json", "{\"state\":0,\"gold\":100,\"rwdCount\":3}" },
                { "redcliff.afterBattle.json", "{\"state\":0,\"response\":{\"gold\":50,\"items\":[{\"b_index\":9,\"item_id\":\"5500060\",\"item_count\":2}]}}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.SpecialBattle);
                host.Run(300, () => Find<TeamMapPanel>() != null && Find<TeamMapPanel>().Lab_pay.text == "80");
                TeamMapPanel panel = Find<TeamMapPanel>();
                Assert.Equal("1/10", panel.Lab_gk.text); // BattleSpecial/30110001: Num
                Assert.Equal("80", panel.Lab_pay.text); // the answer's redCliff.pay

                Transform picked = panel.m_heroGrid.transform.GetChild(0);
                picked.SendMessage("OnClick");
                Assert.Equal(1, panel.Grid_wujiang.transform.childCount);
                picked.SendMessage("OnClick"); // tapped again: out of the team
                host.Run(60, () => panel.Grid_wujiang.transform.childCount == 0);
                Assert.Equal(0, panel.Grid_wujiang.transform.childCount);

                PickTeamAndAttack(panel, panel.m_heroGrid);
                BattleField battle = Fight<BattleRewardPanel>(host);
                Assert.True(Sent("c=beforeBattle&cp_id=30110001"));
                Assert.True(battle.IsWin);
                Assert.True(Sent("c=afterBattle"));
                Assert.Equal(5000 + 50, PlayerData.RoleData.gold); // BattleManager.DealResultValue
            }
        }

        [Fact]
        public void BurningExpeditionAttacksTheStageOfTheBattleInfo()
        {
            GameHost host = new GameHost();
            string formation = NetComponent.Encrypt("{\"redheros\":[{\"ID\":4200035,\"pos\":2}]}", NetComponent.Key);
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "burning.getBurningInfo.json", "{\"state\":0,\"index\":1,\"resetCount\":0}" },
                { "burning.getBattleInfo.json", "{\"state\":0,\"target\":{\"role\":{\"uid\":\"40004\",\"r_name\":\"guard\",\"level\":15,\"sex\":1},\"build_levels\":{\"101001\":1},\"targetFormation\":\"" + formation + "\",\"targetGenerals\":{\"4200035\":{\"general_id\":4200035,\"level\":5,\"quality\":1,\"star_level\":1,\"hp_max\":500,\"attack_max\":60,\"fight_power\":300}}}}" },
                { "burning.beforeBattle.json", "{\"state\":0,\"message\":\"" + NetComponent.Encrypt("{\"tag\":\"t1\",\"gold\":0,\"exp\":0,\"itemsCount\":0}", NetComponent.Key + "1") + "\"}" },
                { "cps.inBattle.json", "{\"state\":0,\"message\":\"{{message}}\"}" },
                { "burning.afterBattle.json", "{\"state\":0}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.SpecialBattle2);
                host.Run(600, () => Find<BruningUIPanel>() != null && Find<BcMapField>().GetBurningBattle() != null);
                BcMapField map = Find<BcMapField>();
                Assert.Equal("1", Find<BruningUIPanel>().ResetCount.text); // resetCount 0: one reset left
                Assert.Equal(1, AppRoot.GetInstance<BattleManager>().BurningInfo.index);

                map.bcNodes[0].SendMessage("OnClick"); // the first stage
                host.Run(60, () => Find<BcNodeUI>() != null && Find<BcNodeUI>().LabName.text != "");
                BcNodeUI node = Find<BcNodeUI>();
                Assert.Equal("guard", node.LabName.text);
                Assert.Equal("300", node.LabPower.text);

                node.SendMessage("OnAttackClick");
                host.Run(300, () => Find<BcTeamMapPanel>() != null && Find<BcTeamMapPanel>().m_heroGrid.transform.childCount > 0);
                BcTeamMapPanel team = Find<BcTeamMapPanel>();
                PickTeamAndAttack(team, team.m_heroGrid);
                BattleField battle = Fight<BattleRewardPanel>(host);
                SerData.BurningInfo info = AppRoot.GetInstance<BattleManager>().BurningInfo;
                Assert.True(battle.IsWin);
                Assert.True(Sent("api=burning&c=beforeBattle"));
                Assert.True(Sent("api=burning&c=afterBattle"));
                Assert.Equal(2, info.index); // the next stage
                Assert.True(info.selfInfo["4200033"].hp > 0); // the heroes' state, kept for the next stage
            }
        }

        [Fact]
        public void DailyBattleOfTheGirlsKindIsFoughtAsADailyStage()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "dailyActivity.getDailyActivityInfo.json", "{\"state\":0,\"info\":{\"1\":[1,0],\"2\":[0],\"3\":[1,1]}}" },
                { "dailyActivity.beforeBattle.json", "{\"state\":0,\"message\":\"" + NetComponent.Encrypt("{\"tag\":\"t1\",\"gold\":200,\"exp\":20,\"itemsCount\":0}", NetComponent.Key + "20010001") + "\"}" },
                { "cps.inBattle.json", "{\"state\":0,\"message\":\"{{message}}\"}" },
                { "dailyActivity.afterBattle.json", "{\"state\":0,\"roleGold\":5200,\"exp\":20}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.DialyBattle);
                host.Run(300, () => Find<DayBattlePanel>() != null && Find<DayBattlePanel>().Controls[2].Int_cishu == 1);
                DayBattlePanel panel = Find<DayBattlePanel>();
                Assert.Equal("挑战次数[00FF00](1/2)[-]", panel.Controls[2].Lab_cishu.text);
                Assert.False(panel.Controls[1].Front.collider.enabled); // kind 2 is closed today

                GameObject stage = panel.Controls[2].transform.Find("levels/20010001").gameObject;
                Assert.True(stage.collider.enabled); // level 25 >= LimitLv 10, energy 40 >= 6
                panel.Controls[2].Front.SendMessage("OnClick");
                stage.SendMessage("OnClick");
                host.Run(300, () => Find<HeroIntoBattlePanel>() != null && Find<HeroIntoBattlePanel>().grid_wujiang.transform.childCount > 0);
                Find<HeroIntoBattlePanel>().SendMessage("OnAtkBtnClick", Find<HeroIntoBattlePanel>().gameObject);
                BattleField battle = Fight<BattleRewardPanel>(host);
                Assert.True(battle.IsWin);
                Assert.True(Sent("api=dailyActivity&c=beforeBattle&cp_id=20010001"));
                Assert.True(Sent("api=dailyActivity&c=afterBattle&cp_id=20010001"));
                Assert.Equal(5200, PlayerData.RoleData.gold); // the answer's roleGold
                Assert.Equal(40 - 1 - (6 - 1), PlayerData.RoleData.energy); // one at the start, the rest of the stage's 6 on the win
            }
        }

        [Fact]
        public void PvPAndTeamMapStayClosedBelowTheirLevels()
        {
            GameHost host = new GameHost();
            using (GameServer.Server server = StartInTown(host, new Dictionary<string, string>(), 10))
            {
                host.TapMainUIButton(EmMainUIBtnFuncType.SpecialBattle);
                host.TapMainUIButton(EmMainUIBtnFuncType.ToPvPScene); // the arena's, after the main UI's
                host.Run(2);

                Assert.Contains("主公等级达到11级开放", Words());
                Assert.Contains("20级开放", Words());
                Assert.Null(Find<CfmCostPanel>());
                Assert.Null(Find<TeamMapPanel>());
            }
        }

        [Fact]
        public void PvPSearchNeedsTheGoldAndATarget()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "pvp.getPvpCount.json", "{\"state\":0,\"pvpInfo\":{\"leftCount\":3}}" },
                { "pvp.serach.json", "{\"state\":0}" },
            };
            foreach (int gold in new[] { 300, 500 })
            {
                GameHost host = new GameHost();
                using (GameServer.Server server = StartInTown(host, answers, 25, gold))
                {
                    host.TapMainUIButton(EmMainUIBtnFuncType.ToPvPScene);
                    host.Run(300, () => PlayerData.PVPCount != null);
                    Find<CfmCostPanel>().SendMessage("OnBtn", Find<CfmCostPanel>().gameObject);
                    host.Run(300, () => Words().Count > 0 || ConfirmMessage() != null);
                    if (gold == 300)
                    {
                        Assert.Contains("金币不足！ ", Words()); // 300 < 25 * 15
                        Assert.False(Sent("c=serach"));
                        continue;
                    }
                    Assert.Equal("暂时搜索不到征战对象，请稍后重试", ConfirmMessage());
                    Assert.Equal(500, PlayerData.RoleData.gold); // nothing paid without a target
                    Assert.Null(Find<PlunderControl>());
                }
            }
        }

        [Fact]
        public void RevengeNeedsAFightLeftAndShowsTheServersRefusal()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "pvp.getLogRevenge.json", "{\"state\":0,\"logRevenge\":{\"7\":{\"id\":7,\"uid\":\"30003\",\"name\":\"robber\",\"is_win\":1,\"gold\":300}}}" },
                { "pvp.revenge.json", "{\"state\":12}" },
            };
            foreach (int left in new[] { 0, 1 })
            {
                GameHost host = new GameHost();
                answers["pvp.getPvpCount.json"] = "{\"state\":0,\"pvpInfo\":{\"leftCount\":" + left + "}}";
                using (GameServer.Server server = StartInTown(host, answers))
                {
                    host.Click(EmMainUIBtnFuncType.RevengeUI);
                    host.Run(300, () => Find<RevengePanel>() != null && Find<RevengePanel>().transform.Find("ani/panel/grid").childCount > 0);
                    Find<RevengePanel>().transform.Find("ani/panel/grid").GetChild(0).Find("Brt_revege").SendMessage("OnClick");
                    host.Run(300, () => left == 0 ? Words().Count > 0 : Find<PlunderControl>() != null && Find<PlunderControl>().m_heroGrid.transform.childCount > 0);
                    if (left == 0)
                    {
                        Assert.Contains("征战次数不足", Words());
                        Assert.Null(Find<PlunderControl>());
                        continue;
                    }
                    PickTeamAndAttack(Find<PlunderControl>(), Find<PlunderControl>().m_heroGrid);
                    host.Run(300, () => ConfirmMessage() != null);
                    Assert.Equal("对方处于保护期，无法攻击", ConfirmMessage()); // ErrorMsg 12 from Localization/Error
                    Assert.Equal(GameManager.TownTag, Application.loadedLevelName);
                }
            }
        }

        [Fact]
        public void TeamMapRefusesWhenTodaysCountIsUsedAndChoosesTheDifficultyOnAFreshDay()
        {
            foreach (string info in new[] { "\"nextCpId\":30110001,\"count\":3,\"maxCount\":3", "\"nextCpId\":-1,\"count\":0,\"maxCount\":3" })
            {
                GameHost host = new GameHost();
                Dictionary<string, string> answers = new Dictionary<string, string>
                {
                    { "redcliff.getRedCliffInfo.json", "{\"state\":0," + info + "}" },
                };
                using (GameServer.Server server = StartInTown(host, answers))
                {
                        host.Click(EmMainUIBtnFuncType.SpecialBattle);
                    host.Run(300, () => Find<TeamMapPanel>() != null && Find<TeamMapPanel>().Lab_gk.text != "");
                    TeamMapPanel panel = Find<TeamMapPanel>();
                    Assert.Equal("100", panel.Lab_pay.text); // no redCliff yet: BattleSpecial/30110001 Usag
                    PickTeamAndAttack(panel, panel.m_heroGrid);
                    host.Run(300, () => ConfirmMessage() != null || Sent("c=beforeBattle"));
                    if (info.Contains("count\":3"))
                    {
                        Assert.Equal("本日活动次数不足，是否退出？", ConfirmMessage());
                        Assert.False(Sent("c=beforeBattle"));
                    }
                    else
                    {
                        Assert.True(Sent("c=chooseDifficulty&difficulty=1")); // easy, then the next stage's info again
                        Assert.True(Sent("c=beforeBattle&cp_id=30110001"));
                    }
                }
            }
        }

        [Fact]
        public void TeamMapRestartsARoundThatHasEnded()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "redcliff.getRedCliffInfo.json", "{\"state\":0,\"nextCpId\":30110001,\"count\":0,\"maxCount\":3,\"redCliff\":{\"pay\":80,\"hp\":0}}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.SpecialBattle);
                host.Run(300, () => Find<TeamMapPanel>() != null && Find<TeamMapPanel>().Lab_gk.text != "");
                TeamMapPanel panel = Find<TeamMapPanel>();
                for (int round = 0; round < 2; round++) // restarted, the round's info is asked for again and the panel goes on
                {
                    panel.SendMessage("OnAtkBtnClick", panel.gameObject);
                    host.Run(300, () => ConfirmMessage() != null);
                    Assert.Equal("此轮战斗已经结束，是否重新开始？", ConfirmMessage());
                    Find<ConfirmPanel>().SendMessage("OnConfirmBtnClick", Find<ConfirmPanel>().BtnConfirm);
                    host.Run(300, () => Sent("c=doneRedCliff") && Find<ConfirmPanel>() == null);
                    host.Run(30);
                }
            }
        }

        [Fact]
        public void DailyBattleNeedsACountLeftAndTheEnergy()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "dailyActivity.getDailyActivityInfo.json", "{\"state\":0,\"info\":{\"1\":[1,2],\"3\":[1,0]}}" },
            };
            using (GameServer.Server server = StartInTown(host, answers, 25, 5000, 3))
            {
                host.Click(EmMainUIBtnFuncType.DialyBattle);
                host.Run(300, () => Find<DayBattlePanel>() != null && Find<DayBattlePanel>().Controls[0].Int_cishu == 2);
                DayBattlePanel panel = Find<DayBattlePanel>();
                Assert.Equal("挑战次数[FF0000](2/2)[-]", panel.Controls[0].Lab_cishu.text);
                panel.Controls[0].Front.SendMessage("OnClick");
                host.Run(2);
                Assert.Contains("今日次数已满", Words());

                GameObject stage = panel.Controls[2].transform.Find("levels/20010001").gameObject;
                Assert.False(stage.collider.enabled); // energy 3 < 6
                panel.Controls[2].Front.SendMessage("OnClick");
                stage.SendMessage("OnClick");
                host.Run(2);
                Assert.Contains("体力不足，请购买体力或使用体力药水", Words());
                Assert.Null(Find<HeroIntoBattlePanel>());
            }
        }

        [Fact]
        public void BurningResetIsTakenOnceAndStartsTheExpeditionAgain()
        {
            GameHost host = new GameHost();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "burning.getBurningInfo.json", "{\"state\":0,\"index\":4,\"resetCount\":0,\"fetch_info\":{\"1\":1},\"selfInfo\":{\"4200033\":{\"general_id\":4200033,\"hp\":0}}}" },
                { "burning.getBattleInfo.json", "{\"state\":0}" },
            };
            using (GameServer.Server server = StartInTown(host, answers))
            {
                host.Click(EmMainUIBtnFuncType.SpecialBattle2);
                host.Run(600, () => Find<BruningUIPanel>() != null && Find<BruningUIPanel>().ResetCount.text != "");
                BruningUIPanel burning = Find<BruningUIPanel>();
                Assert.Equal("1", burning.ResetCount.text);

                burning.SendMessage("ResetMap");
                host.Run(60, () => ConfirmMessage() != null);
                Assert.Equal("是否确认要重置？", ConfirmMessage());
                Find<ConfirmPanel>().SendMessage("OnConfirmBtnClick", Find<ConfirmPanel>().gameObject);
                host.Run(300, () => Words().Contains("活动已成功重置！"));
                SerData.BurningInfo info = AppRoot.GetInstance<BattleManager>().BurningInfo;
                Assert.True(Sent("c=resetBurning"));
                Assert.Equal(1, info.index);
                Assert.Equal(0, info.selfInfo.Count); // every hero alive again
                Assert.Null(info.fetch_info);

                burning.SendMessage("ResetMap");
                host.Run(2);
                Assert.Contains("重置次数不足，无法重置", Words());
            }
        }
    }
}
