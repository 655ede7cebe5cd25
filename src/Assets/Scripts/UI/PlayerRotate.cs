/*
 * Turns an avatar around Y by dragging the mouse between the press and release callbacks.
 * Depending on IsRotateRoot, it turns either the avatar root or its skinned mesh. Idle plays an
 * idle animation and starts a loop, at most once, that plays a random animation every ten seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRotate : MonoBehaviour
{
    public bool IsRotateRoot;
    [SerializeField]
    private AvatarCreator m_avatar;
    private Vector3 m_ori;
    private SkinnedMeshRenderer m_skin;
    private Vector3 m_downro;
    private bool m_down;
    private float m_orix;
    private bool m_wt;
    public float Speed = 1f;
    public string TarTag = "Player";

    /// <summary>
    /// Lazy lookup: first an AvatarCreator in children, then in any object tagged TarTag.
    /// </summary>
    public AvatarCreator Avatar
    {
        get
        {
            if (m_avatar == null)
            {
                m_avatar = base.GetComponentInChildren<AvatarCreator>();
            }
            if (m_avatar == null)
            {
                GameObject obj2 = GameObject.FindGameObjectWithTag(TarTag);
                if (obj2 != null)
                {
                    m_avatar = obj2.GetComponentInChildren<AvatarCreator>();
                }
            }
            return m_avatar;
        }
        set
        {
            m_avatar = value;
        }
    }

    private SkinnedMeshRenderer Skin
    {
        get
        {
            if (Avatar == null)
            {
                return null;
            }
            if (m_skin == null)
            {
                m_skin = Avatar.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return m_skin;
        }
    }

    internal void Start()
    {
        m_ori = Vector3.zero;
    }

    internal void OnDrag(Vector2 delta)
    {
    }

    internal void OnRotatePlayerPress(GameObject sender)
    {
        if (Avatar != null)
        {
            // Extra presses while held are ignored, keeping the first start point.
            if (!m_down)
            {
                m_orix = Input.mousePosition.x;
                if (IsRotateRoot)
                {
                    // m_avatar is already filled by the Avatar check above.
                    m_downro = m_avatar.transform.localEulerAngles;
                }
                else
                {
                    m_downro = this.Skin.transform.localEulerAngles;
                }
                m_down = true;
            }
        }
    }

    internal void OnRotatePlayerRelease(GameObject sender)
    {
        if (m_down)
        {
            m_down = false;
        }
    }

    internal void Update()
    {
        if (m_down && ((bool)this.Skin || (bool)m_avatar))
        {
            // Example: pressed at x 500 and now at 440 with Speed 1 gives 60 degrees added to the
            // saved yaw, so dragging left turns positively.
            float num = m_orix - Input.mousePosition.x;
            Vector3 localEulerAngles = m_downro;
            localEulerAngles.y += num * Speed;
            if (IsRotateRoot)
            {
                m_avatar.transform.localEulerAngles = localEulerAngles;
            }
            else
            {
                this.Skin.transform.localEulerAngles = localEulerAngles;
            }
        }
    }

    internal void OnEnable()
    {
        m_down = false;
    }

    internal void OnDisable()
    {
        // Only the skinned mesh rotation is reset, even when the root was turned.
        if (Skin != null)
        {
            Skin.transform.localEulerAngles = m_ori;
        }
    }

    private IEnumerator AutoAnimation(AvatarCreator avatar)
    {
        List<EmAnimation> lst = new List<EmAnimation>
        {
            EmAnimation.Atk11, EmAnimation.Atk12, EmAnimation.Run11, EmAnimation.Skill11, EmAnimation.SpSkill11, EmAnimation.Victory11, EmAnimation.Walk11
        };
        float len = 0f;
        while (true)
        {
            // Until Idle sets m_wt, it just waits a frame each pass.
            if (m_wt)
            {
                // Idle is skipped on the first pass, since Idle() already played it.
                if (len > 0f)
                {
                    avatar.PlayAni(EmAnimation.Idle12);
                }
                yield return new WaitForSeconds(10f);
                EmAnimation ani = lst[UnityEngine.Random.Range(0, lst.Count)];
                len = avatar.PlayAni(ani);
                yield return new WaitForSeconds(len);
            }
            else
            {
                yield return 1;
            }
        }
    }

    public void Idle()
    {
        if (Avatar != null)
        {
            AvatarCreator component = Avatar.GetComponentInChildren<AvatarCreator>();
            if (component != null)
            {
                component.PlayAni(EmAnimation.Idle12);
                // The guard keeps a single loop running. Because m_wt is set after the start, the
                // first pass only waits one frame.
                if (!m_wt)
                {
                    base.StartCoroutine(AutoAnimation(component));
                }
                m_wt = true;
            }
        }
    }
}
