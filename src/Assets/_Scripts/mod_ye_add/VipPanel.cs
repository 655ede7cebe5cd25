/*
 * Controls the VIP popup, which holds a VIP benefits view and a recharge view. Awake fills ten
 * VipControl pages from VipConfig levels 1 to 10, and Start creates PAY_MAX recharge entries in a
 * grid. The left and right buttons slide between description pages named des_vip1, des_vip2 and so
 * on. des_vipnum tracks the page shown, and three labels show the neighbouring level numbers.
 * ChangeVipOrPay toggles the two views, and closing reopens the shop when ShopPanel.FromShop is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///vip 面板
/// </summary>
public class VipPanel : PopUIPanel
{
    /// <summary>
    /// 充值数量
    /// </summary>
    private const int PAY_MAX = 8;
    public VipConfig vipData;

    public UILabel vipLeve;//当前vip等级
    public UILabel vipRight;
    public UILabel vipLeft;
    public UILabel vipMid;

    public GameObject vip_item;
    public GameObject btn_left;// vip描述向左按钮
    public GameObject btn_right;// vip描述向右按钮

    private UIGrid getNowGrid;

    /// <summary>
    /// Number of children under the description node, counted once in Awake; the last reachable
    /// page index is vip_desMax minus 1.
    /// </summary>
    private int vip_desMax;
    public List<VipControl> vips;

    /// <summary>
    /// Zero-based index of the visible page; page index n is the child named des_vip followed by n
    /// + 1.
    /// </summary>
    private int des_vipnum;

    VipConfigItem GetLevelData(int lv)
    {
        return vipData.Datas[lv];
    }

    void Awake()
    {
        btn_left = transform.Find("Ani/vip/btn_left").gameObject;
        btn_right = transform.Find("Ani/vip/btn_right").gameObject;
        
        //充值界面
        getNowGrid = ObjectHelp.GetChildComponent<UIGrid>(transform, "Ani/pay/Panel/grid");

        vip_desMax = transform.FindChild("Ani/vip/description").childCount;

        // vips needs at least ten entries and Datas must hold levels 1 to 10; level i + 1 goes to
        // vips[i].
        for (int i = 0; i < 10; i++)
        {

            var data = GetLevelData(i + 1);
            vips[i].ShowData(data, Local);

        }

        // Initial labels for page 0 read left 0, middle 1 and right 2, and the left button starts
        // hidden because there is no earlier page.
        vipRight.text = "2";
        vipLeft.text = "0";
        vipMid.text = "1";

        btn_left.SetActive(false);


    }

    void Start()
    {
        #region 充值

        //实例化充值物品
        for (int i = 0; i < PAY_MAX; i++)
        {
            GameObject nowObj = (GameObject)Instantiate(vip_item);
            nowObj.transform.parent = getNowGrid.transform;
            nowObj.transform.localScale = Vector3.one;
            // Reposition runs after each entry is added, so the grid lays out the new children.
            getNowGrid.Reposition();
        }

        #endregion
    }

    /// <summary>
    /// 向右冲vip描述
    /// </summary>
    public void VipLookButtonRight()
    {
        // Example: with 10 pages, vip_desMax is 10, and moving right stops once des_vipnum reaches
        // 9.
        if (des_vipnum >= vip_desMax - 1) return;

        GameObject vip = transform.FindChild("Ani/vip/description/des_vip" + (des_vipnum + 1)).gameObject;
        GameObject vip1 = transform.FindChild("Ani/vip/description/des_vip" + (des_vipnum + 2)).gameObject;

        // Over 0.1 seconds the current page slides left to x -470 and the next page slides to the
        // centre, both at y 65.
        TweenPosition.Begin(vip.gameObject, 0.1f, new Vector3(-470, 65, 0));
        TweenPosition.Begin(vip1.gameObject, 0.1f, new Vector3(0, 65, 0));

        des_vipnum++;
        btn_left.SetActive(true);

        // The labels show des_vipnum, +1 and +2; after moving from page 0 to page 1 they read 1, 2
        // and 3.
        vipRight.text = (des_vipnum + 2).ToString();
        vipLeft.text = des_vipnum.ToString();
        vipMid.text = (des_vipnum + 1).ToString();

        if (des_vipnum >= vip_desMax - 1)
        {
            btn_right.SetActive(false);
        }
    }

    /// <summary>
    /// 向左冲vip描述
    /// </summary>
    public void VipLookButtonleft()
    {
        // Moving left needs des_vipnum above 0; the previous page, des_vip plus des_vipnum, slides
        // to the centre and the current page slides back to x 470.
        if (des_vipnum <= vip_desMax - 1 && des_vipnum != 0)
        {

            GameObject vip_y = transform.FindChild("Ani/vip/description/des_vip" + (des_vipnum)).gameObject;
            GameObject vip_z = transform.FindChild("Ani/vip/description/des_vip" + (des_vipnum + 1)).gameObject;


            TweenPosition.Begin(vip_y.gameObject, 0.1f, new Vector3(0, 65, 0));
            TweenPosition.Begin(vip_z.gameObject, 0.1f, new Vector3(470, 65, 0));

            des_vipnum--;
            btn_right.SetActive(true);

            vipRight.text = (des_vipnum + 2).ToString();
            vipLeft.text = des_vipnum.ToString();
            vipMid.text = (des_vipnum + 1).ToString();

            if (des_vipnum < 1)
            {
                btn_left.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 切换充值页面 和 vip描述界面
    /// </summary>
    public void ChangeVipOrPay(GameObject sender)
    {
        
        GameObject pay = transform.FindChild("Ani/pay").gameObject;
        GameObject vip = transform.FindChild("Ani/vip").gameObject;

        // A sender named btn_pay shows the VIP view and btn_vip shows the recharge view; any other
        // name changes nothing.
        if (sender.name == "btn_pay")
        {
           

            pay.SetActive(false);
            vip.SetActive(true);
        }
        else if (sender.name == "btn_vip")
        {
            

            pay.SetActive(true);
            vip.SetActive(false);
        }
    }

    //关闭界面
    public void OnClosebtn()
    {
        // The main UI is shown first, and the shop UI is reopened only when FromShop is set.
        ShowMainUI();
        if (ShopPanel.FromShop)
            GameUIManager.Show(EmMainUIBtnFuncType.ShopUi);
        OnClose();
    }
}
