/*
 * Holds the description label of the prop detail panel.
 */
using UnityEngine;

public class PropChildPanelM5 : MonoBehaviour
{
    public UILabel Des;
}
