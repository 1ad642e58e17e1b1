// Stand-in for the Unity engine (UnityEngine.LineRenderer, TrailRenderer): the points of a line or trail; draws
// nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        internal Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value < 0 ? 0 : value); }
        }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class TrailRenderer : Renderer
    {
        internal List<Vector3> m_Points = new List<Vector3>();

        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public int positionCount { get { return m_Points.Count; } }
        public void AddPosition(Vector3 position) { m_Points.Add(position); }
        public Vector3 GetPosition(int index) { return m_Points[index]; }
        // Removes every point of the trail.
        public void Clear() { m_Points.Clear(); }
    }
}
