/*
 * Drives a stage map in which each stage has a town node and a reward box. Start always requests
 * battle info, and also requests progress unless BattleManager already holds it. Each response
 * handler calls Init only when the other piece is already stored. Init finds or opens the panel,
 * shows the reset counter, paints every node and box from BurningInfo.index and fetch_info, then
 * places the mask and camera. Click handlers open GameUIManager popups, and boxes and popups call
 * back into this object by method name through SendMessage.
 */
using UnityEngine;
using SerData;
using GameData;
using System.Collections.Generic;

public class BcMapField : MonoBehaviour
{
    public BcNode[] bcNodes;
    public BcBox[] bcBoxs;
    public BruningUIPanel mainUI;
    public Transform MaskObj;
    /// <summary>
    /// Reused buffer for the selected node's enemy heroes. It is cleared on each click and handed
    /// to the node popup.
    /// </summary>
    readonly List<RedHeroData> m_redHeroDatas = new List<RedHeroData>();
    public CameraDrag CamDrag;
    public Vector3[] OffsetArr;
    private NetworkManager m_net;
    private BattleManager m_bm;
    private BurningBattleInfo m_burningBattle;
    private List<GameObject> m_heros = new List<GameObject>();
    /// <summary>
    /// Half-width of the camera's x travel, set in Awake and reused to clamp the camera's max
    /// position in SetCamAndMask.
    /// </summary>
    private float m_maxX;

    /// <summary>
    /// The horizontal range is maxx = 2000 - 320*width/height. At 1920x1080: 320*1920/1080 ≈ 568.9,
    /// so maxx = (int)1431.1 = 1431 and x may span -1431 to 1431. Wider aspect ratios shrink the
    /// range.
    /// </summary>
    internal void Awake()
    {
        CameraDrag camD = Camera.main.GetComponent<CameraDrag>();
        int maxx = (int)(2000 - (float)(320*Screen.width)/ (float)Screen.height);
        camD.MinPos.x = -maxx;
        camD.MaxPos.x = maxx;
        m_maxX = maxx;
    }

    /// <summary>
    /// Polls every frame until the panel object exists, then keeps it and writes the reset counter.
    /// Once mainUI is set the lookup stops.
    /// </summary>
    internal void Update()
    {
        if (mainUI == null)
        {
            GameObject bruningInit = GameObject.Find("UI/Camera/Panel/burning");
            if (bruningInit != null)
            {
                mainUI = bruningInit.GetComponent<BruningUIPanel>();
                // Shows "1" while resetCount is 0, the only state in which BruningUIPanel.ResetMap
                // allows a reset, and "0" otherwise.
                if (m_bm.BurningInfo.resetCount == 0)
                {
                    mainUI.ResetCount.text = "1";
                }
                else
                {
                    mainUI.ResetCount.text = "0";
                }
            }   
        }
    }

    /// <summary>
    /// Both managers come from AppRoot.
    /// </summary>
    internal void Start()
    {
        m_net = AppRoot.GetInstance<NetworkManager>();
        m_bm = AppRoot.GetInstance<BattleManager>();
        if (m_bm.BurningInfo == null)
        {
            StartCoroutine(m_net.GetBurningInfo(GetBurningInfoRes));
        }
        else
        {
            Init();
        }
        StartCoroutine(m_net.GetBurningBattleInfo(GetBurningBattleInfoRes));
    }

    public BurningBattleInfo GetBurningBattle()
    {
        return m_burningBattle;
    }

    /// <summary>
    /// Stores progress on BattleManager, where other panels read the same object. Init still waits
    /// for battle info.
    /// </summary>
    internal void GetBurningInfoRes(BurningInfo obj)
    {
        m_bm.BurningInfo = obj;
        if (m_burningBattle != null)
        {
            Init();
        }
    }

    /// <summary>
    /// Also runs when BoxContrl closes, through SendMessage("Init"), which repaints the map after a
    /// reward is taken. If no panel is held yet, it is opened with ShowBCMap and then looked up by
    /// its path.
    /// </summary>
    public void Init()
    {
        if (mainUI != null)
        {
            if (m_bm.BurningInfo.resetCount == 0)
            {
                mainUI.ResetCount.text = "1";
            }
            else
            {
                mainUI.ResetCount.text = "0";
            }
        }
        else
        {
            AppRoot.GetInstance<GameUIManager>().ShowBCMap();
            GameObject bruningInit = GameObject.Find("UI/Camera/Panel/burning");
            mainUI = bruningInit.GetComponent<BruningUIPanel>();
            if (m_bm.BurningInfo.resetCount == 0)
            {
                mainUI.ResetCount.text = "1";
            }
            else
            {
                mainUI.ResetCount.text = "0";
            }
        }
        SetNodeAndBox();
        SetCamAndMask();
    }

    /// <summary>
    /// Paints 0-based stage i against the current stage, index. Stages before index - 1 get a
    /// destroyed town and an open or closed box. Stage index - 1 is the current one. Later stages
    /// get a greyed town and an inactive box. Example: with index 3, stages 0 and 1 are passed, 1
    /// gets smoke, and 2 is current. Every box gets this object as sendObj so its clicks come back
    /// here.
    /// </summary>
    private void SetNodeAndBox()
    {
        for (int i = 0; i != bcNodes.Length; ++i)
        {
            if (i < m_bm.BurningInfo.index - 1)
            {
                // A passed stage's box is open, with its effect shown and clickable, when
                // fetch_info has no key i+1. It is closed when that key exists. BoxContrl adds an
                // entry after each reward fetch.
                if ((m_bm.BurningInfo.fetch_info == null) ||
                    (m_bm.BurningInfo.fetch_info != null && (!m_bm.BurningInfo.fetch_info.ContainsKey((i + 1).ToString()))))
                {
                    bcBoxs[i].SetImgState(BcEnumBoxType.BoxOpen);
                }
                else
                {
                    bcBoxs[i].SetImgState(BcEnumBoxType.BoxClose);
                }
                // Only the stage just before the current one shows smoke.
                if (i == m_bm.BurningInfo.index - 2)
                {
                    bcNodes[i].ShowSmoke();
                }
                bcNodes[i].SetImgState(BcEnumTownType.TownClose);
            }
            else if (i == m_bm.BurningInfo.index - 1)
            {
                // With no fetch records at all, stage 0's town is open, any other current town is
                // greyed, and the box is inactive.
                if (m_bm.BurningInfo.fetch_info == null)
                {
                    if (i == 0)
                    {
                        bcNodes[i].SetImgState(BcEnumTownType.TownOpen);
                    }
                    else
                    {
                        bcNodes[i].SetImgState(BcEnumTownType.TownUnActive);
                    }
                    
                    bcBoxs[i].SetImgState(BcEnumBoxType.BoxUnActive);
                }
                else
                {
                    // With records, the current town is open only when fetch_info has key i. In
                    // the greyed case, a box at i of 0 or 1 keeps whatever state it had.
                    if (m_bm.BurningInfo.fetch_info.ContainsKey(i.ToString()))
                    {
                        bcNodes[i].SetImgState(BcEnumTownType.TownOpen);
                        bcBoxs[i].SetImgState(BcEnumBoxType.BoxUnActive);
                    }
                    else
                    {
                        bcNodes[i].SetImgState(BcEnumTownType.TownUnActive);
                        if (i > 1)
                        {
                            bcBoxs[i].SetImgState(BcEnumBoxType.BoxUnActive);
                        }      
                    } 
                }

            }
            else
            {
                bcNodes[i].SetImgState(BcEnumTownType.TownUnActive);
                bcBoxs[i].SetImgState(BcEnumBoxType.BoxUnActive);
            }
            bcBoxs[i].sendObj = gameObject;
        }
    }
    /// <summary>
    /// Clamps the stage offset to index 14 so stages beyond 15 reuse the last offset. It moves the
    /// mask there and sets the drag limit to that offset, with x clamped to ±m_maxX and z reduced
    /// by 200. The camera goes to MinPos when that limit is at or left of MinPos, or on stage 1.
    /// Otherwise it goes to the current node. Example: index 20 gives offset 14 and bcNodes[14].
    /// </summary>
    private void SetCamAndMask()
    {
        int idx = m_bm.BurningInfo.index - 1;
        if (idx > 14)
        {
            idx = 14;
        }

        Vector3 MaxPosVec = OffsetArr[idx];
        if (m_bm.BurningInfo != null)
        {
            MaskObj.transform.position = OffsetArr[idx];
            MaxPosVec.x = Mathf.Max(Mathf.Min(OffsetArr[idx].x, m_maxX), -m_maxX);
            CamDrag.MaxPos = MaxPosVec - new Vector3(0, 0, 200);
        }
        else
        {
            MaskObj.transform.position = Vector3.zero;
            CamDrag.MaxPos = Vector3.zero;
        }

        if (MaxPosVec.x <= CamDrag.MinPos.x)
        {
            CamDrag.transform.position = CamDrag.MinPos;
        }
        else
        {
            int city_now = m_bm.BurningInfo.index;
            if (city_now > 15)
            {
                city_now = 15;
            }
            if (city_now == 1)
            {
                CamDrag.transform.position = CamDrag.MinPos;
            }
            else
            {
                CamDrag.transform.position = bcNodes[city_now - 1].transform.position;
            }     
        }
    }

    /// <summary>
    /// Stores battle info and runs Init only if progress has also arrived. BruningUIPanel routes
    /// its post-reset fetch here too.
    /// </summary>
    internal void GetBurningBattleInfoRes(BurningBattleInfo obj)
    {
        m_burningBattle = obj;
        if (m_bm.BurningInfo != null)
        {
            Init();
        }
    }

    /// <summary>
    /// Builds the enemy list for the node popup. Fight power sums only generals whose id is a key
    /// in targetInfo, or every general when targetInfo is null. Example: generals with 100 and 250
    /// power, and targetInfo holding only the first, give "100". Nothing opens when battle info or
    /// its target is missing.
    /// </summary>
    internal void OnClickShowNodeUI(GameObject sender)
    {
        m_redHeroDatas.Clear();
        double fightpower = 0;
        if (m_burningBattle != null)
        {
            BurningBattleData data = m_burningBattle.target;
            if (data != null)
            {
                if (data.targetGenerals != null)
                {
                    
                    foreach(var sData in data.targetGenerals.Values)
                    {
                        var hData = new RedHeroData(new RedHeroBattleData(sData));
                        m_redHeroDatas.Add(hData);
                        string ind = hData.Data.GeneralID.ToString();
                        if(m_burningBattle.targetInfo != null)
                        {
                            if(m_burningBattle.targetInfo.ContainsKey(ind))
                            {
                                fightpower += sData.fight_power;
                            }
                        }
                        else
                        {
                            fightpower += sData.fight_power;
                        }

                    }
                }
               

                GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
                // The clicked object's name becomes the stage id in the popup, and this object is
                // passed so the popup can message back.
                gm.ShowBCNodeUI(sender.name, m_redHeroDatas, data.role.r_name, string.Empty, fightpower.ToString(), data.role.sex,data.role.uid,gameObject);
            }
        }
        
    }

    /// <summary>
    /// Reached through SendMessage from BcBox while its Coll2 collider is enabled, with the box's
    /// name.
    /// </summary>
    internal void OnBox(string name)
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowBattleYulan(name);
    }

    /// <summary>
    /// Reached through SendMessage from BcBox while Coll2 is disabled. The popup receives this
    /// object so closing it calls Init here.
    /// </summary>
    internal void OnClickShowBoxUI()
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowBcBox(gameObject);
    }

    /// <summary>
    /// Reached from BcNodeUI.OnAttackClick. It opens the team screen with the current battle info,
    /// then hides the map panel, looking the panel up by path first if it is not held yet.
    /// </summary>
    internal void OnClickShowAttUI()
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        if (mainUI != null)
        {
            gm.ShowBCTeamUI(m_burningBattle, mainUI.gameObject);
        }
        else
        {
            GameObject bruningInit = GameObject.Find("UI/Camera/Panel/burning");
            mainUI = bruningInit.GetComponent<BruningUIPanel>();
            gm.ShowBCTeamUI(m_burningBattle, mainUI.gameObject);
        }
        mainUI.gameObject.SetActive(false);
    }
}
