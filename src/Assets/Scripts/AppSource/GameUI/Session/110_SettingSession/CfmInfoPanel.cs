/*
 * Confirmation popup that lists messages. Show clones the TipContentControl template once per
 * message under TipListGrid and writes the message into the clone's first child UILabel. It then
 * binds the yes and no actions.
 */
using UnityEngine;

public class CfmInfoPanel : ConfirmPanelBase
{
    public GameObject TipContentControl;
    public UITable TipListGrid;

    private void CreatTipControls(params string[] msgs)
    {
        // Without a template no rows are made, but Show still binds the buttons.
        if (TipContentControl == null)
        {
            return;
        }

        var sLen = msgs.Length;
        for (var i = 0; i < sLen; i++)
        {
            var go = (GameObject)Instantiate(TipContentControl);
            go.transform.parent = TipListGrid.transform;
            go.transform.localScale = Vector3.one;
            go.GetComponentInChildren<UILabel>().text = msgs[i];
            // The table is repositioned after each added row; with no messages it is never
            // repositioned.
            TipListGrid.Reposition();
        }
    }

    public void Show(System.Action onYes = null, System.Action onNo = null, params string[] msgs)
    {
        CreatTipControls(msgs);
        BindBtns(onYes, onNo);
        
    }

    
}
