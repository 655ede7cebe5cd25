/*
 * Show sets the tip text; each enable moves the object to local position (1500, 1500, 50).
 */
using UnityEngine;

public class GuideYindao : MonoBehaviour
{

    public UILabel Lab_tip;

	public void Show(string str)
    {
        Lab_tip.text = str;
    }

    public void OnEnable()
    {
        transform.localPosition = new Vector3(1500, 1500, 50);
    }

}
