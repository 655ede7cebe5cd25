  /*
   * Runs the character creation screen: it picks a random name, lets the player toggle sex,
   * previews a matching avatar with effect and music, and sends the create request. The m_ismale
   * flag drives the icon, model, effect, music track and the sex value sent to the server. A
   * successful reply resets local data and loads the first level.
   */
  using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RoleCreatePanel : GamePanel
{

    public ENameConfig FirstName;
    public ENameConfig SecondName;
    public UILabel LbName;
    public UISprite SpIcon;
    public GameObject Eft1;
    public GameObject Eft2;
    private MusicPlayer m_player;
    public UISprite FSex;
    public UISprite MSex;
    public AvatarCreator Avatar;
    private GameObject m_eft;
    private bool m_ismale=true;

    internal override void Awake()
    {
        base.Awake();
        m_player = GetComponent<MusicPlayer>();
        OnRandomNameBtnClick(null);
    }

    internal void OnSexBtnClick(GameObject sender)
    {
        if (FSex == null || MSex == null)
        {
            return;
        }
        // Any sender other than the male sprite's object counts as female.
        m_ismale = sender == MSex.gameObject;
        FSex.Greyed = m_ismale;
        MSex.Greyed = !m_ismale;
        SpIcon.spriteName = m_ismale ? "create_02" : "create_03";
        // The coroutine is started and stopped by name, because StopCoroutine with a string only
        // stops coroutines started through the string overload.
        StopCoroutine("CreateAvatar");
        if (m_eft!=null&& m_eft.transform != null)
        {
            Destroy(m_eft);
        }
        StartCoroutine("CreateAvatar");
    }

    internal void OnCreateBtnClick(GameObject sender)
    {
        string name = LbName.text.Trim();
        int sex = m_ismale?1:0;
        NetworkManager network = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(network.CreateRole(name, sex, -1, OnCreateSuccess));
    }

    void OnCreateSuccess(SerData.RoleRes response)
    {
        LocalStoreData.MakeData();
        PlayerData.SetData(response);
        GameManager game = AppRoot.GetInstance<GameManager>();
        game.LoadFirstLevel();
    }

    internal void OnRandomNameBtnClick(GameObject sender)
    {
        // Random.Range with ints excludes the upper bound, so the indexes stay within each list;
        // an empty list makes the indexing throw.
        int f = Random.Range(0, FirstName.Datas.Count);
        int s = Random.Range(0, SecondName.Datas.Count);
        LbName.text = FirstName.Datas[f].ID + SecondName.Datas[s].ID;
    }

    protected override IEnumerator OnWaitStart()
    {
        yield return StartCoroutine("CreateAvatar");
    }

    internal IEnumerator CreateAvatar()
    {
        m_player.Stop();
        string modelname = m_ismale ? "11015" : "11005";
        yield return StartCoroutine(Avatar.CreateModel(modelname, false));
        Avatar.transform.localEulerAngles= new Vector3(0, 180, 0);
        // The length returned by the intro clip sets the wait before switching to idle.
        float time = Avatar.PlayAni("create11");
        GameObject eft = m_ismale ? Eft1 : Eft2;
        m_eft = (GameObject)Instantiate(eft);
        m_eft.SetActive(true);
        m_player.Play(m_ismale ? 0 : 1, false);
        yield return new WaitForSeconds(time);
        Avatar.PlayAni(EmAnimation.Idle12);
    }
}
