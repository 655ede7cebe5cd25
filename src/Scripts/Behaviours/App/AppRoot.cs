/*
 * Makes the first AppRoot a persistent singleton that survives scene loads, and destroys any later
 * copy in Awake. It also keeps the screen awake, targets 60 fps and gives static access to
 * components on the root object.
 */
using UnityEngine;

[AddComponentMenu("CGZ/App/AppRoot")]
public class AppRoot : MonoBehaviour
{
    private static AppRoot s_instance;

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        s_instance = this;
        gameObject.tag = "root";
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

	// Use this for initialization
	void Start () {
	     
	}

    /// <summary>
    /// Returns null before the first Awake has run; after that, returns the component of type T on
    /// the root object, or null if it has none.
    /// </summary>
    public static T GetInstance<T>() where T : MonoBehaviour
    {
        if (s_instance == null)
        {
            return null;
        }
        return s_instance.GetComponent<T>();
    }

    public static string Device
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
