/*
 * Shows one map town in one of three looks chosen by BcMapField. Open shows the normal sprite, the
 * effect, and is clickable. Close hides the sprite's parent and shows the ruin object. UnActive
 * shows a greyed sprite. The sprite name is this GameObject's own name, and only the open state
 * leaves the collider enabled.
 */
using UnityEngine;

public class BcNode : MonoBehaviour
{
    public UISprite SpImage;
    public GameObject DestoryTown;
    public GameObject Effect;
    public GameObject Smoke;
    internal void Start()
    {
        
    }

    /// <summary>
    /// Smoke is only ever switched on here. SetImgState does not turn it off.
    /// </summary>
    public void ShowSmoke()
    {
        Smoke.SetActive(true);
    }
   
    public void SetImgState(BcEnumTownType type)
    {
        // The effect and collider are switched off first, so the closed and greyed states inherit
        // them off.
        Effect.SetActive(false);
        collider.enabled = false;
        switch (type)
        {
            case BcEnumTownType.TownOpen:
                {
                    SpImage.spriteName = name;
                    SpImage.Greyed = false;
                    collider.enabled = true;
                    Effect.SetActive(true);
                    DestoryTown.SetActive(false);
                    SpImage.transform.parent.gameObject.SetActive(true);
                    break;
                }

            case BcEnumTownType.TownClose:
                {
                    SpImage.transform.parent.gameObject.SetActive(false);
                    DestoryTown.SetActive(true);
                    break;
                }

            case BcEnumTownType.TownUnActive:
                {
                    SpImage.spriteName = name;
                    SpImage.Greyed = true;
                    SpImage.transform.parent.gameObject.SetActive(true);
                    DestoryTown.SetActive(false);
                    break;
                }
        }
    }
}
