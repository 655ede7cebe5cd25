/*
 * Component with an empty Start, so it adds no behaviour.
 */
using UnityEngine;

public class SplashControl : MonoBehaviour
{
     internal void Start()
    {
    }
	
}
