using UnityEngine;

/// <summary>
/// 好友主城的建筑名:子物体名即建筑开启表id,好友等级未到开启等级的置灰
/// </summary>
public class IconOpenFriend : MonoBehaviour
{
    public void Open(int level)
    {
        foreach (var sprite in GetComponentsInChildren<UISprite>())
        {
            var cfg = ConfigManager.GetConfig<BuildingOpenConfigItem>(sprite.name);
            if (cfg != null)
            {
                sprite.Greyed = level < cfg.OpenLevel;
            }
        }
    }
}
