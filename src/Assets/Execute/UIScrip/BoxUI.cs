/*
 * Controls one reward box on the level map. It swaps the box sprite between a base name and a
 * "C"-suffixed name, shows an effect object in place of the sprite, and on click asks the UI
 * manager to show the box's price view.
 */
using UnityEngine;
public class BoxUI : MonoBehaviour 
{ 
    public UISprite boxUI;
    public GameObject OpenEff;
    public GameObject CanOpenEff;
    public MapStarConfigItem Msc;
    private bool m_isActive = false;
    public MapUI Mui;
    public int BoxStep=0;
    public BoxCollider Bc;
    public void ActiveOpenEff(bool isAct)
    {
        OpenEff.SetActive(isAct);
        if(isAct)
        {
            boxUI.enabled = false;
        }
        else
        {
            boxUI.enabled = true;
        }
    }

    public void ActiveCanOpenEff(bool isAct)
    {
        CanOpenEff.SetActive(isAct);
        // Passed to ShowMapPriceUI on click as the box's openable state.
        m_isActive = isAct;
        if (isAct)
        {
            boxUI.enabled = false;
        }
        else
        {
            boxUI.enabled = true;
        }
    }

    public void DefBox()
    {
        // A "C" past the first character means the suffix is already there; a "C" at index 0 does
        // not count.
        if(boxUI.spriteName.IndexOf("C")>0)
        {
            return;
        }
        boxUI.enabled = true;
        boxUI.spriteName += "C";
    }

    public void ActiveBox()
    {
        boxUI.enabled = true;
        string tmpStr=boxUI.spriteName;
        // Strips one trailing character, which undoes DefBox's suffix; each call removes one more
        // character.
        boxUI.spriteName = tmpStr.Substring(0, tmpStr.Length - 1);
    }

    private bool m_isPushDown=true;
    private void OnPress()
    {
        if(m_isPushDown)
        {
            transform.localScale = new Vector3(46,40,1);           
        }
        else
        {
            transform.localScale = new Vector3(54, 47, 1);
        }
        m_isPushDown = !m_isPushDown;
    }

    public void OnClick()
    {
        // Clicks are ignored until MapField has received the map's battle data.
        if(AppRoot.GetInstance<CacheData>().isLoadOK)
        {
            ShowTip(Msc);
        }
    }

    private void ShowTip(MapStarConfigItem msci)
    {
        GameUIManager gumanger = AppRoot.GetInstance<GameUIManager>();
        gumanger.ShowMapPriceUI(msci,m_isActive,Mui,BoxStep);
    }
}
