/*
 * Clicking returns the town to menu 0.
 */
using UnityEngine;

public class TownUiBtn : MonoBehaviour
{
    void OnClick()
    {
        TownControl.SetMenu(0);
    }
}
