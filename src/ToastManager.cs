/*
 * Keeps one lazily created instance. Each toast is built in code under a shared canvas and held in
 * a list, newest first. After every add or removal, each toast is handed its list index through
 * Move, so the positions follow the list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short messages on a canvas of their own. The newest toast sits lowest; older ones move up
/// one place, and each removes itself when its fade ends.
/// </summary>
public class ToastManager
{
    private static ToastManager instance;
    private Transform root;
    private List<ToastHandler> toasts = new List<ToastHandler>();

    public static ToastManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ToastManager();
        }
        return instance;
    }

    public void CreatToast(string str)
    {
        Debug.Log("Toast: " + str);
        // The canvas is built on the first message. sortingOrder 100 draws it over canvases with a
        // lower order.
        if (root == null)
        {
            GameObject canvas = new GameObject("ToastCanvas");
            canvas.AddComponent<Canvas>().sortingOrder = 100;
            root = canvas.transform;
        }
        ToastHandler toast = CreateToastObject();
        // Putting the new toast at index 0 makes Restack give it place 0.
        toasts.Insert(0, toast);
        // The callback removes this toast and restacks: with [c, b, a], a ending leaves c and b at
        // places 0 and 1.
        toast.InitToast(str, () =>
        {
            toasts.Remove(toast);
            Restack();
        });
        Restack();
    }

    private void Restack()
    {
        for (int i = 0; i < toasts.Count; i++)
        {
            toasts[i].Move(0.3f, i);
        }
    }

    private ToastHandler CreateToastObject()
    {
        GameObject go = new GameObject("Toast");
        // The object stays inactive until image and text are assigned, so the handler's Awake runs
        // only after they are set.
        go.SetActive(false);
        go.transform.SetParent(root, false);
        Image image = go.AddComponent<Image>();
        image.color = new Color(0, 0, 0, 0.6f);
        Text text = new GameObject("Text").AddComponent<Text>();
        text.transform.SetParent(go.transform, false);
        text.rectTransform.anchorMin = Vector2.zero;
        text.rectTransform.anchorMax = Vector2.one;
        text.rectTransform.sizeDelta = Vector2.zero;
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.fontSize = 40;
        text.color = Color.white;
        text.alignment = TextAnchor.MiddleCenter;
        ToastHandler toast = go.AddComponent<ToastHandler>();
        toast.image = image;
        toast.text = text;
        go.SetActive(true);
        return toast;
    }
}
