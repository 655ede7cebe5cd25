/*
 * Loading overlay: when the wait starts it shows Display and then, until the coroutine is stopped,
 * turns Pic by 30 degrees about z every 0.05 seconds, which is about 600 degrees a second.
 */
using UnityEngine;
using System.Collections;
using GameData;

//加上一层Mask 不会被点击
public class NetLoadingUI : SUIMaskPanel
{
    public Transform Pic;
    public GameObject Display;
    public float Speed=10f;
    protected override IEnumerator OnWaitStart()
    {
        Display.SetActive(true);

        while (true)
        {
            if (Pic!=null)
            {
                Vector3 rot = Pic.localEulerAngles;
                rot.z += 30;
                Pic.localEulerAngles = rot;
            }
            yield return new WaitForSeconds(0.05f);
        }
        
    }

    void OnDestroy()
    {
                
    }


    
}
