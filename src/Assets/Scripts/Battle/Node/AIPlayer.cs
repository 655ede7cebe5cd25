/*
 * Unit AI that keeps the normal unit behaviour unchanged.
 */
using UnityEngine;

public class AIPlayer : AINormalUnit
{


}
