// Stand-in for SpringPosition (NGUI 2.x): springs its object's localPosition to `target`; here it arrives at once.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        sp.enabled = false;
        return sp;
    }
}
