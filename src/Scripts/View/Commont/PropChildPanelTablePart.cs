/*
 * Abstract base for detail-panel sections; each subclass clears its own widgets in Init.
 */
using UnityEngine;

public abstract class PropChildPanelTablePart : MonoBehaviour
{
    public abstract void Init();
}
