// Stand-in for UICamera (NGUI 2.x): marks a camera that draws and sends events to the UI. Each UICamera registers
// itself; an updating one is the currentCamera (NGUI sets it from its per-frame raycast).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static List<UICamera> mList = new List<UICamera>();

    public static Camera currentCamera = null;

    Camera mCam;

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null)
            {
                mCam = GetComponent<Camera>();
            }
            return mCam;
        }
    }

    // The UI camera on the given layer.
    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera cam in mList)
        {
            if (cam != null && cam.gameObject.layer == layer)
            {
                return cam;
            }
        }
        return null;
    }

    void Awake()
    {
        mList.Add(this);
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }

    void Update()
    {
        currentCamera = cachedCamera;
    }
}
