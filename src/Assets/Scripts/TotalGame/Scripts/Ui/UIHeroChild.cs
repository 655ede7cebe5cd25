/*
 * An empty MonoBehaviour that adds no state or behavior to its GameObject.
 */
using UnityEngine;



public class UIHeroChild : MonoBehaviour
{


}
