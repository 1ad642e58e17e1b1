// A button's click handler as a Unity scene or prefab stores it (a persistent call: target and method name), and a
// control's event trigger. The engine stand-in copies no code-added listener into an Instantiate copy, so a prefab's buttons carry this instead
// and hook up when the copy wakes.
using UnityEngine;
using UnityEngine.UI;

public class PersistentCall : MonoBehaviour
{
    public Button button;
    public MonoBehaviour target;
    public string method;

    public static void Add(Button button, MonoBehaviour target, string method)
    {
        var call = button.gameObject.AddComponent<PersistentCall>();
        call.button = button;
        call.target = target;
        call.method = method;
    }

    void Awake()
    {
        button.onClick.AddListener(() => target.SendMessage(method));
    }
}

// A control's event trigger as the scene stores it: the calls its pointer down, drag and pointer up run.
public class PointerTrigger : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent down = new UnityEngine.Events.UnityEvent(), drag = new UnityEngine.Events.UnityEvent(), up = new UnityEngine.Events.UnityEvent();
}
