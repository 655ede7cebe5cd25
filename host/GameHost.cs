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

    /// <summary>Address of the resource patches (AutoUpdateManager.ResHost, "{ResHost}pc/{md5}.unity3d"); null: the inspector's.</summary>
    public string ResHost;

    /// <summary>Account typed on the login screen; null or empty: the player taps the QQ button instead.</summary>
    public string Account;

    /// <summary>Hero ids of the offline test data (GameManager.TestHeroIDs).</summary>
    public List<int> TestHeroIDs = new List<int> { PlayerData.PlayerHeroID, 4200033, 4200034, 4200035 };

    /// <summary>Frames between two taps of the command line.</summary>
    public int FramesPerClick = 30;

    private readonly Queue<EmMainUIBtnFuncType> m_clicks = new Queue<EmMainUIBtnFuncType>();
    private bool m_townLogged;
    private bool m_configsLogged;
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
        Root.AddComponent<EffectManager>(); // the battles' buffs, effects and pauses
        Root.AddComponent<TaskManager>();
        Root.AddComponent<TableManager>();
        Root.AddComponent<BarManager>();
        Root.AddComponent<ChatManager>();
        Root.AddComponent<GuideManager>();
        Root.AddComponent<BgmHelp>().MusicOnAwake = true; // music on at the start, as the settings' music button expects
        Root.AddComponent<PlusinUnitySend>();
        AutoUpdateManager update = Root.AddComponent<AutoUpdateManager>(); // GameManager.VersionCheck: GetComponent<AutoUpdateManager>()
        GameManager gm = Root.AddComponent<GameManager>();

        net.ServerListUrl = ServerListUrl;
        update.ResHost = ResHost ?? update.ResHost;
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
                login.ServerControlPrefab = Resources.Load("UI/ServerControl") as GameObject; // one server of the list
                login.gameObject.SetActive(true);
                break;
            case "Game_RoleCreate": // GameManager.LoginSuccess: no role yet
                RoleCreatePanel role = CreateSceneScript<RoleCreatePanel>("RoleCreatePanel");
                role.gameObject.AddComponent<MusicPlayer>(); // RoleCreatePanel: GetComponent<MusicPlayer>()
                role.FirstName = Resources.Load("Config/FirstName") as ENameConfig;
                role.SecondName = Resources.Load("Config/SecondName") as ENameConfig;
                RoleSexChoose sex = AddSceneScript<RoleSexChoose>(role.gameObject, "Sex");
                UICheckbox sexBox = sex.gameObject.AddComponent<UICheckbox>();
                sexBox.eventReceiver = sex.gameObject; // a tap on the sex box: RoleSexChoose.Check
                sexBox.functionName = "Check";
                AddSceneScript<UISprite>(sex.gameObject, "F"); // RoleSexChoose: FindChild("F"), FindChild("M")
                AddSceneScript<UISprite>(sex.gameObject, "M");
                role.gameObject.SetActive(true);
                break;
            case "Game_MapS1": // GameUIManager.Show(ToMapScene), MapController.NextMapClick and BackMapClick
            case "Game_MapS2":
            case "Game_MapS3":
            case "Game_MapS4":
            case "Game_MapS5":
                MapController map = CreateSceneScript<MapController>("MapController");
                Object.DestroyImmediate(map.mapUI.gameObject); // the scene's MapUI object, made below
                map.mapUI = CreateSceneScript<MapUI>("mapUI");
                Object.DestroyImmediate(map.mapUI.mapField.gameObject); // MapController sets it to the map it loads
                map.MapLst = MapPrefabs(map.gameObject);
                SceneButton(map.NextBtn, map.gameObject, "NextMapClick"); // MapController.CheckHideBtn enables their colliders
                SceneButton(map.BackBtn, map.gameObject, "BackMapClick");
                map.mapUI.gameObject.SetActive(true);
                map.gameObject.SetActive(true);
                break;
            case "Game_Battle": // BattleManager.EnterBattle: the field tagged "battle", its buildings and camera
                BattleField battle = CreateSceneScript<BattleField>("BattleField");
                battle.gameObject.tag = "battle";
                battle.gameObject.AddComponent<BattleUI>();
                BindFields(battle.gameObject, 1);
                battle.NodeLoader = Resources.Load("Prefabs/NodeLoader") as GameObject;
                CameraSkillUI closeUp = battle.transform.Find("m_effectUI").GetComponent<CameraSkillUI>();
                closeUp.transform.parent = null; // the big skill's close-up: its own root, hidden when the battle ends
                foreach (GameObject roleImg in new[] { closeUp.roleImg, closeUp.roleImg2, closeUp.roleImg3 })
                {
                    AddSceneScript<UITexture>(roleImg, "Img"); // CameraSkillUI.SetData
                }
                closeUp.SkillLst1 = new Texture[] { new Texture2D() }; // its background frames 0..count
                MusicPlayer sounds = AddSceneScript<MusicPlayer>(battle.gameObject, "MusicPlayer"); // MusicPlayer.PlayStart and PlayWin: its first and second sound
                sounds.AudioClips.Add(new AudioClip { name = "start" });
                sounds.AudioClips.Add(new AudioClip { name = "win" });
                BattleBuildings();
                GameObject camera = MainCamera();
                camera.AddComponent<GodViewBehivor>();
                camera.AddComponent<CameraDrag>();
                battle.gameObject.SetActive(true);
                break;
            case GameManager.TownTag:
                TownControl town = CreateSceneScript<TownControl>("home"); // found as "/home"
                AddSceneScript<Effect>(town.gameObject, "Effect"); // TownControl: GetComponentInChildren<Effect>()
                foreach (UISprite button in town.Btn_buildUp)
                {
                    button.gameObject.AddComponent<BoxCollider>(); // NGUI buttons: TownControl enables their collider
                }
                TownBuildings(town);
                TownResources(town);
                MainCamera().AddComponent<CameraDrag>(); // TownBase's CameraDrag; the team panels drag heroes through it
                town.gameObject.SetActive(true);
                break;
            case "Game_Burning": // GameUIManager.Show(SpecialBattle2), PVEBurningArg.BackLevel
                MainCamera().AddComponent<CameraDrag>(); // BcMapField.Awake: Camera.main's CameraDrag
                BcMapField burningMap = CreateSceneScript<BcMapField>("Map"); // found as "bg/Map"
                burningMap.transform.parent = new GameObject("bg").transform;
                Object.DestroyImmediate(burningMap.mainUI.gameObject); // the burning panel, found once shown
                burningMap.mainUI = null;
                burningMap.OffsetArr = new Vector3[burningMap.bcNodes.Length]; // a camera stop per stage
                for (int i = 0; i < burningMap.bcNodes.Length; i++)
                {
                    burningMap.bcNodes[i].name = (i + 1).ToString(); // the stage's number, shown by its panel
                    SceneButton(burningMap.bcNodes[i].gameObject, burningMap.gameObject, "OnClickShowNodeUI"); // the stage and box buttons
                    burningMap.bcBoxs[i].gameObject.AddComponent<BoxCollider>();
                }
                burningMap.gameObject.SetActive(true);
                break;
            case "Game_Table":
                CreateSceneScript<TableField>("TableField").gameObject.SetActive(true); // the wheel table scene
                break;
            case "Game_TownFriend": // GameManager.OnGetFriendInfo
                FriendTownControl friendTown = CreateSceneScript<FriendTownControl>("home");
                AddSceneScript<EffectFriend>(friendTown.gameObject, "Effect"); // FriendTownControl: GetComponentInChildren<EffectFriend>()
                friendTown.UI.BuildingName.AddComponent<IconOpenFriend>(); // FriendHomeUI: BuildingName.GetComponent<IconOpenFriend>()
                friendTown.gameObject.SetActive(true);
                break;
            case "Game_Def": // GameUIManager.Show(ToDefSecen)
                BattleDefField defence = CreateSceneScript<BattleDefField>("DefenceManager"); // found as "/DefenceManager"
                defence.NodeLoader = Resources.Load("Prefabs/NodeLoader") as GameObject; // the saved formation's nodes
                MainCamera(); // through which a hero is dragged
                defence.gameObject.SetActive(true);
                break;
            case "Game_Bar": // BarManager.CreateBar, after the bar's drink request
                CreateSceneScript<BarPanel>("BarPanel").gameObject.SetActive(true); // the bar scene's UI: its Start reads BarManager.winRes
                break;
        }
    }

    // The battle scene's buildings (BattleField finds them by name; those the battle has no data for it destroys):
    // each a BattleNode with HurtAction and a box over its rows; the castles shoot arrows (AIAttackableBuilding with
    // AttackBuildingCasteLineAction) and carry the meshes that BattleField.OnDrawBg textures.
    private static void BattleBuildings()
    {
        string[] names = { BattleField.TagLeftBoss, BattleField.TagRightBoss, BattleField.TagRightRes1, BattleField.TagRightRes2, BattleField.TagRightWall };
        Vector3[] positions = { new Vector3(-16f, 0f, -3.5f), new Vector3(22f, 0f, -3.5f), new Vector3(19f, 0f, 0f), new Vector3(19f, 0f, -7f), new Vector3(12f, 0f, -3.5f) };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = new GameObject(names[i]);
            go.AddComponent<BattleNode>();
            go.AddComponent<HurtAction>();
            BoxCollider box = go.AddComponent<BoxCollider>();
            bool castle = names[i] == BattleField.TagLeftBoss || names[i] == BattleField.TagRightBoss;
            box.center = new Vector3(0f, 2f, 0f);
            box.size = castle ? new Vector3(3f, 4f, 10f) : new Vector3(2f, 4f, 3f);
            if (castle)
            {
                GameObject ai = new GameObject("ai");
                ai.transform.parent = go.transform;
                ai.AddComponent<AIAttackableBuilding>();
                AttackBuildingCasteLineAction shoot = ai.AddComponent<AttackBuildingCasteLineAction>();
                shoot.FlyObj = Resources.Load("Prefabs/Arrow") as GameObject;
                shoot.Offset = new Vector3(1f, 3f, 0f);
                shoot.Speed = 12f;
                ai.AddComponent<DeathAction>();
                ai.AddComponent<StopState>();
                AddSceneScript<MeshRenderer>(go, "zhu");
            }
            if (names[i] == BattleField.TagLeftBoss)
            {
                AddSceneScript<MeshRenderer>(go, "wall2");
            }
            if (names[i] == BattleField.TagRightWall)
            {
                GameObject build = new GameObject("build");
                build.transform.parent = go.transform;
                AddSceneScript<MeshRenderer>(build, "wall2");
            }
            go.transform.position = positions[i]; // its children with it
        }
    }

    // A building of the town: its BuildingNode under home/Building, the menu of TownControl that tapping it opens
    // (TownControl.OpenBuildingMenu) and the MainUIBtnFunc buttons of that menu.
    private sealed class TownBuilding
    {
        public string Name;
        public EmBuildType ID;
        public Func<TownControl, GameObject> Menu;
        public EmMainUIBtnFuncType[] Buttons;

        public TownBuilding(string name, EmBuildType id, Func<TownControl, GameObject> menu, params EmMainUIBtnFuncType[] buttons)
        {
            Name = name;
            ID = id;
            Menu = menu;
            Buttons = buttons;
        }
    }

    // BuildInfoPanel finds bd_wall, bd_castal, bd_camp, bd_gold and bd_food by name. A menu holds its building's
    // screens (GameManager's Build*InfoUI/LevelUpUI, the info screens of EmBuildType); the bar also the recruit hall
    // (TownControl's bar guide), the lottery and hero pieces (its red points) and the wheel tables (BarShopUIPanel);
    // the smithy strengthening and smelting; the wall the defence; the 活动 building the hero pieces' trials.
    private static readonly TownBuilding[] Buildings =
    {
        new TownBuilding("bd_castal", EmBuildType.Castle, t => t.ZhuchengUi, EmMainUIBtnFuncType.BuildCastalInfoUI, EmMainUIBtnFuncType.BuildCastalLevelUpUI),
        new TownBuilding("bd_camp", EmBuildType.Camp, t => t.BuildCampUi, EmMainUIBtnFuncType.BuildCampUI, EmMainUIBtnFuncType.BuildCampInfoUI, EmMainUIBtnFuncType.BuildCampLevelUpUI),
        new TownBuilding("bd_strength", EmBuildType.Strenth, t => t.StrengthUi, EmMainUIBtnFuncType.StrenthUI, EmMainUIBtnFuncType.SmeltUi),
        new TownBuilding("bd_gold", EmBuildType.GoldMaker, t => t.GoldUi, EmMainUIBtnFuncType.BuildGoldMakerInfoUI, EmMainUIBtnFuncType.BuildGoldMakerLevelUpUI),
        new TownBuilding("bd_food", EmBuildType.FoodMaker, t => t.DrinkUi, EmMainUIBtnFuncType.BuildFoodMakerInfoUI, EmMainUIBtnFuncType.BuildFoodMakerLevelUpUI),
        new TownBuilding("bd_wall", EmBuildType.Wall, t => t.WallUi, EmMainUIBtnFuncType.BuildWallInfoUI, EmMainUIBtnFuncType.BuildWallLevelUpUI, EmMainUIBtnFuncType.ToDefSecen),
        new TownBuilding("bd_bar", EmBuildType.Bar, t => t.BarUi, EmMainUIBtnFuncType.BuildBarUI, EmMainUIBtnFuncType.BarInfoUi, EmMainUIBtnFuncType.ShueishaUI, EmMainUIBtnFuncType.HeroPieceUi, EmMainUIBtnFuncType.Lottery, EmMainUIBtnFuncType.ToTableGoldScene, EmMainUIBtnFuncType.ToTableIngotScene),
        new TownBuilding("bd_shop", EmBuildType.Shop, t => t.ShopUi, EmMainUIBtnFuncType.ShopUi),
        new TownBuilding("bd_pvp", EmBuildType.PvP, t => t.PvpUi, EmMainUIBtnFuncType.ToPvPScene, EmMainUIBtnFuncType.RevengeUI),
        new TownBuilding("bd_mail", EmBuildType.Mail, t => t.MailUi, EmMainUIBtnFuncType.EmailUI, EmMainUIBtnFuncType.EmailInfoUi),
        new TownBuilding("bd_league", EmBuildType.League, t => t.LeagueUi, EmMainUIBtnFuncType.LeagueUi, EmMainUIBtnFuncType.LeagueInfoUi),
        new TownBuilding("bd_fuben", EmBuildType.Huodong, t => t.FubenUi, EmMainUIBtnFuncType.HuodongInfoUi, EmMainUIBtnFuncType.Piece),
    };

    // The town's buildings (each with its hidden selection mark and a box to tap) and their menus, hidden until a
    // building is tapped, each with its buttons and a back button (TownUiBtn); the ground (BuildingEmptyNode).
    private static void TownBuildings(TownControl town)
    {
        GameObject parent = new GameObject("Building");
        parent.transform.parent = town.transform;
        foreach (TownBuilding building in Buildings)
        {
            BuildingNode node = AddSceneScript<BuildingNode>(parent, building.Name);
            node.BuildingID = building.ID;
            node.SelectTexture.SetActive(false);
            node.gameObject.AddComponent<BoxCollider>();
            GameObject menu = building.Menu(town);
            menu.SetActive(false);
            foreach (EmMainUIBtnFuncType type in building.Buttons)
            {
                AddSceneScript<MainUIBtnFunc>(menu, type.ToString()).FuncType = type;
            }
            AddSceneScript<TownUiBtn>(menu, "back");
            foreach (Transform button in menu.transform)
            {
                button.gameObject.AddComponent<BoxCollider>();
            }
        }
        AddSceneScript<BuildingEmptyNode>(town.gameObject, "ground").gameObject.AddComponent<BoxCollider>();
    }

    // The drink and gold that the town's mines make (TownControl.Resouses 0 and 1, Res_drink and Res_gold): each a
    // BuildNodeRes with a box to tap, its shown part (Display), the effect of a collect and the double-yield marks.
    private static void TownResources(TownControl town)
    {
        Object.DestroyImmediate(town.transform.Find("Resouses").gameObject);
        town.Resouses = new GameObject[] { ResourceNode(town, "res_food", EmBuildType.FoodMaker, 1), ResourceNode(town, "res_gold", EmBuildType.GoldMaker, 0) };
        town.Res_drink = town.Resouses[0];
        town.Res_gold = town.Resouses[1];
    }

    private static GameObject ResourceNode(TownControl town, string name, EmBuildType type, int goldOrFood)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = town.transform;
        go.AddComponent<BoxCollider>();
        BuildNodeRes node = go.AddComponent<BuildNodeRes>();
        node.M_townControl = town; // before the binding, which would make a second TownControl
        node.BuildType = type;
        node.Int_gold_food = goldOrFood;
        BindFields(go, 1);
        return go;
    }

    // The five maps that MapController instantiates (prefabs, kept under an inactive object): "Map<n>" with its
    // MapField and a MapNodeUI per normal stage of area n in MapHardConfig, named after the stage id.
    private static List<GameObject> MapPrefabs(GameObject parent)
    {
        GameObject prefabs = new GameObject("MapPrefabs");
        prefabs.transform.parent = parent.transform;
        prefabs.SetActive(false);
        List<GameObject> maps = new List<GameObject>();
        for (int area = 1; area <= 5; area++)
        {
            GameObject go = new GameObject("Map" + area);
            go.transform.parent = prefabs.transform;
            List<MapNodeUI> nodes = new List<MapNodeUI>();
            foreach (MapHardConfigItem stage in ConfigManager.GetConfigs<MapHardConfig>().Datas)
            {
                if ((Convert.ToInt32(stage.ID) / 100000) % 100 == area && stage.ID[3] == '1')
                {
                    MapNodeUI node = AddSceneScript<MapNodeUI>(go, stage.ID);
                    node.StarBG.SetActive(false); // the stars shown: MapNodeUI.SetStarCount
                    foreach (GameObject star in node.StarObjs)
                    {
                        star.SetActive(false);
                    }
                    foreach (string clip in new[] { "TTZZ_anim_0053", "TTZZ_anim_1165", "TTZZ_anim_1166", "TTZZ_anim_1167" })
                    {
                        node.FrameAnim.AddClip(new AnimationClip { name = clip, length = 1f }, clip); // MapNodeUI.PlayDown, PlayStarEff
                    }
                    nodes.Add(node);
                }
            }
            go.AddComponent<MapField>().m_nodeUILst = nodes.ToArray(); // its mapUI: set by MapController
            maps.Add(go);
        }
        return maps;
    }

    // The scene's main camera (Camera.main: tagged MainCamera).
    private static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    // A scene's NGUI button: its collider, and its UIButtonMessage sending functionName to the target.
    private static void SceneButton(GameObject button, GameObject target, string functionName)
    {
        button.AddComponent<BoxCollider>();
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = functionName;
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

    // What Unity's console can't show: how many of CfgMapper's tables ConfigManager.LoadCfgs has loaded.
    private static void LogConfigs()
    {
        MethodInfo getConfigs = typeof(ConfigManager).GetMethod("GetConfigs");
        int loaded = 0;
        foreach (KeyValuePair<EmCfgType, Type> item in CfgMapper.Maps)
        {
            try
            {
                if (getConfigs.MakeGenericMethod(item.Value).Invoke(null, null) != null)
                {
                    loaded++;
                }
            }
            catch (TargetInvocationException)
            {
            }
        }
        UnityEngine.Debug.Log(string.Format("[host] Config tables loaded: {0} of the {1} in CfgMapper", loaded, CfgMapper.Maps.Count));
    }

    // The player's input between two frames.
    private void Taps()
    {
        if (!m_configsLogged && GameManager.GameCfgLoaded)
        {
            m_configsLogged = true;
            LogConfigs();
        }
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

    /// <summary>A player's tap on the shown button of that type (a MainUIBtnFunc of the main UI or the town);
    /// false when none is shown.</summary>
    public bool TapMainUIButton(EmMainUIBtnFuncType type)
    {
        MainUIBtnFunc button = ShownButton(type);
        if (button == null)
        {
            TapBuildingOf(type);
            button = ShownButton(type);
        }
        if (button == null)
        {
            UnityEngine.Debug.Log("[host] No button shown for " + type);
            return false;
        }
        UnityEngine.Debug.Log("[host] Tap: " + button.name + " (" + type + ")");
        button.SendMessage("OnClick");
        return true;
    }

    private static MainUIBtnFunc ShownButton(EmMainUIBtnFuncType type)
    {
        foreach (MainUIBtnFunc button in Object.FindObjectsOfType<MainUIBtnFunc>())
        {
            if (button.FuncType == type)
            {
                return button;
            }
        }
        return null;
    }

    // In the town, the building whose menu holds a button of that type, tapped as the player does to show it.
    private static void TapBuildingOf(EmMainUIBtnFuncType type)
    {
        foreach (TownBuilding building in Buildings)
        {
            GameObject node = Array.IndexOf(building.Buttons, type) < 0 ? null : GameObject.Find("/home/Building/" + building.Name);
            if (node != null)
            {
                UnityEngine.Debug.Log("[host] Tap: " + building.Name);
                node.SendMessage("OnClick");
                return;
            }
        }
    }

    #endregion
}
