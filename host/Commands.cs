// The host's standard input, the stand-in for mouse, keyboard and screen: one command a line (see README).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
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
                else if (target.GetComponent<Button>() is var button && button.IsInteractable()) button.onClick.Invoke();
                break;
            case "type":
                var typed = Find(arg);
                var slider = typed.GetComponents<Slider>().FirstOrDefault();
                if (slider != null)
                {
                    slider.value = float.Parse(rest);
                    break;
                }
                EventSystem.current.SetSelectedGameObject(typed);
                var input = typed.GetComponent<InputField>();
                input.text = rest;
                input.onEndEdit.Invoke(rest);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "tap":
                var tapped = Find(arg);
                Physics.SetTapTarget(tapped);
                EventSystem.SetPointerOverUI(tapped.transform is RectTransform ? tapped : null);
                for (int i = rest.Length > 0 ? int.Parse(rest) : 1; i > 0; i--) // each press a frame, each release the next
                {
                    Input.SetMouseButton(0, true);
                    Input.SetMouseButton(0, false);
                }
                break;
            case "drag":
                Input.SetMouseButton(0, true);
                Engine.Step();
                Input.SetMousePosition(Input.mousePosition + new Vector3(float.Parse(arg), float.Parse(rest)));
                Engine.Step();
                Input.SetMouseButton(0, false);
                break;
            case "wheel":
                Input.SetAxis("Mouse ScrollWheel", float.Parse(arg));
                Engine.Step();
                Input.SetAxis("Mouse ScrollWheel", 0);
                break;
            case "rn":
                if (Find("MainRoot").GetComponent<MainRoot>().mainConfig != MainConfig.WebInterface)
                {
                    output.WriteLine("rn: there is no React Native side without --web");
                    return;
                }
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

    // Reads only what is there: asking a placeholder for a part would add it.
    static void Show(Transform t, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponents<Text>().FirstOrDefault();
        if (text != null && !string.IsNullOrEmpty(text.text)) output.WriteLine(text.text);
        var field = t.GetComponents<InputField>().FirstOrDefault();
        if (field != null && field.text.Length == 0 && field.placeholder is Text hint) output.WriteLine(hint.text);
        foreach (Transform child in t)
        {
            if (field == null || child.gameObject != field.placeholder?.gameObject) Show(child, output);
        }
    }
}
