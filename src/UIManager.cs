using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Stack of the panels, keyed by name. Each panel is a root object of the scene named after it
/// (active or not) with a BasePanel component on it.
/// </summary>
public class UIManager
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private Dictionary<string, BasePanel> panels = new Dictionary<string, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();

    /// <summary>
    /// Pauses the top panel and enters the named one with the given state.
    /// </summary>
    public void PushPanel(string panelName, params (string key, object value)[] states)
    {
        BasePanel panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogError("Panel not found: " + panelName);
            return;
        }
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }
        panel.ResetState(states);
        panelStack.Push(panel);
        panel.OnEnter();
    }

    /// <summary>
    /// Exits the top panel and resumes the one below it with the given state.
    /// </summary>
    public void PopPanel(params (string key, object value)[] states)
    {
        if (panelStack.Count == 0)
        {
            return;
        }
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            BasePanel top = panelStack.Peek();
            top.ResetState(states);
            top.OnResume();
        }
    }

    public void DisableAllPanel()
    {
        while (panelStack.Count > 0)
        {
            panelStack.Pop().OnExit();
        }
    }

    private BasePanel GetPanel(string panelName)
    {
        BasePanel panel;
        if (panels.TryGetValue(panelName, out panel) && panel != null)
        {
            return panel;
        }
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == panelName)
            {
                panel = root.GetComponent<BasePanel>();
                panels[panelName] = panel;
                return panel;
            }
        }
        return null;
    }
}
