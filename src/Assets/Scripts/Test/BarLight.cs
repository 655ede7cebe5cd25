using UnityEngine;

public class BarLight : MonoBehaviour
{

    public Light light;

    private float min = 1.8f;
    private float max = 3.5f;

    void Start()
    {
        GoLight();
    }

    void ChangeLight(float val)
    {
        light.range = val;
    }

    void GoDark()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", max, "to", min, "time", Random.Range(1, 3.6f), "onupdate", "ChangeLight", "oncomplete", "GoLight"));
    }

    void GoLight()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", min, "to", max, "time", Random.Range(1, 3.6f), "onupdate", "ChangeLight", "oncomplete", "GoDark"));
    }
}
