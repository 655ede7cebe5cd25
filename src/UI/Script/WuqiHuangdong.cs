/*
 * Every second, flips the local position between y=100 and y=80 at z=-2, starting with 100. Since
 * oldTime starts at 0, the first flip happens once Time.time reaches 1.
 */
using UnityEngine;

public class WuqiHuangdong : MonoBehaviour {
    private float oldTime;
    private bool bo = false;

	void Update () {
        if (Time.time - oldTime >= 1.0f)
        {
            oldTime = Time.time;
            huandong();
        }
	}

    private void huandong()
    {
        if(bo)
        {
            transform.localPosition = new Vector3(0, 80, -2);
        }
        else
        {
            transform.localPosition = new Vector3(0, 100, -2);
        }
        bo =! bo;
    }
}
