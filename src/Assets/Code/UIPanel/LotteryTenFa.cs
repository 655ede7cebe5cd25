/*
 * Reveals a ten-draw result one slot at a time. Show fills each slot control from the rewards,
 * records returned props in the bag and starts Gogogo. Every 0.55 seconds Gogogo replays the
 * effect and reveals the next slot; after ten reveals it stops and shows the two buttons. StopGo
 * pauses the reveal and GoAgain resumes from the same slot.
 */
using UnityEngine;
public class LotteryTenFa : MonoBehaviour 
{
    public GameObject M_texiao;

    public LotteryTenFaControll[] Ltfc;

    public GameObject Two_btn;

    private int m_showNum;

    public void Show(LotteryRes lRes)
    {
        Two_btn.SetActive(false);
        m_showNum = 0;
        int i = 0;
        // Ltfc needs at least as many controls as there are rewards.
        foreach (Reward reward in lRes.rewards)
        {
            Ltfc[i].Show(reward, lRes.generals);
            i++;
        }

        if (lRes.items != null)
        {
            foreach (SerData.SerBagPropData data in lRes.items)
            {
                GameData.BagPropData bag = PlayerData.GetPropByIndex(data.b_index);
                if (bag != null)
                {
                    PlayerData.PropCountChangeTo(bag, data.item_count);
                }
                else
                {
                    PlayerData.AddProp(data);
                }
            }
        }
        InvokeRepeating("Gogogo", 0.05f, 0.55f);
    }

    public void GoAgain()
    {
        InvokeRepeating("Gogogo", 0.05f, 0.55f);
    }

    void Gogogo()
    {
        // The stop test uses the fixed count 10, so ten controls are revealed whatever the reward
        // count.
        if (m_showNum == 10)
        {
            CancelInvoke("Gogogo");
            Two_btn.SetActive(true);
            return;
        }

        // Turning the effect off and on restarts it on each tick.
        M_texiao.SetActive(false);
        M_texiao.SetActive(true);
        Ltfc[m_showNum].gameObject.SetActive(true);
        Ltfc[m_showNum].StartMove();
        m_showNum++;
    }

    public void StopGo()
    {
        if (IsInvoking("Gogogo"))
        {
            CancelInvoke("Gogogo");
        }
    }
}
