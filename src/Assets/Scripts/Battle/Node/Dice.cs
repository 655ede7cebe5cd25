/*
 * Physical die that reads its top face once it settles. While isOpen, a slow-moving die gets
 * random horizontal impulses that keep it tumbling. Once linear and angular speed are near zero, a
 * ray cast down onto the die's own collider finds the hit point in local space. GetValue then
 * matches that direction to the nearest face axis and sets the point once per settle; rolling
 * again clears isGetValue.
 */
using UnityEngine;

public class Dice : MonoBehaviour
{
   
    public GameObject zhaozi;

    public bool isOpen;
    public bool isGetValue;

    int getPoint;
    protected Vector3 localHitNormalized;
    /// <summary>
    /// Each local component of the hit direction must lie strictly within ±0.45 of a face's axis
    /// component for that face to count.
    /// </summary>
    protected float validMargin = 0.45f;

    void Update()
    {
        if (isOpen)
        {
            // An impulse is added only when speed drops below 1, with random local x and z within
            // ±1.3.
            if (rigidbody.velocity.magnitude < 1)
            {
                rigidbody.AddRelativeForce(new Vector3(Random.Range(-1.3f, 1.3f), 0.0f, Random.Range(-1.3f, 1.3f)), ForceMode.Impulse);
            }
        }
        if (isRolling() == false && isHit())
        {
            GetValue();
        }
        else { isGetValue = false; }
    }
    void OnCollisionEnter(Collision collision)
    {
        // Activated on every collision the die makes.
        zhaozi.SetActive(true);
    }

    public int GetPoint()
    {
        return getPoint;
    }
    public bool isRolling()
    {
        // Settled means the squared linear and angular speeds are both below 0.1.
        return !(rigidbody.velocity.sqrMagnitude < 0.1f && rigidbody.angularVelocity.sqrMagnitude < 0.1f);
    }
    protected bool isHit()
    {
        Ray ray = new Ray(
            transform.position + new Vector3(0f, 2f, 0f) * transform.localScale.magnitude,
            Vector3.up * -1
        );//检测射线

        RaycastHit hit = new RaycastHit();//射线监测到的数据

        // The ray scales with the die, so it starts above the top face and reaches down 3 scale
        // units; collider.Raycast tests only this die's collider.
        if (collider.Raycast(ray, out hit, 3f * transform.localScale.magnitude))
        {
            localHitNormalized =
                transform.InverseTransformPoint(hit.point.x, hit.point.y, hit.point.z).normalized;
            return true;
        }
        return false;
    }
    //获取骰子点数
    void GetValue()
    {
        // Guard so the value is computed once per settle; Update resets the flag while the die
        // rolls.
        if (isGetValue == true)
        {
            return;
        }
        isGetValue = true;
        getPoint = 0;
        float minMargin = 1f;
        int side = 1;
        Vector3 hitVector;
        // Faces are tried from 1 upward until HitVector returns zero, and the valid face with the
        // smallest summed absolute difference wins. A hit of (0, 0.1, 0.99) matches face 1 with
        // margin 0.11. If no face passes, getPoint stays 0.
        do
        {
            hitVector = HitVector(side);
            if (hitVector != Vector3.zero
                && valid(localHitNormalized.x, hitVector.x)
                && valid(localHitNormalized.y, hitVector.y)
                && valid(localHitNormalized.z, hitVector.z))
            {
                float margin =
                    Mathf.Abs(localHitNormalized.x - hitVector.x) +
                    Mathf.Abs(localHitNormalized.y - hitVector.y) +
                    Mathf.Abs(localHitNormalized.z - hitVector.z);
                if (margin < minMargin)
                {
                    getPoint = side;
                    minMargin = margin;
                }
            }
            side++;
        } while (hitVector != Vector3.zero);
    }

    protected bool valid(float t, float v)
    {
        if (t > (v - validMargin) && t < (v + validMargin))
        {
            return true;
        }
        return false;
    }
    //定义骰子每个面的方位点
    protected virtual Vector3 HitVector(int side)
    {
        // Maps face numbers to local axes. The loop in GetValue ends on the first side that
        // returns zero, so any override must return zero past its last face.
        switch (side)
        {
            case 1: return new Vector3(0, 0, 1);
            case 4: return new Vector3(0, -1, 0);
            case 5: return new Vector3(1, 0, 0);
            case 2: return new Vector3(0, 1, 0);
            case 3: return new Vector3(-1, 0, 0);
            case 6: return new Vector3(0, 0, -1);
            default: return Vector3.zero;
        }
    }

}
