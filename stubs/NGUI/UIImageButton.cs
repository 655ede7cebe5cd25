// Stand-in for UIImageButton (NGUI 2.x): isEnabled switches the button's collider (kept here when it has none).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    bool mEnabled = true;

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return col != null ? col.enabled : mEnabled;
        }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
        }
    }
}
