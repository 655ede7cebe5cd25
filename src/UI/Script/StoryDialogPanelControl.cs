/*
 * Shows a speaker's portrait and name. WaitShow loads the texture through a Loader. When
 * SpeakerName contains "@", the player's name is used and one of two fixed texture names is chosen
 * by PlayerData.Sex.
 */
using System.Collections;
using LingKingLib;
using UnityEngine;

public class StoryDialogPanelControl : MonoBehaviour
{
    public UITexture Image;
    public UILabel Name;
    public UISprite Bg;

    public void ShowPic(Dialog dialog)
    {
        StartCoroutine(WaitShow(dialog));
    }

    private IEnumerator WaitShow(Dialog dialog)
    {
        var sName = dialog.SpeakerName;
        var tName = dialog.TextureName;
        if (sName.Contains("@"))
        {
            sName = PlayerData.Name;
            tName = PlayerData.Sex == 0 ? "11000" : "11010";
        }

        Loader loader = new Loader(tName, EmResType.HeroImage, 9999f, ConfigManager.ResKey);
        yield return StartCoroutine(loader.Load());
        var pic = loader.GetContent<Texture2D>();
        // On a failed load the old texture stays. The name is still set after the loader finishes.
        if (pic != null)
        {
            var pos = Image.transform.localPosition;
            pos.z = 10;
            Image.transform.localPosition = pos;
            Image.mainTexture = pic;
        }

        Name.text = sName;
    }
}
