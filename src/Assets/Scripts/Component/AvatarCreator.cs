using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(AvatarContainer))]
public class AvatarCreator : MonoBehaviour
{
    AvatarContainer m_avatar;
    GameObject m_model;

    public GameObject Model
    {
        get
        {
            if (m_model != null)
            {
                return m_model;
            }
            else if (m_avatar.Avatar != null && m_avatar.Avatar.transform != null)
            {
                return m_avatar.Avatar;
            }
            return null;
        }
    }

    public Vector3 Angle
    {
        get { return m_avatar.Angle; }
        set { m_avatar.Angle = value; }
    }
    public Vector3 Scale
    {
        get { return m_avatar.Scale; }
        set { m_avatar.Scale = value; }
    }


    Animation m_ani;

    internal void Awake()
    {
        m_avatar = GetComponent<AvatarContainer>();
    }
    internal void Start()
    {

    }

    public IEnumerator WaitCreate(string modelname)
    {
        yield return StartCoroutine(InitBoneAndAnimation(modelname));
        m_avatar.UpdateAvatar();
    }

    private IEnumerator InitBoneAndAnimation(string modelname)
    {
        Loader loader = new Loader(modelname, EmResType.Avatar);
        yield return StartCoroutine(loader.Load());
        GameObject model = loader.GetContent<GameObject>();
        if (model == null)
        {
            throw new Exception(modelname + " is null");
        }
        m_avatar.SetBone(model);
    }

    public void AddAvartarPart(string goname, EmAvatarPart part)
    {
        StartCoroutine(WaitAddPart(goname, part));
    }

    public IEnumerator AddAvatarAllParts(Dictionary<EmAvatarPart, string> parts)
    {

        m_avatar.ClearAllParts();
        foreach (var part in parts)
        {
            StartCoroutine(WaitAddPart(part.Value, part.Key));
        }
        yield return 1;
    }

    public IEnumerator WaitAddPart(string goname, EmAvatarPart part)
    {
        yield return StartCoroutine(WaitGetRes(goname, part));
        if (part == EmAvatarPart.Weapon)
        {
            //判断是不是需要操作弓胎
            DelAvartarPart(EmAvatarPart.Weapon2);
            StartCoroutine(WaitAddPart(goname + "_1", EmAvatarPart.Weapon2));
        }
        m_avatar.UpdateAvatar();
    }
    protected virtual IEnumerator WaitGetRes(string goname, EmAvatarPart part)
    {
        Loader loader = new Loader(goname, EmResType.Avatar);
        yield return StartCoroutine(loader.Load());
        GameObject model = loader.GetContent<GameObject>();
        if (model != null)
        {
            m_avatar.AddPart((int)part, model);
        }
    }

    public void DelAvartarPart(EmAvatarPart part, string ori = "")
    {
        if (part == EmAvatarPart.Cloth)
        {
            StartCoroutine(WaitAddPart(ori, EmAvatarPart.Cloth));
        }
        else if (part == EmAvatarPart.Pants)
        {
            StartCoroutine(WaitAddPart(ori, EmAvatarPart.Pants));
        }
        else if (part == EmAvatarPart.Shoes)
        {
            StartCoroutine(WaitAddPart(ori, EmAvatarPart.Shoes));
        }
        else if (part == EmAvatarPart.Head)
        {
            StartCoroutine(WaitAddPart(ori, EmAvatarPart.Head));
        }
        else
        {
            m_avatar.DelPart((int)part);
            if (part == EmAvatarPart.Weapon)
            {
                m_avatar.DelPart(9);
            }
            m_avatar.UpdateAvatar();
        }
    }


    #region Animation
    public float PlayAni(EmAnimation ani)
    {
        return PlayAni(ani.ToString().ToLower());
    }
    public float PlayAni(string ani)
    {
        if (m_ani == null)
        {
            m_ani = GetComponentInChildren<Animation>();
        }
        if (m_ani != null)
        {
            AnimationClip clip = m_ani.GetClip(ani);
            if (clip != null)
            {
                m_ani.Play(ani);
                return clip.length;
            }
            else
            {
                Debug.Log("clip:" + ani + " not exsit");
            }
        }
        return 0;
    }
    #endregion

    #region Create
    public IEnumerator CreateModel(string modelname, bool samelayer = false)
    {
        if (m_model != null)
        {
            GameObject.Destroy(m_model);
        }
        Loader loader = new Loader(modelname, EmResType.Hero);
        yield return StartCoroutine(loader.Load());

        if (m_model != null)
        {
            GameObject.Destroy(m_model);
        }
        GameObject model = loader.GetContent<GameObject>();
        if (model == null)
        {
            throw new Exception(string.Format("model:{0} is not exist", modelname));
        }

        m_model = (GameObject)Instantiate(model);
        m_model.transform.parent = transform;
        m_model.transform.localPosition = Vector3.zero;
        m_model.transform.localEulerAngles = this.Angle;
        Vector3 scale = m_model.transform.localScale;
        scale.x *= this.Scale.x;
        scale.y *= this.Scale.y;
        scale.z *= this.Scale.z;
        m_model.transform.localScale = scale;

        if (samelayer)
        {
            ObjectHelp.SetLayer(this, gameObject.layer);
        }
        
    }
    #endregion

    #region Color
    readonly Color[] m_colors = new Color[]{
        new Color(160f/255f, 155f/255f, 150f/255f),
        new Color(255f/255f, 255f/255f, 255f/255f),
        new Color(255f/255f, 209f/255f, 82f/255f),
        new Color( 75f/255f, 202f/255f, 90f/255f),
        new Color( 52f/255f, 178f/255f, 242f/255f),
        new Color(120f/255f, 49f/255f, 255f/255f),
        new Color( 67f/255f, 97f/255f, 255f/255f),
        new Color(255f/255f, 88f/255f, 59f/255f),
        new Color(202f/255f, 27f/255f, 27f/255f),
        new Color( 52f/255f, 63f/255f, 76f/255f),
    };
    private void SetColor(int index)
    {
        index = Mathf.Clamp(index, 0, m_colors.Length - 1);
        Color color = m_colors[index];
        SetColor(color);
    }
    public void SetColorByLevel(int lv)
    {
        int index = lv / 2;
        if (index > m_colors.Length)
        {
            SetColor(m_colors.Length - 1);
        }
        else
        {
            SetColor(index);
        }
    }
    public void SetColor(Color color)
    {
        Renderer render = Model.GetComponentInChildren<Renderer>();
        if (render == null)
        {
            return;
        }
        if (!render.material.HasProperty("_Color"))
        {
            return;
        }
        //修改，解决了使用altas中的shader会导致图片中出现线条的问题。
        render.material.SetColor("_Color", color);
    }
    #endregion

    public IEnumerator AddAI(string modelname)
    {
        Loader loader = new Loader(modelname, EmResType.AI);
        yield return StartCoroutine(loader.Load());
        GameObject model = loader.GetContent<GameObject>();
        if (model == null)
        {
            throw new Exception(string.Format("AI:{0} is not exist", modelname));
        }

        GameObject ai = (GameObject)Instantiate(model);
        ai.transform.parent = transform;
        ai.transform.localPosition = Vector3.zero;
        ai.transform.localEulerAngles = Vector3.zero;
        ai.transform.localScale = Vector3.one;
        ai.name = modelname;
    }
}
