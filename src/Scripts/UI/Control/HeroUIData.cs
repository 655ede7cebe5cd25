/*
 * Shows a hero's sprite and name: assigning Data stores the hero and at once refreshes the child
 * label Lab_name and the sprite spicon.
 */
using UnityEngine;

public class HeroUIData : MonoBehaviour
{
    private GameData.RedHeroData m_data;

    public GameData.RedHeroData Data
    {
        get { return m_data; }
        set
        {
            m_data = value;
            ShowData(m_data);
        }
    }
	
    private void ShowData(GameData.RedHeroData data)
    {
        var name = ObjectHelp.GetChildComponent<UILabel>(gameObject, "Lab_name");
        var spicon = ObjectHelp.GetChildComponent<UISprite>(gameObject, "spicon");
        var heroModel = data.ModelData;
        spicon.spriteName = data.ModelName;
        name.text = heroModel.Name;
    }
}
