/*
 * Each click calls GameUIManager.Show with this component's FuncType.
 */
using UnityEngine;

public class MainUIBtnFunc : MonoBehaviour
{
    public EmMainUIBtnFuncType FuncType;
    Vector3 m_downpos;

    void Start()
    {
    }

    void OnClick()
    {
        GameUIManager.Show(FuncType);
        
    }
}
