/*
 * Displays one task row. ShowData stores the task's id, type and submit state, fills the icon and
 * texts, and then sets the visual state: which of two buttons shows, the background, the completed
 * badge and the GameObject's name. SetBtnsTarget sends both buttons' clicks to one target
 * function. Update hides the submit button's effect when it is scrolled outside a fixed vertical
 * band. Btns needs at least two entries.
 */
using System;
using SerData;
using UnityEngine;

/// <summary>
/// 任务控件
/// </summary>
public class TaskControll : MonoBehaviour 
{
    public UISprite Spr_icon;
    public UISprite Spr_bg;
    public UISprite Spr_yiwancheng;
    public UISprite Spr_kuang;

    public UILabel Lab_name;
    public UILabel Lab_des;
    public UILabel Lab_award;

    public GameObject[] Btns;
    public GameObject M_BtnTexiao;

    /// <summary>
    /// These properties are set only through ShowData.
    /// </summary>
    public string TaskID { get; private set; }
    public bool Submitable { get; private set; }
    public EmTaskType Type { get; private set; }

    /// <summary>
    /// 显示任务数据
    /// </summary>
    public void ShowData(string taskid,EmTaskType tasktype,string icon,string title,string des,string awarddes,bool submitable)
    {
        TaskID = taskid;
        Spr_icon.spriteName = icon;
        Submitable = submitable;
        Lab_name.text = title;
        Lab_des.text = des;
        Lab_award.text=awarddes;
        Type = tasktype;
        ShowState(submitable);
    }

    /// <summary>
    /// 显示状态
    /// </summary>
    void ShowState(bool submitable)
    {
        // Btns[1] and the completed badge show only when submittable; otherwise Btns[0] shows.
        if (submitable == true)
        {
            if (this.Type == EmTaskType.Main)
            {
                Btns[0].SetActive(false);
                Btns[1].SetActive(true);
                Spr_bg.spriteName = "task_bg1";
                // The name encodes state and type: "0_"+id for a submittable main task and "1" for
                // other submittable tasks. A pending main task uses its id, and other pending
                // tasks use the parent's child count plus one, for example "5" with four siblings.
                gameObject.name = "0_" + TaskID;
                Spr_yiwancheng.enabled = true;
            }
            else
            {
                Btns[0].SetActive(false);
                Btns[1].SetActive(true);
                Spr_bg.spriteName = "task_bg1";
                gameObject.name = "1";
                Spr_yiwancheng.enabled = true;
            }
        }
        else
        {
            if (this.Type == EmTaskType.Main)
            {
                Btns[0].SetActive(true);
                Btns[1].SetActive(false);
                Spr_bg.spriteName = "task_bg2";
                gameObject.name = TaskID;
                Spr_yiwancheng.enabled = false;
            }
            else
            {
                Btns[0].SetActive(true);
                Btns[1].SetActive(false);
                Spr_bg.spriteName = "task_bg2";
                gameObject.name = (transform.parent.childCount+1).ToString();
                Spr_yiwancheng.enabled = false;
            }
        }
    }

    public void SetBtnsTarget(GameObject target,string funName)
    {
        // Both buttons get the same target and function, so the handler must tell them apart
        // itself.
        UIButtonMessage btn = Btns[0].GetComponent<UIButtonMessage>();
        btn.target = target;
        btn.functionName = funName;
        UIButtonMessage btn2 = Btns[1].GetComponent<UIButtonMessage>();
        btn2.target = target;
        btn2.functionName = funName;

    }

    internal void Update()
    {
        // Runs only while the submit button is visible; the effect is hidden when its world y
        // leaves the range -213..133.
        if (Btns[1].activeSelf == false)
        {
            return;
        }
        if (M_BtnTexiao.transform.position.y > 133 || M_BtnTexiao.transform.position.y < -213)
        {
            M_BtnTexiao.SetActive(false);
        }
        else
        {
            M_BtnTexiao.SetActive(true);
        }
    }

    public void SetCompleted()
    {
        // Switches to the submittable look but leaves the Submitable property unchanged.
        ShowState(true);

    }
}
