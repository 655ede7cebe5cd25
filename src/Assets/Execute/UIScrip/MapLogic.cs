/*
 * Runs the region-select scene with five region objects. An intro drops one region in and flies
 * the other four in, after which clicks are accepted. A click on an allowed region shakes all
 * five, drops the other four, flies the chosen one to the camera and loads that region's map
 * scene. Each step starts from the previous tween's iTween onComplete, which names a method on
 * this object, so renaming those methods breaks the chain. isCanClick and clickObjName carry state
 * between the steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapLogic : MonoBehaviour {

    public GameObject jingzhou;
    public GameObject liangzhou;
    public GameObject yangzhou;
    public GameObject yizhou;
    public GameObject youzhou;

    public Transform mainCamTran;

    public List<GameObject> arrowLst=new List<GameObject>();

    /// <summary>
    /// Start positions are captured once in Start, so each replay of the intro can reset the
    /// regions.
    /// </summary>
    private Vector3 defJingzhouPos;
    private Vector3 defLiangzhouPos;
    private Vector3 defYangzhouPos;
    private Vector3 defYizhouPos;
    private Vector3 defYouzhouPos;

    /// <summary>
    /// Fall times for the four regions that drop in ShakeOver, used in order.
    /// </summary>
    private float[] m_falldownSpeeds = new float[] { 0.5f, 0.8f, 0.3f, 0.6f };

    private string clickObjName;
    private bool isCanClick = false;

    private MapPassData mapPass;
    void Start()
    {
        defJingzhouPos = jingzhou.transform.position;
        defLiangzhouPos = liangzhou.transform.position;
        defYangzhouPos = yangzhou.transform.position;
        defYizhouPos = yizhou.transform.position;
        defYouzhouPos = youzhou.transform.position;


        // Forces the main camera aspect to 1.6 whatever the screen shape.
        Camera.main.aspect=1.6f;
        mapPass=GetComponent<MapPassData>();
        MapLogicBegin();
    }

    private void SetDefPos()
    {
        jingzhou.transform.position = defJingzhouPos;
        liangzhou.transform.position = defLiangzhouPos;
        yangzhou.transform.position = defYangzhouPos;
        yizhou.transform.position = defYizhouPos;
        youzhou.transform.position = defYouzhouPos;
    }


    void Update()
    {
        PlayerControl();
    }

    public void MapLogicBegin()
    {
        // Regions are put back and hidden before the intro, so a replay starts from the same
        // layout.
        SetDefPos();
        jingzhou.SetActive(false);
        liangzhou.SetActive(false);
        yangzhou.SetActive(false);
        yizhou.SetActive(false);
        youzhou.SetActive(false);

        Hashtable param;

        // MoveFrom starts jingzhou at y 600 and bounces it to its placed position; its completion
        // starts the other four.
        param = iTween.Hash("y", 600,
                            "time", 0.8f,
                            "easetype", "easeOutBounce",
                            "onComplete", "JingzhouMoveOver",
                            "onCompleteTarget", gameObject);

        iTween.MoveFrom(jingzhou, param);
        jingzhou.SetActive(true);
    }

    public void ShakeStart()
    {
        // All five regions shake with the same 20 by 50 amplitude for 0.5 s; only youzhou's tween
        // carries the callback to ShakeOver.
        Hashtable param = iTween.Hash("x", 20,
                                      "y", 50,
                                      "time", 0.5f);

        iTween.ShakePosition(jingzhou, param);
        iTween.ShakePosition(liangzhou, param);
        iTween.ShakePosition(yangzhou, param);
        iTween.ShakePosition(yizhou, param);

        param = iTween.Hash("x", 20,
                            "y", 50,
                            "time", 0.5f,
                            "onComplete", "ShakeOver",
                            "onCompleteTarget", gameObject);
        iTween.ShakePosition(youzhou, param);
    }

    public void JingzhouMoveOver()
    {

        // The regions fly in over 0.6 s from (-825, 584), (883, -410), (-825, -410) and (883,
        // 584); only youzhou's tween calls CanClickMap when done.
        iTween.MoveFrom(liangzhou, iTween.Hash("x", -825,
                                                "y", 584,
                                                "time", 0.6f,
                                                "easetype", "easeInOutCirc"));
        iTween.MoveFrom(yangzhou, iTween.Hash("x", 883,
                                                "y", -410,
                                                "time", 0.6f,
                                                "easetype", "easeInOutCirc"));
        iTween.MoveFrom(yizhou, iTween.Hash("x", -825,
                                                "y", -410,
                                                "time", 0.6f,
                                                "easetype", "easeInOutCirc"));
        iTween.MoveFrom(youzhou, iTween.Hash("x", 883,
                                                "y", 584,
                                                "time", 0.6f,
                                                "easetype", "easeInOutCirc",
                                                "onComplete", "CanClickMap",
                                                "onCompleteTarget", gameObject));
        liangzhou.SetActive(true);
        yangzhou.SetActive(true);
        yizhou.SetActive(true);
        youzhou.SetActive(true);
    }
    private void CanClickMap()
    {
        isCanClick = true;
        // Exactly one arrow shows: the first one whose threshold CurLevel is below. At or above
        // the last threshold, no arrow shows. E.g. 10150000 is not below 10110020 but is below
        // 10210020, so arrowLst[1] shows.
        if (LocalStoreData.SLevel != null)
        {
            int lastLevel = LocalStoreData.SLevel.CurLevel;
            if (lastLevel < 10110020)
            {
                arrowLst[0].SetActive(true);
            }
            else if (lastLevel < 10210020)
            {
                arrowLst[1].SetActive(true);
            }
            else if (lastLevel < 10310020)
            {
                arrowLst[2].SetActive(true);
            }
            else if (lastLevel < 10410020)
            {
                arrowLst[3].SetActive(true);
            }
            else if(lastLevel<10510022)
            {
                arrowLst[4].SetActive(true);
            }
        }
    }
    public void ShakeOver()
    {
        // Exactly one region matches clickObjName, so the other four take speeds 0 to 3 in order
        // and tmpIndex ends at 3.
        int tmpIndex = -1;
        if( clickObjName != "jingzhou" )
        {
            iTween.MoveTo(jingzhou, iTween.Hash("y", -600,
                                                "time", m_falldownSpeeds[++tmpIndex],
                                                "easetype", "easeInOutCirc"));
        }
        if (clickObjName != "liangzhou")
        {
            iTween.MoveTo(liangzhou, iTween.Hash("y", -600,
                                                 "time", m_falldownSpeeds[++tmpIndex],
                                                 "easetype", "easeInOutCirc"));
        }
        if (clickObjName != "yangzhou")
        {
            iTween.MoveTo(yangzhou, iTween.Hash("y", -600,
                                                "time", m_falldownSpeeds[++tmpIndex],
                                                "easetype", "easeInOutCirc"));
        }
        if (clickObjName != "yizhou")
        {
            iTween.MoveTo(yizhou, iTween.Hash("y", -600,
                                               "time", m_falldownSpeeds[++tmpIndex],
                                               "easetype", "easeInOutCirc"));
        }
        if (clickObjName != "youzhou")
        {
            iTween.MoveTo(youzhou, iTween.Hash("y", -600,
                                                "time", m_falldownSpeeds[++tmpIndex],
                                                "easetype", "easeInOutCirc"));
        }
        
        // A MoveTo with no target values on this object acts as a timer: after speeds[3], 0.6 s,
        // it calls MoveJingzhouToCam.
        iTween.MoveTo(gameObject, iTween.Hash("time", m_falldownSpeeds[tmpIndex],
                                                "onComplete", "MoveJingzhouToCam",
                                                "onCompleteTarget", gameObject));
    }

    /// <summary>
    /// Moves whichever region was clicked, not only jingzhou, to the camera position over 0.8 s.
    /// </summary>
    private void MoveJingzhouToCam()
    {
        GameObject tmpObj = null;
        switch(clickObjName)
        {
            case "jingzhou":
                tmpObj = jingzhou;
                break;
            case "liangzhou":
                tmpObj = liangzhou;
                break;
            case "yangzhou":
                tmpObj = yangzhou;
                break;
            case "yizhou":
                tmpObj = yizhou;
                break;
            case "youzhou":
                tmpObj = youzhou;
                break;
        }
        iTween.MoveTo(tmpObj, iTween.Hash("x", mainCamTran.position.x,
                                            "y", mainCamTran.position.y,
                                            "z", mainCamTran.position.z,
                                            "time", 0.8f,
                                            "easetype", "easeInOutCirc",
                                            "onCompleteTarget", gameObject));
        // An empty MoveTo on the camera serves as a 0.5 s timer before ChangeMap, so the scene
        // loads while the region is still moving.
        iTween.MoveTo(mainCamTran.gameObject, iTween.Hash("time", 0.5f,
                                                            "onComplete", "ChangeMap",
                                                            "onCompleteTarget", gameObject));
    }
    private void ChangeMap()
    {
        // Each region sets the 1-based area index that MapController reads, then loads its scene.
        // Every region but jingzhou also needs CurLevel at a threshold; below it no scene loads
        // and isCanClick stays false.
        switch(clickObjName)
        {
            case "jingzhou":
                LocalStoreData.SLevel.CurAreaMap = 1;
                GameManager.LoadLevel("Game_MapS1");
                break;
            case "liangzhou":
                if (LocalStoreData.SLevel.CurLevel >= 10310020)
                {
                    LocalStoreData.SLevel.CurAreaMap = 4;
                    GameManager.LoadLevel("Game_MapS4");
                }
                break;
            case "yangzhou":
                if (LocalStoreData.SLevel.CurLevel >= 10410020)
                {
                    LocalStoreData.SLevel.CurAreaMap = 5;
                    GameManager.LoadLevel("Game_MapS5");
                }
                break;
            case "yizhou":
                if (LocalStoreData.SLevel.CurLevel >= 10110020)
                {
                    LocalStoreData.SLevel.CurAreaMap = 2;
                    GameManager.LoadLevel("Game_MapS2");
                }
                break;
            case "youzhou":
                if (LocalStoreData.SLevel.CurLevel >= 10210020)
                {
                    LocalStoreData.SLevel.CurAreaMap = 3;
                    GameManager.LoadLevel("Game_MapS3");
                }
                break;
        }

    }

    /// <summary>
    /// Restarts the intro from the stored positions.
    /// </summary>
    private void PlayAgain()
    {
        MapLogicBegin();
    }

    private void PlayerControl()
    {
        if (isCanClick)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePoint = Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(mousePoint);
                // Only colliders on the MapCity layer are hit.
                int layerMask = 1 << LayerMask.NameToLayer("MapCity");
                RaycastHit[] raycastHit = Physics.RaycastAll(ray, float.MaxValue, layerMask);
                if (raycastHit != null)
                {
                    // Only the first hit is used, and RaycastAll returns hits in no set order.
                    foreach (RaycastHit child in raycastHit)
                    {
                        JoinMapLog(child.collider.gameObject.name);
                        return;
                    }
                }
            }
        }
    }

    void JoinMapLog(string name)
    {
        if (CanGoMap(name))
        {
            if (!string.IsNullOrEmpty(name))
            {
                audio.Play();
                clickObjName = name;
                // Clicks stay off and the arrows stay hidden until CanClickMap runs again.
                ShakeStart();
                isCanClick = false;

                foreach (var child in arrowLst)
                {
                    child.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Regions are ranked jingzhou 0, yizhou 1, youzhou 2, liangzhou 3, yangzhou 4, and a region is
    /// allowed when its rank is at most MapPassData's pass level. E.g. pass level 2 allows
    /// jingzhou, yizhou and youzhou.
    /// </summary>
    private bool CanGoMap(string name)
    {
        int passLevel = mapPass.GetPassLevel();
        // Names outside the switch keep rank 0 and so pass.
        int mapLevel = 0;
        switch (name)
        {
            case "jingzhou":
                mapLevel = 0;
                break;
            case "liangzhou":
                mapLevel = 3;
                break;
            case "yangzhou":
                mapLevel = 4;
                break;
            case "yizhou":
                mapLevel = 1;
                break;
            case "youzhou":
                mapLevel = 2;
                break;
        }
        return mapLevel <= passLevel;
    }
}
