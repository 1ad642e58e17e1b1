using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the panels UIManager stacks by name. Enter shows the panel (its object becomes active, so
/// Awake and Update run only while it is on the stack); Exit deactivates it. State holds the
/// (key, value) pairs handed on by PushPanel (to the new panel) or PopPanel (to the resumed one).
/// </summary>
public class BasePanel : MonoBehaviour
{
    private Dictionary<string, object> states = new Dictionary<string, object>();

    public virtual void OnEnter()
    {
        gameObject.SetActive(true);
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = 1;
            group.interactable = true;
            group.blocksRaycasts = true;
        }
    }

    // A panel pushed on top takes the clicks until this one resumes.
    public virtual void OnPause()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.blocksRaycasts = false;
        }
    }

    public virtual void OnResume()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.blocksRaycasts = true;
        }
    }

    public virtual void OnExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// null when the key was not handed on.
    /// </summary>
    public object GetState(string key)
    {
        object value;
        states.TryGetValue(key, out value);
        return value;
    }

    public void SetState(string key, object value)
    {
        states[key] = value;
    }

    /// <summary>
    /// Replaces the state with the pairs handed on by the latest push or pop.
    /// </summary>
    public void ResetState((string key, object value)[] values)
    {
        states.Clear();
        foreach ((string key, object value) in values)
        {
            states[key] = value;
        }
    }

    public void DisableCanvas(CanvasGroup group)
    {
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
    }
}
