/*
 * Spawns a copy of Perfab under the child "panel" at a fixed start position and shows the given
 * text on its label.
 */
using UnityEngine;

public class Paomadeng : MonoBehaviour
{
    public GameObject Perfab;

    public void Show(string str)
    {
        GameObject obj2 = (GameObject)Instantiate(Perfab);
        obj2.transform.parent = base.transform.FindChild("panel");
        obj2.transform.localPosition = new Vector3(-240f, 23f, -5f);
        obj2.GetComponent<UILabel>().text = str;
        obj2.gameObject.SetActive(true);
    }
}
