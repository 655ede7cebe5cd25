/*
 * Plays a DialogStory one line at a time. Show resets the index and shows the first line. Update
 * advances on a mouse release that follows a press. ShowNext fills the label, substitutes
 * [PlayerName], shows the left or right speaker control and moves m_index on. Past the last line
 * it clears Playing, runs the bound task action when BindTaskID is nonzero, and closes the panel.
 */
using LingKingLib;
using UnityEngine;

public class StoryDialogPanel : PopUIPanel
{
    public UILabel Content;

    public DialogStory Story;
    public StoryDialogPanelControl LeftControl;
    public StoryDialogPanelControl RightControl;

    private int m_index;
    private bool m_down;

    public bool Playing { get; private set; }

    public void Show(DialogStory story)
    {
        Playing = true;
        Story = story;
        m_index = 0;
        ShowNext();
    }

    private void ShowNext()
    {
        // A story with no dialogs closes as soon as Show is called.
        if (m_index >= Story.Dialogs.Count)
        {
            Playing = false;
            if (Story.BindTaskID != 0)
            {
                DoLinkTask();
            }
            Close();
            return;
        }
        var dialog = Story.Dialogs[m_index];

        if (PlayerData.RoleData != null)
        {
            // Replace writes its result back into dialog.Content.
            dialog.Content = dialog.Content.Replace("[PlayerName]", PlayerData.Name);
        }

        Content.text = dialog.Content;
        StoryDialogPanelControl sdpc = null;
        // Any Pos other than Left or Right leaves both controls as they were and shows no picture.
        switch (dialog.Pos)
        {
            case EmDialogPos.Left:
                LeftControl.gameObject.SetActive(true);
                RightControl.gameObject.SetActive(false);
                sdpc = LeftControl;
                break;
            case EmDialogPos.Right:
                LeftControl.gameObject.SetActive(false);
                RightControl.gameObject.SetActive(true);
                sdpc = RightControl;
                break;
        }

        if (sdpc != null)
        {
            sdpc.ShowPic(dialog);
        }

        m_index++;
    }

    private void DoLinkTask()
    {
        TaskManager task = AppRoot.GetInstance<TaskManager>();
        switch (Story.TaskAction)
        {
            case EmStoryAction.ReciveTask:
                task.ReciveTask(Story.BindTaskID.ToString(), true);
                break;
            case EmStoryAction.SubmitTask:
                task.SubmitTask(Story.BindTaskID.ToString());
                break;
            default:
                // Any TaskAction other than receive or submit throws here, after Playing is
                // already false and before Close runs.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// 外部调用点击窗口空白处：触发时更新
    /// </summary>
    internal void Update()
    {
        if (Story == null)
        {
            return;
        }
        // Needs a press and then a release, so a release without a matching press does not advance
        // the dialog.
        if (Input.GetMouseButtonDown(0))
        {
            if (!m_down)
            {
                m_down = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (m_down)
            {
                m_down = false;
                ShowNext();
            }
        }
    }

}
