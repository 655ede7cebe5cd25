using UnityEngine;

public class BarPanel : PopUIPanel
{
    #region 酒馆
    public UILabel MyWineLabLeft;
    public UILabel HeroWineLab;
    public UISlider HeroWineSlider;
    public UISprite MyPoint;
    public UISprite HeroPoint;
    public GameObject BuyHeroBtn;
    public UILabel DrinkCount;
    public UILabel DrinkUse;
    public UILabel YuanBao;
    private string maxCount;
    #endregion

    private void Start()
    {
        BarManager macro = AppRoot.GetInstance<BarManager>();
        string hId = macro.winRes.general_id.ToString();
        ModelConfigItem config = ConfigManager.GetConfig<ModelConfigItem>(hId);
        if (config.CanBuy == 0)
        {
            BuyHeroBtn.SetActive(false);
        }
    }

    public void SetBarCount(string count)
    {
        DrinkCount.text = count + "/" + maxCount;
    }

    public void SetBarUI(string count, string drinkUse, string yuanbao)
    {
        maxCount = count;
        DrinkCount.text = count + "/" + count;
        DrinkUse.text = drinkUse;
        YuanBao.text = yuanbao;
    }

    public void SetMyFoodLab(int num)
    {
        if (num <= 0)
            num = 0;
        this.MyWineLabLeft.text = num.ToString();
    }

    public void SetHeroWineLab(int num)
    {
        if (num <= 0)
            num = 0;
        this.HeroWineLab.text = num.ToString();
    }

    public void SetHeroWineSlider(float num)
    {
        this.HeroWineSlider.sliderValue = num;
    }

    public void SetMyPoint(int side)
    {
        MyPoint.spriteName = "L" + side;
    }

    public void SetHeroPoint(int side)
    {
        HeroPoint.spriteName = "H" + side;
    }

    private void OnCloseBtnClick()
    {
        GameManager.LoadLevel(GameManager.TownTag, false, false);
    }
}
