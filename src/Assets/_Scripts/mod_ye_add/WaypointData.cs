/*
 * Walk node for HeroSimpleAI: occupancy flag plus the neighbours reachable from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointData : MonoBehaviour
{
    public bool IsStay = false;

    public List<WaypointData> CanMovePoints = new List<WaypointData>();

}
