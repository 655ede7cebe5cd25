/*
 * Base for list rows carrying a user id that only subclasses set.
 */
using UnityEngine;
public abstract class FriendUIControl : MonoBehaviour
{
    public string Uid { get; protected set; }
}
