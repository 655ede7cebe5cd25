/*
 * Holds only an inspector reference to an AvatarCreator and has no behaviour.
 */
using Object = UnityEngine.Object;
using System;
using Random = UnityEngine.Random;
using LitJson;
using UnityEngine;
public class MainUIContainer : MonoBehaviour
{

    public AvatarCreator Avatar;
    

}
