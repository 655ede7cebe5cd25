/*
 * Drives a gold or food maker node: a collider and a Display object are shown while collection is
 * available and hidden during cooldown. In the player's own town a click sends a collect request.
 * In a friend's town, FriendTownControl sends OnHelpClick with the friend's uid. Both requests end
 * in OnCollectSuccess, which credits the amounts, spawns an effect, shows a localized tip, records
 * the collection and starts Wait. CheckDuobei shows multiplier badges read from the operator
 * store.
 */
using Object = UnityEngine.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using LitJson;
using UnityEngine;
public class BuildNodeRes : MonoBehaviour
{
    public TownControl M_townControl;
    public EmBuildType BuildType;
    public GameObject EftPrefab;
    public GameObject Display;

    /// <summary>
    /// Selects the badge source for CheckDuobei: 0 uses type7/BussinessData7 with a "gold" sprite
    /// prefix, 1 uses type10/BussinessData10 with a "food" prefix, and any other value leaves the
    /// badges untouched.
    /// </summary>
    public int Int_gold_food;
    /// <summary>
    /// When not empty, this must hold at least two sprites: index 0 is the badge and index 1 shows
    /// the multiplier value.
    /// </summary>
    public UISprite[] Spr_duobei;



    /// <summary>
    /// In the own town, a loaded building store makes the node available at once; without a store
    /// the node enters cooldown. In a friend's town, a positive last cooldown for the matching
    /// maker type starts the cooldown, and otherwise the node is shown. Every path except the
    /// own-town cooldown schedules CheckDuobei after 5 seconds; on that path Wait calls it when the
    /// cooldown ends.
    /// </summary>
    IEnumerator Start()
    {
        if (GameManager.InTown)
        {
            if (LocalStoreData.SBuilding != null)
            {
                Display.SetActive(true);
                Invoke("CheckDuobei", 5f);
                collider.enabled = true;
            }
            else
            {
                yield return StartCoroutine(Wait());
            }
        }
        else
        {
            Invoke("CheckDuobei", 5f);
            if ((GameManager.FriendInfo.lastCooldownGold > 0 && BuildType == EmBuildType.GoldMaker)
                || (GameManager.FriendInfo.lastCooldownWine > 0 && BuildType == EmBuildType.FoodMaker))
            {
                yield return StartCoroutine(Wait());
            }
            else
            {
                Display.SetActive(true);
                collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Sends the building type as an integer; the result arrives in OnCollectSuccess.
    /// </summary>
    void OnClick()
    {
        var net = AppRoot.GetInstance<NetworkManager>();
        StartCoroutine(net.ResColletRequire((int)BuildType, OnCollectSuccess));

    }

    void OnHelpClick(string uid)
    {
        StartCoroutine(DoHelp(uid));
    }

    /// <summary>
    /// Wait starts once the request coroutine has finished, whatever its outcome.
    /// </summary>
    IEnumerator DoHelp(string uid)
    {
        var net = AppRoot.GetInstance<NetworkManager>();
        yield return StartCoroutine(net.HelpFriendCollect(uid, BuildType, OnCollectSuccess));
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Outside the own town, CacheData entry 9 is raised by 1 instead of notifying TownControl.
    /// </summary>
    void OnCollectSuccess(ResColletRes obj)
    {
        if (GameManager.InTown)
        {
            M_townControl.OnClick_wine_gold(BuildType);
        }
        else
        {
            var cache = AppRoot.GetInstance<CacheData>();
            cache.Num_add(9, 1);
        }
        // The collected amounts are passed to PlayerData.Cost negated; for example, gold 200
        // becomes Gold = -200.
        PlayerCost cost;
        cost = new PlayerCost();
        cost.Food = -obj.food;
        cost.Gold = -obj.gold;
        PlayerData.Cost(cost);
        var eff = (GameObject)Instantiate(EftPrefab);
        eff.transform.position = transform.position;
        var ui = AppRoot.GetInstance<GameUIManager>();
        // A tip appears only for the maker's own resource; the format string gets the amount as
        // argument 0 and the multiple as argument 1.
        if (obj.food >= 0 && BuildType == EmBuildType.FoodMaker)
        {
            var tips = LocalizationManager.GetShowWord("GetFood");
            ui.ShowWord(string.Format(tips, obj.food, obj.multiple));
        }
        if (obj.gold >= 0 && BuildType == EmBuildType.GoldMaker)
        {
            var tips = LocalizationManager.GetShowWord("GetGold");
            ui.ShowWord(string.Format(tips, obj.gold, obj.multiple));
        }
        // The own town stores the collect time under the building type, while a friend visit adds
        // one help to the cached friend info.
        if (GameManager.InTown)
        {
            if (LocalStoreData.SBuilding != null)
            {
                LocalStoreData.SBuilding.SetCollectTime((int)BuildType, DateTime.Now);
            }
        }
        else
        {
            var info = GameManager.FriendInfo;
            if (info != null)
            {
                info.helpCount++;
            }
        }

        StartCoroutine(Wait());
    }

    /// <summary>
    /// Hides the node and blocks clicks for the cooldown, which is 60 seconds in the own town and
    /// 15 * 60 = 900 seconds in a friend's town. It then shows the node again and refreshes the
    /// badges.
    /// </summary>
    IEnumerator Wait()
    {
        Display.SetActive(false);
        collider.enabled = false;
        if (GameManager.InTown)
        {
            yield return new WaitForSeconds(60);
        }
        else
        {
            yield return new WaitForSeconds(15 * 60);
        }
        Display.SetActive(true);
        CheckDuobei();
        collider.enabled = true;
    }
    /// <summary>
    /// Both badges turn on only when the typeN flag is 1 and BussinessDataN JSON exists. The value
    /// sprite joins the prefix with infos.eft_value, so eft_value 2 gives "gold2". A flag other
    /// than 1 hides both badges, while a flag of 1 without the JSON leaves them as they were.
    /// </summary>
    void CheckDuobei()
    {
        if (Spr_duobei.Length > 0)
        {
            if (Int_gold_food == 0)
            {
                if (LocalStoreData.SOperator.GetInt("type7") == 1)
                {
                    if (LocalStoreData.SOperator.HasKey("BussinessData7"))
                    {
                        Spr_duobei[0].gameObject.SetActive(true);
                        if (LocalStoreData.SOperator.HasKey("BussinessData7"))
                        {
                            var temp7 = JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData7"));
                            Spr_duobei[1].gameObject.SetActive(true);
                            Spr_duobei[1].spriteName = "gold" + temp7.infos.eft_value;
                            Spr_duobei[1].MakePixelPerfect();
                        }
                    }
                }
                else
                {
                    Spr_duobei[0].gameObject.SetActive(false);
                    Spr_duobei[1].gameObject.SetActive(false);
                }
            }
            else if (Int_gold_food == 1)
            {
                if (LocalStoreData.SOperator.GetInt("type10") == 1)
                {
                    if (LocalStoreData.SOperator.HasKey("BussinessData10"))
                    {
                        Spr_duobei[0].gameObject.SetActive(true);
                        if (LocalStoreData.SOperator.HasKey("BussinessData10"))
                        {
                            var temp10 = JsonMapper.ToObject<ConfigBussinessDataRes>(LocalStoreData.SOperator.GetString("BussinessData10"));
                            Spr_duobei[1].gameObject.SetActive(true);
                            Spr_duobei[1].spriteName = "food" + temp10.infos.eft_value;
                            Spr_duobei[1].MakePixelPerfect();
                        }
                    }
                }
                else
                {
                    Spr_duobei[0].gameObject.SetActive(false);
                    Spr_duobei[1].gameObject.SetActive(false);
                }
            }
            
        }
    }
}
