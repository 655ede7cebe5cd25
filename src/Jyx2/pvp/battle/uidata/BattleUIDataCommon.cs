/*
 * Holds the units shown in the battle panel and spends them. TrySupportBlackHero returns the first
 * entry of a HeroType that still has cards. DoSupport decrements a count and notifies components
 * on the same GameObject through SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗UI数据
/// </summary>
public abstract class BattleUIDataCommon : MonoBehaviour
{
    public abstract void Init(params object[] args);
    
    
    /// <summary>
    /// 背包武将
    /// </summary>
    public List<GameData.BlackHeroData> BlackHeros {get; set; }


    /// <summary>
    /// 尝试获取显示属性武将
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public virtual GameData.BlackHeroData TrySupportBlackHero(int type)
    {
        foreach (GameData.BlackHeroData item in BlackHeros)
        {
            if (item.BattleData.HeroType == type&&item.BattleData.Count>0)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 使用英雄
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    public virtual void DoSupport(int type, GameData.HeroBattleData data)
    {
        // Only BlackHeroBattleData carries a count; other data or a count of zero leaves state
        // unchanged and sends nothing.
        GameData.BlackHeroBattleData bhdata = data as GameData.BlackHeroBattleData;
        if (bhdata == null)
        {
            return;
        }
        if (bhdata.Count <= 0)
        {
            return;
        }
        bhdata.Count--;
        MsgSend(type);
    }

    protected void MsgSend(int type)
    {
        // Type 0 refreshes the red heroes, and any other type refreshes that type's count.
        // DontRequireReceiver keeps the call silent when nothing listens.
        if (type == 0)
        {
            SendMessage("UpdateRedHero",SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("UpdateHeroCount",type,SendMessageOptions.DontRequireReceiver);
        }
    }

    public int GetHeroCount(int type)
    {
        // Returns the count of the first entry with this type, or 0 when no entry matches.
        foreach(GameData.BlackHeroData item in BlackHeros)
        {
            if(item.BattleData.HeroType == type)
            {
                return item.BattleData.Count;
            }
        }
        return 0;
    }
}
