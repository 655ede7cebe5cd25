/*
 * Drives one daily battle entry. SetEnable turns Front's collider on or off and greys every child
 * sprite, and ChangeSelect plays the entry's Animation clip forward to select and backward to
 * deselect.
 */
using UnityEngine;

public class DayBattleControl : MonoBehaviour
{
    public UILabel Lab_cishu;
    public UILabel Lab_cishu2;
    public int Int_cishu;
    public void SetEnable(bool tf)
    {
        Front.collider.enabled = tf;
        var sps = GetComponentsInChildren<UISprite>();
        foreach (var sp in sps)
        {
            sp.Greyed = !tf;
        }
    }

    public GameObject Front;

    bool m_select = false;
    public void ChangeSelect(bool tf)
    {
        // Repeated calls with the same state return early, so the clip does not restart.
        if (m_select == tf)
        {
            return;
        }
        m_select = tf;
        var anim = GetComponent<Animation>();
        AnimationState state = anim[anim.clip.name];
        if (tf)
        {
            // A finished forward run is rewound to 0 so it plays again. The reverse branch
            // likewise jumps to the clip's length before running at speed -1.
            if (state.time >= state.length)
            {
                state.time = 0;
            }
            state.speed = 1;
        }
        else
        {
            if (state.time <= 0)
            {
                state.time = state.length;
            }
            state.speed = -1;
        }
        anim.Play();
    }
}
