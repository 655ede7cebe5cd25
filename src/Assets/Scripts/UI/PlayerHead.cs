/*
 * Each frame shows whatever CamGo renders into its target texture on this object's UITexture.
 */
using UnityEngine;

public class PlayerHead : MonoBehaviour
{
    public Camera CamGo;
    private UITexture m_image;

    internal void Awake()
    {
        m_image = base.GetComponent<UITexture>();
    }

    internal void Update()
    {
        if (CamGo != null)
        {
            m_image.mainTexture = CamGo.targetTexture;
        }
    }
}
