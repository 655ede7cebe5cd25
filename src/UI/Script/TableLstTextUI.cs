/*
 * Sets a name label and a number label from two strings.
 */
using UnityEngine;

public class TableLstTextUI : MonoBehaviour {

    public UILabel nameLab;

    public UILabel numLab;

    public void SetLab(string name , string num)
    {
        this.nameLab.text = name;
        this.numLab.text = num;
    }
}
