// Stand-in for UIForwardEvents (NGUI 2.x): passes the events its object receives on to target. The game sets no
// event switches, so every event is passed on.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;

    void OnHover(bool isOver)
    {
        Forward("OnHover", isOver);
    }

    void OnPress(bool pressed)
    {
        Forward("OnPress", pressed);
    }

    void OnClick()
    {
        if (target != null)
        {
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnDoubleClick()
    {
        if (target != null)
        {
            target.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnSelect(bool selected)
    {
        Forward("OnSelect", selected);
    }

    void OnDrag(Vector2 delta)
    {
        Forward("OnDrag", delta);
    }

    void OnDrop(GameObject go)
    {
        Forward("OnDrop", go);
    }

    void OnSubmit()
    {
        if (target != null)
        {
            target.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnScroll(float delta)
    {
        Forward("OnScroll", delta);
    }

    void Forward(string message, object value)
    {
        if (target != null)
        {
            target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
