/*
 * Reward box on the map. BcMapField sets its state through SetImgState, and clicks are forwarded
 * with SendMessage to sendObj. Which handler is called depends on whether Coll2 is enabled, so the
 * state set last decides what a click does.
 */
using UnityEngine;

public class BcBox : MonoBehaviour
{
    public GameObject sendObj;
    public GameObject effect;
    public GameObject State_1;
    public GameObject State_2;
    public Collider coll;
    public Collider Coll2;

    /// <summary>
    /// An enabled Coll2 (inactive state) sends OnBox with the box name. Otherwise OnClickShowBoxUI
    /// is sent. DontRequireReceiver suppresses the error when the target has no such method.
    /// </summary>
    void OnClick()
    {
        if (Coll2.enabled == true)
        {
            if (sendObj)
            {
                sendObj.SendMessage("OnBox", name, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (sendObj)
            {
                sendObj.SendMessage("OnClickShowBoxUI", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    //设置开宝箱状态
    public void SetImgState(BcEnumBoxType type)
    {
        // Common baseline: own collider on, closed sprite hidden, grandparent shown, coll off.
        // Open then shows the effect and enables coll with Coll2 off. Close shows State_2 with
        // Coll2 off. UnActive shows State_1 and enables Coll2.
        transform.collider.enabled = true;
        State_2.SetActive(false);
        State_2.transform.parent.parent.gameObject.SetActive(true);
        coll.enabled = false;

        switch (type)
        {
            case BcEnumBoxType.BoxOpen:
                {
                    effect.SetActive(true);
                    State_2.SetActive(false);
                    State_1.SetActive(false);
                    Coll2.enabled = false;
                    coll.enabled = true;
                    break;
                }
            case BcEnumBoxType.BoxClose:
                {
                    State_2.SetActive(true);
                    State_1.SetActive(false);
                    Coll2.enabled = false;
                    effect.SetActive(false);
                    break;
                }
            case BcEnumBoxType.BoxUnActive:
                {
                    State_1.SetActive(true);
                    effect.SetActive(false);
                    Coll2.enabled = true;
                    coll.enabled = false;
                    break;
                }
        }
    }
}
