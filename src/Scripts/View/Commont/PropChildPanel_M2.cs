/*
 * Holds parallel arrays of attribute name and value labels, matched by index.
 */
using UnityEngine;

public class PropChildPanelM2 : MonoBehaviour
{
    public UILabel[] BAtrDes;
    public UILabel[] BAtrValue;
}
