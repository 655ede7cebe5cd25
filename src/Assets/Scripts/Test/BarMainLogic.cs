using UnityEngine;
public class BarMainLogic : MonoBehaviour
{

}
