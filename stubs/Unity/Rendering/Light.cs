// Stand-in for the Unity engine (UnityEngine.Light, LightType): a light's settings; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
}
