/*
 * Shows a confirm panel with a message; confirming runs the caller's action and then hides it,
 * while cancelling only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LogoutPanel : MonoBehaviour
{
    public Text ShowMsg;
    public Button EnterBtn;
    public Button CancelBtn;
    public void InitData(string msg,System.Action enterAction)
    {
        gameObject.SetActive(true);
        ShowMsg.text = msg;
        // Clearing first stops a reopened panel from also running earlier actions.
        EnterBtn.onClick.RemoveAllListeners();
        CancelBtn.onClick.RemoveAllListeners();
        EnterBtn.onClick.AddListener(delegate() { enterAction();ClosePanel(); });
        CancelBtn.onClick.AddListener(ClosePanel);
    }
    private void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
