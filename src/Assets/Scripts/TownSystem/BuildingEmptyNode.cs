/*
 * Clicking empty ground resets both town menus to 0 and clears the highlighted building.
 */
using UnityEngine;

public class BuildingEmptyNode : MonoBehaviour
{

    void OnClick()
    {
        TownMainUIPanel2.SetMenu(0);
        TownControl.SetMenu(0);
        BuildingNode.SetSelect(null);
    }
}
