// Stand-in for Unity's UI event system (UnityEngine.EventSystems): UIBehaviour, EventSystem (the current one, the
// selected object, whether the pointer is over the UI), the event data and the select/deselect handler interfaces.
// Nothing is drawn, so nothing is hit by a ray: the pointer is over the UI only when the host says so
// (SetPointerOverUI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems; the first is the current one.
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static GameObject pointerTarget;

        GameObject selected;

        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        // For the host: the UI object under the pointer, or null when the pointer is over the scene.
        public static void SetPointerOverUI(GameObject target) { pointerTarget = target; }

        public GameObject currentSelectedGameObject { get { return selected; } }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        // Tells the old selection's IDeselectHandlers, then the new one's ISelectHandlers.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (this.selected == selected) return;
            GameObject old = this.selected;
            this.selected = selected;
            if (old != null)
                foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>())
                    if (((Behaviour)h).isActiveAndEnabled) h.OnDeselect(pointer);
            if (selected != null)
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
                    if (((Behaviour)h).isActiveAndEnabled) h.OnSelect(pointer);
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return pointerTarget != null && pointerTarget.activeInHierarchy; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject())
                raycastResults.Add(new RaycastResult { gameObject = pointerTarget, screenPosition = eventData.position });
        }
    }
}
