/*
 * Runs the defence-layout screen. Init builds a DefBattleArg from a copy of the player's black
 * heroes. The Init*Control overrides make buttons for the black heroes, sorted by GeneralID, and
 * for each red hero whose BattleData.State isn't 1. Dropping a dragged button asks DefField to add
 * the node, and a placed hero loses its button. At level 16 or above, until the SoftBoot_buzhen
 * flag holds 1, a guide is shown and the first drag end swaps the finger hint for a guide panel;
 * saving sets the flag. Back and attack ask to save an unsaved layout first, and m_atk makes a
 * confirmed save continue into an attack on one's own layout.
 */
using UnityEngine;
using System.Collections;
using GameData;
using System.Collections.Generic;
using System;
using System.Linq;

public class BattleDefUIPanel : BattleUIPanelCommon
{
    public GameObject RedHeroBtnPrefab;
    public GameObject BlackHeroBtnPrefab;
    public BoxCollider RightBlackColl;

    #region
    /// <summary>
    /// Set only by CheckRuanyindao and cleared on the first drag end, so the guide panel step runs
    /// once per panel.
    /// </summary>
    private bool IsyindaoIng = false;
    #endregion

    protected override EmState State
    {
        get { return  EmState.Prepare; }
    }

    private BattleDefField DefField
    {
        get { return Battle as BattleDefField; }
    }

    protected override void OnInitData()
    {
        // ToList gives the arg its own list rather than PlayerData.BlackHeros itself. A null
        // source yields an empty list.
        List<BlackHeroData> blackHeros = (PlayerData.BlackHeros == null)?new List<BlackHeroData>():PlayerData.BlackHeros.ToList();
        DefBattleArg arg = new DefBattleArg(null, blackHeros);
        Data.Init(arg);

        CheckRuanyindao();
    }

    #region
    private void CheckRuanyindao()
    {
        if (PlayerData.Lv >= 16)
        {
            // The guide shows when the flag is missing or 0. The save button writes 1, which keeps
            // the guide from showing again.
            if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_buzhen") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_buzhen") == 0)
            {
                IsyindaoIng = true;
                (Battle as BattleDefField).ShowRuanyindao();
            }
        }
    }
    #endregion


    protected override void InitBlackHeroControl()
    {
        List<BlackHeroData> blacks = Data.BlackHeros;
        // Sorts Data.BlackHeros in place by ascending GeneralID, so the buttons come out in a
        // fixed order.
        blacks.Sort(
           (x1, x2) =>
           {
               return x1.BattleData.GeneralID.CompareTo(x2.BattleData.GeneralID);
           });
        foreach (BlackHeroData b in Data.BlackHeros)
        {
            AddBlackHeroBtn(b);
        }

        if (Data.BlackHeros.Count <= 4)
        {
            RightBlackColl.enabled = false;
        }
    }

    private void AddBlackHeroBtn(BlackHeroData hero)
    {
        // Each button is parented under BlackGrid with unit scale and zero position, then the grid
        // re-lays out its children.
        GameObject btnObj = (GameObject)Instantiate(BlackHeroBtnPrefab);
        btnObj.transform.parent = BlackGrid.transform;
        btnObj.transform.localScale = Vector3.one;
        btnObj.transform.localPosition = Vector3.zero;
        BlackGrid.Reposition();
        UIButtonMessage[] btnMsg = btnObj.GetComponents<UIButtonMessage>();
        foreach (UIButtonMessage item in btnMsg)
        {
            // Points every button message at this panel so clicks reach its handlers.
            item.target = gameObject;
        }

        UIForwardEvents move2 = btnObj.GetComponent<UIForwardEvents>();
        // Events from the button are forwarded to the grid's parent object.
        move2.target = move2.transform.parent.parent.gameObject;

        UISprite icon = ObjectHelp.GetChildComponent<UISprite>(btnObj, "icon");
        icon.spriteName = hero.ModelName;
        icon.MakePixelPerfect();

        UIHeroData uih = btnObj.GetComponent<UIHeroData>();
        // UIHeroData carries the hero so the drag can build a node from it.
        uih.Data = hero;
    }

    protected override void InitRedHeroControl()
    {
        List<RedHeroData> reds = PlayerData.GetAllRedHeros();
        foreach (RedHeroData r in reds)
        {
            // Red heroes whose BattleData.State is 1 get no button.
            if (r.BattleData.State == 1)
            {
                continue;
            }
            AddRedHeroBtn(r);
        }
    }
    public void AddRedHeroBtn(RedHeroData hero)
    {
        GameObject btnObj = (GameObject)Instantiate(RedHeroBtnPrefab);
        btnObj.transform.parent = RedGrid.transform;
        btnObj.transform.localScale = Vector3.one;
        btnObj.transform.localPosition = Vector3.zero;
        RedGrid.Reposition();

        UIButtonMessage[] btnMsg = btnObj.GetComponents<UIButtonMessage>();
        foreach (UIButtonMessage item in btnMsg)
        {
            item.target = gameObject;
        }

        UIForwardEvents move2 = btnObj.GetComponent<UIForwardEvents>();
        move2.target = move2.transform.parent.parent.gameObject;

        ModelConfigItem model = hero.ModelData;
        UISprite icon = ObjectHelp.GetChildComponent<UISprite>(btnObj, "icon");
        icon.spriteName = hero.ModelName;
        icon.MakePixelPerfect();

        UIHeroData uih = btnObj.GetComponent<UIHeroData>();
        uih.Data = hero;

        UILabel uiname = ObjectHelp.GetChildComponent<UILabel>(btnObj, "name");
        // The player's own hero is labelled with the player name; other heroes use the model
        // config name.
        uiname.text = hero.IsPlayer ? PlayerData.Name : model.Name;
    }

    protected override void OnDragStart(GameObject loader)
    {
        // Puts the dragged loader on the InsPlayer4 layer. DefField shows placement shadows until
        // OnDragEnd hides them.
        ObjectHelp.SetLayer(loader, "InsPlayer4");
        DefField.ShowShadows();
    }

    public override void OnDragEnd(GameObject go, HeroData herodata, ModelConfigItem modeldata)
    {

        #region ruanyindao
        if (IsyindaoIng)
        {
            IsyindaoIng = false;
            // Finds the field on the DefenceManager root object to close its finger hint.
            BattleDefField _buzhen = GameObject.Find("/DefenceManager").GetComponent<BattleDefField>();
            if(_buzhen != null)
            {
                _buzhen.CloseShouzhi();
            }

            Transform ctform = this.transform;
            Transform _findct = ctform.FindChild("SoftBoot_buzhen");
            // Builds the guide panel only when no child named SoftBoot_buzhen exists yet, so it is
            // never duplicated. The six numbers are passed through unchanged.
            if(_findct == null)
            {
                List<float> _orginf = new List<float>();
                _orginf.Add(0);
                _orginf.Add(0);
                _orginf.Add(200);
                _orginf.Add(-100);
                _orginf.Add(270);
                _orginf.Add(0);

                GameUIManager _uim = AppRoot.GetInstance<GameUIManager>();
                _uim.ShowSoftBootPanel2("SoftBoot_buzhen", string.Empty, ctform, _orginf, "Guide", 1, "up", 0);
            }
         }
        #endregion

        BattleNodeData data = BattleNodeGenerater.GetDataFrom(herodata);
        // The node is built from the hero data and placed at the dragged object. SetDragGO then
        // clears the drag and is told whether placement failed.
        bool succeed = DefField.TryAddNode(go, data);
        SetDragGO(null, null, !succeed);
        // Only heroes lose their button on success; other data keeps its button.
        if (succeed && herodata.IsHero)
        {
            RemoveBtn();
        }
        DefField.HideShadows();
    }

    private void RemoveBtn()
    {
        // The button is hidden before the grids re-lay out because Destroy only takes effect at
        // the end of the frame. Otherwise the removed button would still take a slot.
        Selectbtn.SetActive(false);
        RedGrid.Reposition();
        BlackGrid.Reposition();
        Destroy(Selectbtn);
    }

    private IEnumerator WaitAtkSelf()
    {
        // Polls once per frame until DefField reports the save done, then starts the attack.
        while (!DefField.Saved)
        {
            yield return 1;
        }
        AttackSelf();
    }

    //UI
    internal void OnDefBtnClick(GameObject sender)
    {
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        switch (sender.name)
        {
            case "btn_save":
                if (!DefField.Saved)
                {
                    DefField.Save();
                }
                else
                {
                    Debug.LogError("保存完成");
                }

                #region
                // Saving removes the guide panel if it is showing.
                Transform findct = transform.FindChild("SoftBoot_buzhen");
                if (findct != null)
                {
                    Destroy(findct.gameObject);
                }

                if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_buzhen") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_buzhen") == 0)
                {
                    // Storing 1 makes CheckRuanyindao skip the guide on later visits.
                    LocalStoreData.SSoftBoot.SetInt("SoftBoot_buzhen", 1);
                }
                #endregion
                
                break;
            case "btn_back":
                if (!DefField.Saved)
                {
                    // OnSave runs on confirm and OnCancel on refusal.
                    ui.ShowConfirm("是否保存布阵", OnSave, OnCancel);
                }
                else
                {
                    DefField.Exit();
                }
                break;
            case "btn_atk":
                if (!DefField.Saved)
                {
                    ui.ShowConfirm("是否保存布阵", OnSave, OnCancel);
                    // Remembers the attack request, so OnSave waits for the save and then attacks
                    // instead of exiting.
                    m_atk = true;
                }
                else
                {
                    AttackSelf();
                    // Disables this button's collider so it cannot send a second request.
                    sender.collider.enabled = false;
                }
                break;
        }
    }
    private void OnCancel()
    {
        // Discards the unsaved layout before leaving.
        DefField.Cancel();
        DefField.Exit();
    }
    private void OnSave()
    {
        DefField.Save();
        if (!m_atk)
        {
            DefField.Exit();
        }
        else
        {
            StartCoroutine(WaitAtkSelf());
        }
    }

    private void AttackSelf()
    {
        NetworkManager nwm = AppRoot.GetInstance<NetworkManager>();
        // Requests the player's own battle data by uid; OnGetInfo receives the response.
        StartCoroutine(nwm.GetRoleBattleDataRequire(PlayerData.RoleData.uid, OnGetInfo));
    }

    private void OnGetInfo(SerData.PvPSearchRes obj)
    {
        GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
        // Opens the plunder view on the result with the Friend type, passing this panel's object.
        ui.ShowPlunder(obj, EmPVPType.Friend, this.gameObject);
    }
    private bool m_atk;
}
