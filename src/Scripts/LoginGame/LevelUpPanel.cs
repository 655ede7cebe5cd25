/*
 * Shows the player's level-up popup: old and new level and energy cap labels, the player model as
 * an avatar, and a staged animation. Show fills the labels and starts ShowAvatar and PlayAnim
 * together. PlayAnim waits until ShowAvatar has created the model before it plays the clips, and
 * only then enables coll. The confirm handler closes the popup, notifies the object passed to Show
 * and destroys the model.
 */
using UnityEngine;
using System.Collections;
using LingKingLib;

public class LevelUpPanel : SUIMaskPanel
{
    public UILabel Lbori1;
    public UILabel Lbori2;
    public UILabel Lbori3;
    public UILabel Lbtar1;
    public UILabel Lbtar2;
    public UILabel Lbtar3;

    GameObject m_herogo;
    public Transform m_avatar;
    public UISprite ClickBtn;

    GameObject sendMsgObj;

    public GameObject EftBtnGo;
    public UILabel textLab;

    public BoxCollider coll;
    HeroPanel m_heroPanel;

    internal void OnSureBtnClick(GameObject sender)
    {
        // Notification goes through SendMessage with DontRequireReceiver, so an object without
        // OnActiveWin is allowed.
        OnClose();
        AppRoot.GetInstance<GameUIManager>().HideBgMask();
        if (sendMsgObj != null)
            sendMsgObj.SendMessage("OnActiveWin", SendMessageOptions.DontRequireReceiver);
        if (m_herogo != null && m_herogo.transform != null)
            GameObject.Destroy(m_herogo);
    }

    void MoveOver()
    {
        coll.enabled = true;
    }

    public void Show(RoleData roleData, LevelUpData curlv, GameObject obj)
    {
        // When a sibling named heroui holds a HeroPanel, ShowMainUI and then OnClose2 are called
        // on it before the popup fills.
        HeroPanel hp = ObjectHelp.GetChildComponent<HeroPanel>(this.transform.parent, "heroui");
        if (hp != null)
        {
            m_heroPanel = hp;
            m_heroPanel.ShowMainUI();
            m_heroPanel.OnClose2();
        }

        textLab.text = "武将最高等级";
        GameObject camera = GameObject.Find("UI/Camera");
        // Raises the UI camera's depth to 5 so it draws after cameras with lower depth.
        camera.camera.depth = 5f;

        sendMsgObj = obj;
        // Starts at zero scale; PlayAnim sets it back to one and tweens it up from zero.
        this.transform.localScale = Vector3.zero;
        Lbori1.text = (PlayerData.Lv - 1).ToString();
        Lbtar1.text = PlayerData.Lv.ToString();

        LevelConfigItem oldlv = ConfigManager.GetConfig<LevelConfigItem>(PlayerData.Lv - 1);
        LevelConfigItem nowlv = ConfigManager.GetConfig<LevelConfigItem>(PlayerData.Lv);
        Lbori2.text = oldlv.EnergyMax.ToString();
        // Lbtar2 is only set when curlv is given; otherwise it keeps its previous text.
        if (curlv != null)
        {
            Lbtar2.text = nowlv.EnergyMax.ToString();
        }

        Lbori3.text = (PlayerData.Lv - 1).ToString();
        Lbtar3.text = PlayerData.Lv.ToString();

        string _diplayModel = PlayerData.GetPlayerModel();
        StartCoroutine(ShowAvatar(_diplayModel));

        StartCoroutine( PlayAnim());

    }

    IEnumerator PlayAnim()
    {
        this.transform.localScale = new Vector3(1, 1, 1);
        ClickBtn.spriteName = PlayerData.Lv.ToString(); ;

        GameObject objOld = Lbori1.transform.parent.gameObject;
        GameObject objNew = Lbori2.transform.parent.gameObject;
        GameObject objLatest = Lbori3.transform.parent.gameObject;

        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", 1));

        yield return new WaitForSeconds(1f);

        // On the listed levels an effect object appears two seconds after the scale-in has
        // finished.
        switch (PlayerData.Lv)
        {
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 9:
            case 10:
            case 11:
            case 15:
            case 16:
            case 17:
            case 20:
            case 22:
            case 23:
            case 25:
            case 30:
                
                StartCoroutine(ActiveEff(2));
                break;
            default:
                break;
        }

        // The three rows slide to x 0 one after another, with delays of 0, 0.8 and 1.6 seconds and
        // durations of 0.8, 1.6 and 2.4.
        float time = 0.8f;
        iTween.MoveTo(objOld, iTween.Hash("x", 0, "delay", 0, "islocal", true, "time", time));
        iTween.MoveTo(objNew, iTween.Hash("x", 0, "delay", time, "islocal", true, "time", time * 2));
        iTween.MoveTo(objLatest, iTween.Hash("x", 0, "delay", time * 2, "islocal", true, "time", time * 3));

        // Polls each frame until ShowAvatar has instantiated the model; if loading never finishes,
        // coll stays disabled.
        while (m_herogo == null)
            yield return null;
        m_herogo.animation.Play("victory11");
        yield return new WaitForSeconds(m_herogo.animation.GetClip("victory11").length);
        m_herogo.animation.Play("idle12");
        MoveOver();
    }

    IEnumerator ActiveEff(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        EftBtnGo.SetActive(true);
    }


    public IEnumerator ShowAvatar(string mname)
    {
        // Destroying the previous model before loading means repeated calls keep one instance.
        if (m_herogo != null && m_herogo.transform != null)
        {
            GameObject.Destroy(m_herogo);
        }
        Loader res = new Loader(mname, EmResType.Hero, 9999, string.Empty);
        yield return StartCoroutine(res.Load());
        GameObject modelres = (GameObject)res.GetContent();
        m_herogo = (GameObject)GameObject.Instantiate(modelres);
        
        m_herogo.transform.parent = m_avatar;
        m_herogo.transform.localPosition = Vector3.zero;
        m_herogo.transform.localScale = Vector3.one;
        m_herogo.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Every child transform takes m_avatar's layer, so the whole model is on that layer and
        // not just its root.
        Transform[] trans = m_herogo.GetComponentsInChildren<Transform>();
        foreach (var tran in trans)
        {
            tran.gameObject.layer = m_avatar.gameObject.layer;
        }
    }

    void OnClickChangeMap()
    {
        Close();
        AppRoot.GetInstance<BattleManager>().BMapDirty = false;
        GameManager.LoadLevel(GameManager.TownTag, false, true);
    }
}
