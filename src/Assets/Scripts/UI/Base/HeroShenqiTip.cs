/*
 * On click, shows a fixed notice that this opens at level 30.
 */
using UnityEngine;

public class HeroShenqiTip : MonoBehaviour {

    public void OnClick()
    {
        GameUIManager gm = AppRoot.GetInstance<GameUIManager>();
        gm.ShowWord("30级开放");
    }
}
