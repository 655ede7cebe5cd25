/*
 * Loops the skill cut-in in a scene as a preview. Start loads fixed hero and caption textures,
 * records the role images' rest positions and calls ReStart. ReStart pauses the game with
 * timeScale 0, runs the same slide-in and background-frame tweens as CameraSkillUI with longer
 * timings, and plays a fixed sound. OverThisAnim resets the layout and calls ReStart again, so the
 * animation repeats for as long as the object is active.
 */
using UnityEngine;

public class EditorCameraSkillTest : MonoBehaviour
{
    public UITexture uiTexBg;   //背景
    public int count;
    public string strName;
    public GameObject roleImg;
    public GameObject roleImg2;
    public GameObject roleImg3;
    public UITexture textImg;
    public GameObject effectPanel;
    private Vector3 DefRolePos;
    private Vector3 DefRolePos2;
    private Vector3 DefRolePos3;
    public Texture[] SkillLst1;
    public Camera cam;
    void Start()
    {
        SetData("4200006a", "gold_b2");
        InitDefPos();
        // InitDefPos runs before ReStart starts any tween, so the saved positions are the true
        // rest positions.
        ReStart();
    }

    private void InitDefPos()
    {
        DefRolePos = roleImg.transform.localPosition;
        DefRolePos2 = roleImg2.transform.localPosition;
        DefRolePos3 = roleImg3.transform.localPosition;
    }
    public void SetData(string roleName, string effName)
    {
        Texture tex = Resources.Load("HeroImage/" + roleName) as Texture;
        UITexture IUT = ObjectHelp.GetChildComponent<UITexture>(roleImg, "Img");
        IUT.mainTexture = tex;
        IUT = ObjectHelp.GetChildComponent<UITexture>(roleImg2, "Img");
        IUT.mainTexture = tex;
        IUT = ObjectHelp.GetChildComponent<UITexture>(roleImg3, "Img");
        IUT.mainTexture = tex;

        tex = Resources.Load("bskillAnim/" + effName) as Texture;
        textImg.mainTexture = tex;
    }
    void ReStart()
    {
        effectPanel.SetActive(true);
        roleImg2.SetActive(true);
        roleImg3.SetActive(true);
        textImg.gameObject.SetActive(false);
        // With timeScale at 0 the game stands still, and because every tween here sets
        // ignoretimescale, the cut-in still runs.
        Time.timeScale = 0;

        Texture tex1 = Resources.Load("bskillAnim/" + strName + "1") as Texture;
        uiTexBg.mainTexture = tex1;
        // Shows background frames 0 through count over 2.1 s via ChangeBgImg, so SkillLst1 must
        // hold count+1 textures.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", count, "time", 2.1f, "onupdate", "ChangeBgImg", "oncomplete", "OverThisAnim", "ignoretimescale", true));
        // Image arrivals are staggered at 0.6, 0.8 and 1 s, and only the first triggers ImgLogic.
        iTween.MoveTo(roleImg, iTween.Hash("x", 0f, "time", 0.6f, "easetype", "easeOutCirc", "onComplete", "ImgLogic", "onCompleteTarget", gameObject, "ignoretimescale", true));
        iTween.MoveTo(roleImg2, iTween.Hash("name", "roleImg2", "x", 0f, "time", 0.8f, "easetype", "easeOutCirc", "ignoretimescale", true));
        iTween.MoveTo(roleImg3, iTween.Hash("name", "roleImg3", "x", 0f, "time", 1f, "easetype", "easeOutCirc", "ignoretimescale", true));
        CreateSound("10008_b");
    }
    private void CreateSound(string soundName)
    {
        GameObject soundObj = new GameObject("sound");
        soundObj.AddComponent("AudioSource");
        AudioSource sd = soundObj.GetComponent<AudioSource>();
        sd.clip = Resources.Load("Sound/" + soundName) as AudioClip;
        sd.Play();
        soundObj.AddComponent("SoundDistorySelf");
    }
    private void ImgLogic()
    {
        iTween.MoveTo(roleImg, iTween.Hash("x", 110.4f, "time", 1.5f, "easetype", "linear", "ignoretimescale", true));
        // Stops the tweens named roleImg2 and roleImg3 before hiding those images, so their slides
        // do not continue while hidden.
        iTween.StopByName("roleImg2");
        iTween.StopByName("roleImg3");
        roleImg2.SetActive(false);
        roleImg3.SetActive(false);
        textImg.gameObject.SetActive(true);
    }
    private void ChangeBgImg(int index)
    {
        uiTexBg.mainTexture = SkillLst1[index];
    }


    void OverThisAnim()
    {
        effectPanel.SetActive(false);
        roleImg.transform.localPosition = DefRolePos;
        roleImg2.transform.localPosition = DefRolePos2;
        roleImg3.transform.localPosition = DefRolePos3;
        // Calling ReStart here makes the preview loop, and timeScale stays at 0 throughout.
        ReStart();
    }
}
