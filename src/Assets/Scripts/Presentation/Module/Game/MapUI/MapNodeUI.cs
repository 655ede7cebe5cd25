/*
 * Drives one clickable node on a level map. ShowUI shows a frame, the hero icon and a name read
 * from the MapHardConfigItem whose key is this GameObject's name, so the node must be named after
 * a level ID that int.Parse can read. The SetStarCount overloads record the star count and attack
 * count, and the three-argument one also shows a star. A click, once CacheData has loaded and the
 * parent carries a MapField, opens a MapPassUI popup. The node passes itself to that popup, which
 * reads and raises attCount when it sweeps. PlayStarEff plays the star award animation and then
 * asks the parent MapField to play its down animation.
 */
using System; using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityObject = UnityEngine.Object; public class MapNodeUI : MonoBehaviour {

    public GameObject StarBG;

    public GameObject[] StarObjs;

    public GameObject[] FrameObjs;

    public UISprite HeroImg;

    public GameObject[] StarAnimObjs;

    public MoveEffStar[] MoveStars;

    public Animation FrameAnim;

    public GameObject Effect;

    public GameObject Arrow;

    public UISprite TownSp;

    public GameObject TuituEff;

    /// <summary>
    /// Set only by the three-argument SetStarCount; once above zero it lets later calls toggle
    /// StarBG with isShow.
    /// </summary>
    private int m_starCount;
    /// <summary>
    /// The star count handed to MapPassUI.SetStarCount when the popup opens.
    /// </summary>
    private int starCount;

    /// <summary>
    /// Attacks already used; the popup shows PassCount minus this as the remaining attempts, and
    /// each sweep adds one.
    /// </summary>
    public int attCount;

    public UILabel Name;

    /// <summary>
    /// Flips on every OnPress, so scaling stays right only while calls alternate press and release.
    /// </summary>
    private bool isPushDown = true;

    /// <summary>
    /// 设置地图星级数量
    /// </summary>
    /// <param name="num"></param>
    public void SetStarCount(int acount, int num)
    {
        // Records the counts without touching any visuals.
        attCount = acount;
        starCount = num;
    }


    /// <summary>
    /// 显示节点UI
    /// </summary>
    /// <param name="frameType"></param>
    /// <param name="icon"></param>
    public void ShowUI(int frameType, string icon)
    {
        // Frame indices 0 to 2 are valid; other values show no frame, and frames shown before are
        // never hidden here.
        if (frameType >= 0 && frameType < 3)
        {
            FrameObjs[frameType].SetActive(true);
        }
        HeroImg.spriteName = icon;
        gameObject.SetActive(true);

        HeroImg.MakePixelPerfect();
        MapHardConfigItem mapItem = ConfigManager.GetConfig<MapHardConfigItem>(this.name);
        Name.text = mapItem.Name;
    }

    /// <summary>
    /// 设置星级数量
    /// </summary>
    /// <param name="num"></param>
    public void SetStarCount(bool isShow, int acount, int num = 0)
    {
        if (StarObjs.Length == 0)
        {
            return;
        }
        // Shows or hides the background only after a count has been recorded, but a valid num
        // below turns it on regardless of isShow.
        if (m_starCount > 0)
        {
            StarBG.SetActive(isShow);
        }
        if (num > 0 && num <= 3)
        {
            StarBG.SetActive(true);
            // Only the single star object at num - 1 is activated, e.g. num 2 shows StarObjs[1]; a
            // num outside 1 to 3 leaves the stored counts unchanged.
            StarObjs[num - 1].SetActive(true);
            m_starCount = num;
            starCount = num;
            attCount = acount;
        }
    }

    void OnPress()
    {
        if (isPushDown)
        {
            transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        isPushDown = !isPushDown;
    }

    void OnClick()
    {
        CacheData cd = AppRoot.GetInstance<CacheData>();
        // Clicks are ignored until the cache reports that loading has finished.
        if (!cd.isLoadOK) { return; }
        MapField mf = transform.parent.GetComponent<MapField>();
        if (mf != null)
        {
            StartCoroutine(ShowMapPassUI());
        }
    }

    public void PlayDown()
    {
        gameObject.SetActive(true);
        TuituEff.SetActive(true);
        FrameAnim.Play("TTZZ_anim_0053");
        Effect.SetActive(true);
    }

    public IEnumerator PlayStarEff(int num)
    {
        // num is 1-based, e.g. 3 becomes index 2 and plays clip "TTZZ_anim_1167"; out-of-range
        // values skip straight to the final yield.
        num--;
        if (num >= 0 && num < 3)
        {
            foreach (var star in StarAnimObjs)
            {
                star.SetActive(false);
            }
            int anim = 1165 + num;
            string aniname = "TTZZ_anim_" + anim;
            FrameAnim.Play(aniname);
            StarAnimObjs[num].SetActive(true);
            AnimationClip ac = FrameAnim.GetClip(aniname);
            // Waits for the clip to finish before launching the moving star.
            yield return new WaitForSeconds(ac.length);
            MoveEffStar ms = MoveStars[num];
            ms.gameObject.SetActive(true);
            ms.PlayMoveEff();

            MapField mf = transform.parent.GetComponent<MapField>();
            if (mf != null)
            {
                mf.PlayDownAnim();
            }
        }

        yield return 1;
    }
    #region 远程调用
    /// <summary>
    /// 显示战共节点UI.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowMapPassUI()
    {
        var suim = AppRoot.GetInstance<GameUIManager>();
        SUIContainer<MapPassUI> uic = new SUIContainer<MapPassUI>("mappass", 100);
        // Waits for the popup to be created so GetPanel below can find it.
        yield return StartCoroutine(suim.ShowUI(uic));

        MapHardConfigItem mhci = ConfigManager.GetConfig<MapHardConfigItem>(this.name);
        MapPassUI mpui = uic.GetPanel<MapPassUI>();
        // Sets M_gkId, which MapPassUI.SetStarCount reads, so this call has to come first.
        mpui.Show(int.Parse(this.name));

        // The popup is only filled with level data when BtType is 1 and the previous level ID is
        // not above the current level.
        if (mhci.BtType == 1 && mhci.LastID <= LocalStoreData.SLevel.CurLevel)
        {
            mpui.SetMapPassData(mhci, this);
            int id = Convert.ToInt32(mhci.ID);
            id %= 100;
            id--;
            mpui.SetStarCount(mhci, starCount);
        }

        yield return 1;
    }
    #endregion
}
