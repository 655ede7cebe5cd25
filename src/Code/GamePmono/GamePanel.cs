/*
 * Exposes a panel's UI manager typed as GameUIManager.
 */
using UnityEngine;

public class GamePanel : SUIPanel{
	public GameUIManager Gui {
		get {
			// The "as" cast gives null, not an exception, for any other manager type.
			return UIManager as GameUIManager;
		}
	}
}
