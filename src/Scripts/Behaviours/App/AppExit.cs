/*
 * Each frame, checks for ExitKey and opens a confirm dialog through the root's GameUIManager;
 * confirming quits the application, and cancelling does nothing.
 */
using UnityEngine;

[AddComponentMenu("CGZ/App/AppExit")]
public class AppExit : MonoBehaviour
{
    public KeyCode ExitKey = KeyCode.Escape;

    void Update()
    {
        if(Input.GetKeyDown(ExitKey))
        {
            var ui = AppRoot.GetInstance<GameUIManager>();
            ui.ShowConfirm("是否需要退出游戏？", OnYes, OnClose);
        }
    }

    void OnYes()
    {
        Application.Quit();
    }

    void OnClose()
    {

    }
}
