/*
 * Places a guide hint, made of text and a pointer, under a given parent. Its markers are
 * positioned either at explicit local coordinates or through an anchor. While a GuidePanel reports
 * Guiding, Awake moves the panel to the Water layer and Show2 returns without doing anything.
 * Show2 reads positions from a flat float list: indices 0–5 are xyz positions for the two markers,
 * and 6–7 are the anchor offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoftBootPanel : SUIPanel
{
    public UIAnchor M_anchor;
    public UILabel Lab_tip;
    public GameObject[] M_gb;
    public GameObject Shouzhi;

    internal override void Awake()
    {
        base.Awake();
        GuidePanel guide = FindObjectOfType<GuidePanel>();
        if (guide != null && guide.Guiding)
        {
            ObjectHelp.SetLayer(gameObject, "Water");
        }
    }
    public void Show2(string m_name, string lab_str, Transform m_parent, List<float> localPos, string layer, int num, string fangxiang = "up", int maodian = 0)
    {
        GuidePanel guide = FindObjectOfType<GuidePanel>();
        if (guide != null && guide.Guiding)
        {
            return;
        }
        ObjectHelp.SetLayer(gameObject, layer);
        name = m_name;
        Lab_tip.text = lab_str;
        // Reparenting and zeroing the local position put the hint at the parent's origin.
        transform.parent = m_parent;
        transform.localPosition = Vector3.zero;
        // Any value other than "up" moves the pointer to (-65, 75) and turns it 180 degrees about
        // z.
        if (fangxiang != "up")
        {
            Shouzhi.transform.localPosition = new Vector3(-65, 75, 0);
            Shouzhi.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        // num 2 shows both markers. num 1 shows only the second, at localPos[3..5]. Any other num
        // shows only the first, at localPos[0..2].
        if (maodian == 0)
        {
            if (num == 2)
            {
                M_gb[0].SetActive(true);
                M_gb[1].SetActive(true);
                M_gb[0].transform.localPosition = new Vector3(localPos[0], localPos[1], localPos[2]);
                M_gb[1].transform.localPosition = new Vector3(localPos[3], localPos[4], localPos[5]);
            }
            else if (num == 1)
            {
                M_gb[0].SetActive(false);
                M_gb[1].SetActive(true);
                M_gb[1].transform.localPosition = new Vector3(localPos[3], localPos[4], localPos[5]);
            }
            else
            {
                M_gb[0].SetActive(true);
                M_gb[1].SetActive(false);
                M_gb[0].transform.localPosition = new Vector3(localPos[0], localPos[1], localPos[2]);
            }
        }
        else
        {
            //锚点
            M_anchor.enabled = true;
            // Anchor mode leaves the markers untouched and needs at least eight entries in
            // localPos.
            M_anchor.side = GetAnchorSide(maodian);
            M_anchor.relativeOffset.x = localPos[6];
            M_anchor.relativeOffset.y = localPos[7];
        }
        // This runs in both modes; only a parent that has a BuildCampPanel gets the SetRydAgain
        // call.
        BuildCampPanel buildCamp = transform.parent.GetComponent<BuildCampPanel>();
        if (buildCamp != null)
        {
            buildCamp.SetRydAgain();
        }

    }
    /// <summary>
    /// Maps 1–9 onto a 3×3 grid read row by row from the top left, so 6 is Right and 8 is Bottom.
    /// Any other value falls back to Center.
    /// </summary>
    private UIAnchor.Side GetAnchorSide(int num)
    {
        switch (num)
        {

            case 1:
                return UIAnchor.Side.TopLeft;
            case 2:
                return UIAnchor.Side.Top;
            case 3:
                return UIAnchor.Side.TopRight;
            case 4:
                return UIAnchor.Side.Left;
            case 5:
                return UIAnchor.Side.Center;
            case 6:
                return UIAnchor.Side.Right;
            case 7:
                return UIAnchor.Side.BottomLeft;
            case 8:
                return UIAnchor.Side.Bottom;
            case 9:
                return UIAnchor.Side.BottomRight;
            default:
                return UIAnchor.Side.Center;
        }
    }


}
