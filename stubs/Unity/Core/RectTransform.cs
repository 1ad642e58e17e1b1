// Stand-in for the Unity engine (UnityEngine.RectTransform): the rectangle of a UI object: anchors, pivot,
// anchored position and size delta; rect is worked out from them and the parent's rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                m_anchorMin = r.m_anchorMin; m_anchorMax = r.m_anchorMax; m_pivot = r.m_pivot; m_sizeDelta = r.m_sizeDelta;
            }
        }

        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        // The parent's size (for stretched anchors); a root UI object is screen-sized.
        Vector2 ParentSize()
        {
            if (parentTransform is RectTransform p) { Rect r = p.rect; return new Vector2(r.width, r.height); }
            return new Vector2(Screen.width, Screen.height);
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
                float h = ps.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }

        // Position of the pivot relative to the anchors' reference point.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 ps = ParentSize();
                Vector2 parentPivot = parentTransform is RectTransform p ? p.m_pivot : new Vector2(0.5f, 0.5f);
                Vector3 lp = localPosition;
                float ax = ps.x * (Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x) - parentPivot.x);
                float ay = ps.y * (Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y) - parentPivot.y);
                return new Vector2(lp.x - ax, lp.y - ay);
            }
            set
            {
                Vector2 ps = ParentSize();
                Vector2 parentPivot = parentTransform is RectTransform p ? p.m_pivot : new Vector2(0.5f, 0.5f);
                float ax = ps.x * (Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x) - parentPivot.x);
                float ay = ps.y * (Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y) - parentPivot.y);
                localPosition = new Vector3(value.x + ax, value.y + ay, localPosition.z);
            }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize();
            if (axis == Axis.Horizontal) m_sizeDelta = new Vector2(size - ps.x * (m_anchorMax.x - m_anchorMin.x), m_sizeDelta.y);
            else m_sizeDelta = new Vector2(m_sizeDelta.x, size - ps.y * (m_anchorMax.y - m_anchorMin.y));
        }
    }
}
