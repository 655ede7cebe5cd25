/*
 * Drives step-by-step tutorial prompts. After Awake, a coroutine waits until the game is ready and
 * town pop-ups are done. It then loads the current guide's step data and waits for the right scene
 * and target object. Next it shows the mask, a left or right dialog and a pointer placed in UI or
 * world space. A click on the guide button raycasts under the pointer and forwards OnClick to
 * whatever it hits. It then hides the panel and tells GuideManager to move on. ShowPanelIn lays
 * out the same dialog and pointer from a SoftGuideData value instead of a loaded step.
 */
using UnityEngine;
using System.Collections;

public class GuidePanel : SUIPanel
{
    //大地图上特效点
    public Transform Point;
    public GameObject Root;
    //引导蒙板底
    public Collider BgCollider;
    //引导筐
    public Collider GuideCollider;

    //UI左右对话
    public GameObject Left;
    public GameObject Right;

    /// <summary>
    /// Set in Awake and later told of each finished step by HideAndNext.
    /// </summary>
    GuideManager m_guide;
    /// <summary>
    /// The step on display, needed later by OnGuideBtnClick and HideAndNext.
    /// </summary>
    EGuideStepsConfigItem m_step;
    Camera m_mainCam;
    Camera m_uiCam;
    /// <summary>
    /// Kept so HideAndNext can unlock camera dragging that was locked for world-space steps.
    /// </summary>
    CameraDrag m_drag;
    GameObject m_tar;
    internal override void Awake()
    {
        base.Awake();
        // The UI camera is looked up by this panel's layer; the main camera may still be missing
        // at this point and is fetched again later.
        m_uiCam = UICamera.FindCameraForLayer(gameObject.layer).cachedCamera;
        m_mainCam = Camera.main;
        if (m_uiCam == null)
        {
            Debug.LogWarning("m_uiCam is null");
        }
        if (m_mainCam == null)
        {
            Debug.LogWarning("m_mainCam is null");
        }

        m_guide = AppRoot.GetInstance<GuideManager>();
        Show();
    }

    public void Show()
    {
        // The string overloads pair up, so stopping first keeps only one WaitShowGuide running
        // when Show is called again.
        StopCoroutine("WaitShowGuide");
        StartCoroutine("WaitShowGuide");
    }

    IEnumerator WaitShowGuide()
    {
        //等待弹框
        GameManager gm = AppRoot.GetInstance<GameManager>();
        // With guides turned off nothing is shown and the coroutine ends at once.
        if (gm.GuideDisable)
        {
            yield break;
        }

        while (!GameManager.GameReady)
        {
            yield return 1;
        }

        // Outside town the pop-up wait is skipped; in town the guide waits until queued pop-ups
        // are done.
        while (!PlayerData.PopCompleted && GameManager.InTown)
        {
            yield return 1;
        }

        yield return StartCoroutine(ShowPanel());
    }

    public static bool FirstLoad { get; private set; }

    IEnumerator ShowPanel()
    {
        string guide = m_guide.CurGuide;
        string step = m_guide.CurGuideStep;

        // A missing guide, a missing step, or step "0" means there is nothing to show.
        if (string.IsNullOrEmpty(guide) || string.IsNullOrEmpty(step) || step == "0")
        {
            yield break;
        }

        GameManager gm = AppRoot.GetInstance<GameManager>();
        while (gm.Loading)
        {
            yield return 1;
        }

        // Loads the guide's step table as a resource named by the guide id.
        Loader loader = new Loader(guide, EmResType.Guide , 9999f, ConfigManager.ResKey);
        yield return StartCoroutine(loader.Load());
        GuideData data = loader.GetContent<GuideData>();
        if (data == null)
        {
            yield break;
        }

        //每次打开，都用上一次引导保存的索引（万一玩家直接kill了游戏）
        m_step = data.GetStep(step);
        if (m_step == null)
        {
            yield break;
        }

        // FirstLoad is static, so this runs only once per session across all panels.
        if (!FirstLoad)
        {
            FirstLoad = true;
            //上线欲跳转，跳过
            if (m_step.GotoID == "0")
            {
                yield break;
            }

            //跳转到中间的步数，跳过之前的
            if (m_step.GotoID != m_step.StepID)
            {
                m_step = data.GetStep(m_step.GotoID);
                m_guide.Guide(m_step.GuideID, m_step.StepID);
            }
        }

        //等级超出
        if (m_step.LvMax < PlayerData.Lv)
        {
            yield break;
        }

        //关卡界面上特殊显示
        while (m_step.Scene != Application.loadedLevelName && (!string.IsNullOrEmpty(m_step.Scene)))
        {
            yield return 1;
        }

        //搜索物体
        if (!string.IsNullOrEmpty(m_step.UI))
        {
            // Polls every 0.2 seconds with no timeout until the named UI object exists.
            while (true)
            {
                m_tar = GameObject.Find(m_step.UI);
                if (m_tar == null)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    break;
                }
            }
        }
        SoftBootPanel[] panels = GameObject.FindObjectsOfType<SoftBootPanel>();
        if (panels != null)
        {
            foreach (SoftBootPanel soft in panels)
            {
                Debug.Log("HideSoftBootPanel:"+soft.gameObject.name);
                // Other soft-guide panels are moved to the "Water" layer, which takes them off the
                // layers the UI cameras render.
                ObjectHelp.SetLayer(soft.gameObject,"Water");
            }
        }
 

        Root.SetActive(true);
        Guiding = true;
        // One frame passes after Root turns on before the mask and pointer are placed.
        yield return 1;
        //重置蒙板位置
        Vector3 bgpos = BgCollider.transform.position;
        // Only x and y are zeroed; z stays, so the mask keeps its depth in front of the UI.
        bgpos.x = bgpos.y = 0;
        BgCollider.transform.position = bgpos;

        if (string.IsNullOrEmpty(m_step.Des))
        {
            Left.SetActive(false);
            Right.SetActive(false);
        }
        else
        {
            GameObject dialog;
            // IsLeft 1 picks the left speaker; any other value picks the right.
            if (m_step.IsLeft == 1)
            {
                Left.SetActive(true);
                Right.SetActive(false);
                dialog = Left;
            }
            else
            {
                Left.SetActive(false);
                Right.SetActive(true);
                dialog = Right;
            }

            //播放朝向的文字对话框
            UILabel lb = ObjectHelp.GetChildComponent<UILabel>(dialog, "anim/pos/lbcontent");
            if (lb != null)
            {
                lb.text = m_step.Des;
            }

            Animation anim = dialog.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }

        //将Point定到一个基于Camera空间的坐标
        if (Point != null)
        {
            Point.gameObject.SetActive(false);
            UIAnchor anchor = Point.parent.GetComponent<UIAnchor>();
            // The anchor side is set first, then a frame passes so UIAnchor can reposition the
            // pointer's parent before the pointer is placed.
            anchor.side = GetSide(m_step.Anchor);
            yield return 1;
            // CooType 1 means PosX/PosY are world coordinates seen by the main camera; any other
            // value means local UI coordinates.
            if (m_step.CooType == 1)
            {
                Vector3 pos = new Vector3(m_step.PosX, m_step.PosY);
                while (m_mainCam == null)
                {
                    yield return 1;
                    m_mainCam = Camera.main;
                }
                m_drag = m_mainCam.GetComponent<CameraDrag>();
                Vector3 dpos = m_drag.transform.position;
                // The map camera moves only if the target is over a quarter screen width away. At
                // 1280 wide the limit is 320, so a target at x=900 with the camera at 400 moves it
                // to 900, clamped to the drag bounds.
                if (Mathf.Abs(pos.x - dpos.x) > Screen.width / 4f)
                {
                    dpos.x = Mathf.Clamp(pos.x, m_drag.MinPos.x, m_drag.MaxPos.x);
                    m_drag.transform.position = dpos;
                }
                // Dragging stays locked until HideAndNext so the map cannot move away from the
                // pointer.
                m_drag.Lock = true;

                yield return 1;
                // Waits for a UI camera distinct from the main camera, since projecting through
                // the same camera would misplace the pointer.
                while (m_uiCam == m_mainCam || m_uiCam == null)
                {
                    m_uiCam = UICamera.currentCamera;
                    yield return 1;
                }
                // World point to viewport in the main camera, then viewport to world in the UI
                // camera, so the pointer sits over the target on screen.
                Vector3 vp = m_mainCam.WorldToViewportPoint(pos);
                Vector3 wpos = m_uiCam.ViewportToWorldPoint(vp);
                // The pointer keeps its own z so its UI depth does not change.
                wpos.z = Point.position.z;
                Point.position = wpos;
            }
            else
            {
                //基于UICamera
                Vector3 pos = Point.localPosition;
                pos.x = m_step.PosX;
                pos.y = m_step.PosY;
                Point.localPosition = pos;
            }
            // Ori rotates the arrow: 1 up, 2 down, 3 left, 4 right; other values keep the last
            // rotation.
            switch (m_step.Ori)
            {
                case 1:// 上
                Point.localEulerAngles = new Vector3(0, 0, 0);
                break;
                case 2: //下
                Point.localEulerAngles = new Vector3(0, 0, 180);
                break;
                case 3:// 左
                Point.localEulerAngles = new Vector3(0, 0, 90);
                break;
                case 4:// 右
                Point.localEulerAngles = new Vector3(0, 0, -90);
                break;
            }
            Point.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Same dialog and pointer layout as ShowPanel, but from a value passed in. It leaves Root,
    /// Guiding, m_step and the main-camera fields as they are; m_drag is still set, so HideAndNext
    /// can unlock it.
    /// </summary>
    public IEnumerator ShowPanelIn(SoftGuideData data)
    {

        //重置蒙板位置
        Vector3 bgpos = BgCollider.transform.position;
        bgpos.x = bgpos.y =0;
        BgCollider.transform.position = bgpos;

        if (string.IsNullOrEmpty(data.Des))
        {
            Left.SetActive(false);
            Right.SetActive(false);
        }
        else
        {
            GameObject dialog;
            if (data.IsLeft == 1)
            {
                Left.SetActive(true);
                Right.SetActive(false);
                dialog = Left;
            }
            else
            {
                Left.SetActive(false);
                Right.SetActive(true);
                dialog = Right;
            }

            //播放朝向的文字对话框
            UILabel lb = ObjectHelp.GetChildComponent<UILabel>(dialog, "anim/pos/lbcontent");
            if (lb != null)
            {
                lb.text = data.Des;
            }

            Animation anim = dialog.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }

        //将Point定到一个基于Camera空间的坐标
        if (Point != null)
        {
            Point.gameObject.SetActive(false);
            UIAnchor anchor = Point.parent.GetComponent<UIAnchor>();
            anchor.side = GetSide(data.Anchor);
            yield return 1;
            if (data.CooType == 1)
            {
                Vector3 pos = new Vector3(data.PosX, data.PosY);
                Camera wcam = Camera.main;
                while (wcam == null)
                {
                    yield return 1;
                    wcam = Camera.main;
                }

                m_drag = wcam.GetComponent<CameraDrag>();
                Vector3 dpos = m_drag.transform.position;
                if (Mathf.Abs(pos.x - dpos.x) > Screen.width / 4f)
                {
                    dpos.x = Mathf.Clamp(pos.x, m_drag.MinPos.x, m_drag.MaxPos.x);
                    m_drag.transform.position = dpos;
                }
                m_drag.Lock = true;

                yield return 1;

                Camera ucam = UICamera.currentCamera;
                while (ucam == wcam || ucam == null)
                {
                    ucam = UICamera.currentCamera;
                    yield return 1;
                }
                Vector3 vp = wcam.WorldToViewportPoint(pos);
                Vector3 wpos = ucam.ViewportToWorldPoint(vp);
                wpos.z = Point.position.z;
                Point.position = wpos;
            }
            else
            {
                //基于UICamera
                Vector3 pos = Point.localPosition;
                pos.x = data.PosX;
                pos.y = data.PosY;
                Point.localPosition = pos;
            }
            switch (data.Ori)
            {
                case 1:// 上
                    Point.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2: //下
                    Point.localEulerAngles = new Vector3(0, 0, 180);
                    break;
                case 3:// 左
                    Point.localEulerAngles = new Vector3(0, 0, 90);
                    break;
                case 4:// 右
                    Point.localEulerAngles = new Vector3(0, 0, -90);
                    break;
            }
            Point.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// 1 to 9 map to a 3x3 grid read row by row from the top left, with 1 as the centre. Any other
    /// value also gives the centre.
    /// </summary>
    UIAnchor.Side GetSide(int anchor)
    {
        switch (anchor)
        {
            case 1:
                return UIAnchor.Side.Center;
            case 2:
                return UIAnchor.Side.TopLeft;
            case 3:
                return UIAnchor.Side.Top;
            case 4:
                return UIAnchor.Side.TopRight;
            case 5:
                return UIAnchor.Side.Left;
            case 6:
                return UIAnchor.Side.Right;
            case 7:
                return UIAnchor.Side.BottomLeft;
            case 8:
                return UIAnchor.Side.Bottom;
            case 9:
                return UIAnchor.Side.BottomRight;
            default:
                return UIAnchor.Side.Center;
        }
    }

    public struct SoftGuideData
    {
       public float PosX;
       public float PosY;
       public int CooType;
       public int Anchor;
       public int Ori;
       public string Des;
       public int IsLeft;
    }

    void OnGuideBtnClick(GameObject sender)
    {
        Vector3 sendpos = Point.position;
        int layer;
        // This uses m_step, so it assumes ShowPanel has already set a step.
        if (m_step.CooType == 1)
        {
            Vector3 vp = UICamera.currentCamera.WorldToViewportPoint(sendpos);
            // The reverse of the placement projection: the pointer's UI position becomes a
            // main-camera world point so the ray hits map objects.
            sendpos = Camera.main.ViewportToWorldPoint(vp);
            layer = 1 << LayerMask.NameToLayer("Default");
        }
        else
        {
            // UI steps only hit the "UI" and "UIMask" layers. Shift binds tighter than OR, so this
            // combines both layer bits.
            layer = 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UIMask");
        }
        RaycastHit hitInfo;

        // The ray goes along +z from the pointer. If nothing is hit, the guide stays up and waits
        // for another click.
        if (Physics.Raycast(sendpos, new Vector3(0,0,1), out hitInfo, int.MaxValue, layer))
        {
            Collider col = hitInfo.collider;
            Debug.Log("OnGuideBtnClick:" + col.name);
            // DontRequireReceiver lets the hit object lack an OnClick handler without Unity
            // logging an error.
            col.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            HideAndNext();
        }
    }


    /// <summary>
    /// Turns off the mask and pointer, frees camera drag and clears Guiding before GuideManager
    /// advances. Advancing last means any guide it starts next sees this panel as idle.
    /// </summary>
    void HideAndNext()
    {
        Root.SetActive(false);
        Point.gameObject.SetActive(false);
        if (m_drag != null)
        {
            m_drag.Lock = false;
        }
        Guiding = false;

        m_guide.Next(m_step);
    }
    public bool Guiding { get; private set; }

    internal void OnDestroy()
    {
        // Stops pending waits so none of them resumes on a destroyed panel.
        StopAllCoroutines();
    }

}
