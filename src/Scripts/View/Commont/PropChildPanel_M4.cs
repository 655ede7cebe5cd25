/*
 * Empty section component that declares no fields or methods.
 */
using UnityEngine;

public class PropChildPanelM4 : MonoBehaviour
{   
}
