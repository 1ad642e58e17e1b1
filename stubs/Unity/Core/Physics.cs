// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit, Collider and its kinds, Rigidbody): there is no
// physics simulation; a raycast hits the object the host's `tap` command points at (Physics.SetTapTarget) while the
// mouse is pressed (the frame it goes down, the frames it is held, the frame it comes up).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;
        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
        public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        // No meshes here: the texture coordinates of a hit are those the tap sets (zero by default).
        public Vector2 textureCoord2 { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;
        static GameObject tapTarget;

        // --- set by the host ---
        public static void SetTapTarget(GameObject target) { tapTarget = target; }
        internal static void Reset() { tapTarget = null; }

        static bool Hit(Ray ray, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            GameObject t = tapTarget;
            if (t == null || !t.activeInHierarchy || !Input.AnyButtonActivity(0)) return false;
            if ((layerMask & (1 << t.layer)) == 0) return false;
            Collider c = t.GetComponent<Collider>() ?? t.GetComponentInChildren<Collider>();
            if (c == null || !c.enabled) return false;
            Vector3 p = c.transform.position;
            float d = Vector3.Distance(ray.origin, p);
            if (d > maxDistance) return false;
            hit = new RaycastHit { collider = c, point = p, distance = d, normal = -ray.direction };
            return true;
        }

        public static bool Raycast(Ray ray) { return Hit(ray, float.PositiveInfinity, DefaultRaycastLayers, out RaycastHit _); }
        public static bool Raycast(Ray ray, float maxDistance) { return Hit(ray, maxDistance, DefaultRaycastLayers, out RaycastHit _); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Hit(ray, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Hit(ray, maxDistance, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Hit(ray, maxDistance, layerMask, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { return Hit(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers, out RaycastHit _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Hit(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Hit(new Ray(origin, direction), maxDistance, DefaultRaycastLayers, out hitInfo); }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return Hit(ray, maxDistance, layerMask, out RaycastHit hit) ? new[] { hit } : new RaycastHit[0];
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
