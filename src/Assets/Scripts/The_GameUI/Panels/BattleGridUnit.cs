/*
 * Shows one battle grid cell's state by changing its UISprite name. m_cur keeps the base color,
 * and the other methods either recompute it or show its attack-area variant.
 */
using UnityEngine;

public class BattleGridUnit : MonoBehaviour
{
	const string Blue = "color_blue";
	const string Red = "color_red";
	const string Green = "color_green";
	const string Redx = "color_redx";
	const string Greenx = "color_greenx";

	public enum EmState
	{
		Enable,
		Disable,
		AtkArea
	}

	public bool IsEnable
	{
		get;
		private set;
	}

	public Transform MidLine;

	string m_cur;

	UISprite m_sp;

	internal void Awake()
	{
		m_sp = GetComponent<UISprite>();
	}

	public void SetNormalState()
	{
		if(MidLine == null)
		{
			return;
		}
		// Cells more than 0.8 units to the right of MidLine turn red. For example, MidLine at x 0
		// and a cell at 1.0 gives red; a cell at 0.5 gives green.
		m_cur = transform.position.x > MidLine.position.x + 0.8f ? Red : Green;
		m_sp.spriteName = m_cur;
	}
	public void ForceEnable(bool tf)
	{
		IsEnable = tf;
		m_cur = tf ? Green : Red;
		m_sp.spriteName = m_cur;
	}
	public void SetAtkArea(bool tf)
	{
		// Appending x to the current color gives Redx or Greenx.
		m_sp.spriteName = tf ? m_cur + "x" : m_cur;
	}
	public void Show()
	{
		m_sp.spriteName = m_cur;
	}
	public void Reshow()
	{
		SetNormalState();
	}
}
