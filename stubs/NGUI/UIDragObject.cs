// Stand-in for UIDragObject (NGUI 2.x): drags an object with the pointer in Unity; here only its enabled switch is used.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
}
