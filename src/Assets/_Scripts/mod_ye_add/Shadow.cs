/*
 * Each frame copies obj's world position onto this object, so it follows obj.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{

    public GameObject obj;

    void Update()
    {
        transform.position = obj.transform.position;
    }

}
