// The start. The game starts as the host starts it (GameHost: AppRoot with its managers, the frame loop) and
// reaches the town with its main UI: offline through GameManager.LocalTest, online by logging in against
// stubs/GameServer with the login answer that the test gives.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        private static GameHost NewHost()
        {
            EngineLoop.PrefsPath = Path.Combine(Path.GetTempPath(), "start-prefs-" + System.Environment.ProcessId + ".json");
            File.Delete(EngineLoop.PrefsPath);
            return new GameHost();
        }

        [Fact]
        public void OfflineStartReachesTheTownWithItsMainUI()
        {
            GameHost host = NewHost();
            host.Offline = true;
            host.Start();

            host.Run(900, () => host.TownShown);

            Assert.True(host.TownShown);
            Assert.Equal(GameManager.TownTag, Application.loadedLevelName);
            Assert.True(GameManager.GameCfgLoaded);
            Assert.Equal(1020, PlayerData.RoleData.gold); // GameManager.SetPlayerRoleTestData
        }

        [Fact]
        public void OnlineLoginSetsPlayerDataFromTheAnswerAndReachesTheTown()
        {
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "serverconf.json", "{\"recommend\":[\"1\"],\"server_list\":[{\"id\":\"1\",\"name\":\"test\",\"api\":\"http://127.0.0.1:{{port}}/game\",\"socket_host\":\"127.0.0.1\",\"socket_port\":{{socket_port}},\"ver\":\"\",\"needUpdate\":false,\"updateUrl\":\"\"}]}" },
                { "user.json", "{\"state\":0,\"uid\":\"20002\",\"sessionToken\":\"s-1\",\"token\":\"t-1\",\"role\":{\"uid\":\"20002\",\"r_name\":\"online\",\"sex\":2,\"level\":5,\"gold\":4321,\"food\":678,\"gold_bond\":9,\"energy\":40,\"energy_max\":60},\"general\":{\"uid\":\"20002\",\"general_id\":4999000,\"type\":4999000,\"level\":5,\"quality\":1,\"star_level\":1}}" },
                { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":1}}" },
            };
            using (GameServer.Server server = GameServer.Server.Start(0, 0, answers, line => { }))
            {
                GameHost host = NewHost();
                host.ServerListUrl = "http://127.0.0.1:" + server.Port + "/serverconf/?pf={0}&area={1}";
                host.Start();

                host.Run(1800, () => host.TownShown);

                Assert.True(host.TownShown);
                Assert.Equal("online", PlayerData.RoleData.r_name);
                Assert.Equal(4321, PlayerData.RoleData.gold);
                Assert.Equal(5, PlayerData.RoleData.level);
            }
        }
    }
}
