// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit, Collider and its kinds): there is no physics
// simulation; a raycast hits the object the host's `tap` command points at (Physics.SetTapTarget) while the
// mouse is pressed (the frame it goes down, the frames it is held, the frame it comes up); RaycastAll meets the
// background (objects tagged BG) behind it too. Each frame a trigger collider's scripts hear OnTriggerEnter/Exit as its
// box (rotation aside; a MeshCollider's is its mesh's, none without a mesh) starts/stops overlapping another's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;
        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        // No meshes here: the texture coordinates of a hit are those the tap sets (zero by default).
        public Vector2 textureCoord2 { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        static GameObject tapTarget;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // --- set by the host ---
        public static void SetTapTarget(GameObject target) { tapTarget = target; }
        internal static void Reset() { tapTarget = null; touching.Clear(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            GameObject t = tapTarget;
            if (t == null || !t.activeInHierarchy || !Input.AnyButtonActivity(0)) return false;
            Collider c = t.GetComponent<Collider>() ?? t.GetComponentInChildren<Collider>();
            if (c == null || !c.enabled) return false;
            hitInfo = new RaycastHit { collider = c, point = c.transform.position };
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = GameObject.FindGameObjectsWithTag("BG").Select(g => g.GetComponent<Collider>()).Where(c => c != null && c.enabled)
                .Select(c => new RaycastHit { collider = c, point = c.transform.position });
            return Raycast(ray, out RaycastHit hit) ? hits.Prepend(hit).ToArray() : hits.ToArray();
        }

        // Called by the engine after FixedUpdate.
        internal static void RaiseTriggers()
        {
            var boxes = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToDictionary(c => c, BoxOf);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in boxes.Keys.Where(c => c.isTrigger))
                foreach (var (o, box) in boxes)
                    if (o != t && boxes[t].Intersects(box)) now.Add((t, o));
            foreach (var (t, o) in now.Except(touching)) t.SendMessage("OnTriggerEnter", o, SendMessageOptions.DontRequireReceiver);
            foreach (var (t, o) in touching.Except(now)) t.SendMessage("OnTriggerExit", o, SendMessageOptions.DontRequireReceiver);
            touching = now;
        }

        static Bounds BoxOf(Collider c)
        {
            Bounds b = c is BoxCollider box ? new Bounds(Vector3.zero, box.size) : (c as MeshCollider)?.sharedMesh?.bounds ?? new Bounds();
            Vector3 s = c.transform.lossyScale;
            return new Bounds(c.transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}
