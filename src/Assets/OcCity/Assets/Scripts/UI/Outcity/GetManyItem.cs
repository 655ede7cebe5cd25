/*
 * Displays a batch of rewards in a fixed pool of slot views. Gold, food and ingot are placed
 * first, then bag items. One slot index is passed by reference through Show and ShowResItem, so
 * each non-zero resource or item takes the next free slot. OnClose ignores close requests until
 * Update has counted more than 0.8 seconds of active time.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;
using SerData;

public class GetManyItem : SUIMaskPanel
{
    public GetManyControll[] Gmc;
    private const float CloseTime = 0.8f;
    private float m_activeTime;
    /// <summary>
    /// Slots are only switched on here and never off, so slots from an earlier call keep whatever
    /// state they had.
    /// </summary>
    public void Show(IItemGetable rewards)
    {
        int gmi = 0;

        if (rewards == null)
            return;

        ShowResItem(EmResPropType.Gold, rewards.Gold, ref gmi);
        ShowResItem(EmResPropType.Food, rewards.Food, ref gmi);
        ShowResItem(EmResPropType.Ingot, rewards.Ingot, ref gmi);

        if (rewards.BagItems == null)
            return;

        for (int i = 0; i < rewards.BagItems.Count; i++)
        {
            // Stops quietly once the slots run out. ItemCounts is read with the same index as
            // BagItems, so it must be at least as long.
            if (gmi >= Gmc.Length)
                return;

            SerBagPropData serProp = rewards.BagItems[i];
            int count = rewards.ItemCounts[i];

            Gmc[gmi].gameObject.SetActive(true);
            GameData.BagPropData prop = new GameData.BagPropData(serProp);
            Gmc[gmi].Show(prop, count);
            gmi++;
        }
    }

    void ShowResItem(EmResPropType type, int count, ref int index)
    {
        // A zero or negative amount takes no slot. There is no bounds check, so the pool must have
        // room for all three resources.
        if (count <= 0)
            return;
        ResPropData prop = ResPropData.GenResProp(type, count);
        Gmc[index].gameObject.SetActive(true);

        Gmc[index].Show(prop, prop.Count);
        index++;
    }

    void Update()
    {
        if (m_activeTime > CloseTime)
            return;

        m_activeTime += Time.deltaTime;
    }

    internal void OnCloseBtnClick()
    {
        List<SUIPanel> panels = SUIManager.GetPanelInLayer((int)(ELayerType.Window));

        foreach (SUIPanel panel in panels)
        {
            panel.Close();
        }
    }

    protected override void OnClose()
    {
        // Close requests that arrive before 0.8 s of active time are dropped, so an early click
        // cannot dismiss the panel.
        if (m_activeTime <= CloseTime)
            return;

        base.OnClose();
    }
}
