/*
 * Logs the platform, then plays op.mp4 full-screen through Handheld on a black background, letting
 * any input cancel it; destroying the component clears IsPlaying.
 */
using UnityEngine;

public class MovieControl : MonoBehaviour {
    void Start()
    {

    }

    internal void Play()
    {
        Debug.Log(Application.platform);
        Handheld.PlayFullScreenMovie("op.mp4", Color.black,FullScreenMovieControlMode.CancelOnInput);
    }

    #region 属性
    public bool IsPlaying { get; private set; }


    #endregion


    void OnDestroy()
    {
        IsPlaying = false;
        StopAllCoroutines();
    }
}
