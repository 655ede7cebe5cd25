/*
 * Orbits this object around Center about the negative Z axis at Speed degrees per second, and does
 * nothing while Center is unset.
 */
using UnityEngine;
public class AutoRotation : MonoBehaviour
{

    public float Speed = 0.5f;
    public Transform Center;
    void Update()
    {
        if (Center == null)
        {
            return;
        }
        transform.RotateAround(Center.position, new Vector3(0f, 0f, -1f), Time.deltaTime * Speed);

    }


}
