/*
 * A debug helper for mouse clicks. On each left-button press it casts a ray from the main camera
 * through the cursor and logs a message when the ray hits a collider on the layer named
 * GuideLayer.
 */
using UnityEngine;

public class GuideColliderChecker : MonoBehaviour
{
    // Use this for initialization
    internal void Start()
    {

    }

    // Update is called once per frame
    internal void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            int mask = 1 << LayerMask.NameToLayer( "GuideLayer");
            if (Physics.Raycast(ray, out hitinfo, int.MaxValue , mask))
            {
                Debug.Log("GuideCollider");
            }
        }
    }
}
