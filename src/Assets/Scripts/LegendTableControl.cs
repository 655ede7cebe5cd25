/*
 * Three UI component classes; only TableRotateText has behaviour, resetting its world rotation to
 * identity every frame so it stays upright under rotating parents.
 */
using UnityEngine;
public class TableOverUIPlane : PopUIPanel
{

    public GameObject bg;
    public GameObject textUI;
    public GameObject gridText;

    public UISprite spriteFrame;
    public UISprite spriteImg;
    public UILabel itemName;

    GameObject sendObj;
}
public class TableRotateText : MonoBehaviour
{
    public Transform tran;

    public void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
public class TableUIPlane : MonoBehaviour
{

}
