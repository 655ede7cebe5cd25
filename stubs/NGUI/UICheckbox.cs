// Stand-in for UICheckbox (NGUI 2.x): a check box or, under a radioButtonRoot, one of a group of radio buttons.
// Checking one of a group unchecks the others under the same root; a click toggles it (a radio button only checks).
// Each change after Start sends functionName to eventReceiver with the checkbox, as the game's tab handlers
// (OnOperationSelect(UICheckbox sender)) take it.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (radioButtonRoot == null || value || !mStarted)
            {
                Set(value);
            }
        }
    }

    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    public void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
        }
        else if (mChecked != state)
        {
            if (radioButtonRoot != null && state)
            {
                UICheckbox[] boxes = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
                foreach (UICheckbox box in boxes)
                {
                    if (box != this && box.radioButtonRoot == radioButtonRoot)
                    {
                        box.Set(false);
                    }
                }
            }
            mChecked = state;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
