// Stand-in for Unity UI's root (UnityEngine.Canvas): the surface a UI subtree would be drawn on; it keeps its sorting
// order and draws nothing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
