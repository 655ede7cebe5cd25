// Stand-in for UIInput (NGUI 2.x): the input field; the typed text lives in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
}
