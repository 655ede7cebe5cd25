// The game's own framework, one test per part, each through the game's own code as the program joins it:
// config tables loaded by ConfigManager.LoadCfgs (Loader -> Resources) and a row found by id; a request sent by
// NetworkManager to stubs/GameServer, its answer decoded for the callback and an error answer routed to the
// requester's INetReciver instead; a panel shown, found in its layer and closed through GameUIManager (SUIManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void ConfigRowIsFoundByIdAfterLoadCfgs()
        {
            TestScene.Reset();
            GameObject root = TestScene.NewAppRoot(false, typeof(ConfigManager));

            TestScene.LoadConfigs(root);

            // src/Resources/Config/PropData.json: 5500060 is the small exp pill
            PropConfigItem pill = ConfigManager.GetConfig<PropConfigItem>(5500060);
            Assert.NotNull(pill);
            Assert.Equal("经验丹（小）", pill.Name);
            Assert.Equal(4, pill.PropType);
        }

        [Fact]
        public void AnswerIsDecodedForTheCallbackAndErrorAnswerGoesToTheReciver()
        {
            TestScene.Reset();
            GameObject root = TestScene.NewAppRoot(false, typeof(NetworkManager), typeof(GameUIManager));
            NetworkManager net = root.GetComponent<NetworkManager>();
            BuildReceiver receiver = new GameObject("receiver").AddComponent<BuildReceiver>();
            Dictionary<string, string> answers = new Dictionary<string, string>
            {
                { "build.getBuild.json", "{\"state\":0,\"build\":{\"build_id\":{{build_id}},\"build_level\":3}}" },
                { "build.levelUp.json", "{\"state\":3}" },
            };
            using (GameServer.Server server = GameServer.Server.Start(0, 0, answers, line => { }))
            {
                // as GameManager.PrepareData and OnLoginResponse do after the player picked a server and logged in
                net.Init("http://127.0.0.1:" + server.Port + "/game", "127.0.0.1", server.SocketPort);
                net.SetSession("session-1");

                net.StartCoroutine(net.GetBuildInfoRequire(2001, receiver.OnBuild));
                EngineLoop.Run(300, () => receiver.Build != null);

                Assert.NotNull(receiver.Build);
                Assert.Equal(2001, receiver.Build.build.build_id);
                Assert.Equal(3, receiver.Build.build.build_level);

                net.StartCoroutine(net.BuildUpgradeRequire(2001, receiver.OnUpgrade));
                EngineLoop.Run(300, () => receiver.Errors.Count > 0);

                Assert.Equal(new[] { 3 }, receiver.Errors);
                Assert.False(receiver.Upgraded);
            }
        }

        [Fact]
        public void PanelIsShownInItsLayerAndGoneAfterClose()
        {
            TestScene.Reset();
            GameObject root = TestScene.NewAppRoot(false, typeof(GameUIManager));
            GameUIManager gui = root.GetComponent<GameUIManager>();
            SUIContainer<NetLoadingUI> uic = new SUIContainer<NetLoadingUI>("netloadingui", (int)ELayerType.Loading);

            gui.StartCoroutine(gui.ShowUI(uic));
            EngineLoop.Step();

            NetLoadingUI panel = uic.GetPanel();
            Assert.NotNull(panel);
            Assert.Equal(new SUIPanel[] { panel }, SUIManager.GetPanelInLayer((int)ELayerType.Loading));
            Assert.True(gui.Fouced); // a mask panel holds the focus while it is open

            panel.Close();
            EngineLoop.Step();

            Assert.True(panel == null);
            Assert.Empty(SUIManager.GetPanelInLayer((int)ELayerType.Loading));
            Assert.False(gui.Fouced);
        }
    }

    /// <summary>
    /// The requester of the network test: the callbacks that NetworkManager's requests answer, and the INetReciver
    /// that an error answer goes to (as a panel that sends a request is).
    /// </summary>
    public class BuildReceiver : MonoBehaviour, INetReciver
    {
        public BuildingRes Build;
        public bool Upgraded;
        public readonly List<int> Errors = new List<int>();

        public void OnBuild(BuildingRes res)
        {
            Build = res;
        }

        public void OnUpgrade(BuildUpgradeRes res)
        {
            Upgraded = true;
        }

        public void OnNetRevierError(GameResponseBase response)
        {
            Errors.Add(response.state);
        }
    }

    /// <summary>
    /// The first scene as the tests build it: a fresh engine scene, AppRoot with the managers a test needs.
    /// </summary>
    internal static class TestScene
    {
        private static readonly string s_prefs = Path.Combine(Path.GetTempPath(), "tests34-prefs-" + Environment.ProcessId + ".json");

        /// <summary>A fresh scene and an empty PlayerPrefs file.</summary>
        public static void Reset()
        {
            EngineLoop.Reset();
            EngineLoop.PrefsPath = s_prefs;
            File.Delete(s_prefs);
        }

        /// <summary>
        /// AppRoot with the given managers and GameManager (tables from Resources, LocalTest as given), their values in
        /// place before Awake. GameManager is disabled: its Awake runs, its Start (boot, then login) does not.
        /// </summary>
        public static GameObject NewAppRoot(bool localTest, params Type[] managers)
        {
            GameObject root = new GameObject("AppRoot");
            root.SetActive(false);
            root.AddComponent<AppRoot>();
            foreach (Type manager in managers)
            {
                root.AddComponent(manager);
            }
            GameManager gm = root.AddComponent<GameManager>();
            gm.LoadFromLocal = true;
            gm.LocalTest = localTest;
            gm.enabled = false;
            root.SetActive(true);
            return root;
        }

        /// <summary>Loads every config table as GameManager.LoadCfg does: ConfigManager.LoadCfgs as a coroutine.</summary>
        public static void LoadConfigs(GameObject root)
        {
            ConfigManager cfg = root.GetComponent<ConfigManager>();
            bool done = false;
            cfg.StartCoroutine(Then(cfg, cfg.LoadCfgs(), () => done = true));
            EngineLoop.Run(100, () => done);
            Assert.True(done, "ConfigManager.LoadCfgs did not end");
        }

        private static IEnumerator Then(MonoBehaviour owner, IEnumerator routine, Action after)
        {
            yield return owner.StartCoroutine(routine);
            after();
        }
    }
}
