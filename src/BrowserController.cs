using UnityEngine;

/// <summary>
/// The web view of the help, recruiting and WeChat login pages. No page renderer is built in, so the
/// page opens through Application.OpenURL; the view's object is shown and hidden as a panel.
/// </summary>
public class BrowserController : MonoBehaviour
{
    public string url;

    public void SetWebUrl(string url)
    {
        this.url = url;
        Application.OpenURL(url);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
