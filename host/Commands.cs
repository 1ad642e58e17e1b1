// The host's standard input, the stand-in for mouse, keyboard and screen: one command a line (see README).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        string arg = parts.Length > 1 ? parts[1] : "", rest = parts.Length > 2 ? parts[2] : "";
        switch (parts[0])
        {
            case "frames":
                Engine.RunFrames(int.Parse(arg));
                return;
            case "click":
                var target = Find(arg);
                var toggle = target.GetComponents<Toggle>().FirstOrDefault(); // a placeholder would add one when asked
                if (toggle != null) toggle.isOn = !toggle.isOn;
                else target.GetComponent<Button>().onClick.Invoke();
                break;
            case "type":
                var input = Find(arg).GetComponent<InputField>();
                input.text = rest;
                input.onEndEdit.Invoke(rest);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "tap":
                Physics.SetTapTarget(Find(arg));
                Input.SetMouseButton(0, true);
                Input.SetMouseButton(0, false);
                break;
            case "rn":
                var message = new JObject { ["id"] = 0, ["seq"] = "", ["name"] = arg, ["data"] = rest };
                UnityMessageManager.Instance.onRNMessage(UnityMessageManager.MessagePrefix + message);
                break;
            case "show":
                Show(Find(arg).transform, output);
                return;
            default:
                output.WriteLine("unknown command: " + parts[0]);
                return;
        }
        Engine.RunSeconds(1);
    }

    static GameObject Find(string path)
    {
        return Engine.Find(path) ?? throw new ArgumentException("no object " + path);
    }

    static void Show(Transform t, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) output.WriteLine(text.text);
        var field = t.GetComponent<InputField>();
        if (field != null && field.text.Length == 0 && field.placeholder is Text hint) output.WriteLine(hint.text);
        foreach (Transform child in t.gameObject.transform) // asking a placeholder for a UI part gives it a RectTransform
        {
            if (field == null || child.gameObject != field.placeholder?.gameObject) Show(child, output);
        }
    }
}
