/*
 * Holds a second pair of parallel description and value label arrays.
 */
using UnityEngine;

public class PropChildPanelM3 : MonoBehaviour
{
    public UILabel[] EAtrDes;
    public UILabel[] EAtrValue;
}
