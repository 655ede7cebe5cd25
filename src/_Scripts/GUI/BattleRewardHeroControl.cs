/*
 * Shows one hero's reward row after a battle. SetData fills the icon, the exp text and the quality
 * frame, turns the old and new experience into fractions of each level's requirement, and animates
 * a fill sprite between them. When the fill passes 1, a level-up coroutine shows a floating word.
 * If BattleStop(true) was called first, it then shows each attribute gain in turn, taken from the
 * two attribute snapshots that SetData stores. BattleStop must run before SetData for m_dow to
 * change how SetData behaves.
 */
using System;
using System.Collections;
using UnityEngine;
using GameData;
using SerData;

public class BattleRewardHeroControl : MonoBehaviour
{
    public UISprite SpIcon;
    public UISprite SpExp;
    public UILabel LbExp;
    public UISprite Bgmask;
    /// <summary>
    /// Length of the exp fill animation in seconds, and also the divisor that turns elapsed time
    /// into a 0..1 Lerp factor.
    /// </summary>
    private const float Totle = 0.5f;
    /// <summary>
    /// Set by BattleStop. It picks between an instant scale-in and the tweened, per-frame version,
    /// and decides whether attribute gains follow a level-up.
    /// </summary>
    private bool m_dow = false;
    /// <summary>
    /// Attribute snapshots stored by SetData; ShowAtrChange subtracts old from new for each
    /// attribute.
    /// </summary>
    private AttributeStruct m_oldhero;
    private AttributeStruct m_newhero;
    public void BattleStop(bool maindown)
    {
        m_dow = maindown;
    }
    public void SetData(RedHeroBattleData oldhero, RedHeroBattleData newhero, int addexp)
    {
        m_oldhero = oldhero.Attributes;
        m_newhero = newhero.Attributes;
        // The requirement for the old level is read from the config entry keyed by level + 1, and
        // the next level's requirement is read the same way.
        LevelConfigItem currentLevel = ConfigManager.GetConfig<LevelConfigItem>(oldhero.Level + 1);
        SpIcon.spriteName = oldhero.GeneralID.ToString();
        LbExp.text = "Exp+" + addexp;
        Bgmask.spriteName = "frame" + oldhero.Quality;
        // Example: old Exp 80 with a requirement of 100 gives st 0.8. If the hero levels up and
        // has 30 of a next requirement of 200, ed is 0.15; without a level change both values are
        // divided by the same requirement.
        float st = (float) oldhero.Exp/currentLevel.Exp;
        float ed;
        if (oldhero.Level != newhero.Level)
        {
            LevelConfigItem nextLevel = ConfigManager.GetConfig<LevelConfigItem>(newhero.Level + 1);
            ed = (float) newhero.Exp/nextLevel.Exp;
        }
        else
        {
            ed = (float) newhero.Exp/currentLevel.Exp;
        }
        // The row starts at zero scale. Without m_dow it jumps to full size at once; with m_dow
        // iTween grows it over 0.1 s while AddExp animates the bar frame by frame.
        transform.localScale = Vector3.zero;
        if (!m_dow)
        {
            gameObject.transform.localScale = new Vector3(1f,1f,1f);
        }
        else
        {
            iTween.ScaleTo(gameObject, Vector3.one, 0.1f);
            StartCoroutine(AddExp(st, ed));
        }

        // Runs in both cases and sets the bar to its end value within this call.
        AddExpNow(st, ed);
    }

    public void AddExpNow(float st, float ed)
    {
        // An end fraction below the start means a level boundary was crossed, so 1 is added: 0.8
        // to 0.15 becomes 0.8 to 1.15. Any value past 1 later has 1 subtracted, which leaves the
        // bar at 0.15.
        if (st > ed)
        {
            ed += 1;
        }
        Debug.Log(st + "/" + ed);
        bool tf = true;
        // time starts at Totle, so the factor is 1, Lerp returns ed, and the loop exits after its
        // first pass.
        float time = Totle;
        while (true)
        {
            var cur = Mathf.Lerp(st, ed, time / Totle);
            if (cur >= 1)
            {
                if(tf)
                {
                    StartCoroutine(PlayLevelUp());
                    tf = false;
                }
                cur -= 1;
            }
            SpExp.fillAmount = cur;
            if (time >= Totle)
                break;
        }
    }
    /// <summary>
    /// Advances time by Time.deltaTime each frame and writes the interpolated, wrapped fraction to
    /// the fill until Totle is reached.
    /// </summary>
    private IEnumerator AddExp(float st, float ed)
    {
        if (st > ed)
        {
            ed += 1;
        }
        Debug.Log(st+"/"+ed);
        bool tf = true;
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            // Exits before drawing once time reaches Totle, so the last frame drawn stops just
            // short of ed.
            if (time >= Totle)
                yield break;
            var cur = Mathf.Lerp(st, ed, time/Totle);
            if (cur >= 1)
            {
                // tf makes PlayLevelUp start at most once per run, on the first frame the value
                // reaches 1.
                if (tf)
                {
                    tf = false;
                    StartCoroutine(PlayLevelUp());
                }
                cur -= 1;
            }
            SpExp.fillAmount = cur;
            Debug.Log("等级提升"+cur);
            yield return 1;
        }
    }

    private IEnumerator PlayLevelUp()
    {
        // Waits 1 s, then shows the text rising 20 units above the row.
        yield return new WaitForSeconds(1f);
        var pos = transform.position;
        Vector3 tar = pos + new Vector3(0, 20, 0);

        GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
        gui.ShowWord("升级", pos, tar, Color.green);
        // Each ShowAtrChange call is awaited, so gains appear one after another in the order
        // AtrAtk, AtrDef, AtrHP, AtrHit, AtrDge, AtrCrit.
        if (m_dow)
        {
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrAtk));
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrDef));
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrHP));
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrHit));
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrDge));
            yield return StartCoroutine(ShowAtrChange(EmAttribute.AtrCrit));
        }
    }

    private IEnumerator ShowAtrChange(EmAttribute ematr)
    {
        // delta is new minus old for the chosen attribute; any EmAttribute value not listed throws
        // ArgumentOutOfRangeException.
        float delta;
        switch (ematr)
        {
            case EmAttribute.AtrHP:
                delta = m_newhero.HpMax - m_oldhero.HpMax;
                break;
            case EmAttribute.AtrAtk:
                delta = m_newhero.Atk - m_oldhero.Atk;
                break;
            case EmAttribute.AtrDef:
                delta = m_newhero.Def - m_oldhero.Def;
                break;
            case EmAttribute.AtrHit:
                delta = m_newhero.Hit - m_oldhero.Hit;
                break;
            case EmAttribute.AtrDge:
                delta = m_newhero.Dge - m_oldhero.Dge;
                break;
            case EmAttribute.AtrCrit:
                delta = m_newhero.Crit - m_oldhero.Crit;
                break;
            default:
                throw new ArgumentOutOfRangeException("ematr");
        }
        // Only increases are shown, labelled with the localisation attribute text looked up by the
        // enum name. With m_dow set, a 0.2 s wait follows so the calls made one after another by
        // PlayLevelUp are spaced out.
        if (delta > 0)
        {
            if (m_dow)
            {
                var pos = transform.position;
                Vector3 tar = pos + new Vector3(0, 20, 0);
                LocalizationManager lm = AppRoot.GetInstance<LocalizationManager>();
                LocalizationConfig cfg = lm.AtrData;
                string sstr = cfg.Get(ematr.ToString());
                GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                gui.ShowWord(sstr+"+" + delta, pos, tar, Color.green);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                var pos = transform.position;
                Vector3 tar = pos + new Vector3(0, 20, 0);
                LocalizationManager lm = AppRoot.GetInstance<LocalizationManager>();
                LocalizationConfig cfg = lm.AtrData;
                string sstr = cfg.Get(ematr.ToString());
                GameUIManager gui = AppRoot.GetInstance<GameUIManager>();
                gui.ShowWord(sstr + "+" + delta, pos, tar, Color.green);

            }

        }
    }

}
