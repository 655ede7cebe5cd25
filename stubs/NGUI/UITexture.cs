// Stand-in for UITexture (NGUI 2.x): keeps its texture; MakePixelPerfect scales it to the texture's size.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null)
        {
            transform.localScale = new Vector3(tex.width, tex.height, 1f);
        }
        base.MakePixelPerfect();
    }
}
