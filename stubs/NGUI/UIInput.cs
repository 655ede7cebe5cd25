// Stand-in for UIInput (NGUI 2.x): the input field; the typed text lives in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    // No default text is shown here, so the typed text is the label's.
    public string text
    {
        get { return label.text; }
        set { label.text = value; }
    }
}
