/*
 * Keeps a map from effect name to skill effect object and destroys those objects when the
 * component is destroyed. Each frame it rescales the assigned animation state so the animation
 * keeps real-time pace. PlaySkill stops at once for a name already in the map; otherwise it yields
 * one frame and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillControl : MonoBehaviour
{
    public AnimationState CurAni;
    private Dictionary<string, GameObject> m_skills = new Dictionary<string, GameObject>();


    public SkillControl()
        : base()
    {

    }

    void Start()
    {
        
    }

    public IEnumerator PlaySkill(string eftname,bool destroy)
    {
        if (m_skills.ContainsKey(eftname))
        {
            yield break;
        }

        yield return 1;
    }

    private bool IsPlaying(IEnumerable<UISpriteAnimation> spas)
    {
        foreach (UISpriteAnimation s in spas)
        {
            if (s.isPlaying)
            {
                return true;
            }
        }
        return false;
    }
    void OnDestroy()
    {
        foreach (KeyValuePair<string, GameObject> go in m_skills)
        {
            Destroy(go.Value);
        }
        m_skills = null;
    }

    void Update()
    {
        if(CurAni!=null)
        {
            // Dividing by timeScale cancels game slow-down: at timeScale 0.5 the speed becomes 2.
            CurAni.speed= 1f/Time.timeScale;
        }
    }
}
