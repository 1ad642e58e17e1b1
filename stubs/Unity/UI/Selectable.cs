// Stand-in for Unity UI's controls (UnityEngine.UI: Selectable, Button, Toggle, ToggleGroup, InputField, Slider): they
// hold their state and raise their events when it changes; the host clicks a Button by invoking onClick. Made for a
// scene field, each builds its children as Unity's GameObject > UI menu does (IMenuBuilt).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        // The enabled selectables, searched by FindSelectable.
        static readonly List<Selectable> active = new List<Selectable>();

        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        void OnEnable() { if (!active.Contains(this)) active.Add(this); }
        void OnDisable() { active.Remove(this); }

        // Interactable, and no CanvasGroup above it (or on it) forbids interaction.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        // The interactable selectable lying furthest along dir for its distance from this one: the one with the
        // largest (distance along dir) / (squared distance); null when none lies ahead.
        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (Selectable s in active)
            {
                if (s == this || !s.IsInteractable()) continue;
                Vector3 to = s.transform.position - from;
                float along = Vector3.Dot(dir, to);
                if (along <= 0f) continue;
                float score = along / to.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }

        internal static T AddChild<T>(Transform parent, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child.AddComponent<T>();
        }

        internal Image OwnImage()
        {
            Image own = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
            targetGraphic = own;
            return own;
        }
    }

    public class Button : Selectable, IMenuBuilt
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        void IMenuBuilt.BuildAsMenu()
        {
            OwnImage();
            AddChild<Text>(transform, "Text").text = "Button";
        }
    }

    public class Toggle : Selectable, IMenuBuilt
    {
        bool m_isOn = true;
        ToggleGroup m_group;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                m_group?.toggles.Remove(this);
                m_group = value;
                if (m_group == null) return;
                m_group.toggles.Add(this);
                if (m_isOn) m_group.TurnedOn(this);
            }
        }

        // A change shows or hides the checkmark and raises onValueChanged; turning on turns the group's others off.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                if (graphic != null) graphic.enabled = value;
                if (value) m_group?.TurnedOn(this);
                onValueChanged.Invoke(value);
            }
        }

        void IMenuBuilt.BuildAsMenu()
        {
            Image background = AddChild<Image>(transform, "Background");
            targetGraphic = background;
            graphic = AddChild<Image>(background.transform, "Checkmark");
            AddChild<Text>(transform, "Label").text = "Toggle";
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void TurnedOn(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on) t.isOn = false;
        }
    }

    public class InputField : Selectable, IMenuBuilt
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        string m_text = "";
        ContentType m_contentType;
        Text m_textComponent;
        Graphic m_placeholder;

        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        // A change shows in textComponent and raises onValueChanged.
        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? "";
                if (m_text == value) return;
                m_text = value;
                Show();
                onValueChanged.Invoke(value);
            }
        }

        public ContentType contentType { get { return m_contentType; } set { m_contentType = value; Show(); } }
        public Text textComponent { get { return m_textComponent; } set { m_textComponent = value; Show(); } }
        public Graphic placeholder { get { return m_placeholder; } set { m_placeholder = value; Show(); } }

        // The text as shown (a password or pin as asterisks); the placeholder only while the text is empty.
        void Show()
        {
            if (m_textComponent != null)
                m_textComponent.text = m_contentType == ContentType.Password || m_contentType == ContentType.Pin ? new string('*', m_text.Length) : m_text;
            if (m_placeholder != null) m_placeholder.enabled = m_text.Length == 0;
        }

        void IMenuBuilt.BuildAsMenu()
        {
            OwnImage();
            Text hint = AddChild<Text>(transform, "Placeholder");
            hint.text = "Enter text...";
            placeholder = hint;
            textComponent = AddChild<Text>(transform, "Text");
        }
    }

    public class Slider : Selectable, IMenuBuilt
    {
        float m_value, m_minValue, m_maxValue = 1f;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue { get { return m_minValue; } set { m_minValue = value; Set(m_value); } }
        public float maxValue { get { return m_maxValue; } set { m_maxValue = value; Set(m_value); } }

        // Kept between minValue and maxValue; a change raises onValueChanged.
        public float value { get { return m_value; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, m_minValue, m_maxValue);
            if (v == m_value) return;
            m_value = v;
            onValueChanged.Invoke(v);
        }

        void IMenuBuilt.BuildAsMenu()
        {
            AddChild<Image>(transform, "Background");
            AddChild<Image>(AddChild<RectTransform>(transform, "Fill Area"), "Fill");
            targetGraphic = AddChild<Image>(AddChild<RectTransform>(transform, "Handle Slide Area"), "Handle");
        }
    }
}
