using UnityEngine;
using System.Collections;

public class BarManager : MonoBehaviour
{
    /// <summary>
    /// 进入酒馆的结果
    /// </summary>
    public SerData.WineState winRes;

    internal void Start()
    {

    }

    public void CreateBar()
    {
        StartCoroutine(Create());
    }

    IEnumerator Create()
    {
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        GameManager.LoadLevel("Game_Bar", false, false);
    }
}
