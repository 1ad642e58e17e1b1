// Stand-in for Unity UI's group settings (UnityEngine.CanvasGroup): the alpha and the interaction switches of a UI
// subtree; a Selectable under a non-interactable group is not interactable.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
