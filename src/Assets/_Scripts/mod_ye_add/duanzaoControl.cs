/*
 * Holds a RedHeroData entry and shows or hides its child highlight frame spframe through Select;
 * the frame starts hidden, and both methods skip it when no such child exists.
 */
using UnityEngine;

public class duanzaoControl : MonoBehaviour
{

    public GameData.RedHeroData Data { get; set; }

    public UISprite Frame;

    void Awake()
    {
        Frame = ObjectHelp.GetChildComponent<UISprite>(this.gameObject, "spframe");
        if (Frame != null)
        {
            Frame.gameObject.SetActive(false);
        }

    }

    public void Select(bool tf)
    {
        if (Frame != null)
        {
            this.Frame.gameObject.SetActive(tf);
        }
    }
}
