/*
 * Fills a building's info panel. Show acts only when the GameObject is named "103001": it stores
 * infoUp and starts OnWaitHero. OnWaitHero waits for the player's hero data, reads that building's
 * level, passes it with each HeroOpenConfig entry to the matching Bnc slot, then repositions the
 * grid.
 */
using UnityEngine;
using System.Collections;

public class Building_info : MonoBehaviour
{
    public Building_info_controll[] Bnc;
    public UIGrid Grid_103001;
    private int m_infoUp;
    public void Show(int infoUp=0)
    {
			if (name == "103001")
	        {
		        m_infoUp = infoUp;
		        StartCoroutine(OnWaitHero());
	        }
    }

	private IEnumerator OnWaitHero()
	{
		yield return StartCoroutine(PlayerData.WaitGetHero());
		int camplv = LocalStoreData.SBuilding.GetBuildingLevel("103001");
		var cfgs = ConfigManager.GetConfigs<HeroOpenConfig>();
		int num = 0;
		// Slots are filled in config order, so Bnc needs at least as many entries as there are
		// configs.
		foreach (var cfg in cfgs.Datas)
		{
			Bnc[num].Show(camplv, cfg, m_infoUp);
			num++;
		}
		Grid_103001.Reposition();
	}
}
