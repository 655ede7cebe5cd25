// The server list and the login (account, WeChat; QQ is
// StartTests'), role creation after a login without a role, the resource update check before the login, and the
// settings panel. Each starts as the host starts the game, online against stubs/GameServer with the answers given
// here (the server's log shows the requests sent) or offline; the player's taps are the panels' own handlers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class AccountJobsTests
    {
        private const string Role = "\"role\":{\"uid\":\"30003\",\"r_name\":\"alice\",\"sex\":1,\"level\":3,\"gold\":2500,\"food\":300,\"energy\":50,\"energy_max\":60}";

        // Two servers (the first recommended), both giving the version `ver`.
        private static Dictionary<string, string> Answers(string user, string ver = "1.0.0.0")
        {
            string server = "{{\"id\":\"{0}\",\"name\":\"{1}\",\"api\":\"http://127.0.0.1:{{{{port}}}}/{2}\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{{{socket_port}}}},\"ver\":\"{3}\",\"needUpdate\":false,\"updateUrl\":\"\"}}";
            return new Dictionary<string, string>
            {
                { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[" + string.Format(server, "1", "first", "game", ver) + "," + string.Format(server, "2", "second", "game2", ver) + "]}" },
                { "user.json", user },
            };
        }

        private static string LoginAnswer(string role)
        {
            return "{\"state\":0,\"uid\":\"30003\",\"sessionToken\":\"s-3\",\"token\":\"t-3\"" + role + "}";
        }

        // The host with an empty PlayerPrefs file, the server list at the stand-in server; a second start keeps the file.
        private static GameHost NewHost(GameServer.Server server, bool keepPrefs = false)
        {
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "account-prefs-" + System.Environment.ProcessId + ".json");
            if (!keepPrefs)
            {
                File.Delete(EngineLoop.PrefsPath);
            }
            GameHost host = new GameHost();
            if (server != null)
            {
                host.ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}";
                host.ResHost = "http://127.0.0.1:" + server.Port + "/res/";
            }
            return host;
        }

        private static GameServer.Server Serve(Dictionary<string, string> answers, List<string> log)
        {
            return GameServer.Server.Start(0, 0, answers, line => { lock (log) { log.Add(line); } });
        }

        private static bool Logged(List<string> log, string part)
        {
            lock (log)
            {
                return log.Any(line => line.Contains(part));
            }
        }

        // The login screen once the game asks the player to sign in (the automatic sign-in found none).
        private static LoginPanel LoginScreen()
        {
            LoginPanel panel = null;
            EngineLoop.Run(600, () => (panel = Object.FindObjectOfType<LoginPanel>()) != null && panel.Logininfo.MustVerify && panel.InputGo.activeSelf);
            Assert.NotNull(panel);
            return panel;
        }

        #region Server list and login

        [Fact]
        public void AccountLoginOnAServerPickedFromTheListSetsPlayerData()
        {
            List<string> log = new List<string>();
            using (GameServer.Server server = Serve(Answers(LoginAnswer("," + Role)), log))
            {
                NewHost(server).Start();
                LoginPanel panel = LoginScreen();

                panel.LabelName.text = "alice";
                panel.SendMessage("OnLoginClick", panel.gameObject);
                EngineLoop.Run(300, () => panel.Logininfo.Server != null);
                Assert.Equal("first", panel.LabelServer.text); // the recommended one
                Assert.Equal("alice", panel.LbInfo.text);

                panel.SendMessage("OnServerClick", panel.gameObject);
                ServerControl[] servers = panel.Grid.GetComponentsInChildren<ServerControl>();
                Assert.Equal(new[] { "first", "second" }, servers.Select(s => s.LbName.text));
                servers[1].SendMessage("OnClick"); // its UIButtonMessage sends OnServerControlSelect to the panel
                Assert.Equal("second", panel.LabelServer.text);

                panel.SendMessage("OnEnterGameBtnClick", panel.gameObject);
                EngineLoop.Run(600, () => Logged(log, "c=regDevice") && LocalStoreData.SAccount.HasToken);

                Assert.True(Logged(log, "GET /game2?api=user&c=regDevice&device_id=alice"));
                Assert.Equal(2500, PlayerData.RoleData.gold);
                Assert.Equal("alice", LocalStoreData.SGame.Account);
                Assert.Equal("http://127.0.0.1:" + server.Port + "/game2,127.0.0.1," + server.SocketPort, LocalStoreData.SGame.Server);
            }
        }

        [Fact]
        public void TheTokenOfAnAccountLoginIsSentOnTheNextLogin()
        {
            List<string> log = new List<string>();
            using (GameServer.Server server = Serve(Answers(LoginAnswer("," + Role)), log))
            {
                GameHost host = NewHost(server);
                host.Account = "alice";
                host.Start();
                host.Run(900, () => Logged(log, "c=regDevice"));
                host.Run(300, () => LocalStoreData.SAccount.HasToken);
                Assert.Equal("t-3", LocalStoreData.SAccount.Token);

                host = NewHost(server, true);
                host.Account = "alice";
                host.Start();
                host.Run(900, () => Logged(log, "c=loginDevice"));

                Assert.True(Logged(log, "GET /game?api=user&c=loginDevice&device_id=alice&token=t-3"));
            }
        }

        [Fact]
        public void WeChatLoginSendsTheOpenIdAndWeChatTokenOfTheSignIn()
        {
            List<string> log = new List<string>();
            using (GameServer.Server server = Serve(Answers(LoginAnswer("," + Role)), log))
            {
                NewHost(server).Start();
                LoginPanel panel = LoginScreen();

                panel.SendMessage("OnWXLogin", panel.BtnWX);
                EngineLoop.Run(300, () => panel.Logininfo.Server != null);
                EngineLoop.Step();
                Assert.Equal("wx_player", panel.LbInfo.text); // the sign-in's nick name
                panel.SendMessage("OnEnterGameBtnClick", panel.gameObject);
                EngineLoop.Run(600, () => Logged(log, "c=loginOpenid"));

                Assert.True(Logged(log, "c=loginOpenid&areaid=1&openid=wx_open_id&accessToken=wx_access_token&"));
                Assert.True(Logged(log, "&mustVerify=1"));
            }
        }

        [Fact]
        public void LoginIsRefusedWithoutAccountAndCanBeTappedAgainAfterAnErrorAnswer()
        {
            List<string> log = new List<string>();
            using (GameServer.Server server = Serve(Answers("{\"state\":2}"), log))
            {
                NewHost(server).Start();
                LoginPanel panel = LoginScreen();

                panel.SendMessage("OnLoginClick", panel.gameObject); // no account typed
                Assert.True(panel.InputGo.activeSelf);
                Assert.Null(panel.Logininfo.Server);

                panel.LabelName.text = "bob";
                panel.SendMessage("OnLoginClick", panel.gameObject);
                EngineLoop.Run(300, () => panel.Logininfo.Server != null);
                panel.SendMessage("OnEnterGameBtnClick", panel.gameObject);
                EngineLoop.Run(600, () => Logged(log, "device_id=bob") && !GameManager.Logining);

                Assert.False(GameManager.Logining); // GameManager.OnNetRevierError: the player may tap again
                Assert.Equal(GameManager.LoginTag, Application.loadedLevelName);
                Assert.False(LocalStoreData.SAccount.HasToken);
            }
        }

        [Fact]
        public void UnreachableServerListIsTriedThreeTimesThenAsksToRetry()
        {
            GameHost host;
            using (GameServer.Server server = Serve(Answers(LoginAnswer("," + Role)), new List<string>()))
            {
                host = NewHost(server); // the server is gone before the game asks for its list
            }
            host.Account = "carol";
            host.Start();

            host.Run(1200, () => Object.FindObjectOfType<ConfirmPanel>() != null);

            Assert.NotNull(Object.FindObjectOfType<ConfirmPanel>());
            Assert.Null(Object.FindObjectOfType<LoginPanel>().Logininfo.Server);
        }

        #endregion

        #region Role creation

        [Fact]
        public void LoginWithoutRoleCreatesTheRoleChosenOnTheCreationScene()
        {
            List<string> log = new List<string>();
            Dictionary<string, string> answers = Answers(LoginAnswer(string.Empty));
            answers["role.createRole.json"] = "{\"state\":0,\"role\":{\"uid\":\"30003\",\"r_name\":\"{{name}}\",\"sex\":{{sex}},\"level\":1,\"gold\":100}}";
            using (GameServer.Server server = Serve(answers, log))
            {
                GameHost host = NewHost(server);
                host.Account = "dave";
                host.Start();
                RoleCreatePanel panel = null;
                host.Run(1200, () => (panel = Object.FindObjectOfType<RoleCreatePanel>()) != null);
                Assert.Equal("Game_RoleCreate", Application.loadedLevelName);
                string name = panel.LbName.text; // a random first and second name of the name tables
                Assert.Contains(name.Substring(0, 1), new[] { "赵", "钱", "孙" });

                panel.SendMessage("OnSexBtnClick", panel.FSex.gameObject);
                EngineLoop.Run(30);
                Assert.Equal("create_03", panel.SpIcon.spriteName);
                Assert.True(panel.MSex.Greyed);
                Assert.Equal("11005(Clone)", panel.Avatar.Model.name); // the female model

                RoleSexChoose sex = panel.GetComponentInChildren<RoleSexChoose>();
                sex.SendMessage("OnClick"); // the sex box tapped: unchecked
                Assert.Equal(4, sex.transform.FindChild("F").GetComponent<UISprite>().depth);

                panel.SendMessage("OnCreateBtnClick", panel.gameObject);
                EngineLoop.Run(300, () => PlayerData.RoleData != null);

                Assert.True(Logged(log, "api=role&c=createRole&name=" + System.Uri.EscapeDataString(name) + "&sex=0"));
                Assert.Equal(name, PlayerData.RoleData.r_name);
                Assert.Equal(0, PlayerData.RoleData.sex);
                Assert.True(LocalStoreData.HaveData);
            }
        }

        [Fact]
        public void RoleIsNotCreatedOnAnErrorAnswer()
        {
            List<string> log = new List<string>();
            Dictionary<string, string> answers = Answers(LoginAnswer(string.Empty));
            answers["role.createRole.json"] = "{\"state\":7}";
            using (GameServer.Server server = Serve(answers, log))
            {
                GameHost host = NewHost(server);
                host.Account = "erin";
                host.Start();
                RoleCreatePanel panel = null;
                host.Run(1200, () => (panel = Object.FindObjectOfType<RoleCreatePanel>()) != null);

                panel.SendMessage("OnCreateBtnClick", panel.gameObject);
                EngineLoop.Run(300, () => Logged(log, "c=createRole"));
                EngineLoop.Run(60);

                Assert.Null(PlayerData.RoleData);
                Assert.False(LocalStoreData.HaveData);
                Assert.Equal("Game_RoleCreate", Application.loadedLevelName);
            }
        }

        #endregion

        #region Resource update check

        [Fact]
        public void NewerResourceVersionsOfTheServerFetchEachPatchBeforeTheLogin()
        {
            List<string> log = new List<string>();
            Dictionary<string, string> answers = Answers(LoginAnswer("," + Role), "1.0.0.2");
            answers["res.json"] = "{\"mainAsset\":{\"script\":\"ResCfg\",\"data\":{\"Packs\":[{\"Name\":\"Config\",\"Files\":[\"notice\"]}]}},\"notice\":\"patched\"}";
            string saved = IOHelp.GetDownloadResPath("notice", "Config");
            using (GameServer.Server server = Serve(answers, log))
            {
                GameHost host = NewHost(server);
                host.Account = "frank";
                host.Start();

                host.Run(900, () => Logged(log, "api=user"));

                Assert.True(Logged(log, "GET /res/pc/" + MD5Help.CalMd5("1.0.0.1") + ".unity3d")); // two versions behind: each patch
                Assert.True(Logged(log, "GET /res/pc/" + MD5Help.CalMd5("1.0.0.2") + ".unity3d"));
                Assert.Equal("patched", File.ReadAllText(saved)); // the patch's file, saved where Loader looks first
                Assert.False(host.Root.GetComponent<AutoUpdateManager>().Loading);
                Assert.True(Logged(log, "api=user")); // the login goes on after the patch
            }
            File.Delete(saved);
        }

        // A new client (another client version, a download address): no patch, the local version stays; the same
        // resources and no download address: the server's version is taken. The login goes on in both.
        [Theory]
        [InlineData("http://127.0.0.1:1/client", "1.0.0.0")]
        [InlineData("", "1.1.0.0")]
        public void NewClientVersionGetsNoPatchAndSameResourcesTakeTheServerVersion(string updateUrl, string version)
        {
            List<string> log = new List<string>();
            Dictionary<string, string> answers = Answers(LoginAnswer("," + Role), "1.1.0.0");
            answers["serverconf.json"] = answers["serverconf.json"].Replace("\"updateUrl\":\"\"", "\"updateUrl\":\"" + updateUrl + "\"");
            using (GameServer.Server server = Serve(answers, log))
            {
                GameHost host = NewHost(server);
                host.Account = "grace";
                host.Start();

                host.Run(900, () => Logged(log, "api=user"));

                Assert.True(Logged(log, "api=user"));
                Assert.False(Logged(log, "/res/"));
                Assert.Equal(version, LocalStoreData.SGame.Version);
            }
        }

        #endregion

        #region Settings

        [Fact]
        public void SettingsShowThePlayerTurnTheMusicOffAndLogOut()
        {
            GameHost host = NewHost(null);
            host.Offline = true;
            host.Start();
            host.Click(EmMainUIBtnFuncType.SettingUI);
            SettingPanle panel = null;
            host.Run(1200, () => (panel = Object.FindObjectOfType<SettingPanle>()) != null);
            EngineLoop.Run(5);

            Assert.Equal("test", panel.LbPlayerName.text); // GameManager's test role
            Assert.Equal("3", panel.Lab_info[0].text);
            Assert.Equal("0/" + ConfigManager.GetConfig<LevelConfigItem>(3).Exp, panel.Lab_info[1].text);
            Assert.Equal("role_1", panel.Head_icon.spriteName);
            Assert.True(panel.sp_icon.activeSelf);

            panel.btnSettingsOnClick(null);
            Assert.True(AppRoot.GetInstance<BgmHelp>().BmgOff);
            Assert.True(panel.sp_icon1.activeSelf);
            Assert.False(panel.sp_icon.activeSelf);

            panel.BrtOnClickLogout(null);
            LoginPanel login = LoginScreen();
            Assert.True(login.BtnQQ.activeSelf);
            Assert.True(login.BtnWX.activeSelf);
        }

        #endregion
    }
}
