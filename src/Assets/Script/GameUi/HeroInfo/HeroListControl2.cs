/*
 * Shows one hero the player does not own yet, as a list entry with its piece count, a progress
 * slider and stars. When the player clicks it, it either sends a request to combine the pieces
 * into the hero or opens the screen for getting more pieces. Setting Cfg fills in the static
 * labels and icons, so it must come before Show or GetHeroBrt, because both read m_cfg. A
 * successful combine runs through OnClickPiece, the ComposePiece coroutine and the
 * OnHeroHechengRes callback, which updates local player data and switches to the hero UI.
 */
using System.Collections;
using LingKingLib;
using UnityEngine;

public class HeroListControl2 : HeroListControl
{
    ModelConfigItem m_cfg;
    public UILabel ValueText;
    public UISprite Spr_Value;
    public UISlider Value;
    public GameObject Mask;
    public GameObject Spr;
    public GameObject Eff;
    public GameObject[] Stars;
    public UILabel CantGet;
    public override ModelConfigItem Cfg
    {
        get { return m_cfg; }
        set
        {
            m_cfg = value;

            Lab_heroName.text = m_cfg.Name;
            Spr_frame.spriteName = "frame" + m_cfg.Grade;
            Spr_icon.spriteName = m_cfg.ID;
            Spr_heroType.spriteName = GetHeroType(m_cfg.AtrType);
        }
    }

    public void Show()
    {
        var pieceCount = PlayerData.GetOneHeroPiece(m_cfg.ID);
        ValueText.text = pieceCount.ToString() + "/" + m_cfg.NeedCount;
        var count = m_cfg.Star;
        // Only switches stars on, never off, so Stars must hold at least Star entries.
        for (int i = 0; i < count; i++)
        {
            Stars[i].SetActive(true);
        }
        // A NeedCount of 0 always takes this branch, so the division below only runs with a
        // NeedCount above the piece count.
        if (pieceCount >= m_cfg.NeedCount)
        {
            Mask.SetActive(false);
            Value.sliderValue = 1f;
            Spr.SetActive(true);
            Spr_Value.spriteName = "q3";
            CantGet.text = string.Empty;
            Eff.SetActive(true);
        }
        else
        {
            Spr_Value.spriteName = "q2";
            if (pieceCount == 0)
            {
                Value.sliderValue = 0f;
            }

            // Fills the slider by ratio; for example, 3 pieces of 10 needed gives 0.3.
            Value.sliderValue = ((float)pieceCount / (float)m_cfg.NeedCount);
            CantGet.text = "碎片不足";
            Spr.SetActive(false);
            Eff.SetActive(false);
        }

    }

    public void GetHeroBrt()
    {
        var pieceCount = PlayerData.GetOneHeroPiece(m_cfg.ID);
        
        // Uses the same threshold as Show, so the click matches what the entry displays.
        if (pieceCount >= m_cfg.NeedCount)
        {
            OnClickPiece();
        }
        else
        {
            GameUIManager uiManater = AppRoot.GetInstance<GameUIManager>();
            uiManater.ShowGetHeroPieceui(m_cfg.ID);
        }

    }
    private string m_nowHeroId;

    private void OnClickPiece()
    {
        m_nowHeroId = m_cfg.ID;

        // Does nothing if the config ID is empty or if the player already owns this hero.
        if (string.IsNullOrEmpty(m_nowHeroId))
        {
            return;
        }

        GameData.RedHeroData heroData = PlayerData.GetRedHero(m_nowHeroId);
        if (heroData != null)
        {
            return;
        }
        StartCoroutine(ComposePiece());

    }

    private bool m_netting = false;
    NetworkManager m_net = null;
    private IEnumerator ComposePiece()
    {
        // m_netting lets only one combine request run at a time, and it is cleared only after the
        // network coroutine has finished.
        if (m_netting) yield break;
        m_netting = true;

        m_net = AppRoot.GetInstance<NetworkManager>();
        yield return StartCoroutine(m_net.HeroHecheng(OnHeroHechengRes, m_nowHeroId));

        m_netting = false;
    }
    private void OnHeroHechengRes(SerData.HeroRes obj)
    {

        var townObj = GameObject.Find("/home");
        if (townObj != null)
        {
            var townCtrol = townObj.GetComponent<TownControl>();
            if (townCtrol != null)
            {
                townCtrol.Bar_tujian_success();
            }
        }
        // Records the soft-boot flag as 1 when it is missing or 0, and leaves any other value
        // alone.
        if (!LocalStoreData.SSoftBoot.HasKey("SoftBoot_bar_tujian") || LocalStoreData.SSoftBoot.GetInt("SoftBoot_bar_tujian") == 0)
        {
            LocalStoreData.SSoftBoot.SetInt("SoftBoot_bar_tujian", 1);
        }
        // The config comes from the general ID the server returned, not from m_cfg.
        var config = ConfigManager.GetConfig<ModelConfigItem>(obj.general.general_id.ToString());
        GameUIManager uiManager = AppRoot.GetInstance<GameUIManager>();
        uiManager.ShowGetHeroPanel(config.DefaultModel, null, obj.general.general_id, null);
        PlayerData.AddHero(new GameData.RedHeroBattleData(obj.general));
        var pieceCount = config.NeedCount;
        // Removes exactly NeedCount pieces locally after adding the hero.
        PlayerData.SubtractHeroSomePiece(obj.general.general_id, pieceCount);
        GameUIManager.Show(EmMainUIBtnFuncType.HeroUI);
    }

}
