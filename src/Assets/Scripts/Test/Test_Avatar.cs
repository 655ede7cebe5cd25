using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AvatarCreator))]
public class AvatarTest : MonoBehaviour
{
    public AvatarCreator Avatar;
    readonly string[] m_typestrs = new string[] { "主角", "武将小兵" };
    int m_type;

    readonly string[] m_weapons = new string[] { "空手", "刀盾", "长枪", "弓弩" };
    string[] m_aninames;
    int m_aniindex;

    Vector2 m_scroll;

    int m_weaponindex;

    int m_headver = 1;
    int m_clothver = 1;
    int m_pants = 1;
    int m_shoes = 1;
    int m_shoulders = 1;
    int m_wing = 1;
    int m_weapon = 1;
    int m_belt = 1;

    string m_modelname = string.Empty;

    internal void Start()
    {

    }

    internal void OnGUI()
    {
        m_scroll = GUILayout.BeginScrollView(m_scroll, GUILayout.Height(Screen.height));

        GUILayout.BeginHorizontal();
        GUILayout.Label("模型类型");
        m_type = GUILayout.SelectionGrid(m_type, m_typestrs, 2, GUILayout.Width(150));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("模型名称");
        m_modelname = GUILayout.TextField(m_modelname, GUILayout.Width(150));
        GUILayout.EndHorizontal();

        if (GUILayout.Button("创建基础模型"))
        {
            switch (m_type)
            {
                case 0:
                    StartCoroutine(CreatePlayer(m_modelname));
                    break;
                case 1:
                    StartCoroutine(CreateModel(m_modelname));
                    break;
            }
        }

        if (m_type == 0)
        {
            ShowPartUI("头发套装编号", ref m_headver, EmAvatarPart.Head);
            ShowPartUI("上衣套装编号", ref m_clothver, EmAvatarPart.Cloth);
            ShowPartUI("裤子套装编号", ref m_pants, EmAvatarPart.Pants);
            ShowPartUI("鞋子套装编号", ref m_shoes, EmAvatarPart.Shoes);
            ShowPartUI("护肩套装编号", ref m_shoulders, EmAvatarPart.Shoulders);
            ShowPartUI("翅膀套装编号", ref m_wing, EmAvatarPart.Wing);
            ShowPartUI("腰带套装编号", ref m_belt, EmAvatarPart.Belt);
            ShowWeaponPartUI();
        }
        if (Avatar.Model != null)
        {
            GUILayout.Label("模型动作");
            Animation ani = Avatar.Model.GetComponent<Animation>();
            List<string> aninames = new List<string>();
            foreach (AnimationState state in ani)
            {
                aninames.Add(state.clip.name);
            }
            if (aninames.Count > 1)
            {
                GUI.changed = false;
                m_aniindex = GUILayout.SelectionGrid(m_aniindex, aninames.ToArray(), 3);
                if (GUI.changed && m_aniindex < aninames.Count)
                {
                    Avatar.PlayAni(aninames[m_aniindex]);
                }
            }
        }
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<-"))
        {
            Avatar.transform.localEulerAngles += new Vector3(0, 10, 0);
        }
        if (GUILayout.Button("+"))
        {
            Camera.main.orthographicSize -= 0.5f;
        }
        if (GUILayout.Button("-"))
        {
            Camera.main.orthographicSize += 0.5f;
        }
        if (GUILayout.Button("->"))
        {
            Avatar.transform.localEulerAngles += new Vector3(0, -10, 0);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
    }

    IEnumerator CreateModel(string modelname)
    {
        Avatar.Angle = new Vector3(0, 90, 0);

        yield return StartCoroutine(Avatar.CreateModel(modelname));
    }

    IEnumerator CreatePlayer(string sex)
    {
        Avatar.Angle = new Vector3(0, 90, 0);
        Dictionary<EmAvatarPart, string> dic = GetDir(sex);
        yield return StartCoroutine(Avatar.CreateModel(sex));
        StartCoroutine(Avatar.AddAvatarAllParts(dic));
    }

    private static Dictionary<EmAvatarPart, string> GetDir(string sex)
    {
        Dictionary<EmAvatarPart, string> dic = new Dictionary<EmAvatarPart, string>
        {
            { EmAvatarPart.Face,sex + "00000" },
            { EmAvatarPart.Head,sex + "01000" },
            { EmAvatarPart.Cloth,sex + "02000" },
            { EmAvatarPart.Pants,sex + "03000" },
            { EmAvatarPart.Shoes,sex + "04000" },
        };
        return dic;
    }

    void ShowWeaponPartUI()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("武器类型");
        m_weaponindex = GUILayout.SelectionGrid(m_weaponindex, m_weapons, 4);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("武器套装");
        int weapon;
        if (int.TryParse(GUILayout.TextField(m_weapon.ToString(), GUILayout.MinWidth(30)), out weapon))
            m_weapon = weapon;
        if (GUILayout.Button("穿上"))
        {
            if (m_weaponindex == 0)
            {
                return;
            }
            int index = 8 + m_weaponindex - 1;

            string resname = string.Format("{0}{1:00}{2:000}", m_modelname, index, m_weapon);
            Avatar.AddAvartarPart(resname, EmAvatarPart.Weapon);
        }
        if (GUILayout.Button("脱下"))
        {
            Avatar.DelAvartarPart(EmAvatarPart.Weapon);
        }
        GUILayout.EndHorizontal();
    }

    private void ShowPartUI(string msg, ref int ver, EmAvatarPart part)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(msg);
        int parsed;
        if (int.TryParse(GUILayout.TextField(ver.ToString(), GUILayout.MinWidth(30)), out parsed))
            ver = parsed;
        if (GUILayout.Button("穿上"))
        {
            string goname = string.Format("{0}{1:00}{2:000}", m_modelname, (int)part, ver);
            Avatar.AddAvartarPart(goname, part);
        }
        if (GUILayout.Button("脱下"))
        {
            Dictionary<EmAvatarPart, string> dic = GetDir(m_modelname);
            string ori;
            dic.TryGetValue(part, out ori);
            Avatar.DelAvartarPart(part, ori ?? string.Empty);
        }
        GUILayout.EndHorizontal();
    }

    public void PlayAni(string ani)
    {
        Avatar.PlayAni(ani);
    }
}
