/*
 * Fills one level node's labels and its role and weapon sprites, and switches between its active
 * and hidden object sets; the caller supplies every value.
 */
using UnityEngine;
public class LevelNodeUI : MonoBehaviour 
{
    public UILabel levelLab;
    public UILabel powerLab;
    public GameObject ActiveLevel;
    public GameObject HideLevel;

    public GameObject HidePlane2;
    public GameObject ShowPlane2;
    public UISprite RoleImg;
    public UISprite RoleImg2;
    public UISprite Weapon1;
    public UISprite Weapon2;
    public UILabel SaodangCount;
    
    void Start()
    {
        // Any UIPanel on this node is destroyed at startup, so the node is left without its own
        // panel.
        UIPanel tmpPanel = gameObject.GetComponent<UIPanel>();
        if (tmpPanel)
        {
            Destroy(tmpPanel);
        }
    }
    public void SetUIActive(bool isActive)
    {
        ActiveLevel.SetActive(isActive);
        HideLevel.SetActive(!isActive);
    }

    public void SetLabText(string level,string power)
    {
        levelLab.text = level;
        powerLab.text = power;
    }

    public void SetWeaponID(string wp1,string wp2)
    {

        // The weapon ids also become the names of the sprites' parent objects, so those names
        // change with every call.
        Weapon1.transform.parent.name = wp1;
        Weapon2.transform.parent.name = wp2;
        Weapon1.spriteName = wp1;
        Weapon2.spriteName = wp2;
    }
    public void SetRoleIcon(string icon)
    {
        RoleImg.spriteName = icon;
        RoleImg2.spriteName = icon;
    }
    public void HidePlaneSaodang()
    {
        HidePlane2.SetActive(true);
        ShowPlane2.SetActive(false);
    }
}
