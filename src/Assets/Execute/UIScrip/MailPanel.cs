/*
 * Empty component with no behaviour beyond an explicit parameterless constructor.
 */
using UnityEngine;

public class MailPanel : MonoBehaviour
{
    public MailPanel()
    { }
}
