using UnityEngine;

public class BarCamera : MonoBehaviour
{
    private float PathIndex = 0;
    public GameObject LookObj;

    public GameObject target;

    void Update()
    {
        iTween.PutOnPath(gameObject, iTweenPath.GetPath("CameraMovePath"), PathIndex);
        iTween.PutOnPath(LookObj, iTweenPath.GetPath("CameraLookPath"), PathIndex);
        this.transform.LookAt(iTween.PointOnPath(iTweenPath.GetPath("CameraLookPath"), PathIndex));
    }

    //摄像机向美女移动
    public void CameraGo()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "path", iTweenPath.GetPath("CameraMovePath"), "time", 1, "onupdate", "SlidePercentage", "oncomplete", "OnGoOver"));
    }

    //摄像机背离美女移动
    public void CameraBack()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "path", iTweenPath.GetPath("CameraMovePath"), "time", 1, "onupdate", "SlidePercentage", "oncomplete", "OnBackOver"));
    }

    #region FormAValuerCallBack
    //完成向美女的移动
    void OnGoOver()
    {
        target.SendMessage("OnCamMoveOver", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    //完成背离美女的移动
    void OnBackOver()
    {
        target.SendMessage("OnCamMoveBack", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    void SlidePercentage(float pathIndex)
    {
        PathIndex = pathIndex;
    }
    #endregion
}
