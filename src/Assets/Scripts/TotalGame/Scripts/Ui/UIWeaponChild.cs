/*
 * Fills the labels of one weapon-production entry. Awake caches six child labels by name and
 * writes localized captions. Init then shows the gold cost and the formatted build time. SetEnable
 * switches the first caption's text and color.
 */
using UnityEngine;


public class UIWeaponChild : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, because Localization reads it during Awake.
    /// </summary>
    public LocalizationConfig Local;

    private UILabel m_lb1;
    private UILabel m_lb2;
    private UILabel m_lb3;

    private UILabel m_lbname;
    private UILabel m_lbgold;
    private UILabel m_lbtime;
    internal void Awake()
    {
        m_lb1 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbc");
        m_lb2 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbgold");
        m_lb3 = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbtime");

        m_lbname = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbname");
        m_lbgold = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbtime1");
        m_lbtime = ObjectHelp.GetChildComponent<UILabel>(gameObject, "lbnum");
        Localization();
    }

    void Localization()
    {
        m_lb1.text = Local.Get("BuilFactoryUIGen");
        m_lb2.text = Local.Get("BuilFactoryUINeedGold");
        m_lb3.text = Local.Get("BuilFactoryUINeedTime");
        // The GameObject's own name picks the weapon-name key; any other name leaves m_lbname
        // unchanged.
        switch (name)
        {
            case "wuqi1":
                m_lbname.text = Local.Get("BuilFactoryUISword");
                break;
            case "wuqi2":
                m_lbname.text = Local.Get("BuilFactoryUILance");
                break;
            case "wuqi3":
                m_lbname.text = Local.Get("BuilFactoryUIArrow");
                break;

        }
    }

    /// <summary>
    /// Needs Awake to have run first, because the target labels are cached there.
    /// </summary>
    public void Init(BuildingGoodsData value)
    {
        m_lbgold.text = value.gold.ToString();
        m_lbtime.text = ClockManager.GetTime(value.build_time);
    }

    public void SetEnable(bool tf)
    {
        // True shows the normal caption in green; false shows the disabled caption in red.
        m_lb1.text = tf ? Local.Get("BuilFactoryUIGen") : Local.Get("BuilFactoryUIGenDisable");
        m_lb1.color = tf ? Color.green : Color.red;
    }
}
