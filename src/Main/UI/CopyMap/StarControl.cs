/*
 * Fills a stat panel with base attribute values and green bonus suffixes. It also writes a
 * compacted list of partner names and descriptions and sets fill bars for pieces and experience.
 * Partner rows are written before the table is repositioned, so the background is stretched to the
 * table's final height.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarControl : MonoBehaviour
{
    public UILabel LbExp;
    public UILabel LbAtk;
    public UILabel LbHp;
    public UILabel LbDef;
    public UILabel LbDge;
    public UILabel LbCrt;
    public UILabel LbHit;
    public List<UILabel> LbNames;
    public List<UILabel> LbDeses;
    public UISprite PartnerBg;
    public UITable Table;
    public UILabel LbPisCount;
    public UISprite SpPiscCount;
    public UISprite SpExpBar;
    public void Show(int exp, int expmax, AttributeStruct delta, AttributeStruct tempAdd, int[] partner, int nowPiece, int needPiece)
    {
        LbExp.text = exp + "/" + expmax;
        int atk = delta.Atk;
        LbAtk.text = atk.ToString();
        int hp = delta.HpMax;
        LbHp.text = hp.ToString();
        int def = delta.Def;
        LbDef.text = def.ToString();
        int dge = (int)delta.Dge;
        LbDge.text = dge.ToString();
        int crt = (int)delta.Crit;
        LbCrt.text = crt.ToString();
        int hit = (int)delta.Hit;
        LbHit.text = hit.ToString();

        // A bonus is appended in NGUI colour markup only when it is positive. For example, base
        // 120 with bonus 15 shows 120 followed by a green +15.
        if (tempAdd.Atk > 0)
        {
            LbAtk.text += "[00FF00]+" + tempAdd.Atk + "[-]";
        }
        if (tempAdd.HpMax > 0)
        {
            LbHp.text += "[00FF00]+" + tempAdd.HpMax + "[-]";
        }
        if (tempAdd.Crit > 0)
        {
            LbCrt.text += "[00FF00]+" + tempAdd.Crit + "[-]";
        }
        if (tempAdd.Def > 0)
        {
            LbDef.text += "[00FF00]+" + tempAdd.Def + "[-]";
        }
        if (tempAdd.Dge > 0)
        {
            LbDge.text += "[00FF00]+" + tempAdd.Dge + "[-]";
        }
        if (tempAdd.Hit > 0)
        {
            LbHit.text += "[00FF00]+" + tempAdd.Hit + "[-]";
        }
        // index counts only partners that resolve to a config, so the filled rows stay contiguous.
        // Partners {0, 5, 0, 8} with both configs found fill rows 0 and 1, and the loop below
        // clears every row from 2 on. LbNames and LbDeses need one row for each such partner.
        int index = -1;
        foreach (int i in partner)
        {
            if (i == 0)
            {
                continue;
            }
            var p = ConfigManager.GetConfig<PairsConfigItem>(i);
            if (p == null)
            {
                continue;
            }
            index++;
            LbNames[index].text = "[" + p.Name + "]";
            LbDeses[index].text = p.Describe;
        }
        while (true)
        {
            index++;
            if (index >= LbNames.Count)
            {
                break;
            }
            LbNames[index].text = string.Empty;
            LbDeses[index].text = string.Empty;
        }
        Table.Reposition();
        var sc = PartnerBg.transform.localScale;
        sc.y = Table.Height;
        PartnerBg.transform.localScale = sc;
        // The fill is capped at 1, while the label keeps the raw counts. For example, 7 of 5
        // pieces shows a full bar and the text 7/5.
        if (nowPiece >= needPiece)
        {
            SpPiscCount.fillAmount = 1;
        }
        else
        {
            SpPiscCount.fillAmount = nowPiece / (float)needPiece;
        }
        LbPisCount.text = nowPiece + "/" + needPiece;
        SpExpBar.fillAmount = (float)exp / expmax;
    }

}
