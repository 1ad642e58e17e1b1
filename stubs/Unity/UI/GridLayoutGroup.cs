// Stand-in for Unity UI's grid layout (UnityEngine.UI.GridLayoutGroup): holds the cell size of the grid its children
// are laid out in; nothing is drawn, so nothing is moved.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }
}
