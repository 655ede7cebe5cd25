// The wheel table, VIP, seven-day and accumulated sign-in, daily sign-in, operator events
// and business rewards, tasks and achievements. Each job starts as the program starts it (GameHost online against
// stubs/GameServer with the answers given here, then a main-UI button or the open panel's own handler), then the
// rules and error paths the jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class EconomyJobsTests
    {
        private static readonly Dictionary<string, string> s_login = new Dictionary<string, string>
        {
            { "serverconf.json", "{'recommend':['1'],'server_list':[{'id':'1','name':'test','api':'http://127.0.0.1:{{port}}/game','socket_host':'127.0.0.1','socket_port':{{socket_port}},'ver':'','needUpdate':false,'updateUrl':''}]}" },
            { "user.json", "{'state':0,'uid':'20002','sessionToken':'s-1','token':'t-1','isSign':0,'role':{'uid':'20002','r_name':'online','sex':2,'level':5,'gold':1000,'food':500,'gold_bond':50,'energy':40,'energy_max':60},'general':{'uid':'20002','general_id':4999000,'type':4999000,'level':5,'quality':1,'star_level':1}}" },
            { "build.getBuild.json", "{'state':0,'build':{'build_id':{{build_id}},'build_level':1}}" },
        };

        private readonly List<string> m_requests = new List<string>();

        // The game started online as a new process starts it, logged in (level 5, gold 1000, food 500, ingot 50), in
        // the town with its main UI, then `frames` more frames (the town's red-point checks and pop-ups).
        private GameServer.Server StartTown(Dictionary<string, string> answers, int frames = 60)
        {
            PlayerData.LeijiSignInfo = null;
            CacheData.Task_zhuxianRes = null;
            CacheData.Task_chengjiuRes = null;
            CacheData.Task_everydayRes = null;
            CacheData.IsFirstOpenEveryDay = false;
            ShopPanel.FromShop = false;
            Dictionary<string, string> all = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> a in s_login.Concat(answers))
            {
                all[a.Key] = a.Value.Replace('\'', '"');
            }
            GameServer.Server server = GameServer.Server.Start(0, 0, all, line => { lock (m_requests) { m_requests.Add(line); } });
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "economy-prefs-" + Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            Host = new GameHost();
            Host.ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}";
            Host.Start();
            Host.Run(1800, () => Host.TownShown);
            Assert.True(Host.TownShown);
            Host.Run(frames);
            return server;
        }

        private GameHost Host { get; set; }

        private bool Sent(string query)
        {
            lock (m_requests)
            {
                return m_requests.Exists(line => line.Contains(query));
            }
        }

        private static T Shown<T>() where T : Component
        {
            return Object.FindObjectOfType<T>();
        }

        #region Wheel table

        [Fact]
        public void WheelTableGoldDrawsForFreeAndLoadsTheTableScene()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "zp.zzzAwards.json", "{'state':0,'zpType':{{zpType}},'seed':7,'awards_type':2}" },
                { "zp.zzzMsg.json", "{'state':0,'goldCount':3,'goldFreeTime':100,'goldBondCount':1,'goldBondFreeTime':50}" },
            };
            using (StartTown(answers))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.ToTableGoldScene);
                Host.Run(120);

                TableManager table = AppRoot.GetInstance<TableManager>();
                Assert.True(Sent("api=zp&c=zzzAwards&zpType=5&sign")); // free: no useMoney
                Assert.True(Sent("api=zp&c=zzzMsg"));
                Assert.True(table.IsGoldMod);
                Assert.Equal(5, table.priceType.zpType);
                Assert.Equal(3, table.gCount);
                Assert.Equal("Game_Table", Application.loadedLevelName);
                Assert.NotNull(Shown<TableField>());
            }
        }

        [Fact]
        public void WheelTableErrorAnswerKeepsTheTownAndFreeTimesCountDownToZero()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "zp.zzzAwards.json", "{'state':4}" },
                { "zp.zzzMsg.json", "{'state':0,'goldCount':3,'goldFreeTime':2,'goldBondCount':1,'goldBondFreeTime':100}" },
            };
            using (StartTown(answers))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.ToTableIngotScene);
                Host.Run(120); // 4 s

                TableManager table = AppRoot.GetInstance<TableManager>();
                Assert.True(Sent("api=zp&c=zzzAwards&zpType=6"));
                Assert.Null(table.priceType);
                Assert.Equal(GameManager.TownTag, Application.loadedLevelName);
                Assert.Equal(0f, table.gDefTime);
                Assert.InRange(table.yDefTime, 95f, 99f);
                Assert.Equal("00:00:00", table.GetTime((int)table.gDefTime));
            }
        }

        #endregion

        #region VIP

        [Fact]
        public void VipButtonShowsTheVipPagesAndItsCloseButtonTheMainUI()
        {
            using (StartTown(new Dictionary<string, string>()))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.VipUi);
                Host.Run(5);
                VipPanel vip = Shown<VipPanel>();
                Transform pages = vip.transform.Find("Ani/vip/description");
                Assert.Equal("每日可购买体力2次", pages.Find("des_vip1/description1").GetComponent<UILabel>().text); // VipData row 1
                Assert.Equal("部落争霸可重置10次", pages.Find("des_vip10/description9").GetComponent<UILabel>().text);
                Assert.Equal(8, vip.transform.Find("Ani/pay/Panel/grid").childCount); // the recharge items

                vip.btn_right.SendMessage("OnClick");
                Assert.Equal("2", vip.vipMid.text);
                Assert.True(vip.btn_left.activeSelf);

                vip.OnClosebtn();
                Host.Run(5);

                Assert.Null(Shown<VipPanel>());
                Assert.True(Host.TownShown);
            }
        }

        [Fact]
        public void VipOpenedFromTheShopsRechargeReturnsToTheShop()
        {
            using (StartTown(new Dictionary<string, string>()))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.ShopUi);
                Host.Run(5);
                Shown<ShopPanel>().OnClickCz();
                Host.Run(5);
                Assert.True(ShopPanel.FromShop);

                Shown<VipPanel>().OnClosebtn();
                Host.Run(5);

                Assert.Null(Shown<VipPanel>());
                Assert.NotNull(Shown<ShopPanel>());
                Assert.False(ShopPanel.FromShop);
            }
        }

        #endregion

        #region Seven-day and accumulated sign-in

        [Fact]
        public void SevenDaySignInPopsUpInTownAndTodaysRewardIsAdded()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "checkin.checkinList.json", "{'state':0,'checkin':{'checkin_id':2,'days_num':2,'wine':50},'cfg':{'1':{'checkin_id':1,'days_num':1,'gold':100},'2':{'checkin_id':2,'days_num':2,'wine':50},'3':{'checkin_id':3,'days_num':3,'gold_bond':5}}}" },
                { "checkin.addCheckin.json", "{'state':0,'receve':{'wine':50}}" },
            };
            using (StartTown(answers, 120))
            {
                SignForAWeek week = Shown<SignForAWeek>();
                Assert.True(Sent("api=checkin&c=checkinList"));
                Assert.True(week.M_signControlls[0].Scene[1].activeSelf); // signed
                Assert.True(week.M_signControlls[1].Scene[0].activeSelf); // today
                Assert.True(week.M_signControlls[2].Scene[2].activeSelf); // to come
                Assert.Equal("酒 x50", week.M_signControlls[1].Text.text);

                week.BrtGetItem();
                Host.Run(30);

                Assert.True(Sent("api=checkin&c=addCheckin"));
                Assert.Equal(550, PlayerData.RoleData.food);
                Assert.Equal("酒 x50", week.SignSevenGetItem.Name.text);
                Assert.True(week.M_signControlls[1].Scene[1].activeSelf);
                Assert.True(week.OneFa.activeSelf);

                week.BrtClose();
                Assert.True(PlayerData.PopCompleted);
            }
        }

        [Fact]
        public void AccumulatedSignInFromTheMainUIClaimsTheDaysReward()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "bussiness.getBussinessInfo.json", "{'state':0,'infos':{'type':8},'isCanSigned':true,'config':{'1':{'bussiness_id':81,'type':8,'done_value':1,'reward_id':91}},'rewards':{'91':{'reward_id':91,'gold':20}}}" },
                { "bussiness.bussiness.json", "{'state':0,'reward':{'gold':20}}" },
            };
            using (StartTown(answers, 120))
            {
                Assert.True(Sent("api=bussiness&c=getBussinessInfo&types=8"));
                Assert.True(AppRoot.GetInstance<RedPointManager>().IsCanSign);
                Shown<TownMainUIPanel2>().OnClickLeijiSign(null);
                Host.Run(5);
                SignAccumulateManager sign = Shown<SignAccumulateManager>();
                SignAccumulateConctroll day1 = sign.SevenDays[0];
                Assert.True(day1.Brt[0].activeSelf);
                Assert.Equal("5500003", day1.Icon1[0].spriteName);

                sign.OnClickLingqu(day1.Brt[0]);
                Host.Run(10);

                Assert.True(Sent("api=bussiness&c=bussiness&type=8&bussiness_id=81"));
                Assert.Equal(1020, PlayerData.RoleData.gold);
                Assert.False(AppRoot.GetInstance<RedPointManager>().IsCanSign);
                Assert.Null(Shown<SignAccumulateManager>());
            }
        }

        [Fact]
        public void SignInsNotOfferedByTheServerDoNotPopUp()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "bussiness.getBussinessInfo.json", "{'state':0,'infos':{'type':8},'isCanSigned':false,'config':{}}" },
            };
            using (StartTown(answers, 120))
            {
                Assert.True(Sent("api=checkin&c=checkinList"));
                Assert.True(Sent("api=bussiness&c=getBussinessInfo&types=8"));
                Assert.Null(Shown<SignForAWeek>());
                Assert.True(PlayerData.PopCompleted);

                Shown<TownMainUIPanel2>().OnClickLeijiSign(null);
                Host.Run(5);

                Assert.Null(PlayerData.LeijiSignInfo);
                Assert.Null(Shown<SignAccumulateManager>());
            }
        }

        #endregion

        #region Daily sign-in, operator events, business rewards

        // Twenty days of the month's sign-in rewards, 100 gold each.
        private static string DayAwards()
        {
            List<string> days = new List<string>();
            for (int i = 1; i <= 20; i++)
            {
                days.Add("{'day':'" + i + "','type':'0','num':'100'}");
            }
            return "{'state':0,'awards':[" + string.Join(",", days) + "]}";
        }

        [Fact]
        public void DailyButtonSignsInForTodayAndAddsItsReward()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "dSign.awards.json", DayAwards() },
                { "dSign.getSign.json", "{'state':0,'signMsg':{'1':'2024-01-01'}}" },
                { "dSign.sign.json", "{'state':0,'award':{'gold':100}}" },
            };
            using (StartTown(answers))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.Daily);
                Host.Run(60);
                DailyMaster daily = Shown<DailyMaster>();

                Assert.True(Sent("api=dSign&c=awards"));
                Assert.True(Sent("api=dSign&c=getSign"));
                Assert.True(Sent("api=dSign&c=sign"));
                Assert.Equal(1100, PlayerData.RoleData.gold);
                Assert.True(PlayerData.AppDaySignData.IsSign);
                Assert.False(AppRoot.GetInstance<RedPointManager>().BoolSignRed);
                Assert.Equal("2", daily.dayCount.text);
                Assert.True(daily.GridGo.transform.Find("day02").GetComponent<DailyDay>().Mask.activeSelf);
            }
        }

        [Fact]
        public void DailySignInAlreadyDoneTodaySendsNoSignRequest()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "user.json", s_login["user.json"].Replace("'isSign':0", "'isSign':1") },
                { "dSign.awards.json", DayAwards() },
                { "dSign.getSign.json", "{'state':0,'signMsg':{'1':'2024-01-01','2':'2024-01-02'}}" },
            };
            using (StartTown(answers))
            {
                Host.TapMainUIButton(EmMainUIBtnFuncType.Daily);
                Host.Run(60);

                Assert.True(Sent("api=dSign&c=getSign"));
                Assert.False(Sent("api=dSign&c=sign"));
                Assert.Equal(1000, PlayerData.RoleData.gold);
                Assert.Equal("2", Shown<DailyMaster>().dayCount.text);
            }
        }

        // The operator events of type 1 (level rewards): one reward row, bussiness 11 for level `level`, 300 gold.
        private static Dictionary<string, string> LevelRewardEvent(int level, string claimAnswer)
        {
            return new Dictionary<string, string>
            {
                { "bussiness.getAllActivityInfo.json", "{'state':0,'infos':{'1':1}}" },
                { "bussiness.getConfigBussinessData.json", "{'state':0,'infos':{'type':1,'endTime':'2030-01-01 00:00:00'},'config':{'11':{'bussiness_id':11,'type':3,'done_value':" + level + ",'reward_id':21}},'rewards':{'21':{'reward_id':21,'gold':300}}}" },
                { "bussiness.getBussinessInfo.json", "{'state':0,'day':1}" },
                { "bussiness.bussiness.json", claimAnswer },
            };
        }

        // The player opens the events panel, which selects its first shown tab, the level rewards (the UICheckbox
        // named "1"), then taps the claim button of the reward row that the panel made (M_State[0], beside the
        // claimed mark "1").
        private OperatorControll1 OpenLevelRewardsAndClaim()
        {
            Host.TapMainUIButton(EmMainUIBtnFuncType.EventsOperators);
            Host.Run(2);
            EventsOperators events = Shown<EventsOperators>();
            Assert.True(events.M_LeftBtn[1].GetComponent<UICheckbox>().isChecked);
            OperatorControll1 row = events.RowGrid1.GetComponentInChildren<OperatorControll1>();
            events.OnClickBtnLingqu(row.M_State[0]);
            Host.Run(10);
            return row;
        }

        [Fact]
        public void OperatorLevelRewardIsStoredLitAndClaimedFromTheEventsPanel()
        {
            using (StartTown(LevelRewardEvent(5, "{'state':0,'reward':{'gold':300}}"), 120))
            {
                RedPointManager red = AppRoot.GetInstance<RedPointManager>();
                Assert.True(Sent("api=bussiness&c=getConfigBussinessData&type=1"));
                Assert.True(Sent("api=bussiness&c=getBussinessInfo&types=1"));
                Assert.Equal(1, LocalStoreData.SOperator.GetInt("type1"));
                Assert.True(red.BoolHaveOperator);
                Assert.True(red.bool_operator1);

                OperatorControll1 row = OpenLevelRewardsAndClaim();

                EventsOperators events = Shown<EventsOperators>();
                Assert.Equal("结束时间:2030-01-01", events.Lab_time.text);
                Assert.Equal("11", row.name);
                Assert.Equal("等级达到5级", row.Lab_des.text);
                Assert.Equal("300", row.M_Items[0].Lab_count.text);
                Assert.True(Sent("api=bussiness&c=bussiness&type=1&bussiness_id=11"));
                Assert.Equal(1300, PlayerData.RoleData.gold);
                Assert.Contains("\"level_info\":{\"11\"", LocalStoreData.SOperator.GetString("type1_4"));
                Assert.False(red.bool_operator1);
                Assert.False(events.Spr_redPoints[0].enabled);
                Assert.False(row.M_State[0].activeSelf); // claimed
            }
        }

        [Fact]
        public void OperatorLevelRewardAboveThePlayersLevelIsNotLitAndAnErrorAnswerGivesNothing()
        {
            using (StartTown(LevelRewardEvent(10, "{'state':4}"), 120))
            {
                RedPointManager red = AppRoot.GetInstance<RedPointManager>();
                Assert.True(red.BoolHaveOperator);
                Assert.False(red.bool_operator1);
                Assert.False(red.BoolOperatorRed);

                OperatorControll1 row = OpenLevelRewardsAndClaim();

                Assert.True(row.M_State[2].activeSelf); // not reached
                Assert.True(Sent("api=bussiness&c=bussiness&type=1&bussiness_id=11"));
                Assert.Equal(1000, PlayerData.RoleData.gold);
                Assert.DoesNotContain("level_info\":{", LocalStoreData.SOperator.GetString("type1_4"));
            }
        }

        #endregion

        #region Tasks and achievements

        private TaskPanel2 OpenTasks()
        {
            Shown<TownMainUIPanel2>().SendMessage("OnTaskBtnClick2", Shown<TownMainUIPanel2>().gameObject);
            Host.Run(10);
            return Shown<TaskPanel2>();
        }

        private static TaskControll Row(UIGrid grid, string taskId)
        {
            foreach (TaskControll row in grid.GetComponentsInChildren<TaskControll>())
            {
                if (row.TaskID == taskId)
                {
                    return row;
                }
            }
            return null;
        }

        [Fact]
        public void MainTaskFromTheMainUIIsSubmittedForItsRewardAndTheNextTask()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "task.tasks.json", "{'state':0,'maxId':1001,'tasks':{'1001':{'task_id':'1001'}}}" },
                { "task.finishTask.json", "{'state':0,'gold':100,'newTasks':[{'task_id':'1002'}]}" },
            };
            using (StartTown(answers))
            {
                TaskPanel2 tasks = OpenTasks();
                TaskControll row = Row(tasks.Grid1, "1001");
                Assert.True(Sent("api=task&c=tasks"));
                Assert.True(row.Submitable); // level 5 >= 1
                Assert.Equal("初出茅庐", row.Lab_name.text);
                Assert.Equal(1, LocalStoreData.SRedPoint.IsAnyMainTaskCompleted);

                tasks.SendMessage("OnTaskControllClick", row.gameObject); // the row's own UIButtonMessage
                Host.Run(10);

                Assert.True(Sent("api=task&c=finishTask&task_id=1001"));
                Assert.Equal(1100, PlayerData.RoleData.gold);
                Assert.Equal("获得金币*100", Shown<CfmGetPropPanel>().Lab_des.text); // the reward pop-up
                Assert.Equal(new[] { "1002" }, CacheData.Task_zhuxianRes.tasks.Keys);
                Assert.Null(Row(tasks.Grid1, "1001"));
                Assert.False(Row(tasks.Grid1, "1002").Submitable); // level 10 not reached
                Assert.Equal(0, LocalStoreData.SRedPoint.IsAnyMainTaskCompleted);
            }
        }

        [Fact]
        public void MainTaskNotReachedSendsNothingAndAnErrorAnswerGivesNoReward()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "task.tasks.json", "{'state':0,'maxId':1002,'tasks':{'1001':{'task_id':'1001'},'1002':{'task_id':'1002'}}}" },
                { "task.finishTask.json", "{'state':4}" },
            };
            using (StartTown(answers))
            {
                TaskPanel2 tasks = OpenTasks();
                TaskControll row = Row(tasks.Grid1, "1001");
                Assert.False(Row(tasks.Grid1, "1002").Submitable); // level 10
                Assert.Equal(1, LocalStoreData.SRedPoint.IsAnyMainTaskCompleted);

                tasks.SendMessage("OnTaskControllClick", Row(tasks.Grid1, "1002").gameObject);
                Host.Run(10);
                Assert.False(Sent("api=task&c=finishTask"));

                tasks.SendMessage("OnTaskControllClick", row.gameObject);
                Host.Run(10);
                tasks.SendMessage("OnTaskControllClick", row.gameObject);
                Host.Run(10);

                Assert.Equal(2, m_requests.FindAll(line => line.Contains("api=task&c=finishTask&task_id=1001")).Count);
                Assert.Equal(1000, PlayerData.RoleData.gold);
                Assert.NotNull(Row(tasks.Grid1, "1001"));
                Assert.True(CacheData.Task_zhuxianRes.tasks.ContainsKey("1001"));
            }
        }

        [Fact]
        public void DailyTaskDoneTodayIsClaimedForItsReward()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "task.getDailyTaskInfo.json", "{'state':0,'dailyInfos':{'1':'1'}}" }, // TaskEveryDayData 2001, 2002: type 1 once
                { "task.finishDailtTask.json", "{'state':0,'gold':100}" },
            };
            using (StartTown(answers))
            {
                TaskPanel2 tasks = OpenTasks();
                tasks.transform.Find("tabs/btn_2").SendMessage("OnClick");
                Host.Run(10);
                TaskControll row = Row(tasks.Grid2, "2001");
                Assert.True(row.Submitable);

                tasks.SendMessage("OnDayControllClick", row.gameObject);
                Host.Run(10);

                Assert.True(Sent("api=task&c=finishDailtTask&task_id=2001"));
                Assert.Equal(1100, PlayerData.RoleData.gold);
                Assert.True(CacheData.Task_everydayRes.finishInfos.ContainsKey("2001"));
                Assert.Contains("2001", LocalStoreData.STaskEveryDay.GetString("EveryDay"));
                Assert.Equal(1, LocalStoreData.SRedPoint.IsAnyDayTaskCompleted); // 2002 still to claim
                Assert.Null(Row(tasks.Grid2, "2001"));
            }
        }

        [Fact]
        public void AchievementClaimedMovesToCompletedAndOpensTheNextOne()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "task.getAchievementInfo.json", "{'state':0,'uncommitted':{'3001':'1'}}" },
                { "task.finishAchievementTask.json", "{'state':0,'gold_bond':10}" },
            };
            using (StartTown(answers))
            {
                TaskPanel2 tasks = OpenTasks();
                tasks.transform.Find("tabs/btn_3").SendMessage("OnClick");
                Host.Run(10);
                TaskManager manager = AppRoot.GetInstance<TaskManager>();
                Assert.Equal(1, manager.AnyAchieveCompletedCount);
                Assert.Null(Row(tasks.Grid3, "3002")); // waits for 3001

                tasks.OnAchControllClick(Row(tasks.Grid3, "3001").gameObject);
                Host.Run(10);

                Assert.True(Sent("api=task&c=finishAchievementTask&task_id=3001"));
                Assert.Equal(60, PlayerData.RoleData.gold_bond);
                Assert.True(CacheData.Task_chengjiuRes.completed.ContainsKey("3001"));
                Assert.Empty(CacheData.Task_chengjiuRes.uncommitted);
                Assert.Equal(0, manager.AnyAchieveCompletedCount);
                Assert.NotNull(Row(tasks.Grid3, "3002"));
            }
        }

        [Fact]
        public void TaskLinkedToAStorySubmittedThroughTheTaskManagerGivesItsRewardAndNextTask()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "task.receiveTask.json", "{'state':0,'task':{'task_id':'{{task_id}}'}}" },
                { "task.finishTask.json", "{'state':0,'gold':100,'newTasks':[{'task_id':'1002'}]}" },
            };
            using (StartTown(answers))
            {
                TaskManager manager = AppRoot.GetInstance<TaskManager>();
                manager.ReciveTask("1001", true); // StoryDialogPanel: EmStoryAction.ReciveTask, then SubmitTask
                Host.Run(10);
                Assert.Equal(new List<string> { "1001" }, manager.ZhuxianTaskId);

                manager.SubmitTask("1001");
                Host.Run(10);

                Assert.True(Sent("api=task&c=finishTask&task_id=1001"));
                Assert.Equal(1100, PlayerData.RoleData.gold);
                Assert.Equal(new List<string> { "1002" }, manager.ZhuxianTaskId);
            }
        }

        [Fact]
        public void OnlineRewardFromTheMainUIIsClaimedAndTheNextOneWaits()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "bussiness.getAllActivityInfo.json", "{'state':0,'infos':{'9':1}}" },
                { "bussiness.getConfigBussinessData.json", "{'state':0,'infos':{'type':9},'config':{'11':{'bussiness_id':11,'target_id':0,'done_value':0,'reward_id':21},'12':{'bussiness_id':12,'target_id':11,'done_value':600,'reward_id':22}},'rewards':{'21':{'reward_id':21,'gold':50},'22':{'reward_id':22,'gold':80}}}" },
                { "bussiness.getBussinessInfo.json", "{'state':0,'next_id':11,'seconds':0}" },
                { "bussiness.bussiness.json", "{'state':0,'reward':{'gold':50}}" },
            };
            using (StartTown(answers, 120))
            {
                RedPointManager red = AppRoot.GetInstance<RedPointManager>();
                Assert.True(red.BoolHaveLineReward);
                Assert.True(red.BoolLineReward);
                Shown<TownMainUIPanel2>().OnClickLineReward(null);
                Host.Run(5);
                LineReward online = Shown<LineReward>();
                Assert.Equal("50", online.M_items[0].Lab_count.text);

                online.OnClickLingqu(online.M_btns[0]);
                Host.Run(10);

                Assert.True(Sent("api=bussiness&c=bussiness&type=9&bussiness_id=11"));
                Assert.Equal(1050, PlayerData.RoleData.gold);
                Assert.False(red.BoolLineReward);
                Assert.Equal(600, red.SecondLineReward);
                Assert.Contains("\"next_id\":12", LocalStoreData.SOperator.GetString("type1_4"));
                Assert.Null(Shown<LineReward>());
            }
        }

        #endregion
    }
}
