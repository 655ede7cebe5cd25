/*
 * Switches between the close-up camera and the main camera during skills. SetCamShow with a
 * positive value turns the close-up on, sets the main camera's far clip plane to 0 and saves this
 * object's transform. With a non-positive value, if isShowSkill is set, it only restores the saved
 * transform. Otherwise it unpauses both teams, moves the main camera beside the effect and turns
 * the main view back on. ShakeWindows shakes the main camera for half a second with dragging
 * turned off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 用于控制效果摄像机
/// </summary>
public class EffectCamera3D : MonoBehaviour
{
    public GameObject ShowCam;      //特写摄像机
    public GameObject MainCamera;   //主摄像机
    public GameObject baseObj; // 场上单位
    public GameObject childObj; // 攻击左边余光，会影响父节点，需要还原
    public GameObject effectObj;// 被攻击左边余光，会影响父节点，需要还原
    public bool isShowSkill;
    private Vector3 backUpPos;
    private Quaternion backUpRot;

    /// <summary>
    /// 晃动摄像机窗口
    /// </summary>
    public void ShakeWindows()
    {
        StartCoroutine(WaitShakeWindows());
    }
    private IEnumerator WaitShakeWindows()
    {
        // CameraDrag is switched off for the 0.5 s shake so that drag input does not move the
        // camera mid-shake, and is switched back on afterwards.
        CameraDrag drag = MainCamera.GetComponent<CameraDrag>();
        if (drag != null)
        {
            drag.enabled = false;
        }
        iTween.ShakePosition(MainCamera, iTween.Hash("y", -3, "time", 0.5f));
        yield return new WaitForSeconds(0.5f);
        if (drag != null)
        {
            drag.enabled = true;
        }

    }
    private void SlidePercentage(float moveIndex)
    {
        MainCamera.camera.orthographicSize = moveIndex;
    }
    /// <summary>
    /// 显示特写摄像机
    /// </summary>
    /// <param name="isShow">大于0=开启特写，否则关闭特写</param>
    public void SetCamShow(int isShow)
    {
        // Returns without doing anything if either camera object, or its Camera component, is
        // missing.
        if (!ShowCam || !ShowCam.camera || !MainCamera || !MainCamera.camera) return;
        if (isShow > 0)
        {
            ShowCam.camera.enabled = true;
            // Sets the far clip plane to 0 while the close-up is on; it goes back to 70 when the
            // close-up closes.
            MainCamera.camera.farClipPlane = 0;
            backUpPos = transform.position;
            backUpRot = transform.rotation;
        }
        else if (!isShowSkill)
        {
            EffectManager em = AppRoot.GetInstance<EffectManager>();
            em.SetNodePasue(false, "leftTeam", baseObj);
            em.SetNodePasue(false, "rightTeam", baseObj);
            string teamTitle = "leftTeam";  // 默认己方
            Vector3 effectTran = transform.position;
            effectTran.y = MainCamera.transform.position.y;
            effectTran.z = MainCamera.transform.position.z;
            Vector3 finalPos;
            // teamTitle is fixed at leftTeam, so only baseObj's tag decides the side. Any other
            // tag puts the camera 5 units left of the effect's x, while leftTeam puts it 4.5 units
            // right, keeping the main camera's own y and z. For example, an effect at x 10 gives a
            // camera x of 5 or 14.5.
            if (teamTitle != baseObj.tag)  // 受击方和自己写阵营不同，camera在右边
            {
                // Sets the root scale of both effect objects back to 1, in this branch only.
                childObj.transform.root.localScale = new Vector3(1, 1, 1);//BUG修改，还原大小
                effectObj.transform.root.localScale = new Vector3(1, 1, 1);//BUG修改，还原大小
                finalPos = new Vector3(effectTran.x - 5f, effectTran.y, effectTran.z);
            }
            else
            {
                finalPos = new Vector3(effectTran.x + 4.5f, effectTran.y, effectTran.z);
            }
            MainCamera.transform.position = finalPos;
            ShowCam.camera.enabled = false;
            MainCamera.camera.farClipPlane = 70;
        }
        else
        {
            // While isShowSkill is set, closing only restores the transform saved when the
            // close-up opened, and the close-up camera stays enabled.
            transform.position = backUpPos;
            transform.rotation = backUpRot;
        }
    }
    public void SetTimeScale(float time)
    {
        Time.timeScale = time;
    }

}
