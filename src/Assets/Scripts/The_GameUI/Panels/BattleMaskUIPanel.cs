/*
 * Pauses the game while shown by saving Time.timeScale and setting it to 0, and restores the saved
 * value on close. Its exit button gives up the current BattleField, if one exists.
 */
using UnityEngine;
using System;

public class BattleMaskUIPanel : SUIMaskPanel
{
	private float m_ts;
	
	public override void OnUIShow(object[] args)
	{
		base.OnUIShow(args);
		m_ts = Time.timeScale;
		Time.timeScale = 0;
	}

	protected override void OnClose()
	{
		base.OnClose();
		Time.timeScale = m_ts;
	}

	internal void OnExitBtnClick(GameObject sender)
	{
		BattleField field = UnityEngine.Object.FindObjectOfType<BattleField>();
		if(field != null)
		{
			field.GiveUp();
			Close();
		}
	}
}
