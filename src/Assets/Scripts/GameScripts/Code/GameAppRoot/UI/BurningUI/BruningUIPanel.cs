/*
 * Top panel of the stage map. Show binds the map component and points the child anchors at the UI
 * camera. The reset button asks for confirmation, clears the cached progress locally, calls the
 * server, and then reloads battle info into the map.
 */
using UnityEngine;
using SerData;

public class BruningUIPanel : SUIMaskPanel
{
    public BcMapField MapField;

    public UILabel ResetCount;

    public GameObject Obj;

    public Camera cam;

    public void Show()
    {
        GameObject obj = GameObject.Find("bg/Map");
        MapField = obj.GetComponent<BcMapField>();
        GameObject camObj = GameObject.Find("UI/Camera");
        cam = camObj.GetComponent<Camera>();
        // The loop starts at child 1, so child 0's anchor is left untouched. Every later child
        // must carry a UIAnchor.
        for(int i = 1;i < Obj.transform.childCount;i ++)
        {
            GameObject go = Obj.transform.GetChild(i).gameObject;
            go.GetComponent<UIAnchor>().uiCamera = cam;
        }
    }


    public void ShowTip()
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowBruningRule();
    }
    public void ResetMap()
    {
        BurningInfo info = AppRoot.GetInstance<BattleManager>().BurningInfo;
        // A reset is offered only when progress exists and resetCount is 0. Otherwise a message
        // explains none are left.
        if (info != null && info.resetCount == 0)
        {
            GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
            gm.ShowConfirm("是否确认要重置？", ReSet, Cancel);

        }
        else
        {
            GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
            gm.ShowWord("重置次数不足，无法重置");
        }
    }

    private void Cancel()
    {
        ;
    }

    /// <summary>
    /// Resets local progress before the request: back to stage 1, the reset marked as used, and
    /// records cleared. fetch_info is nulled so SetNodeAndBox takes its no-record path. RetBurning
    /// then refetches battle info, whose handler reruns Init.
    /// </summary>
    private void ReSet()
    {
        BurningInfo info = AppRoot.GetInstance<BattleManager>().BurningInfo;
        info.index = 1;
        info.resetCount = 1;
        if (info.selfInfo != null)
        {
            info.selfInfo.Clear();
        }
        if (info.fetch_info != null)
        {
            info.fetch_info.Clear();
        }
        info.fetch_info = null;
        StartCoroutine(AppRoot.GetInstance<NetworkManager>().ResetBurning(RetBurning));
    }

    public void StageShow()
    {
        AppRoot.GetInstance<GameUIManager>().ShowStageWait();
    }


    internal void OnCloseBtnClick()
    {
        // Leaves the map by loading the town scene.
        GameManager.LoadLevel(GameManager.TownTag, true, false);
    }

    private void RetBurning(GameResponseBase obj)
    {
        AppRoot.GetInstance<GameUIManager>().ShowWord("活动已成功重置！");
        NetworkManager net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.GetBurningBattleInfo(MapField.GetBurningBattleInfoRes));
    }
}
