/*
 * Shows one revenge log entry and lets the player start a revenge from it while PvP attempts
 * remain. ShowData keeps the whole LogRevenge record, and the button handler later hands that
 * record to the plunder screen.
 */
using System.Collections;
using UnityEngine;

public class RevengeControlLost : MonoBehaviour
{
    public UISprite Frame;
    public UISprite IconSex;
    public UILabel Name;
    public UILabel Level;
    public UILabel Gold;
    public UILabel Wine;
    public UILabel Tokens;
    public UILabel Time;
    public GameObject Spr_fuchou;
    public GameObject DejaRevege;

    public int id { get; set; }
    public string Uid
    {
        get;
        private set;
    }

    public LogRevenge Log;

    public void ShowData(LogRevenge hateData)
    {
        // is_done 1 swaps the revenge button for the already-done marker and disables the button's
        // collider. Any other value shows the button.
        if (hateData.is_done == 1)
        {
            Spr_fuchou.SetActive(false);
            DejaRevege.SetActive(true);
            Spr_fuchou.collider.enabled = false;
        }
        else
        {
            Spr_fuchou.SetActive(true);
            DejaRevege.SetActive(false);
        }
        Log = hateData;
        id = hateData.id;
        Uid = hateData.uid;
        Name.text = hateData.name;
        // The sprite name is sex plus 4999000, so sex 1 gives "4999001".
        IconSex.spriteName = (hateData.sex + 4999000).ToString();
        Level.text = hateData.level.ToString();
        // Nonzero gold and wine are shown with a leading minus, and zero is shown as plain 0.
        // Tokens always get the minus sign.
        if (hateData.gold == 0)
        {
            Gold.text = hateData.gold.ToString();
        }
        else
        {
            Gold.text = "-" + hateData.gold.ToString();
        }

        if (hateData.wine == 0)
        {
            Wine.text = hateData.wine.ToString();
        }
        else
        {
            Wine.text = "-" + hateData.wine.ToString();
        }

        Tokens.text = "-" + hateData.l_tokens;
        Time.text = hateData.time;
    }

    IEnumerator OnBtnDown(GameObject sender)
    {
        // When the count is not yet known, the coroutine waits for the count request to finish
        // before checking it.
        if (PlayerData.PVPCount == null)
        {
            NetworkManager nM = AppRoot.GetInstance<NetworkManager>();
            yield return StartCoroutine(nM.GetPVPCountRequire());
        }
        switch (sender.name)
        {
            case "Brt_revege":
                //处理复仇并跳转
                if (PlayerData.PVPCount != null && PlayerData.PVPCount > 0)
                {

                    GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                    gui.ShowPlunder(Log);
                }
                else
                {

                    GameUIManager ui = AppRoot.GetInstance<GameUIManager>();
                    ui.ShowWord("征战次数不足", new Vector3(0, 140, 0), new Vector3(0, 200, 0), UnityEngine.Color.green, 4f);
                }
                break;
            case "btn_head":
                break;
            case "btn_zb":
                break;
            default:
                break;
        }
    }

}
