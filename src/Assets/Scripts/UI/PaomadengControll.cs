/*
 * Springs the object into place when enabled, springs it lower after three seconds and destroys it
 * three seconds later. Disabling the object destroys it at once.
 */
using UnityEngine;

public class PaomadengControll : MonoBehaviour
{
    public void OnEnable()
    {
        SpringPosition.Begin(base.gameObject, new Vector3(-240f, -11f, -5f), 5f);
        base.Invoke("huadong", 3f);
    }

    private void huadong()
    {
        SpringPosition.Begin(base.gameObject, new Vector3(-240f, -50f, -5f), 5f);
        Destroy(base.gameObject, 3f);
    }

    public void OnDisable()
    {
        Destroy(base.gameObject);
    }
}
