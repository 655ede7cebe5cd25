/*
 * Base for town controllers. Awake limits the main camera's horizontal drag range by screen
 * aspect, and AddShadow attaches a Shadow object on layer 10 that follows a spawned character.
 */
using Object = UnityEngine.Object;
using System;
using Random = UnityEngine.Random;
using LitJson;
using UnityEngine;
public class TownBase : MonoBehaviour
{
    public GameObject ShaderPrefab;


    void Awake ()
    {
        if (Camera.main != null)
        {
            var cameraDrag = Camera.main.GetComponent<CameraDrag>();
            // The half-range is 1260 minus 320 times width over height, truncated; at 960x640 this
            // gives 1260 - 480 = 780, so x is clamped to -780..780.
            var tempLenth = (int) (1260 - (float) (320*Screen.width)/ Screen.height);
            cameraDrag.MinPos.x = -tempLenth;
            cameraDrag.MaxPos.x = tempLenth;
        }
	}

    protected void AddShadow(GameObject obj)
    {
        GameObject temp = (GameObject)Instantiate(ShaderPrefab);
        temp.transform.RotateAround(new Vector3(0, 0, 0), new Vector3(0, 1, 0), 180);
        temp.transform.RotateAround(new Vector3(0, 0, 0), new Vector3(1, 0, 0), -60);
        temp.transform.localScale = new Vector3(100, 100, 100);
        temp.AddComponent<Shadow>();
        Shadow sd = temp.GetComponent<Shadow>(); ;
        sd.obj = obj;
        temp.layer = 10;
    }
}
