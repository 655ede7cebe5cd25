/*
 * A masked panel that lists all of the player's heroes as experience cards and sends feed requests
 * for one chosen bag item. Show stores the bag index and the experience per item, then waits for
 * the game and the hero data before creating one card per hero. HeroAddExp remembers the hero and
 * the count and sends the request. The response updates the hero, removes the used items, and sets
 * the bag index to -1 once that stack is gone. Closing refreshes the bag panel and destroys the
 * cards.
 */
using UnityEngine;
using System.Collections;
using GameData;
using System.Collections.Generic;
using SerData;

public class HeroAddExpPanel : SUIMaskPanel
{
    public int M_bindex;
    public int M_addExp;
    public GameObject Prefab_wujiang;
    public UIGrid M_grid;
    private NetworkManager m_net;
    private int m_wujiangID;
    /// <summary>
    /// Count from the latest request. The response removes this many items, so a second request
    /// before the first answer replaces it.
    /// </summary>
    private int m_useCount;
    // Use this for initialization
    internal override void Awake()
    {
        base.Awake();
        m_net = AppRoot.GetInstance<NetworkManager>();
    }
    public void Show(int bindex, int addexp)
    {
        M_bindex = bindex;
        M_addExp = addexp;
        StartCoroutine(InitWujiangData());
    }
    protected override void OnClose()
    {
        // Looks for the bag panel as a sibling child named bagui under the same parent and
        // refreshes its items.
        TownBagPanel bg = ObjectHelp.GetChildComponent<TownBagPanel>(transform.parent, "bagui");
        bg.UpdateBagItems();
        ClearChild( M_grid.transform);
        base.OnClose();
      
    }
    public void OnUseNull()
    {
        OnClose();
    }
    //将子对象进行清空 
     void ClearChild(Transform trs)
    {
        // Destroys from last to first. Destroy takes effect at the end of the frame, so the
        // children still count until then.
        int num = trs.childCount;

        for (int i = num - 1; i >= 0; i--)
        {
            Destroy(trs.GetChild(i).gameObject);
        }
    }
    IEnumerator InitWujiangData()
    {
        // Checks once per frame until the game reports ready, then waits for the hero data to
        // load.
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
       
        yield return StartCoroutine( PlayerData.WaitGetHero());

        List<RedHeroData> heros = PlayerData.GetAllRedHeros();

        ShowHeros(heros, M_grid);
    }

   
    void ShowHeros(IEnumerable<RedHeroData> heros, UIGrid ugd)
    {
       

        foreach (RedHeroData hero in heros)
        {
            AddHero(hero);
        }

        // A single card gets a fixed position instead of the grid layout.
        if (M_grid.transform.childCount == 1)
        {
            ugd.transform.GetChild(0).localPosition = new Vector3(-115, -50, -1);
        }
        else
        {
            ugd.Reposition();
        }
    }

    void AddHero( RedHeroData hero)
    {
        Debug.Log(hero.BattleData.GeneralID);

        GameObject go = (GameObject)Instantiate(Prefab_wujiang);
        go.transform.parent = M_grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -1);
        HeroExpControl control = go.GetComponent<HeroExpControl>();
        control.Data = hero;
        // The name is 100 minus the level, so sorting by name puts higher levels first; for
        // example, level 12 gives 88 and level 9 gives 91.
        go.name = (100 - (int)hero.BattleData.Level).ToString();
         UIForwardEvents ufe = go.GetComponent<UIForwardEvents>();
        // Forwards the card's input to the grid's parent.
        ufe.target = M_grid.transform.parent.gameObject;

       
    }

    public void HeroAddExp( int count,int generalID)
    {
        // The hero and count are kept for the response handler, which looks up the hero again by
        // this ID.
        m_wujiangID = generalID;
        m_useCount = count;
 StartCoroutine( m_net.HeroAddExpRequire(OnHeroAddExpRequireRes,M_bindex, count, generalID));

    }
    void OnHeroAddExpRequireRes(HeroAddExpRes obj)
    {
        Debug.Log("OnHeroAddExpRequireRes");
        if (obj.general!=null)
        {

            RedHeroData hero = PlayerData.GetRedHero(m_wujiangID);
            if (hero != null)
            {
                PlayerData.ChangeHero(hero, new RedHeroBattleData(obj.general));
            }
        }
        // Items are removed even when the response carries no general data.
        PlayerData.DelPropByBindex(M_bindex, m_useCount);
        BagPropData d = PlayerData.GetPropByIndex(M_bindex);
        if(d==null||d.Count<=0)
        {
            // A value of -1 tells the cards the stack is used up, so later feeds go through
            // OnUseNull.
            M_bindex = -1;

        }
    }
}
