/*
 * A toggle button that hides itself when the player is below level 9. Each click flips its on
 * state, swaps the on and off sprites and the spinning image, then sends OnClickMethed to Reciver
 * without requiring a handler. m_on starts false, so the button first shows the off sprite.
 */
using UnityEngine;
using GameData;

public class AutoSkillUI : MonoBehaviour
{
    public GameObject UnActiveObj;
    public GameObject ActiveObj;
    public GameObject Img;
    public GameObject Reciver;
    public string OnClickMethed;
    private float m_rotainX;
    private bool m_on;
    public AutoSkillUI()
        : base()
    {
    }

    void Start()
    {
        if (PlayerData.Lv<9)
        {
            gameObject.SetActive(false);
            return;
        }
        CheckActive();
    }

    void OnClick()
    {
        m_on = !m_on;
        CheckActive();

        if (Reciver != null)
        {
            Reciver.SendMessage(OnClickMethed, SendMessageOptions.DontRequireReceiver);
        }
    }
  
	internal void CheckActive ()
	{
		ActiveObj.SetActive (m_on);
        ActiveObj.GetComponent<UISprite>().MakePixelPerfect();
		Img.SetActive (m_on);
		UnActiveObj.SetActive (!m_on);
        UnActiveObj.GetComponent<UISprite>().MakePixelPerfect();
    }

    void Update()
    {
        if (Img.activeSelf)
        {
            // Turns one degree per frame, so the spin speed follows the frame rate. The angle
            // resets to 0 once it passes −360.
            m_rotainX -= 1f;
            if (m_rotainX < -360f)
            {
                m_rotainX = 0f;
            }
            Img.transform.localEulerAngles = new Vector3(0, 0, m_rotainX);
        }
        
    }
}
