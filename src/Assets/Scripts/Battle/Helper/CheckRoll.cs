/*
 * Flags device shaking: each frame compares the accelerometer reading with the previous frame's,
 * and sets isRoll while they differ by more than 0.1.
 */
using UnityEngine;

public class CheckRoll : MonoBehaviour
{

    private Vector3 oldVec;
    private Vector3 newVec;

    public bool isRoll;

    void Start()
    {
        oldVec = Input.acceleration;
    }

    void Update()
    {
        newVec = Input.acceleration;

        float dis = Vector3.Distance(newVec, oldVec);

        oldVec = newVec;

        if (dis > 0.1f)
        {
            isRoll = true;
        }
        else
        {
            isRoll = false;
        }
    }
}
