/*
 * Opens the game's UI panels and changes scenes, almost always through one pattern. A public Show
 * method starts a coroutine that builds an SUIContainer from a UI name and a number, waits on the
 * inherited ShowUI or ShowInsTipDialog coroutine, then fetches the panel and hands it the caller's
 * data. The static Show dispatcher maps an EmMainUIBtnFuncType button value to a panel, a
 * build-info view, a scene load or a level-gated tip. ShowError parses error strings into a
 * floating word or a confirm dialog whose yes action returns to login. The m_loading flag and
 * m_netloading object let the delayed network-loading overlay and HideNetLoading coordinate across
 * frames. Static helpers reach the live manager through AppRoot.GetInstance<GameUIManager>().
 */
using System;
using SerData;
using UnityEngine;
using System.Collections;
using System.Timers;
using GameData;
using LitJson;
using LingKingLib;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// Derives from SUIManager and uses its ShowUI, ShowInsTipDialog, Root and ShowError hook. Static
/// members here hold no reference of their own and look the manager up through AppRoot on each
/// call.
/// </summary>
public class GameUIManager : SUIManager
{
    /// <summary>
    /// Prefab cloned for each floating text message. ShowWord checks it for null first, so leaving
    /// it unassigned silently drops every floating word, including non-fatal errors from ShowError
    /// and the level-gate tips.
    /// </summary>
    public GameObject WordPrefab;
    public int Save;
    /// <summary>
    /// Set when a net-loading request claims the overlay and cleared by HideNetLoading.
    /// WaitShowNetLoading reads it both to queue behind an earlier request and to notice a hide
    /// that arrived during its delay or while its panel was loading.
    /// </summary>
    private bool m_loading;
    /// <summary>
    /// The overlay object from the last shown net-loading panel, kept so HideNetLoading can destroy
    /// it. It is not assigned when the one-second delay was cut short by a hide.
    /// </summary>
    private GameObject m_netloading;


    /// <summary>
    /// One container built with the manager and reused by every ShowMainUI call. Most other panels
    /// get a fresh container per request.
    /// </summary>
    public SUIContainer MainUic = new SUIContainer<TownMainUIPanel2>("HomeUI", 100);

    #region 查看

    /// <summary>
    /// Convenience overload that passes fixed from and to points, Y 140 and Y 160 at Z -400, and
    /// green text to the full overload.
    /// </summary>
    public void ShowWord(string msg)
    {
        ShowWord(msg, new Vector3(0, 140, -400f), new Vector3(0, 160, -400f), Color.green);
    }

    /// <summary>
    /// Clones WordPrefab and lets its RiseWord component play msg between from and to in tempColor.
    /// A clone without RiseWord is destroyed at once, so no inert copy stays in the scene.
    /// </summary>
    public void ShowWord(string msg, Vector3 from, Vector3 to, Color32 tempColor)
    {
        if (WordPrefab == null)
            return;

        var go = Object.Instantiate(WordPrefab) as GameObject;
        go.transform.localScale = Vector3.one;
        var riseWord = go.GetComponent<RiseWord>();
        if (riseWord == null)
        {
            Object.Destroy(go);
            return;
        }
        riseWord.PlayMsg(msg, tempColor, from, to);
    }

    /// <summary>
    /// Same checks as the overload above, but forwards time as an extra argument to
    /// RiseWord.PlayMsg.
    /// </summary>
    public void ShowWord(string msg, Vector3 from, Vector3 to, Color32 tempColor, float time)
    {
        if (WordPrefab == null)
            return;

        var go = Object.Instantiate(WordPrefab) as GameObject;
        go.transform.localScale = Vector3.one;
        var riseWord = go.GetComponent<RiseWord>();
        if (riseWord == null)
        {
            Object.Destroy(go);
            return;
        }
        riseWord.PlayMsg(msg, tempColor, from, to, time);
    }


    /// <summary>
    /// Fire-and-forget wrapper, so the caller cannot wait on the story. The func panel still opens
    /// only after the story has finished.
    /// </summary>
    public void StoryShow(DialogStory story, EmMainUIBtnFuncType func)
    {
        StartCoroutine(WaitStoryShow(story, func));
    }

    /// <summary>
    /// With a story, this opens the dialog panel, waits for it to load, starts the story, then
    /// polls Playing once per frame. The static Show(func) runs only after Playing turns false.
    /// With a null story it goes straight to Show(func), and a func of None opens nothing.
    /// </summary>
    public IEnumerator WaitStoryShow(DialogStory story, EmMainUIBtnFuncType func)
    {
        if (story != null)
        {
            var uic = new SUIContainer<StoryDialogPanel>("dialogui", 100);
            yield return StartCoroutine(ShowUI(uic));
            var panel = uic.GetPanel<StoryDialogPanel>();
            panel.Show(story);
            while (panel.Playing)
                yield return 1;
        }
        Show(func);
    }

    public void ShowMainUI()
    {
        StartCoroutine(WaitShowMainUI());
    }

    /// <summary>
    /// Public so other coroutines can yield on it and resume only after MainUic has been shown.
    /// </summary>
    public IEnumerator WaitShowMainUI()
    {
        yield return StartCoroutine(ShowUI(MainUic));
    }

    /// <summary>
    /// ft defaults to HeroUI, and nowPage and save default to 0. All three reach HeroPanel.ShowInfo
    /// unchanged.
    /// </summary>
    public void ShowHeroViewUi(RedHeroData rhd, EmMainUIBtnFuncType ft = EmMainUIBtnFuncType.HeroUI, int nowPage = 0, int save = 0)
    {
        StartCoroutine(WaitShowHeroViewUi(rhd, ft, nowPage, save));
    }

    /// <summary>
    /// Data is assigned before ShowInfo, so the panel already holds the hero when it builds the
    /// page. The parameter named Save is a local that hides the Save field inside this method.
    /// </summary>
    private IEnumerator WaitShowHeroViewUi(RedHeroData rhd, EmMainUIBtnFuncType ft, int nowPage = 0, int Save = 0)
    {
        var uic = new SUIContainer<HeroPanel>("heroui", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<HeroPanel>();
        propui.Data = rhd;
        propui.ShowInfo(ft, nowPage, Save);
    }

    public void ShowSmeltUi(RedHeroData rhd)
    {
        StartCoroutine(WaitShowSmeltUi(rhd));
    }

    private IEnumerator WaitShowSmeltUi(RedHeroData rhd)
    {
        var uic = new SUIContainer<SmeltPanel2>("smeltui2", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<SmeltPanel2>();
        propui.Show(rhd);
    }

    /// <summary>
    /// Forwards only data and index to the daily mask panel, which is null-checked after the tip
    /// dialog loads.
    /// </summary>
    public void ShowDailymask(IProp data, int index, SUIPanel parent)
    {
        StartCoroutine(WaitShowDailymask(data, index));
    }

    private IEnumerator WaitShowDailymask(IProp data, int index)
    {
        var uic = new SUIContainer<DialyMaskPanel>("dailymask", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<DialyMaskPanel>();
        if (propui != null)
        {
            propui.ShowInfo(data, index);
        }
    }

    public void ShowPropTip(IProp data, ViewBtn btn1 = null, ViewBtn btn2 = null, bool btn3 = false, string lbPiece = "")
    {
        StartCoroutine(WaitShowPropTip(data,btn1,btn2,btn3, lbPiece));
    }

    /// <summary>
    /// btn1 and btn2 default to null, btn3 to false and lbPiece to the empty string. ShowInfo
    /// receives all five values only when the panel was found.
    /// </summary>
    private IEnumerator WaitShowPropTip(IProp data, ViewBtn btn1 = null, ViewBtn btn2 = null, bool btn3 = false,
                                        string lbPiece = "")
    {
        var uic = new SUIContainer<PropViewPanel>("propviewui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<PropViewPanel>();
        if (propui != null)
        {
            propui.ShowInfo(data, btn1, btn2, btn3, lbPiece);
        }
    }

    public void ShowEquipTip(IProp data, ViewBtn btn1 = null, ViewBtn btn2 = null, int compound = 0)
    {
        StartCoroutine(WaitShowEquipTip(data, btn1,btn2,compound));
    }

    /// <summary>
    /// compound is passed through unchanged to EquipViewPanel.ShowInfo. Each path waits for the tip
    /// dialog, then yields one more frame with yield return 1 before reading the panel.
    /// </summary>
    private IEnumerator WaitShowEquipTip(IProp data, ViewBtn btn1, ViewBtn btn2, int compound = 0)
    {
        if (compound == 15 || compound == 155 || compound == 888 || compound == 999)
        {
            var uic = new SUIContainer<EquipViewPanel>("equipviewui", 300);
            yield return StartCoroutine(ShowInsTipDialog(uic));
            yield return 1;
            var propui = uic.GetPanel<EquipViewPanel>();
            propui.ShowInfo(data, btn1, btn2, compound);
        }
        else
        {
            var uic = new SUIContainer<EquipViewPanel>("equipviewui", 300);
            yield return StartCoroutine(ShowInsTipDialog(uic));
            yield return 1;
            var propui = uic.GetPanel<EquipViewPanel>();
            propui.ShowInfo(data, btn1, btn2, compound);
        }
      
    }
    /// <summary>
    /// 重载 
    /// </summary>
    public void ShowInsUI<T>(string uiname, int layer, params object[] args) where T : SUIPanel
    {
        // Generic opener used throughout the Show dispatcher. args go into ShowUI, and nothing
        // else is done with the panel, so any setup must come from args or from the panel itself.
        var uic = new SUIContainer<T>(uiname, layer);
        StartCoroutine(ShowUI(uic, args));
    }
    /// <summary>
    /// ShowIns方法二参数为数据参数，三参数为场景Obj,本方法为消息提示Tip面板
    /// </summary>
    public ChatTip ShowIns<T>(string uiname, int layer, params object[] args) where T : SUIPanel
    {
        // The coroutine is started but not awaited. The ChatTip returned is whatever the
        // container's GetPanel yields at the moment of return.
        var uic = new SUIContainer<T>(uiname, layer);
        StartCoroutine(ShowUI(uic, args));
        var panel = uic.GetPanel<ChatTip>();
        return panel;
    }

    /// <summary>
    /// Opens a building panel from the given layout. The Show dispatcher always passes buildinfoui,
    /// with false for its ...InfoUI values and true for its ...LevelUpUI values.
    /// </summary>
    private void OpenBuildUI(string uiname, EmBuildType type, bool isupgrade)
    {
        StartCoroutine(WaitOpenBuildUI(uiname, type, isupgrade));
    }

    /// <summary>
    /// InitBuild runs only if a BuildPanel is found after ShowUI completes.
    /// </summary>
    private IEnumerator WaitOpenBuildUI(string uiname, EmBuildType type, bool isupgrade)
    {
        var uic = new SUIContainer<BuildPanel>(uiname, 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BuildPanel>();
        if (panel != null)
            panel.InitBuild(type, isupgrade);
    }

    #endregion

    /// <summary>
    /// UI按钮显示界面调用
    /// </summary>
    /// <param name="funcType"></param>
    public static void Show(EmMainUIBtnFuncType funcType)
    {
        // Static so button handlers can call it without a reference; it fetches the live manager
        // first. Each listed value opens a panel, loads a scene or shows a tip, and None does
        // nothing. A value with no case falls to the default and throws
        // ArgumentOutOfRangeException.
        var gameUIManager = AppRoot.GetInstance<GameUIManager>();
        switch (funcType)
        {
            case EmMainUIBtnFuncType.None:
                break;
            // Both bag values open the same panel with no arguments.
            case EmMainUIBtnFuncType.BagUI:
            case EmMainUIBtnFuncType.BagUIApd:
                gameUIManager.ShowInsUI<TownBagPanel>("bagui", 100);
                break;
            case EmMainUIBtnFuncType.HeroUI:
                gameUIManager.ShowInsUI<HeroListPanel>("HeroListui2", 100);
                break;
            case EmMainUIBtnFuncType.ShueishaUI:
                gameUIManager.ShowInsUI<ShueishaPanel>("jiyingsheui", 100);
                break;
            case EmMainUIBtnFuncType.RevengeUI:
                gameUIManager.ShowInsUI<RevengePanel>("revengeui", 100);
                break;
            // Scene cases skip the UI manager and call GameManager.LoadLevel with a scene name.
            case EmMainUIBtnFuncType.ToDefSecen:
                GameManager.LoadLevel("Game_Def");
                break;
            case EmMainUIBtnFuncType.StrenthUI:
                gameUIManager.ShowInsUI<StrenthPanel2>("strenthui2", 100);
                break;
            case EmMainUIBtnFuncType.FriendUI:
                gameUIManager.ShowInsUI<FriendFindPanel>("friendui", 100);
                break;
            case EmMainUIBtnFuncType.Daily:
                gameUIManager.ShowInsUI<StoryDialogPanel>("dailyui", 100);
                break;
            case EmMainUIBtnFuncType.MainUI:
                gameUIManager.ShowMainUI();
                break;
            case EmMainUIBtnFuncType.EmailUI:
                gameUIManager.ShowInsUI<EmailPanel>("emailui", 100);
                break;
            case EmMainUIBtnFuncType.SettingUI:
                gameUIManager.ShowInsUI<SettingPanle>("settings", 100);
                break;
            case EmMainUIBtnFuncType.BuyEngryUI:
                gameUIManager.ShowInsUI<BuyEngryUI>("BuyEngryUI", 100);
                break;
            case EmMainUIBtnFuncType.EventsOperators:
                gameUIManager.ShowInsUI<EventsOperators>("EventsOperatorsReward", 100);
                break;
            case EmMainUIBtnFuncType.SwitchTownAndMap:
                SwitchSceneAndMap();
                break;
            // PvP entry is gated at player level 11. At 11 or above it computes the search cost
            // and opens the cost confirmation through ShowWarRule. Below 11, the localized
            // NeedPlayerLevel text is formatted with 11 and shown as a floating word; a level-10
            // player gets only that word.
            case EmMainUIBtnFuncType.ToPvPScene:
                if (PlayerData.Lv >= 11)
                {
                    // m is the same manager as gameUIManager, fetched a second time.
                    var m = AppRoot.GetInstance<GameUIManager>();
                    PlayerCost pCost = CostGenHelp.GetPvPSearchCost();
                    m.ShowWarRule(pCost);
                }
                else
                {
                    string word = string.Format(LocalizationManager.GetShowWord("NeedPlayerLevel"), 11);
                    gameUIManager.ShowWord(word);
                }
                break;
            case EmMainUIBtnFuncType.BuildBarUI:
                gameUIManager.ShowInsUI<BarPanel>("barui", 100);
                break;
            case EmMainUIBtnFuncType.BuildCampUI://改制造师
                gameUIManager.ShowInsUI<BuildCampPanel>("buildcampui", 100);
                break;
            // Every build info and level-up case uses the buildinfoui layout; only the EmBuildType
            // and the upgrade flag differ between them.
            case EmMainUIBtnFuncType.BuildFoodMakerInfoUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.FoodMaker, false);
                break;
            case EmMainUIBtnFuncType.BuildCampInfoUI://改制造师
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Camp, false);
                break;
            case EmMainUIBtnFuncType.BuildCastalInfoUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Castle, false);
                break;
            case EmMainUIBtnFuncType.BuildGoldMakerInfoUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.GoldMaker, false);
                break;
            case EmMainUIBtnFuncType.BuildWallInfoUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Wall, false);
                break;
            case EmMainUIBtnFuncType.EmailInfoUi:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Mail, false);
                break;
            case EmMainUIBtnFuncType.BarInfoUi:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Bar, false);
                break;
            case EmMainUIBtnFuncType.LeagueInfoUi:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.League, false);
                break;
            case EmMainUIBtnFuncType.HuodongInfoUi:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Huodong, false);
                break;
            case EmMainUIBtnFuncType.ToMapScene:
                ToMapScene();
                break;
            case EmMainUIBtnFuncType.ShopUi:
                gameUIManager.ShowInsUI<ShopPanel>("shopui", 100);
                break;
            // Below level 20 a tip is shown and the method returns at once. At 20 or above the
            // team map opens, so a level-19 player sees only the tip.
            case EmMainUIBtnFuncType.SpecialBattle:
                if (PlayerData.Lv < 20)
                {
                    ShowTipWord("20级开放");
                    return;
                }
                gameUIManager.ShowTeamMapUI();
                break;
            case EmMainUIBtnFuncType.SpecialBattle2:
                GameManager.LoadLevel("Game_Burning");
                break;
            case EmMainUIBtnFuncType.SmeltUi:
                gameUIManager.ShowInsUI<SmeltPanel>("smeltui", 100);
                break;
            case EmMainUIBtnFuncType.RankingListUi:
                gameUIManager.ShowInsUI<RankingListPanel>("AllRankingListui", 100);
                break;
            case EmMainUIBtnFuncType.VipUi:
                gameUIManager.ShowInsUI<VipPanel>("VipUI", 100);
                break;
            case EmMainUIBtnFuncType.LeagueUi:
                gameUIManager.ShowInsUI<LeaguePanel>("LeagueUi", 100);
                break;
            case EmMainUIBtnFuncType.DialyBattle:
                gameUIManager.ShowInsUI<DayBattlePanel>("daybattleui", 100);
                break;
            case EmMainUIBtnFuncType.ChatUi:
                gameUIManager.ShowInsUI<ChatPanel>("chatui", 100);
                break;
            // CheckHeroCanCompound runs before BoolHeroPieceRed is read, so the flag reflects
            // current data. When it is set, the piece panel opens through ShowHeroPieceui with
            // MainUI and the id in CanCompouneHeroId. Otherwise the plain piece panel opens with
            // no hero.
            case EmMainUIBtnFuncType.HeroPieceUi:
                var redManager = AppRoot.GetInstance<RedPointManager>();
                redManager.CheckHeroCanCompound();
                if (redManager.BoolHeroPieceRed)
                {
                    gameUIManager.ShowHeroPieceui(EmMainUIBtnFuncType.MainUI, redManager.CanCompouneHeroId.ToString());
                }
                else
                {
                    gameUIManager.ShowInsUI<HeroPiecePanel>("HeroPieceui", 100);
                }
                break;
            case EmMainUIBtnFuncType.BuildCampLevelUpUI://改制造师
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Camp, true);
                break;
            case EmMainUIBtnFuncType.BuildCastalLevelUpUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Castle, true);
                break;
            case EmMainUIBtnFuncType.BuildFoodMakerLevelUpUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.FoodMaker, true);
                break;
            case EmMainUIBtnFuncType.BuildGoldMakerLevelUpUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.GoldMaker, true);
                break;
            case EmMainUIBtnFuncType.BuildWallLevelUpUI:
                gameUIManager.OpenBuildUI("buildinfoui", EmBuildType.Wall, true);
                break;
            // IsGoldMod is set before GetRefreshPriceZp and GetZPData run, so both calls see the
            // mode chosen here. The gold case passes 5 and the ingot case passes 6, each with
            // true.
            case EmMainUIBtnFuncType.ToTableGoldScene:
                var tb = AppRoot.GetInstance<TableManager>();
                tb.IsGoldMod = true;
                tb.GetRefreshPriceZp(5, true);
                tb.GetZPData();
                break;
            case EmMainUIBtnFuncType.ToTableIngotScene:
                var tb2 = AppRoot.GetInstance<TableManager>();
                tb2.IsGoldMod = false;
                tb2.GetRefreshPriceZp(6, true);
                tb2.GetZPData();
                break;
            case EmMainUIBtnFuncType.Lottery:
                gameUIManager.ShowInsUI<LotteryPanel>("Lotteryui", 100);
                break;
            case EmMainUIBtnFuncType.Notice:
                gameUIManager.ShowInsUI<NoticePanel>("Noticeui", 100);
                break;
            case EmMainUIBtnFuncType.Piece:
                gameUIManager.ShowInsUI<BattlePiece>("wujaingsuipian", 100);
                break;
            // Any enum value not listed above lands here, including a value added to
            // EmMainUIBtnFuncType without a matching case.
            default:
                throw new ArgumentOutOfRangeException("funcType");
        }
    }

    /// <summary>
    /// Clamps the stored area index to at least 1 before loading the map scene, so 0 or -1 becomes
    /// 1. It passes true as LoadLevel's second argument, which SwitchSceneAndMap does not.
    /// </summary>
    private static void ToMapScene()
    {
        if (LocalStoreData.SLevel.CurAreaMap <= 0)
            LocalStoreData.SLevel.CurAreaMap = 1;
        GameManager.LoadLevel("Game_MapS1", true);
    }

    /// <summary>
    /// Works as a toggle. In town it applies the same area clamp and loads the map scene; anywhere
    /// else it returns home through GameManager.EnterHome.
    /// </summary>
    private static void SwitchSceneAndMap()
    {
        if (GameManager.InTown)
        {
            if (LocalStoreData.SLevel.CurAreaMap <= 0)
                LocalStoreData.SLevel.CurAreaMap = 1;
            GameManager.LoadLevel("Game_MapS1");
        }
        else
        {
            GameManager.EnterHome();
        }
    }

    /// <summary>
    /// Loads the effect prefab through Loader, clones it under Root, and waits for the longer of
    /// mintime and the sprite animation's length. Length is frames divided by framesPerSecond plus
    /// Delay: 12 frames at 24 fps with a 0.5 delay gives 0.5 + 0.5 = 1.0 seconds. The float cast
    /// keeps 12 / 24 from truncating to 0. A missing prefab ends the coroutine with nothing shown.
    /// </summary>
    IEnumerator WaitShowEft(string eftname, Vector3 pos, Vector3 angle, float mintime = 0)
    {
        var loader = new Loader(eftname, EmResType.UIEft, 9999, String.Empty);
        yield return StartCoroutine(loader.Load());
        var prefab = loader.GetContent<GameObject>();
        if (prefab == null) yield break;
        var go = Object.Instantiate(prefab) as GameObject;
        float time = mintime;
        var ani = go.GetComponentInChildren<UISpriteAnimation>();
        if (ani != null)
        {
            time = ani.frames / (float)ani.framesPerSecond + ani.Delay;
        }
        // The parent is set before the local scale, position and angle, so those values apply in
        // Root's space rather than world space.
        go.transform.parent = Root.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
        go.transform.localEulerAngles = angle;
        // Without a UISpriteAnimation, time is still mintime. ShowEft passes 0, so in that case
        // the wait is zero seconds.
        time = Mathf.Max(mintime, time);
        yield return new WaitForSeconds(time);
    }

    public void ShowEft(string eftname, Vector3 pos)
    {
        ShowEft(eftname, pos, Vector3.zero);
    }

    public void ShowEft(string eftname, Vector3 pos, Vector3 angle)
    {
        StartCoroutine(WaitShowEft(eftname, pos, angle, 0));
    }

    /// <summary>
    /// Static entry for callers without a manager reference. The angle defaults to zero through
    /// ShowEft.
    /// </summary>
    public static void ShowUIEft(string eftname, Vector3 pos)
    {
        var ui = AppRoot.GetInstance<GameUIManager>();
          
        ui.ShowEft(eftname, pos);
    }


    public void ShowNetLoading()
    {
        StartCoroutine(WaitShowNetLoading());
    }

    /// <summary>
    /// Requests queue up: the loop waits until any earlier request has been cleared, then claims
    /// the flag. After one second the overlay is shown only if no hide arrived. For example, Show
    /// at 0 s and Hide at 0.4 s leave m_loading false at 1 s, so nothing appears. A hide that lands
    /// while the panel is loading is caught by the second check, which removes the new overlay.
    /// </summary>
    private IEnumerator WaitShowNetLoading()
    {
        while (m_loading) yield return 1;
        m_loading = true;
        yield return new WaitForSeconds(1f);
        if (!m_loading)
            yield break;
        var uic = new SUIContainer<NetLoadingUI>("netloadingui", 500);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        m_netloading = uic.UI;
        if (!m_loading)
        {
            HideNetLoading();
        }
    }

    /// <summary>
    /// The flag is cleared first so a pending WaitShowNetLoading sees the hide even before any
    /// overlay exists. The destroy runs only when an overlay object was stored.
    /// </summary>
    public void HideNetLoading()
    {
        m_loading = false;
        if(m_netloading!=null)
            Destroy(m_netloading);
    }

    /// <summary>
    /// The text begins with Exception and a colon, so ShowError takes its exception branch. The
    /// part after the colon becomes the dialog text, confirming leads to BadError, and state is
    /// passed as the real message.
    /// </summary>
    public void ShowException(string state)
    {
         ShowError("Exception:网络异常，请重试", LogType.Exception, state, String.Empty);
    }

    /// <summary>
    /// Messages over 1000 characters are cut to their first 1000 before being split on colons and
    /// newlines. A NetError message carries an ErrorMsg name after its first colon. That name
    /// serves both as a key into the localized error table and as the enum value checked by IsBad.
    /// Any first segment containing Exception is treated as fatal, and other messages produce no UI
    /// here.
    /// </summary>
    public override void ShowError(string str, LogType type, string realmsg, string trace)
    {
        bool bad = false;
        if (str.Length > 1000)
            str = str.Substring(0, 1000);
        string[] strs = str.Split(new char[] { ':', '\n' });
        if (strs[0] == "NetError")
        {
            Debug.Log("NetError is "+strs[1]);
            var localization = AppRoot.GetInstance<LocalizationManager>();
            // str is replaced by the localized table entry, so the player sees that text rather
            // than the raw code name.
            str = localization.ErrorData.Get(strs[1]);
            var error = (ErrorMsg)Enum.Parse(typeof(ErrorMsg), strs[1]);
            // For example, NetError:ServerError_Token parses to a code IsBad lists, so the player
            // gets a confirm dialog whose yes action returns to login. A code not listed is shown
            // only as a floating word.
            if (IsBad(error))
            {
                bad = true;
            }
            if (bad)
            {
                SavaErrorToFile(realmsg + "\n" + trace);
                ShowConfirm(str, BadError);
            }
            else
                ShowWord(str);
        }
        else if (strs[0].Contains("Exception"))
        {
            // Segments after the first are joined with no separator, so the colons and newlines
            // removed by Split are lost. SocketException:timed out:retry becomes the text timed
            // outretry.
            str = string.Empty;
            for (int i = 1; i < strs.Length; i++)
            {
                str += strs[i];
            }
           
            SavaErrorToFile(realmsg + "\n" + trace);

            ShowConfirm(str, BadError);
        }
    }

    private void SavaErrorToFile(string msg)
    {
    }

    /// <summary>
    /// Returns true only for the listed server codes, which the caller treats as fatal. Every other
    /// ErrorMsg value returns false and is shown as a floating word instead.
    /// </summary>
    private bool IsBad(ErrorMsg error)
    {
        switch (error)
        {
            case ErrorMsg.ServerError_NoUser:
            case ErrorMsg.ServerError_Token:
            case ErrorMsg.ServerError_UnLogin:
            case ErrorMsg.ServerError_ArgsInvalid:
            case ErrorMsg.ServerError_ArgsNotEnough:
            case ErrorMsg.ServerError_NoCFunc:
            case ErrorMsg.ServerError_NoApi:
            case ErrorMsg.ServerError_BattleSecurityKeyError:
            case ErrorMsg.ServerError_BattleSecurityTimeError:
            case ErrorMsg.ServerError_ApiToMany:
            return true;
        

            default:
                return false;
        }
    }

    /// <summary>
    /// Yes action for fatal error dialogs. It passes false to GameManager.GotoLogin.
    /// </summary>
    public void BadError()
    {
        var gm = AppRoot.GetInstance<GameManager>();
        gm.GotoLogin(false);
    }

    #region 购买体力
    /// <summary>
    /// bo defaults to false and reaches BuyEngryUI.Show unchanged once the tip dialog is up.
    /// </summary>
    public void ShowBuyEnergyui(bool bo = false)
    {
        StartCoroutine(WaitShowBuyEnergyui(bo));
    }
    private IEnumerator WaitShowBuyEnergyui(bool bo = false)
    {
        var uic = new SUIContainer<BuyEngryUI>("BuyEngryUI", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<BuyEngryUI>();
        msgpanel.Show(bo);
    }

    #endregion

    #region 领取线上奖励

    public void ShowLineRewardui()
    {
        StartCoroutine(WaitShowLineRewardui());
    }

    /// <summary>
    /// Only opens the panel; no data is passed to it.
    /// </summary>
    private IEnumerator WaitShowLineRewardui()
    {
        var uic = new SUIContainer<LineReward>("LineRewardui", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
    }

    #endregion

    #region 七日签到
    /// <summary>
    /// The server response goes to the panel's Show once the tip dialog has loaded.
    /// </summary>
    public void ShowSevenSignui(SevenSignRes obj)
    {
        StartCoroutine(WaitShowSevenSignui(obj));
    }

    private IEnumerator WaitShowSevenSignui(SevenSignRes obj)
    {
        var uic = new SUIContainer<SignForAWeek>("SignForSevenDays", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<SignForAWeek>();
        msgpanel.Show(obj);
    }
    #endregion
    #region 累积签到
    public void ShowLeijisign(BussinessInfoRes obj)
    {
        StartCoroutine(WaitShowLeijisignui(obj));
    }
    private IEnumerator WaitShowLeijisignui(BussinessInfoRes obj)
    {
        var uic = new SUIContainer<SignAccumulateManager>("SignAccumulate", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<SignAccumulateManager>();
        msgpanel.Show(obj);
    }
    #endregion
    #region 公告UI
    /// <summary>
    /// The dispatcher's Notice case opens the same Noticeui layout without data. This path delivers
    /// obj through OnGetNoticeRes.
    /// </summary>
    public void ShowNoticeui(NoticeRes obj)
    {
        StartCoroutine(WaitShowNoticeui(obj));
    }
    private IEnumerator WaitShowNoticeui(NoticeRes obj)
    {
        var uic = new SUIContainer<NoticePanel>("Noticeui", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<NoticePanel>();
        msgpanel.OnGetNoticeRes(obj);
    }
    #endregion 

    #region 英雄碎片
    /// <summary>
    /// ft and heroId go to HeroPiecePanel.ShowInfo. The dispatcher's HeroPieceUi case calls this
    /// with MainUI and the id of a hero that can be compounded.
    /// </summary>
    public void ShowHeroPieceui(EmMainUIBtnFuncType ft, string heroId)
    {
        StartCoroutine(WaitShowHeroPieceui(ft, heroId));
    }
    private IEnumerator WaitShowHeroPieceui(EmMainUIBtnFuncType ft, string heroId)
    {
        var uic = new SUIContainer<HeroPiecePanel>("HeroPieceui", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<HeroPiecePanel>();
        msgpanel.ShowInfo(ft, heroId);
    }

    #region 显示英雄碎片获得界面
    /// <summary>
    /// Opens the ShowGetHeroPiece layout with 300, rather than the 100 used by the HeroPieceui
    /// layout, and passes heroId to the panel's Show.
    /// </summary>
    public void ShowGetHeroPieceui(string heroId)
    {
        StartCoroutine(WaitShowGetHeroPieceui(heroId));
    }
    private IEnumerator WaitShowGetHeroPieceui(string heroId)
    {
        var uic = new SUIContainer<HeroPiecePanel>("ShowGetHeroPiece", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<GetHeroPiece>();
        msgpanel.Show(heroId);
    }
    #endregion

    #region 英雄经验升级

    /// <summary>
    /// Opens the hero list layout and passes bindex and addExp to ShowInfo. ShowHeroUIAgain opens
    /// the same layout but calls Show(num) instead.
    /// </summary>
    public void ShowHeroList_Expui(int bindex, int addExp)
    {
        StartCoroutine(WaitShowHeroList_Expui(bindex, addExp));
    }

    private IEnumerator WaitShowHeroList_Expui(int bindex, int addExp)
    {
        var uic = new SUIContainer<HeroListPanel>("HeroListui2", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<HeroListPanel>();
        msgpanel.ShowInfo(bindex, addExp);
    }

    #endregion

    public void ShowHeroUpStarDesTip(SerData.HeroRes obj)
    {
        StartCoroutine(WaitShowHeroUpStarDesTip(obj));
    }

    private IEnumerator WaitShowHeroUpStarDesTip(SerData.HeroRes obj)
    {
        var uic = new SUIContainer<HeroUpStarPanel>("UpStarDesUi", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<HeroUpStarPanel>();
        propui.Show(obj);
    }

    /// <summary>
    /// The six stat values arrive already formatted as strings and are forwarded to
    /// HeroUpgrandUI.Show in the same order.
    /// </summary>
    public void ShowHeroUpgrandDesTip(SerData.HeroRes obj, string atk, string def, string hp, string hit, string dge, string crt)
    {
        StartCoroutine(WaitShowHeroUpgrandDesTip(obj, atk, def, hp, hit, dge, crt));
    }

    private IEnumerator WaitShowHeroUpgrandDesTip(SerData.HeroRes obj, string atk, string def, string hp, string hit, string dge, string crt)
    {
        var uic = new SUIContainer<HeroUpgrandUI>("UpGrade", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<HeroUpgrandUI>();
        propui.Show(obj, atk, def, hp, hit, dge, crt);
    }

    /// <summary>
    /// Tip-style dialog that receives the IItemGetable object as-is once loaded.
    /// </summary>
    public void ShowManyItem(IItemGetable obj)
    {
        StartCoroutine(WaitShowManyItem(obj));
    }

    private IEnumerator WaitShowManyItem(IItemGetable obj)
    {
        var uic = new SUIContainer<GetManyItem>("GetManyItem", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<GetManyItem>();
        propui.Show(obj);
    }

    public void ShowHeroUIAgain(int num)
    {
        StartCoroutine(WaitShowHeroUIAgain(num));
    }

    private IEnumerator WaitShowHeroUIAgain(int num)
    {
        var uic = new SUIContainer<HeroListPanel>("HeroListui2", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var propui = uic.GetPanel<HeroListPanel>();
        propui.Show(num);

    }
    #endregion


    #region 技能提示面板
    /// <summary>
    /// Both overloads use the skillTipui layout. One describes a skill from a hero and a skill
    /// index, the other from a config entry and a level. onYes and onNo default to null and are
    /// passed through unchanged.
    /// </summary>
    public void ShowSkillTip(RedHeroData heroData, int skillNum, Action onYes = null, Action onNo = null)
    {
        StartCoroutine(WaitShowSkillTip(heroData, skillNum, onYes, onNo));
    }

    private IEnumerator WaitShowSkillTip(RedHeroData heroData, int skillNum, Action onYes, Action onNo)
    {
        var uic = new SUIContainer<SkillTipPanel>("skillTipui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<SkillTipPanel>();
        msgpanel.Show(heroData, skillNum, onYes, onNo);
    }

    public void ShowSkillTip(SkillConfigItem cfg, int skilllv, Action onYes = null, Action onNo = null)
    {
        StartCoroutine(WaitShowSkillTip(cfg, skilllv, onYes, onNo));
    }
    private IEnumerator WaitShowSkillTip(SkillConfigItem cfg, int skilllv, Action onYes, Action onNo)
    {
        var uic = new SUIContainer<SkillTipPanel>("skillTipui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<SkillTipPanel>();
        msgpanel.Show(cfg, skilllv, onYes, onNo);
    }
    #endregion


    #region 布阵界面
    /// <summary>
    /// isdaily, action and gkId default to false, null and 0. This path uses ShowUI rather than
    /// ShowInsTipDialog, then passes all five values to HeroIntoBattlePanel.Show.
    /// </summary>
    public void ShowTeamUI(MapHardConfigItem mhci, string blevel, bool isdaily = false, Func<RedHeroData, bool> action = null, int gkId = 0)
    {
        StartCoroutine(WaitShowTeamUI(mhci, blevel, isdaily, action, gkId));
    }

    private IEnumerator WaitShowTeamUI(MapHardConfigItem mhci, string blevel, bool isdaily, Func<RedHeroData, bool> action, int gkId = 0)
    {
        var uic = new SUIContainer<HeroIntoBattlePanel>("teamui", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<HeroIntoBattlePanel>();
        panel.Show(mhci, blevel, isdaily, action, gkId);
    }
    #endregion
    #region 关卡入口地图
    /// <summary>
    /// The dispatcher's SpecialBattle case reaches this only at player level 20 or above.
    /// </summary>
    public void ShowTeamMapUI()
    {
        StartCoroutine(WaitShowTeamMapUI());
    }

    private IEnumerator WaitShowTeamMapUI()
    {
        var uic = new SUIContainer<TeamMapPanel>("teamMapui", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<TeamMapPanel>();
        panel.Show();
    }

    #endregion

    #region 聊天对象信息面板
    /// <summary>
    /// The six values, including the GameObject that sent the request, go to ChatTip.Show after the
    /// tip dialog loads.
    /// </summary>
    public void ShowChatTip(string lv, string uname, string juntuan, string imgName, string uid, GameObject sendObj)
    {
        StartCoroutine(WaitShowChatTip(lv, uname, juntuan, imgName, uid, sendObj));
    }

    private IEnumerator WaitShowChatTip(string lv, string uname, string juntuan, string imgName, string uid, GameObject sendObj)
    {
        var uic = new SUIContainer<ChatTip>("chatTip", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var chatTip = uic.GetPanel<ChatTip>();
        chatTip.Show(lv, uname, juntuan, imgName, uid, sendObj);
    }
    #endregion
    
    /// <summary>
    /// Opens the one-click panel with its Show flag fixed to false.
    /// </summary>
    public void ShowOneClickSoldierui()
    {
        StartCoroutine(WaitShowOneClickSoldierui());
    }

    private IEnumerator WaitShowOneClickSoldierui()
    {
        var uic = new SUIContainer<OneClickPanel>("OneClickSoldierui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<OneClickPanel>();
        msgpanel.Show(false);   //古风UI里修改为顶部进入之后隐藏左部
    }

    #region 地图上面的宝箱面板
    /// <summary>
    /// Passes the star config, the claimable flag, the owning MapUI and st to MapPricePanel.Show.
    /// </summary>
    public void ShowMapPriceUI(MapStarConfigItem msci, bool isCanGet, MapUI map, int st)
    {
        StartCoroutine(WaitShowMapPriceUI(msci, isCanGet, map, st));
    }

    private IEnumerator WaitShowMapPriceUI(MapStarConfigItem msci, bool isCanGet, MapUI map, int st)
    {
        var uic = new SUIContainer<MapPricePanel>("mapBoxGetUI", 100);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var mppanel = uic.GetPanel<MapPricePanel>();
        mppanel.Show(msci, isCanGet, map, st);
    }
    #endregion

    #region ConfirmUi
    /// <summary>
    /// icon and des default to empty strings and count to 0; all six values reach
    /// CfmGetPropPanel.Show.
    /// </summary>
    public void ShowGetPropPanel(IProp prop, Action onYes = null, Action onNo = null,
                                string icon = "", string des = "", int count = 0)
    {
        StartCoroutine(WaitShowGetPropPanel(prop, onYes, onNo,icon,des, count));
    }

    private IEnumerator WaitShowGetPropPanel(IProp prop, Action onYes, Action onNo,
                                            string icon = "", string des = "", int count = 0)
    {
        var uic = new SUIContainer<CfmGetPropPanel>("cfmgetpropui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<CfmGetPropPanel>();
        msgpanel.Show(prop, onYes, onNo,icon,des, count);
    }

    /// <summary>
    /// General yes/no dialog. ShowError uses it for fatal errors, with BadError as onYes and no
    /// onNo.
    /// </summary>
    public void ShowConfirm(string msg, Action onYes = null, Action onNo = null)
    {
        StartCoroutine(WaitShowConfirm(msg, onYes, onNo));
    }

    private IEnumerator WaitShowConfirm(string msg, Action onYes, Action onNo)
    {
        var uic = new SUIContainer<ConfirmPanel>("confirmui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<ConfirmPanel>();
        msgpanel.Show(msg, onYes, onNo);
    }
    //输入前确认界面, 泛型保留入口.. 以后制作更多的输入框
    public void ShowInputConfirm<T>(string uiname,Action<string> onYes, Action onNo) where T : InputPanelBase
    {
        StartCoroutine(WaitShowInputConfirm<T>(uiname, onYes, onNo));
    }

    /// <summary>
    /// T chooses the input layout type loaded from uiname. After the dialog loads, onYes and onNo
    /// are attached with Bind; onYes takes a string argument.
    /// </summary>
    public IEnumerator WaitShowInputConfirm<T>(string uiname,Action<string> onYes, Action onNo) where T : InputPanelBase
    {
        var uic = new SUIContainer<T>(uiname, 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<T>();
        msgpanel.Bind(onYes, onNo);
    }

    /// <summary>
    /// The dictionary and both callbacks go unchanged to ConfirmOneClickBuy.Show.
    /// </summary>
    public void ShowConfirmOneClickBuy(Dictionary<string, string> dic, Action onYes = null, Action onNo = null)
    {
        StartCoroutine(WaitShowConfirmOneClickBuy(dic, onYes, onNo));
    }

   
   
    private IEnumerator WaitShowConfirmOneClickBuy(Dictionary<string, string> dic, Action onYes, Action onNo)
    {
        var uic = new SUIContainer<ConfirmOneClickBuy>("confirmui_OneClickBuy", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<ConfirmOneClickBuy>();
        msgpanel.Show(dic, onYes, onNo);
    }

    /// <summary>
    /// Loads the barwin layout and sets it up as a BarWinUIPanel through SetImg with genID, obj,
    /// heroId and sendObj.
    /// </summary>
    public void ShowGetHeroPanel(string genID, GameObject obj = null, int heroId = 0, GameObject sendObj = null)
    {
        StartCoroutine(WaitShowGetHeroConfirm(genID, obj, heroId, sendObj));
    }

    private IEnumerator WaitShowGetHeroConfirm(string genID, GameObject obj, int heroId = 0, GameObject sendObj = null)
    {
        var uic = new SUIContainer<ConfirmPanel>("barwin", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var barPanel = uic.GetPanel<BarWinUIPanel>();
        barPanel.SetImg(genID, obj, heroId,sendObj);
    }

    #region 副本奖励
    /// <summary>
    /// Forwards the reward response, the pre-battle data, the experience gained and the calling
    /// MapPassUI to MultyAtkRewardPanel.Show.
    /// </summary>
    public void ShowMultyAtkRewardPanel(SerData.BattleRewardRes res, RewardOldData olddata, int addexp, MapPassUI mUI)
    {
        StartCoroutine(WaitShowMultyAtkRewardPanel(res, olddata, addexp, mUI));
    }
    private IEnumerator WaitShowMultyAtkRewardPanel(SerData.BattleRewardRes res, RewardOldData olddata, int addexp, MapPassUI mUI)
    {
        var uic = new SUIContainer<MultyAtkRewardPanel>("multyatkui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var msgpanel = uic.GetPanel<MultyAtkRewardPanel>();
        msgpanel.Show(res, olddata, addexp, mUI);
    }

    #endregion

    public static void DoNothing()
    {
        /* doing nothing but for resharp  */
    }

    /// <summary>
    /// Loads the employroleui layout and hands the EmployUI to EmployRoleUI.SetEui.
    /// </summary>
    public void ShowHeroList(EmployUI eui)
    {
        StartCoroutine(WaitShowHeroList(eui));
    }

    private IEnumerator WaitShowHeroList(EmployUI eui)
    {
        var uic = new SUIContainer<ConfirmPanel>("employroleui", 300);
        yield return StartCoroutine(ShowInsTipDialog(uic));
        var erui = uic.GetPanel<EmployRoleUI>();
        erui.SetEui(eui);
    }

    #endregion

    #region 战斗交换位置
    public void ShowBattleChange(string money, List<RedHeroData> heros)
    {
        StartCoroutine(WaiteShowBattleChange(money, heros));
    }

    /// <summary>
    /// Yields one frame after Show before finishing, so a coroutine yielding on this resumes one
    /// frame after the panel is set up.
    /// </summary>
    public IEnumerator WaiteShowBattleChange(string money, List<RedHeroData> heros)
    {
        var uic = new SUIContainer<BattleUIChange>("Change", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BattleUIChange>();
        panel.Show(money, heros);
        yield return 1;
    }

    #endregion

    /// <summary>
    /// panel.Show receives role, data and obj, and is skipped when no LevelUpPanel is found after
    /// ShowUI.
    /// </summary>
    private IEnumerator WaitShowLevelUpUI(float time, RoleData role, LevelUpData data, GameObject obj, bool isDef = true)
    {
        var uic = new SUIContainer<LevelUpPanel>("levelupui", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<LevelUpPanel>();
        if (panel != null)
        {
            panel.Show(role, data, obj);
        }
    }

    public void ShowLevelUpUI(float time, RoleData role, LevelUpData curlv, GameObject obj = null, bool isDef = true)
    {
        StartCoroutine(WaitShowLevelUpUI(time, role, curlv, obj, isDef));
    }


    #region 部落争霸
    #region 部落争霸NodeUI
    /// <summary>
    /// redHeros is applied through SetHeros after Show rather than passed to Show.
    /// </summary>
    public void ShowBCNodeUI(string nodeID, List<RedHeroData> redHeros, string bname, string juntuan, string power, int role, string uid, GameObject sendObj) 
    {
        StartCoroutine(WaitShowBCNodeUI(nodeID,redHeros,bname,juntuan, power, role, uid, sendObj));
    }

    private IEnumerator WaitShowBCNodeUI(string nodeID, List<RedHeroData> redHeros, string bname, string juntuan, string power, int role, string uid, GameObject sendObj) 
    {
        var uic = new SUIContainer<BcNodeUI>("bcinfoui", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BcNodeUI>();
        panel.Show(nodeID, bname, juntuan,power, role, uid, sendObj);
        panel.SetHeros(redHeros);
    }

    #endregion


    #region 部落争霸布阵
    public void ShowBCTeamUI(BurningBattleInfo bbi, GameObject obj)
    {
        StartCoroutine(WaitShowBCNodeUI(bbi, obj));
    }

    /// <summary>
    /// Shares the WaitShowBCNodeUI name with the node overload above but opens the bcteammapui
    /// layout with BcTeamMapPanel.
    /// </summary>
    private IEnumerator WaitShowBCNodeUI(BurningBattleInfo bbi, GameObject obj)
    {
        var uic = new SUIContainer<BcTeamMapPanel>("bcteammapui", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BcTeamMapPanel>();
        panel.Show(bbi, obj);
    }
    #endregion

    #region 部落争霸规则
    /// <summary>
    /// Opens the rule layout and only activates the panel's BG object; nothing else is configured.
    /// </summary>
    private IEnumerator WaitShowBruningRule()
    {
        var uic = new SUIContainer<Rulecontrl>("rule", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<Rulecontrl>();
        panel.BG.SetActive(true);
    }

    public void ShowBruningRule()
    {
        StartCoroutine(WaitShowBruningRule());
    }
    #endregion

    #region 部落争霸战斗面板
    /// <summary>
    /// Three ShowPlunder overloads share the plunder layout and PlunderControl. They differ only in
    /// which ShowData overload receives the data: stage fields here, a revenge record, or a PvP
    /// search result with its type.
    /// </summary>
    public void ShowPlunder(string id, string star, string bgName, int energy, string mapid, int besttime, bool dialybattle = false)
    {
        StartCoroutine(WaitShowPlunder(id, star, bgName, energy, mapid, besttime, dialybattle));
    }

    private IEnumerator WaitShowPlunder(string id, string star, string bgName, int energy, string mapid, int besttime, bool dialybattle = false)
    {
        var uic = new SUIContainer<PlunderControl>("plunder", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<PlunderControl>();
        panel.ShowData(id, star, bgName, energy, mapid, besttime, dialybattle);
    }

    #endregion

    #endregion

    #region 掠夺战斗面板
    public void ShowPlunder(LogRevenge hateData)
    {
        StartCoroutine(WaitShowPlunder(hateData));
    }

    public void ShowPlunder(PvPSearchRes res, EmPVPType pvpType, GameObject backgo = null)
    {
        StartCoroutine(WaitShowPlunder(res, pvpType, backgo));
    }

    private IEnumerator WaitShowPlunder(LogRevenge hateData)
    {
        var uic = new SUIContainer<PlunderControl>("plunder", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<PlunderControl>();
        panel.ShowData(hateData);
    }

    private IEnumerator WaitShowPlunder(PvPSearchRes res, EmPVPType pvpType, GameObject backgo = null)
    {
        var uic = new SUIContainer<PlunderControl>("plunder", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<PlunderControl>();
        panel.ShowData(res, pvpType, backgo);
        
    }

    #endregion
    #region 掠夺战斗入口确认
    public void ShowWarRule(PlayerCost cost, Action onYes = null)
    {
        StartCoroutine(WaitShowWarRule(cost, onYes));
    }

    /// <summary>
    /// Public so callers can yield on it. Once the war layout loads, the cost is shown through
    /// CfmCostPanel.Show.
    /// </summary>
    public IEnumerator WaitShowWarRule(PlayerCost cost, Action onYes = null)
    {
        var uic = new SUIContainer<CfmCostPanel>("war", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<CfmCostPanel>();
        panel.Show(cost);
        yield return 0.5;
        
    }

    #endregion

    #region 出战提示面板
    public void ShowRestartUI(string count)
    {
        StartCoroutine(WaitShowRestartUI(count));
    }

    /// <summary>
    /// Same shape as WaitShowWarRule, using the ChuZhan layout and BcWarUI.Show(count).
    /// </summary>
    public IEnumerator WaitShowRestartUI(string count)
    {
        var uic = new SUIContainer<BcWarUI>("ChuZhan", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BcWarUI>();
        panel.Show(count);
        yield return 0.5;
    }
    #endregion

    #region 部落争霸关卡场景入口
    public void ShowBCMap()
    {
        StartCoroutine(WaitShowBCMap());
    }

    public IEnumerator WaitShowBCMap()
    {
        var uic = new SUIContainer<BruningUIPanel>("burning", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BruningUIPanel>();
        panel.Show();

    }
    #endregion

    #region 伏击

    /// <summary>
    /// Nine result values are passed straight to shengjie.Show in the same order.
    /// </summary>
    public void ShowtLueduo(int honoer, int newmoney, int money,string name,string nexguanjie, string oldxiaoguanjie, string newxiaoguanjie, string guanjieImg, string newguanjieImg)
    {
        StartCoroutine(WaitShowLueduo(honoer, newmoney, money, name, nexguanjie, oldxiaoguanjie, newxiaoguanjie, guanjieImg, newguanjieImg));
    }

    private IEnumerator WaitShowLueduo(int honoer, int newmoney, int money, string name, string nexguanjie, string oldxiaoguanjie, string newxiaoguanjie, string guanjieImg, string newguanjieImg)
    {
        var uic = new SUIContainer<shengjie>("lueduoshengjie", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<shengjie>();
        panel.Show(honoer, newmoney, money, name, nexguanjie, oldxiaoguanjie, newxiaoguanjie, guanjieImg, newguanjieImg);
    }

    #endregion

    #region 黑市

    /// <summary>
    /// ShowStage is the coroutine callers can yield on and ShowStageWait is the fire-and-forget
    /// wrapper. This reverses the Show and WaitShow naming used elsewhere in this class. The
    /// panel's bg object is activated once loaded.
    /// </summary>
    public IEnumerator ShowStage()
    {
        var uic = new SUIContainer<Stagecontrl>("stage", 100);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<Stagecontrl>();
        panel.bg.SetActive(true);
    }

    public void ShowStageWait()
    {
        StartCoroutine(ShowStage());
    }

    #endregion

    #region 战斗中的遮罩效果

    public void ShowBattleMask()
    {
        StartCoroutine(WaitShowBattleMask());
    }

    /// <summary>
    /// Opens the mask layout with no data.
    /// </summary>
    private IEnumerator WaitShowBattleMask()
    {
        var uic = new SUIContainer<BattleMaskUIPanel>("battlemaskui", 300);
        yield return StartCoroutine(ShowUI(uic));
    }

    #endregion

    #region 顶部闪淡的提示

    /// <summary>
    /// Static shortcut used by the SpecialBattle level gate. It shows msg with ShowWord's default
    /// green colour and positions.
    /// </summary>
    public static void ShowTipWord(string msg)
    {
        var guiMgr = AppRoot.GetInstance<GameUIManager>();
        guiMgr.ShowWord(msg);
    }

    #endregion

    #region 战斗预览面板
    public void ShowBattleYulan(string name)
    {
        StartCoroutine(WaitShowBattleYulan(name));
    }

    public IEnumerator WaitShowBattleYulan(string name)
    {
        var uic = new SUIContainer<BattleYulan>("yulan", 300);
        yield return StartCoroutine(ShowUI(uic));
        var gui = uic.GetPanel<BattleYulan>();
        gui.Show(name);
    }
   #endregion

    #region 部落争霸开启的宝箱

    public void ShowBcBox(GameObject obj)
    {
        StartCoroutine(WaitShowBcBox(obj));
    }

    public IEnumerator WaitShowBcBox(GameObject obj)
    {
        var uic = new SUIContainer<BoxContrl>("bcboxui", 300);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<BoxContrl>();
        panel.Show(obj);
    }

    #endregion

    #region 战斗奖励面板
    /// <summary>
    /// Chooses rewardwinui or rewardlostui from battle.IsWin. It then passes the win flag, the
    /// response, the battle and the pre-battle role data to BattleRewardPanel.Show. ShowUI is
    /// reached through the AppRoot instance rather than this.
    /// </summary>
    public IEnumerator ShowReport(BattleField battle, BattleRewardRes res, RewardOldData oldrole)
    {
        var iswin = battle.IsWin;
        var suim = AppRoot.GetInstance<GameUIManager>();

        var ui = iswin ? "rewardwinui" : "rewardlostui";
        var uic = new SUIContainer<BattleRewardPanel>(ui, 100);
        yield return StartCoroutine(suim.ShowUI(uic));
        var panel = uic.GetPanel<BattleRewardPanel>();
        panel.Show(iswin,res, battle, oldrole);
    }

    /// <summary>
    /// Uses the same win/lose layout choice as ShowReport, then calls PlayBurningWinAnim with the
    /// battle instead of Show.
    /// </summary>
    public IEnumerator ShowSpecialReport(BattleField battle, SpecialRewardRes data = null)
    {
        var iswin = battle.IsWin;
        var suim = AppRoot.GetInstance<GameUIManager>();

        var ui = iswin ? "rewardwinui" : "rewardlostui";
        var uic = new SUIContainer<BattleRewardPanel>(ui, 100);
        yield return StartCoroutine(suim.ShowUI(uic));
        var panel = uic.GetPanel<BattleRewardPanel>();
        panel.PlayBurningWinAnim(battle);
    }

    /// <summary>
    /// Uses the lueduo layout with 300 for either result. The win flag goes to BattlePvPPanel.Show
    /// instead of selecting the layout.
    /// </summary>
    public IEnumerator ShowPvPReport(BattleField battle, BattleRewardRes data, RewardOldData oldrole)
    {
        var iswin = battle.IsWin;
        var suim = AppRoot.GetInstance<GameUIManager>();

        var ui = "lueduo";
        var uic = new SUIContainer<BattlePvPPanel>(ui, 300);
        yield return StartCoroutine(suim.ShowUI(uic));
        var panel = uic.GetPanel<BattlePvPPanel>();
        panel.Show(iswin,data, battle, oldrole);
    }

    #endregion


    #region 新手引导

    /// <summary>
    /// Static entry point that opens the guide layout on the live manager with 400, a value no
    /// other panel here uses.
    /// </summary>
    public static void AddGuidePanel()
    {
        var ui = AppRoot.GetInstance<GameUIManager>();
        ui.ShowGuidePanel();
    }

    private void ShowGuidePanel()
    {
        StartCoroutine(WaitShowGuidePanel());
    }

    private IEnumerator WaitShowGuidePanel()
    {
        var uic = new SUIContainer<GuidePanel>("guideui", 400);
        yield return StartCoroutine(ShowUI(uic));
    }

    #endregion

    #region 软引导
    /// <summary>
    /// 锚定位置 0.左上角 1右上角 2左下角 3右下角 4中心
    /// </summary>
    /// <param name="name"></param>
    /// <param name="str"></param>
    /// <param name="m_parent"></param>
    /// <param name="localPos"></param>
    /// <param name="layer"></param>
    /// <param name="num"></param>
    /// <param name="fangxiang"></param>
    /// <param name="maodian"></param>
    public void ShowSoftBootPanel2(string name, string str,Transform m_parent, List<float> localPos, string layer, int num, string fangxiang = "up", int maodian = 0)
    {
        // Forwards all eight values to SoftBootPanel.Show2 after the softBootui2 layout loads.
        // fangxiang defaults to up and maodian to 0.
        StartCoroutine(WaitShowSoftBootPanel2(name, str, m_parent, localPos, layer, num, fangxiang, maodian));
    }

    private IEnumerator WaitShowSoftBootPanel2(string name, string str, Transform m_parent, List<float> localPos, string layer, int num, string fangxiang = "up", int maodian = 0)
    {
        var uic = new SUIContainer<SoftBootPanel>("softBootui2", 390);
        yield return StartCoroutine(ShowUI(uic));
        var panel = uic.GetPanel<SoftBootPanel>();
        panel.Show2(name, str,m_parent,localPos, layer, num, fangxiang, maodian);
    }
    #endregion
}
