// The start: does Unity's part for the game's scripts. Builds the first scene's AppRoot object with the manager
// components that the game fetches through AppRoot.GetInstance<T>() and their inspector values, creates the scene
// script that the game looks up after each level load (and nothing else of the scene), runs the engine stand-in's
// frame loop, and delivers the player's taps (login screen, main-UI buttons). Program.cs is its command line; the
// tests start the game through this class too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameHost
{
    /// <summary>Start the game's own offline mode (GameManager.LocalTest).</summary>
    public bool Offline;

    /// <summary>Server-list address format for NetworkManager.ServerListUrl ({0} = pf, {1} = area).</summary>
    public string ServerListUrl;

    /// <summary>Account typed on the login screen; null or empty: the player taps the QQ button instead.</summary>
    public string Account;

    /// <summary>Hero ids of the offline test data (GameManager.TestHeroIDs).</summary>
    public List<int> TestHeroIDs = new List<int> { PlayerData.PlayerHeroID, 4200033, 4200034, 4200035 };

    /// <summary>Frames between two taps of the command line.</summary>
    public int FramesPerClick = 30;

    private readonly Queue<EmMainUIBtnFuncType> m_clicks = new Queue<EmMainUIBtnFuncType>();
    private bool m_townLogged;
    private bool m_loginTapped;
    private bool m_enterTapped;
    private int m_nextClickFrame;

    public GameObject Root { get; private set; }

    #region The first scene

    /// <summary>Resets the engine stand-in and builds the first scene: AppRoot with its managers and the loading
    /// screen objects, and the UI camera. Nothing runs until the first frame, except Awake/OnEnable.</summary>
    public void Start()
    {
        EngineLoop.Reset();
        EngineLoop.LevelLoaded = OnLevelLoaded;

        CreateUICamera();

        Root = new GameObject("AppRoot");
        Root.SetActive(false); // inspector values are in place before Awake, as in a scene

        Root.AddComponent<AppRoot>();
        NetworkManager net = Root.AddComponent<NetworkManager>();
        Root.AddComponent<ConfigManager>();
        GameUIManager gui = Root.AddComponent<GameUIManager>();
        Root.AddComponent<LocalizationManager>();
        Root.AddComponent<RedPointManager>();
        Root.AddComponent<CacheData>();
        Root.AddComponent<BattleManager>();
        Root.AddComponent<TaskManager>();
        Root.AddComponent<ChatManager>();
        Root.AddComponent<GuideManager>();
        Root.AddComponent<BgmHelp>();
        Root.AddComponent<PlusinUnitySend>();
        GameManager gm = Root.AddComponent<GameManager>();

        net.ServerListUrl = ServerListUrl;
        gui.WordPrefab = Resources.Load("UI/riseword") as GameObject;

        gm.IsDebug = true; // the game's own Debug lines go to the console
        gm.LocalTest = Offline;
        gm.TestHeroIDs = new List<int>(TestHeroIDs);
        gm.DevelopVersion = "1.0.0.0";
        gm.DelayTime = 1f;
        gm.LoadingGo = Child("LoadingGo");
        gm.LoadingGo.AddComponent<Camera>();
        gm.LoadingGo.SetActive(false);
        gm.PercentGo = Child("PercentGo", gm.LoadingGo);
        gm.TxPercent = Child("TxPercent", gm.PercentGo).AddComponent<UITexture>();
        gm.TxPercent.mainTexture = new Texture2D();
        gm.LbPercent = Child("LbPercent", gm.PercentGo).AddComponent<UILabel>();
        gm.TipMessage = Child("TipMessage", gm.LoadingGo).AddComponent<UILabel>();
        gm.CloudGo = Child("CloudGo", gm.LoadingGo);
        Animation cloud = gm.CloudGo.AddComponent<Animation>();
        cloud.clip = new AnimationClip() { name = "cloud", length = 1f };
        gm.CloudGo.SetActive(false);
        gm.CloudSearchGo = Child("CloudSearchGo", gm.LoadingGo);
        gm.CloudSearchGo.SetActive(false);

        Root.SetActive(true);
        UnityEngine.Debug.Log("[host] AppRoot created (" + (Offline ? "offline, GameManager.LocalTest" : "online, server list " + net.Servers(1, 2)) + ")");
    }

    // Every scene's NGUI root "UI" with its camera "UI/Camera" (Camera and UICamera, layer UI); GameUIManager puts
    // the panels under UI/Camera/Panel, so they go with the scene.
    private static void CreateUICamera()
    {
        GameObject ui = new GameObject("UI");
        ui.layer = (int)CoreLayers.UI;
        GameObject camera = new GameObject("Camera");
        camera.layer = (int)CoreLayers.UI;
        camera.transform.parent = ui.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
    }

    private GameObject Child(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = (parent ?? Root).transform;
        return go;
    }

    #endregion

    #region Scenes

    // Each level's script that the game looks up after loading it (FindObjectOfType, or the scene script's own Start).
    private void OnLevelLoaded(string level)
    {
        UnityEngine.Debug.Log("[host] Scene loaded: " + level);
        CreateUICamera();
        switch (level)
        {
            case GameManager.LoginTag:
                LoginPanel login = CreateSceneScript<LoginPanel>("LoginPanel");
                login.Config = Resources.Load("Localization/UI") as LocalizationConfig;
                login.gameObject.SetActive(true);
                break;
            case GameManager.TownTag:
                TownControl town = CreateSceneScript<TownControl>("home"); // found as "/home"
                AddSceneScript<Effect>(town.gameObject, "Effect"); // TownControl: GetComponentInChildren<Effect>()
                foreach (UISprite button in town.Btn_buildUp)
                {
                    button.gameObject.AddComponent<BoxCollider>(); // NGUI buttons: TownControl enables their collider
                }
                town.gameObject.SetActive(true);
                break;
        }
    }

    // The scene's object carrying T, still inactive: its null inspector fields that hold a GameObject, Transform or
    // a component are bound to blank children (as the scene's objects they point at), two levels deep; an array or
    // List gets SceneArrayLength, under a blank child named after the field.
    private static T CreateSceneScript<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T script = go.AddComponent<T>();
        BindFields(go, 1);
        return script;
    }

    // Elements of a scene script's array or List: as many as the town's scripts index (TownControl.Spr_buildingName).
    private const int SceneArrayLength = 12;

    // A child of a scene script's object carrying U (a script that the parent looks up among its children).
    private static U AddSceneScript<U>(GameObject parent, string name) where U : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        U script = go.AddComponent<U>();
        BindFields(go, 1);
        return script;
    }

    private static void BindFields(GameObject go, int depth)
    {
        if (depth > 2)
        {
            return;
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (IsBindable(ft))
                    {
                        f.SetValue(c, MakeChild(go, f.Name, ft, depth));
                    }
                    else if (ft.IsArray && IsBindable(ft.GetElementType()))
                    {
                        Array array = Array.CreateInstance(ft.GetElementType(), SceneArrayLength);
                        GameObject group = (GameObject)MakeChild(go, f.Name, typeof(GameObject), depth);
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(MakeChild(group, f.Name + i, ft.GetElementType(), depth), i);
                        }
                        f.SetValue(c, array);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsBindable(ft.GetGenericArguments()[0]))
                    {
                        IList list = (IList)Activator.CreateInstance(ft);
                        GameObject group = (GameObject)MakeChild(go, f.Name, typeof(GameObject), depth);
                        for (int i = 0; i < SceneArrayLength; i++)
                        {
                            list.Add(MakeChild(group, f.Name + i, ft.GetGenericArguments()[0], depth));
                        }
                        f.SetValue(c, list);
                    }
                }
            }
        }
    }

    private static bool IsEngineType(Type t)
    {
        string assembly = t.Assembly.GetName().Name;
        return assembly == "UnityEngine" || assembly == "NGUI" || assembly == "iTween" || assembly == "Tencent";
    }

    private static bool IsBindable(Type t)
    {
        return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component));
    }

    private static object MakeChild(GameObject parent, string name, Type type, int depth)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.layer = parent.layer;
        if (type == typeof(GameObject))
        {
            return child;
        }
        if (type == typeof(Transform))
        {
            return child.transform;
        }
        Component c = child.AddComponent(type);
        BindFields(child, depth + 1);
        return c;
    }

    #endregion

    #region Running

    /// <summary>The town is loaded and its main UI (GameUIManager.MainUic) is shown.</summary>
    public bool TownShown
    {
        get
        {
            if (Application.loadedLevelName != GameManager.TownTag)
            {
                return false;
            }
            GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
            return gui != null && gui.MainUic.UI != null && gui.MainUic.UI.activeInHierarchy;
        }
    }

    /// <summary>Main-UI buttons to tap, in order, once the town's main UI has been shown (while in the town).</summary>
    public void Click(EmMainUIBtnFuncType type)
    {
        m_clicks.Enqueue(type);
    }

    /// <summary>Runs frames until the game quits, `until()` holds or maxFrames; returns the frames run.</summary>
    public int Run(int maxFrames, Func<bool> until = null)
    {
        int frames = 0;
        while (frames < maxFrames && !EngineLoop.QuitRequested && (until == null || !until()))
        {
            EngineLoop.Step();
            frames++;
            Taps();
        }
        return frames;
    }

    // The player's input between two frames.
    private void Taps()
    {
        LoginTaps();
        if (!m_townLogged)
        {
            if (!TownShown)
            {
                return;
            }
            m_townLogged = true;
            m_nextClickFrame = EngineLoop.FrameCount + FramesPerClick;
            UnityEngine.Debug.Log(string.Format("[host] Town main UI shown (level {0}, gold {1}, food {2})", PlayerData.Lv, PlayerData.RoleData.gold, PlayerData.RoleData.food));
        }
        if (m_clicks.Count > 0 && EngineLoop.FrameCount >= m_nextClickFrame && Application.loadedLevelName == GameManager.TownTag)
        {
            TapMainUIButton(m_clicks.Dequeue());
            m_nextClickFrame = EngineLoop.FrameCount + FramesPerClick;
        }
    }

    // Login screen: once the game asks the player to sign in (StartLogin(true) after the automatic sign-in found
    // none), the player taps QQ or types an account and taps login; then taps "enter game" once the server is shown.
    private void LoginTaps()
    {
        if (Application.loadedLevelName != GameManager.LoginTag)
        {
            return;
        }
        LoginPanel panel = Object.FindObjectOfType<LoginPanel>();
        if (panel == null)
        {
            return;
        }
        if (!m_loginTapped && panel.Logininfo.MustVerify && panel.InputGo.activeSelf)
        {
            m_loginTapped = true;
            if (string.IsNullOrEmpty(Account))
            {
                UnityEngine.Debug.Log("[host] Tap: QQ login");
                panel.SendMessage("OnQQLogin", panel.BtnQQ);
            }
            else
            {
                UnityEngine.Debug.Log("[host] Tap: account login as " + Account);
                panel.LabelName.text = Account;
                panel.SendMessage("OnLoginClick", panel.gameObject);
            }
        }
        if (!m_enterTapped && panel.Logininfo.Server != null)
        {
            m_enterTapped = true;
            UnityEngine.Debug.Log("[host] Tap: enter game, server " + panel.Logininfo.Server.name);
            panel.SendMessage("OnEnterGameBtnClick", panel.gameObject);
        }
    }

    /// <summary>A player's tap on a main-UI button of that type: the one shown, or a new one.</summary>
    public void TapMainUIButton(EmMainUIBtnFuncType type)
    {
        MainUIBtnFunc button = null;
        foreach (MainUIBtnFunc b in Object.FindObjectsOfType<MainUIBtnFunc>())
        {
            if (b.FuncType == type)
            {
                button = b;
                break;
            }
        }
        if (button == null)
        {
            button = new GameObject("MainUIBtnFunc " + type).AddComponent<MainUIBtnFunc>();
            button.FuncType = type;
        }
        UnityEngine.Debug.Log("[host] Tap: " + type);
        button.SendMessage("OnClick");
    }

    #endregion
}
