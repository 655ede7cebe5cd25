// Friends, mail, chat, league, rankings, notices, guide, music, the GM hero panel. Each starts as the host
// starts the game, online against stubs/GameServer with the answers the test gives (written with ' for "), reaches the
// town and taps the main-UI button, then the buttons and tabs of the open panel (their OnClick). What a panel finds
// by path or instantiates as a row comes from its placeholder under src/Resources/UI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using GameData;
using SerData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class SocialJobsTests
    {
        #region Friends

        [Fact]
        public void FriendsFindAddGiftAndVisit()
        {
            using (Online game = new Online(5, Friends, FriendList, FriendMsgs, FriendInfos,
                "friend.getEnergyList", "{'list':{'1':{'uid':'30003','name':'giver'},'2':{'uid':'30004','name':'other'}}}",
                "friend.randFriend", "{'users':[{'uid':'30001','r_name':'rand','level':4,'sex':1},{'uid':'30005','r_name':'rand2','level':3,'sex':0}]}",
                "friend.addFriendByName", "{'role':{'uid':'30007','r_name':'{{name}}','level':9,'sex':0}}",
                "friend.getEnergy", "{'energy':2}"))
            {
                FriendFindPanel panel = game.Tap<FriendFindPanel>(EmMainUIBtnFuncType.FriendUI); // the friends tab, open first
                game.Run(() => panel.GetEngryTip.text == "2"); // energy given by friends, listed as the panel starts
                Transform friends = panel.transform.Find("obj/anim/friendlist/panel/grid");
                game.Run(() => friends.childCount == 2);
                FriendUI buddy = friends.GetChild(0).GetComponent<FriendUI>();
                Assert.Equal("buddy", buddy.LabName.text);

                Tap(panel, "obj/anim/energy"); // take a friend's gift
                Assert.True(panel.transform.Find("obj/anim/friendlist2").gameObject.activeSelf);
                panel.GetComponentInChildren<EnergyListUI>().transform.Find("btn_get").SendMessage("OnClick");
                game.Run(() => PlayerData.FriendEnergyList.Count == 1);
                Assert.True(game.Sent("getEnergy&sendUid=30003"));
                Assert.Equal("1", panel.GetEngryTip.text);
                Tap(panel, "obj/anim/friendlist2/btn_back");

                buddy.ActiveEnergy.SendMessage("OnClick"); // give a friend energy
                game.Run(() => game.Sent("sendEnergy&targetUid=30002"));
                Assert.Contains("30002", AppRoot.GetInstance<CacheData>().FriendSendEngrys.list);

                Tap(panel, "obj/anim/btn_2"); // random players: add one
                Transform randList = panel.transform.Find("obj/anim/randfriendlist/panel/grid");
                game.Run(() => randList.childCount == 2);
                RandFriendUI rand = randList.GetChild(0).GetComponent<RandFriendUI>();
                rand.AddFriendBtn.SendMessage("OnClick");
                game.Run(() => AppRoot.GetInstance<CacheData>().FriendUidDatas.list.Contains("30001"));
                Assert.True(game.Sent("addFriend&target_uid=30001"));
                Assert.False(rand.AddFriendBtn.GetComponent<UIImageButton>().isEnabled);

                RandFriendUI found = Search(game, panel, "found"); // find one by name
                game.Run(() => found.gameObject.activeSelf);
                Assert.Equal("found", found.LabName.text);

                Tap(panel, "obj/anim/btn_1"); // back to the friends: visit one's town
                friends.GetChild(0).GetComponent<FriendUI>().HomeEvent.SendMessage("OnClick");
                game.Run(() => Application.loadedLevelName == "Game_TownFriend", 1500);
                Assert.Equal("Game_TownFriend", Application.loadedLevelName);
                Assert.True(game.Sent("visit&target_uid=30002"));
            }
        }

        [Fact]
        public void FriendsAlreadyMadeAreNotOfferedAndARefusedAddChangesNothing()
        {
            using (Online game = new Online(5, Friends, FriendList, FriendMsgs, FriendInfos,
                "friend.randFriend", "{'users':[{'uid':'30002','r_name':'buddy','level':6},{'uid':'30001','r_name':'rand','level':4}]}",
                "friend.addFriendByName", "{'role':{'uid':'30002','r_name':'buddy','level':6}}",
                "friend.addFriend", "{'state':5}"))
            {
                FriendFindPanel panel = game.Tap<FriendFindPanel>(EmMainUIBtnFuncType.FriendUI);
                game.Run(() => panel.GetComponentInChildren<FriendUI>() != null);
                Assert.False(panel.transform.Find("obj/anim/energy").gameObject.activeSelf); // no gift to take

                Tap(panel, "obj/anim/btn_2");
                Transform randList = panel.transform.Find("obj/anim/randfriendlist/panel/grid");
                game.Run(() => randList.childCount > 0);
                game.Run(() => false, 5);
                Assert.Equal(1, randList.childCount); // the friend is left out
                RandFriendUI rand = randList.GetComponentInChildren<RandFriendUI>();
                Assert.Equal("rand", rand.LabName.text);
                rand.AddFriendBtn.SendMessage("OnClick");
                game.Run(() => game.Sent("addFriend&target_uid=30001"));
                game.Run(() => false, 5);
                Assert.Equal(new List<string> { "30002", "30006" }, AppRoot.GetInstance<CacheData>().FriendUidDatas.list); // state 5: not added
                Assert.True(rand.AddFriendBtn.GetComponent<UIImageButton>().isEnabled);

                RandFriendUI found = Search(game, panel, "buddy");
                game.Run(() => Words().Contains("您搜索的对象已经是您好友了！"));
                Assert.False(found.gameObject.activeSelf);
            }
        }

        [Fact]
        public void HeroesLentInTheHireTabAndTakenBackWithTheirCommission()
        {
            using (Online game = new Online(5, Friends, FriendList, FriendMsgs, FriendInfos,
                "general.getGeneral", "{'generals':{'1':{'general_id':4999000,'level':1,'quality':1},'2':{'general_id':4200033,'level':3,'quality':1,'star_level':1,'state':2},"
                    + "'3':{'general_id':4200034,'level':2,'quality':1,'star_level':1}}}",
                "employ.getRegisterEmploy", "{'employs':[{'uid':'20002','general_id':4200033,'count':2,'money':150}]}"))
            {
                FriendFindPanel panel = game.Tap<FriendFindPanel>(EmMainUIBtnFuncType.FriendUI);
                Tap(panel, "obj/anim/btn_4"); // 4200033 lent: 2 hires, 150 gold earned; three slots free
                Transform slots = panel.transform.Find("obj/anim/employUI/panel/grid");
                game.Run(() => slots.childCount == 4);
                EmployUI lent = slots.GetChild(0).GetComponent<EmployUI>();
                Assert.Equal("150", lent.goldText.text);
                Assert.True(lent.activeUI.activeSelf);
                Assert.False(slots.GetChild(1).GetComponent<EmployUI>().activeUI.activeSelf);

                slots.GetChild(1).SendMessage("OnClick"); // lend another hero in a free slot: the heroes not lent
                EmployListUI heroes = null;
                game.Run(() => (heroes = Object.FindObjectOfType<EmployListUI>()) != null, 60);
                Assert.Equal("4200034", heroes.imgSp1.name);
                heroes.imgSp1.SendMessage("OnClick");
                game.Run(() => game.Sent("registerEmploy&general_id=4200034"));
                Assert.Equal(2, PlayerData.GetRedHero(4200034).BattleData.State);
                Assert.True(slots.GetChild(1).GetComponent<EmployUI>().activeUI.activeSelf);

                lent.btnGet1.SendMessage("OnClick"); // take the first back with its commission
                game.Run(() => game.Sent("unRegisterEmploy&general_id=4200033"));
                Assert.True(game.Sent("acquireCommission&general_id=4200033"));
                Assert.Equal(5150, PlayerData.RoleData.gold);
                Assert.Equal(0, PlayerData.GetRedHero(4200033).BattleData.State);
                Assert.False(lent.activeUI.activeSelf);

                Tap(panel, "obj/anim/btn_1"); // the friends tab, then the hire tab again: its four slots, once
                Tap(panel, "obj/anim/btn_4");
                game.Run(() => slots.childCount != 4, 10);
                Assert.Equal(4, slots.childCount);
            }
        }

        private const string Friends = "friend.getFriendList";
        private const string FriendList = "{'list':['30002','30006']}";
        private const string FriendMsgs = "friend.getFriendMsg";
        private const string FriendInfos = "{'msgs':{'30002':{'role':{'uid':'30002','r_name':'buddy','level':6,'sex':1}},'30006':{'role':{'uid':'30006','r_name':'pal','level':8,'sex':0}}}}";

        // The search tab: a name typed in its box, then its search button.
        private static RandFriendUI Search(Online game, FriendFindPanel panel, string name)
        {
            Tap(panel, "obj/anim/btn_3");
            panel.transform.Find("obj/anim/friendsearch/iptname").GetComponent<UILabel>().text = name;
            Tap(panel, "obj/anim/friendsearch/btn_search");
            game.Run(() => game.Sent("addFriendByName&name=" + name));
            return panel.transform.Find("obj/anim/friendsearch/con").GetComponent<RandFriendUI>();
        }

        #endregion

        #region Mail

        [Fact]
        public void MailReadTakeAttachmentsAndDelete()
        {
            using (Online game = new Online(5, Mails, MailList,
                "mial.chargeAttachment", "{'gold':100,'items':[{'b_index':9,'item_id':'5500060','item_count':2}]}"))
            {
                EmailPanel panel = game.Tap<EmailPanel>(EmMainUIBtnFuncType.EmailUI);
                Transform list = panel.transform.Find("obj/anim/page_shoujianxiang/list/Grid");
                game.Run(() => list.childCount == 2);
                EmailPageOneUi gift = list.GetChild(0).GetComponent<EmailPageOneUi>();
                Assert.Equal("gift", gift.lab_neirong.text);
                Assert.True(gift.Spr_redPoint.enabled); // unread

                gift.SendMessage("OnClick"); // read it
                game.Run(() => PlayerData.Emails["m1"].is_read == 1);
                Transform open = panel.transform.Find("obj/anim/xitong/list/Grid");
                Assert.True(open.gameObject.activeInHierarchy);
                Assert.Equal("gift", open.Find("lab_neirong").GetComponent<UILabel>().text);
                Assert.Equal(3, open.childCount); // the text, the gold and the pills

                Tap(panel, "obj/anim/xitong/btn_shouqu"); // take the attachments
                game.Run(() => PlayerData.Emails["m1"].attachment == null);
                Assert.True(game.Sent("chargeAttachment&mail_id=m1"));
                Assert.Equal(5100, PlayerData.RoleData.gold);
                Assert.Equal(2, PlayerData.GetPropByIndex(9).Count);
                Assert.False(gift.spr_wp.activeSelf);
                Assert.True(list.gameObject.activeInHierarchy); // back to the list

                list.GetChild(1).Find("btn_gou").SendMessage("OnClick"); // tick the old one and delete it
                Tap(panel, "obj/anim/page_shoujianxiang/Spr/btn_clear");
                Assert.True(panel.ShowDel.activeSelf); // the "delete?" box
                Tap(panel, "ShowDel/obj/btn_del");
                game.Run(() => !PlayerData.Emails.ContainsKey("m2"));
                Assert.True(game.Sent("deleteMail&mail_id=m2"));
                game.Run(() => list.childCount == 1, 5);
                Assert.Equal(1, list.childCount);
                Assert.False(panel.ShowDel.activeSelf);

                panel.Close();
                Assert.False(AppRoot.GetInstance<RedPointManager>().BoolEmailRed); // nothing unread or untaken is left
            }
        }

        [Fact]
        public void MailAttachmentsRefusedStayAndNothingTickedDeletesNothing()
        {
            using (Online game = new Online(5, Mails, MailList, "mial.chargeAttachment", "{'state':3}"))
            {
                EmailPanel panel = game.Tap<EmailPanel>(EmMainUIBtnFuncType.EmailUI);
                Transform list = panel.transform.Find("obj/anim/page_shoujianxiang/list/Grid");
                game.Run(() => list.childCount == 2);
                list.GetChild(0).SendMessage("OnClick");
                game.Run(() => PlayerData.Emails["m1"].is_read == 1);

                Tap(panel, "obj/anim/xitong/btn_shouqu");
                game.Run(() => game.Sent("chargeAttachment&mail_id=m1"));
                game.Run(() => false, 5);
                Assert.Equal(5000, PlayerData.RoleData.gold);
                Assert.NotNull(PlayerData.Emails["m1"].attachment);
                Tap(panel, "obj/anim/xitong/btn_close");

                Tap(panel, "obj/anim/page_shoujianxiang/Spr/btn_clear"); // nothing ticked
                Assert.False(panel.ShowDel.activeSelf);
                Tap(panel, "obj/anim/page_shoujianxiang/Spr/btn_clearGou"); // all ticked, then none
                Assert.True(list.GetChild(1).Find("btn_gou").GetComponent<UICheckbox>().isChecked);
                Tap(panel, "obj/anim/page_shoujianxiang/Spr/btn_clearGou");
                Tap(panel, "obj/anim/page_shoujianxiang/Spr/btn_clear");
                game.Run(() => false, 5);
                Assert.False(panel.ShowDel.activeSelf);
                Assert.False(game.Sent("deleteMail"));
                panel.Close();
                Assert.True(AppRoot.GetInstance<RedPointManager>().BoolEmailRed); // an attachment is still to take
            }
        }

        private const string Mails = "mial.getMail";
        private const string MailList = "{'mails':[{'mail_id':'m1','content':'gift','is_read':0,'send_time':1400000000,"
            + "'attachment':{'gold':100,'items':[{'item_id':'5500060','count':'2'}]}},{'mail_id':'m2','content':'old','is_read':1,'send_time':1400000000}]}";

        #endregion

        #region Chat

        [Fact]
        public void ChatGoesOverTheSocketToEveryPlayer()
        {
            using (Online game = new Online(5))
            using (TcpClient other = new TcpClient())
            {
                game.Run(() => game.Logged(" heart "), 1800); // ChatManager.Connect logged the socket in on entering the town (the heartbeat goes once it is)
                other.Connect("127.0.0.1", game.Server.SocketPort); // another player, online
                other.ReceiveTimeout = 5000;
                game.Run(() => game.Logged("socket connected: " + other.Client.LocalEndPoint));

                ChatPanel panel = game.Tap<ChatPanel>(EmMainUIBtnFuncType.ChatUi);
                panel.InputMsg.label.text = "hello"; // typed, then sent
                Tap(panel, "btn_send");
                game.Run(() => panel.LabRecords.text == "me:hello"); // passed on by the server to every client, this one too
                Assert.Equal(string.Empty, panel.InputMsg.label.text);
                byte[] heard = new byte[256];
                int count = other.GetStream().Read(heard, 0, heard.Length);
                Assert.Contains("\"msg\":\"hello\"", Encoding.UTF8.GetString(heard, 8, count - 8));

                Say(other, new ChatSendMsg { uid = "30005", name = "whisper", target = "30009", msg = "not to you" });
                Say(other, new ChatSendMsg { uid = "30002", name = "buddy", msg = "hi" });
                game.Run(() => panel.LabRecords.text != "me:hello");
                game.Run(() => false, 5);
                Assert.Equal("me:hello\nbuddy:hi", panel.LabRecords.text); // another pair's private word is not shown
                Assert.True(PlayerData.ChatList.ContainsKey("buddy")); // a player who spoke to me
                Assert.False(PlayerData.ChatList.ContainsKey("me"));
            }
        }

        private static void Say(TcpClient client, ChatSendMsg chat)
        {
            byte[] frame = NetMsg.Serialize(chat);
            client.GetStream().Write(frame, 0, frame.Length);
        }

        #endregion

        #region League

        [Fact]
        public void LeagueSearchApplyCreateContributeAndShop()
        {
            using (Online game = new Online(20, LeagueList, Leagues,
                "league.searchLeague", "{'league':{'league_name':'{{league_name}}','level':2},'memberCount':30}",
                "league.createLeague", "{'league':{'league_name':'{{league_name}}','level':1}}",
                "league.getLeagueInfo", "{'league':{'league_name':'Lions','level':1,'resource':0},'cmd_name':'me','members':{'20002':{'uid':'20002','position':9,"
                    + "'flower_count':10},'30002':{'uid':'30002','position':1}},'memberInfos':{'20002':{'r_name':'me','level':20},'30002':{'r_name':'buddy','level':6}},"
                    + "'otherInfo':{'hasContribute':'0'}}",
                "league.contribute", "{'contribute':10,'useGold':2000}",
                "league.shopItemList", "{'itemList':[{'1':{'shop_id':'7','tag_id':'2','name':'pill','gold':'4','item_id':'5500060','item_count':'1'},"
                    + "'2':{'shop_id':'8','tag_id':'2','name':'pill','gold':'9','item_id':'5500060','item_count':'1'}}]}",
                "league.buyItem", "{'bagItem':{'b_index':11,'item_id':'5500060','item_count':1}}"))
            {
                LeaguePanel panel = game.Tap<LeaguePanel>(EmMainUIBtnFuncType.LeagueUi); // no league yet: the list of leagues
                LeagueListControll first = panel.M_LeagueListControll[0];
                game.Run(() => first.Lab_leagueName.text == "Wolves");
                Assert.Equal("Bears", panel.M_LeagueListControll[1].Lab_leagueName.text);
                Assert.False(panel.M_LeagueListControll[2].gameObject.activeSelf);

                Tap(first, "Btn/btn_shenqing"); // apply to join it
                game.Run(() => first.Spr_yishenqing.activeSelf);
                Assert.True(game.Sent("apply&league_name=Wolves"));
                Assert.True(LocalStoreData.SLeague.HasKey("Wolves"));

                panel.Input_sousuo_0.label.text = "Bears"; // search
                Tap(panel, "obj/anim/0/btn_sousuo_0");
                game.Run(() => first.Lab_leagueName.text == "Bears");
                Assert.True(first.IsMax); // 30 of 30 members

                CreateLeague(game, panel, "Lions"); // create one
                UILabel name = panel.transform.Find("obj/anim/1/0/Lab/lab_name").GetComponent<UILabel>();
                game.Run(() => name.text == "Lions");
                Assert.Equal("Lions", PlayerData.RoleData.league_name);
                Assert.Equal(100, PlayerData.RoleData.gold_bond); // 300 - 200
                Assert.True(panel.League_GO[1].activeSelf);
                UILabel mine = panel.transform.Find("obj/anim/1/0/Lab/lab_wdgx").GetComponent<UILabel>();
                Assert.Equal("0/0", mine.text);
                Assert.Equal(2, panel.Member_grid.transform.childCount);

                game.Run(() => false, 1); // the info page's buttons started: contribute gold
                Tap(panel, "obj/anim/1/0/jx/btn_1");
                Tap(panel, "obj/anim/1/0/Btn/btn_jx");
                Assert.Equal("1000", panel.Lab_jx_today.text);
                panel.Lab_jx_value.text = "20000";
                Tap(panel, "Jx_tip/btn_yes");
                game.Run(() => PlayerData.RoleData.gold == 3000);
                Assert.True(game.Sent("contribute&type=1&value=20000"));
                Assert.Equal("10/10", mine.text);
                Assert.Equal("990", panel.Lab_jx_today.text);

                Tap(panel, "obj/anim/1/btn_3"); // the league shop: buy with contribution
                game.Run(() => panel.Shop_grid.transform.childCount == 2);
                Tap(panel.Shop_grid.transform.GetChild(0), "btn_buy");
                Tap(panel, "yijianBuy/btn_yes");
                game.Run(() => PlayerData.GetPropByIndex(11) != null);
                Assert.True(game.Sent("buyItem&shop_id=7&tag_id=2&count=1"));
                Assert.Equal(6, panel.My_Member.contribute);
            }
        }

        [Fact]
        public void LeagueCreatedOnlyFromLevel20AndASearchMayFindNone()
        {
            using (Online game = new Online(19, LeagueList, Leagues))
            {
                LeaguePanel panel = game.Tap<LeaguePanel>(EmMainUIBtnFuncType.LeagueUi);
                game.Run(() => panel.M_LeagueListControll[0].Lab_leagueName.text == "Wolves");

                CreateLeague(game, panel, "Lions");
                game.Run(() => Words().Contains("角色达到20级方可创建军团"));
                Assert.False(game.Sent("createLeague"));
                Assert.Equal(300, PlayerData.RoleData.gold_bond);

                panel.Input_sousuo_0.label.text = "Nobody";
                Tap(panel, "obj/anim/0/btn_sousuo_0"); // answered without a league
                game.Run(() => Words().Contains("未找到此军团"));
                Assert.Equal("Wolves", panel.M_LeagueListControll[0].Lab_leagueName.text);
            }
        }

        private const string LeagueList = "league.getLeagueListByPage";
        private const string Leagues = "{'allCount':2,'result':{'1':{'league_name':'Wolves','level':1,'member_count':3},'2':{'league_name':'Bears','level':1,'member_count':5}}}";

        // The name typed in the "create league" input box, then its confirm button.
        private static void CreateLeague(Online game, LeaguePanel panel, string name)
        {
            Tap(panel, "obj/anim/0/btn_create");
            ConfirmLeaguePanel box = null;
            game.Run(() => (box = Object.FindObjectOfType<ConfirmLeaguePanel>()) != null);
            box.InputName.label.text = name;
            box.BtnConfirm.SendMessage("OnClick");
        }

        #endregion

        #region Rankings and notices

        [Fact]
        public void RankingsListTheBestAndGiveTheRankAward()
        {
            using (Online game = new Online(5,
                "rank.rank", "{'myRank':40,'rank':['900,30001,top,30,1,Wolves,2','800,20002,me,5,1,,-1']}", "rank.awards", "{'goldBond2':50}"))
            {
                RankingListPanel panel = game.Tap<RankingListPanel>(EmMainUIBtnFuncType.RankingListUi); // the ranking tab, open first
                game.Run(() => panel.m_rankGrid.transform.childCount == 2);
                Transform top = panel.m_rankGrid.transform.GetChild(0);
                Assert.Equal("top", top.Find("Lab/lab_name").GetComponent<UILabel>().text);
                Assert.Equal("pm1", top.Find("Spr/spr_paiming").GetComponent<UISprite>().spriteName);
                Assert.Equal("pm_bg2", panel.m_rankGrid.transform.GetChild(1).Find("Spr/spr_bg").GetComponent<UISprite>().spriteName); // my row
                Assert.Equal("40", panel.transform.Find("obj/anim/Me/me/Lab/lab_paiming").GetComponent<UILabel>().text);
                Assert.Equal("jb1", panel.transform.Find("obj/anim/Me/me/Spr/spr_jibie").GetComponent<UISprite>().spriteName);
                Assert.Equal("bt1", panel.awards_btns[4].spriteName); // rank 40: the award of the best 50 is to take

                Tap(panel, "obj/anim/btn_2"); // the awards tab
                Tap(panel, "obj/anim/awards/btn4");
                game.Run(() => PlayerData.RoleData.gold_bond == 350);
                Assert.Equal("bt2", panel.awards_btns[4].spriteName);
            }
        }

        [Fact]
        public void RankingsGiveNoAwardToThoseNotRanked()
        {
            using (Online game = new Online(5, "rank.rank", "{'myRank':-1,'rank':['900,30001,top,30,1,Wolves,0']}"))
            {
                RankingListPanel panel = game.Tap<RankingListPanel>(EmMainUIBtnFuncType.RankingListUi);
                game.Run(() => panel.m_rankGrid.transform.childCount == 1);
                Assert.Equal("没上榜", panel.transform.Find("obj/anim/Me/me/Lab/lab_paiming").GetComponent<UILabel>().text);
                Assert.False(panel.transform.Find("obj/anim/Me/me/Spr/spr_jibie").GetComponent<UISprite>().enabled);
                Assert.All(panel.awards_btns, award => Assert.Equal("bt2", award.spriteName));

                Tap(panel, "obj/anim/btn_2");
                Tap(panel, "obj/anim/awards/btn0");
                game.Run(() => false, 10);
                Assert.False(game.Sent("awards"));
            }
        }

        [Fact]
        public void NoticesShownOnEnteringTheTownAreReadThenClosed()
        {
            using (Online game = new Online(7,
                "notice.getNotice", "{'notices':[{'notice_id':5,'title':'Update','content':'line1\\\\nline2','time_start':1400000000,'time_end':1400086400},"
                    + "{'notice_id':6,'title':'Event','content':'','time_start':1400000000,'time_end':1400086400}]}"))
            {
                NoticePanel panel = null; // RedPointManager.InitNotice on the first entry to the town, from level 7
                game.Run(() => (panel = Object.FindObjectOfType<NoticePanel>()) != null && panel.Grid_1.transform.childCount == 2);
                NoticeControll notice = panel.Grid_1.transform.GetChild(0).GetComponent<NoticeControll>();
                Assert.Equal("5", notice.name);
                Assert.Equal("Update", notice.Lab_title.text);
                Assert.False(PlayerData.PopCompleted); // the notices hold the new-player guide back

                notice.M_ufe.SendMessage("OnClick"); // open it (its button message: OnClickZk)
                Assert.Equal("line1\nline2", panel.M_noticeChild.Lab_content.text);
                Assert.True(panel.M_gb[2].transform.parent.GetComponent<BoxCollider>().enabled);

                panel.M_sender.SendMessage("OnClick"); // "got it": no sign-in today
                game.Run(() => PlayerData.PopCompleted);
                Assert.True(game.Sent("checkinList"));
                game.Run(() => panel == null, 5);
                Assert.True(panel == null);
            }
        }

        [Fact]
        public void NoticesAreNotAskedForBelowLevel7()
        {
            using (Online game = new Online(6, "notice.getNotice", "{'notices':[{'notice_id':5,'title':'Update','content':''}]}"))
            {
                game.Run(() => PlayerData.PopCompleted); // the seven-day sign-in check comes instead
                Assert.True(game.Sent("checkinList"));
                Assert.False(game.Sent("getNotice"));
                Assert.Null(Object.FindObjectOfType<NoticePanel>());
            }
        }

        #endregion

        #region Guide, story, music, GM

        [Fact]
        public void NewPlayerGuidePointsAtAButtonTapsItAndGoesOn()
        {
            using (Online game = new Online(5))
            {
                GuidePanel guide = Object.FindObjectOfType<GuidePanel>(); // TownControl.Start: GameUIManager.AddGuidePanel
                UILabel left = guide.Left.transform.Find("anim/pos/lbcontent").GetComponent<UILabel>();
                game.Run(() => left.text == "主公，先来看看你的武将吧"); // once the pop-ups are done: Guide/1001, step 1002
                Assert.True(guide.Guiding);
                Assert.True(guide.transform.Find("obj").gameObject.activeSelf);
                Assert.False(guide.Right.activeSelf);

                guide.GuideCollider.SendMessage("OnClick"); // the tap under the pointer reaches the hero button
                game.Run(() => Object.FindObjectOfType<HeroListPanel>() != null, 60);
                Assert.NotNull(Object.FindObjectOfType<HeroListPanel>());
                Assert.Equal("1003", LocalStoreData.SAccount.GuideCurIndexStep);
                UILabel right = guide.Right.transform.Find("anim/pos/lbcontent").GetComponent<UILabel>();
                game.Run(() => right.text == "点击武将查看详细信息");
                Assert.True(guide.Right.activeSelf);
            }
        }

        [Fact]
        public void SoftGuidePointsAtTheFightButtonAndHidesBehindPopups()
        {
            using (Online game = new Online(5, "cps.getMaxCpid", "{'maxCpid_Normal':10110003}"))
            {
                SoftBootPanel soft = null; // TownMainUIPanel2.CheckRuanyindao: stage 3 reached, no guide showing
                game.Run(() => (soft = Array.Find(Object.FindObjectsOfType<SoftBootPanel>(), p => p.name == "SoftBoot_10110003")) != null);
                TownMainUIPanel2 main = Object.FindObjectOfType<TownMainUIPanel2>();
                Assert.Same(main.transform.parent, soft.transform.parent);
                Assert.False(soft.M_gb[0].activeSelf);
                Assert.Equal(main.FightGo.transform.position.x, soft.M_gb[1].transform.localPosition.x);
                Assert.Equal(new Vector3(0, 0, 180), soft.Shouzhi.transform.localEulerAngles); // pointing down
                Assert.Equal(LayerMask.NameToLayer("Guide"), soft.gameObject.layer);

                RankingListPanel popup = game.Tap<RankingListPanel>(EmMainUIBtnFuncType.RankingListUi); // a pop-up covers it
                Assert.Equal(LayerMask.NameToLayer("Water"), soft.gameObject.layer);
                popup.Close();
                Assert.Equal(LayerMask.NameToLayer("Guide"), soft.gameObject.layer);
            }
        }

        [Fact]
        public void TheTownAndTheMapPlayTheirMusic()
        {
            using (Online game = new Online(5))
            {
                AudioSource bgm = AppRoot.GetInstance<BgmHelp>().GetComponent<AudioSource>();
                game.Run(() => bgm.clip != null); // BgmHelp.Check after each level load: Config/BgmData by scene
                Assert.Equal("bgm_town", bgm.clip.name);
                Assert.True(bgm.isPlaying && bgm.loop);
                Assert.Equal(1f, AudioListener.volume);

                game.Host.TapMainUIButton(EmMainUIBtnFuncType.ToMapScene);
                game.Run(() => bgm.clip.name == "bgm_map", 600);
                Assert.Equal("Game_MapS1", Application.loadedLevelName);

            }
        }

        [Fact]
        public void GmHeroTipRatesAHeroWhenShown()
        {
            using (Online game = new Online(5, "general.getGeneral", "{'generals':{'1':{'general_id':4999000,'level':1,'quality':1},"
                + "'2':{'general_id':4200034,'level':3,'quality':1,'star_level':2}}}"))
            {
                Assert.True(global::Debug.Enable); // the host turns GameManager.IsDebug on: the game's own Debug lines go to the console
                AppRoot.GetInstance<GameUIManager>().ShowInsUI<HeroTipPanel>("herotip", 100); // nothing in the game shows it (README)
                HeroTipPanel tip = null;
                game.Run(() => (tip = Object.FindObjectOfType<HeroTipPanel>()) != null, 30);

                tip.Show(new RedHeroData(new RedHeroBattleData(new SerRedHeroData { general_id = 4200033, level = 1, quality = 1 }))); // not owned
                Assert.Equal("赵云", Label(tip, "wujiangName"));
                Assert.Equal("[9F009F]逆天[-]", Label(tip, "atk")); // ModelData AtkMax 120: above 1.6
                Assert.Equal("七进七出", Label(tip, "skillName1")); // SkillData 130001
                Assert.False(tip.BtnConfirm.activeSelf);
                Assert.True(tip.BtnClose.activeSelf); // no callbacks: only the close button

                RedHeroData guan = new RedHeroData(new RedHeroBattleData(new SerRedHeroData { general_id = 4200034, level = 1, quality = 1 }));
                tip.Show(guan, () => { }); // owned: its star level is taken from the player's hero
                Assert.Equal(2, (int)guan.BattleData.StarLevel);
                Assert.Equal("关羽", Label(tip, "wujiangName"));
                Assert.True(tip.BtnConfirm.activeSelf);
            }
        }

        private static string Label(Component panel, string name)
        {
            return panel.transform.Find("obj/anim/Lab/lab_" + name).GetComponent<UILabel>().text;
        }

        #endregion

        #region Helpers

        // A tap on the panel's button or tab at that path.
        private static void Tap(Component panel, string path)
        {
            panel.transform.Find(path).SendMessage("OnClick");
        }

        // The texts of the words rising on the screen now (GameUIManager.ShowWord).
        private static List<string> Words()
        {
            return new List<RiseWord>(Object.FindObjectsOfType<RiseWord>()).ConvertAll(w => w.Label.text);
        }

        /// <summary>
        /// An online start as the host makes it: stubs/GameServer answers the login (a role of that level, its heroes)
        /// and the requests given as (api.c, answer) pairs; runs until the town's main UI is shown and loaded.
        /// </summary>
        private sealed class Online : IDisposable
        {
            private readonly List<string> m_log = new List<string>();
            public readonly GameServer.Server Server;
            public readonly GameHost Host;

            public Online(int level, params string[] answers)
            {
                Dictionary<string, string> files = new Dictionary<string, string>
                {
                    { "serverconf.json", "{'recommend':['1'],'server_list':[{'id':'1','name':'test','api':'http://127.0.0.1:{{port}}/game','socket_host':'127.0.0.1','socket_port':{{socket_port}}}]}" },
                    { "user.json", "{'uid':'20002','sessionToken':'s-1','token':'t-1','role':{'uid':'20002','r_name':'me','sex':1,'level':" + level
                        + ",'gold':5000,'food':600,'gold_bond':300,'energy':40,'energy_max':60,'league_name':''},'general':{'general_id':4999000,'level':1,'quality':1}}" },
                    { "build.getBuild.json", "{'build':{'build_id':{{build_id}},'build_level':1}}" },
                    { "general.getGeneral.json", "{'generals':{'1':{'general_id':4999000,'level':1,'quality':1},'2':{'general_id':4200033,'level':1,'quality':1}}}" },
                };
                for (int i = 0; i < answers.Length; i += 2)
                {
                    files[answers[i] + ".json"] = answers[i + 1];
                }
                foreach (string name in new List<string>(files.Keys))
                {
                    files[name] = files[name].Replace('\'', '"');
                }
                Server = GameServer.Server.Start(0, 0, files, line => { lock (m_log) { m_log.Add(line); } });
                EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "social-prefs-" + Environment.ProcessId + ".json");
                File.Delete(EngineLoop.PrefsPath);
                Host = new GameHost();
                PlayerData.Emails = null; // the mails and chats of the last run's player
                PlayerData.ChatList = null;
                Host.ServerListUrl = "http://127.0.0.1:" + Server.Port + "/serverconf/?pf={0}&area={1}";
                Host.Start();
                typeof(GameManager).GetProperty("GameOver").SetValue(null, false); // a new player: not the last run's quit (its GameManager.OnDestroy)
                Host.Run(1800, () => Host.TownShown && !AppRoot.GetInstance<GameManager>().Loading); // the loading screen gone
                Assert.True(Host.TownShown);
            }

            /// <summary>A request was sent whose fields from c on begin so ("addFriend&target_uid=30001").</summary>
            public bool Sent(string request)
            {
                return Logged("&c=" + request + "&") || Logged("&c=" + request + " ");
            }

            /// <summary>The server logged a line holding that text.</summary>
            public bool Logged(string text)
            {
                lock (m_log)
                {
                    return m_log.Exists(l => l.Contains(text));
                }
            }

            public void Run(Func<bool> until, int frames = 300)
            {
                Host.Run(frames, until);
            }

            /// <summary>Taps a main-UI button and returns the panel it shows, a frame later.</summary>
            public T Tap<T>(EmMainUIBtnFuncType button) where T : SUIPanel
            {
                Host.TapMainUIButton(button);
                T panel = null;
                Run(() => (panel = Object.FindObjectOfType<T>()) != null, 60);
                Assert.NotNull(panel);
                Run(() => false, 1); // shown: its buttons started
                return panel;
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        #endregion
    }
}
