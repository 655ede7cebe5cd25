/*
 * Shows a full-screen tutorial dialog line. Show writes the text, activates the left or right
 * portrait panel, starts loading the portrait on a separate coroutine, then yields each frame
 * until Update sees a left mouse release and clears m_playing. The caller stays blocked until that
 * click, whether or not the portrait has finished loading.
 */
using System.Collections;
using LingKingLib;
using UnityEngine;

public class TutorialsDialogControl : MonoBehaviour
{

    public StoryDialogPanelControl LeftControl;
    public StoryDialogPanelControl RightControl;
    public UILabel Content;
    /// <summary>
    /// True from the start of Show until the next left mouse release.
    /// </summary>
    private bool m_playing;
    public IEnumerator Show(string sname, string spic, string content, bool isleft)
    {
        m_playing = true;
        Content.text = content;
        StoryDialogPanelControl cur;
        if (isleft)
        {
            LeftControl.gameObject.SetActive(true);
            RightControl.gameObject.SetActive(false);
            cur = LeftControl;
        }
        else
        {
            LeftControl.gameObject.SetActive(false);
            RightControl.gameObject.SetActive(true);
            cur = RightControl;
        }
        if (cur != null)
        {
            // The portrait loads on its own coroutine, so a click can end Show before the image
            // appears.
            StartCoroutine(ShowPic(cur, sname, spic));
        }
        while (m_playing)
        {
            yield return 1;
        }
    }
    internal void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (m_playing)
            {
                m_playing = false;
            }
        }
    }
    private IEnumerator ShowPic(StoryDialogPanelControl go, string sname, string spic)
    {
        Loader loader = new Loader(spic, EmResType.HeroImage, 9999f, ConfigManager.ResKey);
        yield return StartCoroutine(loader.Load());
        Texture2D pic = loader.GetContent<Texture2D>();
        // If no texture loads, the previous image stays, but the name label is still shown and
        // set.
        if (pic != null)
        {
            UITexture tx = go.Image;
            Vector3 pos = tx.transform.localPosition;
            pos.z = 10;
            tx.transform.localPosition = pos;
            tx.mainTexture = pic;
        }
        UILabel lbname = go.Name;
        lbname.gameObject.SetActive(true);
        lbname.text = sname;
    }
}
