/*
 * Forwards a checkbox click to the EmailPanel seven parents up, passing the checkbox's isChecked
 * state to ClickClearMailBtn.
 */
using UnityEngine;

public class EmailControlOneGou : MonoBehaviour
{
    void OnClick()
    {
        EmailPanel panel = this.gameObject.transform.parent.parent.parent.parent.parent.parent
            .parent.GetComponent<EmailPanel>();
        UICheckbox check = this.GetComponent<UICheckbox>();

        panel.ClickClearMailBtn(check.isChecked);
    }
}
