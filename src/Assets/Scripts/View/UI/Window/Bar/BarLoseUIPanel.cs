using UnityEngine;

public class BarLoseUIPanel : PopUIPanel
{
    public UISprite HeroSprite;
    public UILabel WineText;
    public UILabel HeroText;
    public UILabel RoleText;
    public UILabel UseText;
    public UISlider WineSlider;


    public void InitPanel(int wine, int hero, int role, int use, float wSlider)
    {
        this.WineText.text = wine.ToString();
        this.HeroText.text = hero.ToString();
        this.RoleText.text = role.ToString();
        this.UseText.text = use.ToString();
        this.WineSlider.sliderValue = wSlider;
    }

    public void SetHeroImg(string id)
    {
        this.HeroSprite.spriteName = id;
    }

    private void OnClose()
    {
        GameManager.LoadLevel(GameManager.TownTag, false, false);
    }
}
