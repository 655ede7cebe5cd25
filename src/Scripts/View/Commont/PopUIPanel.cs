/*
 * Base class for pop-up panels. While open in town, it sets the main camera's CameraDrag.IngornUI
 * to false. It also shows the shared background mask and moves every SoftBootPanel under the
 * parent onto the Water layer. Closing reverses each step: IngornUI goes back to true, the mask is
 * hidden and the panels move to the Guide layer. ShowMainUI lets subclasses restore the main UI,
 * but only in town.
 */
using UnityEngine;
using GameData;

public class PopUIPanel : GamePanel
{

    private SoftBootPanel[] softs;

    public override void OnUIShow(params object[] args)
    {
        base.OnUIShow(args);
        if (GameManager.InTown)
        {
            var cam = Camera.main;
            if (cam != null)
            {
                var ctrl = cam.GetComponent<CameraDrag>();
                if (ctrl != null)
                {
                    ctrl.IngornUI = false;
                }
            }
        }
        Gui.ShowBgMask();
        softs = transform.parent.GetComponentsInChildren<SoftBootPanel>();
        if (softs != null)
        {
            foreach (var soft in softs)
            {
                soft.gameObject.SetLayer("Water");
            }
        }
    }

    protected override void OnClose()
    {
        if (GameManager.InTown)
        {
            var cam = Camera.main;
            if (cam != null)
            {
                var ctrl = cam.GetComponent<CameraDrag>();
                if (ctrl != null)
                {
                    ctrl.IngornUI = true;
                }
            }
           
        }
        Gui.HideBgMask();
        base.OnClose();
        // The search runs again instead of reusing the array from OnUIShow, so SoftBootPanels
        // added under the parent since then are also moved back.
        softs = transform.parent.GetComponentsInChildren<SoftBootPanel>();
        if (softs != null)
        {
            foreach (var soft in softs)
            {
                soft.gameObject.SetLayer("Guide");
            }
        }
    }

    public  void ShowMainUI()
    {
        if (GameManager.InTown)
        {
            Gui.ShowMainUI();
        }
    }
}
