/*
 * Rules popup. Close hides its background and the GameObject passed in.
 */
using UnityEngine;

public class Rulecontrl : PopUIPanel
{
    public GameObject BG;
    public GameObject close;
    private GameObject senderMass;


    private void Start()
    {

    }

    private void Update()
    {

    }

    public void Close(GameObject senderMassage)
    {
        BG.SetActive(false);
        senderMassage.SetActive(false);
    }
}
