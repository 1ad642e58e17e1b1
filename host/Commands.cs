// The host's standard input, the stand-in for mouse, keyboard and screen: one command a line (see README).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Commands that break out of the switch end with one second of engine time, so their effects
/// settle before the next line is read; the ones that return skip it or run their own time.
/// </summary>
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        // At most three parts, so the third keeps its inner spaces: "type Name hello world" gives
        // arg "Name" and rest "hello world".
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        // A missing argument becomes an empty string, so a command that parses it (such as
        // "frames" with no count) throws from int.Parse.
        string arg = parts.Length > 1 ? parts[1] : "", rest = parts.Length > 2 ? parts[2] : "";
        switch (parts[0])
        {
            case "frames":
                Engine.RunFrames(int.Parse(arg));
                return;
            case "click":
                var target = Find(arg);
                // A click on an inactive object does nothing, though the one-second settle still
                // runs.
                if (!target.activeInHierarchy) break; // a user presses only what is shown
                var toggle = target.GetComponents<Toggle>().FirstOrDefault(); // a placeholder would add one when asked
                // A toggle wins over a button on the same object, and a button fires only while it
                // is interactable.
                if (toggle != null) toggle.isOn = !toggle.isOn;
                else if (target.GetComponent<Button>() is var button && button.IsInteractable()) button.onClick.Invoke();
                break;
            case "type":
                var typed = Find(arg);
                // A slider takes rest as its value, set between the trigger's down and drag calls;
                // any other object is focused and typed into as an input field.
                var slider = typed.GetComponents<Slider>().FirstOrDefault();
                if (slider != null)
                {
                    var pointer = typed.GetComponents<PointerTrigger>().FirstOrDefault(); // a press, a move, a release
                    pointer?.down.Invoke();
                    slider.value = float.Parse(rest);
                    pointer?.drag.Invoke();
                    pointer?.up.Invoke();
                    break;
                }
                // Focusing first lets a later "text" command type here and lets "show" mark this
                // field with "> ".
                EventSystem.current.SetSelectedGameObject(typed);
                Type(typed.GetComponent<InputField>(), rest);
                break;
            case "text":
                var focused = EventSystem.current.currentSelectedGameObject;
                Type(focused?.GetComponents<InputField>().FirstOrDefault() ?? throw new ArgumentException("no input field has the focus"),
                    line.Trim().Substring(4).Trim());
                break;
            case "key":
                // Key names ignore case: "key tab" presses KeyCode.Tab.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "tap":
                Point(Find(arg));
                // With no count one tap is made; "tap Name 3" makes three.
                for (int i = rest.Length > 0 ? int.Parse(rest) : 1; i > 0; i--) // each press a frame, each release the next
                {
                    Input.SetMouseButton(0, true);
                    Input.SetMouseButton(0, false);
                }
                break;
            case "drag":
                // The pointer moves by (arg, rest) from where it is while the button is held, with
                // a step on each side of the move: "drag 50 -20".
                Input.SetMouseButton(0, true);
                Engine.Step();
                Input.SetMousePosition(Input.mousePosition + new Vector3(float.Parse(arg), float.Parse(rest)));
                Engine.Step();
                Input.SetMouseButton(0, false);
                break;
            case "touch":
                Point(Find(arg));
                var move = rest.Split(' ');
                // Rest holds "dx dy", a single finger's move.
                Fingers(new Vector2(float.Parse(move[0]), float.Parse(move[1])));
                return;
            case "pinch":
                // Each of two fingers moves by half the spread in opposite directions: "pinch 60"
                // moves them by -30 and +30, from 100 px apart to 160; a negative spread brings
                // them together.
                float spread = float.Parse(arg) / 2;
                Fingers(new Vector2(-spread, 0), new Vector2(spread, 0));
                return;
            case "wheel":
                Input.SetAxis("Mouse ScrollWheel", float.Parse(arg));
                Engine.Step();
                Input.SetAxis("Mouse ScrollWheel", 0);
                break;
            case "rn":
                // React Native messages exist only in the web configuration.
                if (Find("MainRoot").GetComponent<MainRoot>().mainConfig != MainConfig.WebInterface)
                {
                    output.WriteLine("rn: there is no React Native side without --web");
                    return;
                }
                // The message is sent as the React Native side would send it: the prefix followed
                // by the JSON.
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

    static void Type(InputField input, string text)
    {
        // Setting the text and then raising onEndEdit acts as an edit that has just finished.
        input.text = text;
        input.onEndEdit.Invoke(text);
    }

    // The raycast hits the object's collider; on a UI object the pointer is over the UI.
    static void Point(GameObject target)
    {
        Physics.SetTapTarget(target);
        EventSystem.SetPointerOverUI(target.transform is RectTransform ? target : null);
    }

    // Fingers on the screen, 100 px apart from the pointer rightward: down for a frame, each moved in ten frames (none
    // when no finger moves), up for a frame, then a second with no touch. Unity's mouse follows the first finger.
    static void Fingers(params Vector2[] moves)
    {
        var start = Input.mousePosition;
        // Finger i starts 100*i px right of the pointer and covers its move in ten equal steps: a
        // move of (20, 0) at step 5 puts finger 0 at start.x + 10.
        Vector2 At(int i, int step) => new Vector2(start.x + 100 * i + moves[i].x * step / 10, start.y + moves[i].y * step / 10);
        void Frame(int step, TouchPhase phase)
        {
            Input.SetTouches(moves.Select((move, i) => new Touch
            {
                fingerId = i, position = At(i, step), phase = phase,
                deltaPosition = phase == TouchPhase.Moved ? new Vector2(move.x / 10, move.y / 10) : Vector2.zero,
            }).ToArray());
            Input.SetMousePosition(new Vector3(At(0, step).x, At(0, step).y));
            Engine.Step();
        }
        Input.SetMouseButton(0, true);
        Frame(0, TouchPhase.Began);
        // If no finger moves, Began is followed directly by Ended.
        for (int step = 1; step <= 10 && moves.Any(move => move != Vector2.zero); step++) Frame(step, TouchPhase.Moved);
        // The mouse button is released before the Ended frame, so the mouse release and the touch
        // end happen in the same frame.
        Input.SetMouseButton(0, false);
        Frame(10, TouchPhase.Ended);
        Input.SetTouches();
        Engine.RunSeconds(1);
    }

    static GameObject Find(string path)
    {
        // An unknown path throws instead of returning null, which ends the command.
        return Engine.Find(path) ?? throw new ArgumentException("no object " + path);
    }

    // Reads only what is there: asking a placeholder for a part would add it.
    static void Show(Transform t, TextWriter output)
    {
        // An inactive object and its whole subtree print nothing.
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponents<Text>().FirstOrDefault();
        if (text != null && !string.IsNullOrEmpty(text.text)) output.WriteLine(text.text);
        var field = t.GetComponents<InputField>().FirstOrDefault();
        if (field != null) // its text as shown, else its hint; "> " marks the field with the focus
        {
            // The field's own text if it has any, otherwise its placeholder's hint.
            string shown = field.text.Length > 0 ? field.textComponent?.text : (field.placeholder as Text)?.text;
            bool focused = EventSystem.current.currentSelectedGameObject == t.gameObject;
            if (focused || !string.IsNullOrEmpty(shown)) output.WriteLine((focused ? "> " : "") + shown);
        }
        foreach (Transform child in t)
        {
            // The field's text and placeholder children are skipped because the field line has
            // already printed their text.
            if (field == null || (child.gameObject != field.placeholder?.gameObject && child.gameObject != field.textComponent?.gameObject)) Show(child, output);
        }
    }
}
