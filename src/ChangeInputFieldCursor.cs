/*
 * Moves focus between input fields with Tab. Only the instance whose field is selected reacts; it
 * picks the neighbouring selectable along the configured axis, wraps to the far end when none is
 * found, and applies the selection at the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeInputFieldCursor : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public enum Direction
    {
        vertical,
        horizontal,
    }

    private EventSystem system;
    private bool isSelect;

    public Direction direction;

    void Start()
    {
        system = EventSystem.current;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && isSelect)
        {
            Selectable next = null;

            Selectable current = system.currentSelectedGameObject.GetComponent<Selectable>();

            // Without Shift, dir is -1, so vertical moves down (up times -1) and horizontal moves
            // right; holding Shift reverses both.
            int dir = Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift) ? 1 : -1;

            Vector3 vectorDir = direction == Direction.horizontal ? Vector3.left * dir : Vector3.up * dir;
            next = GetNextSelectable(current, vectorDir);            

            if (next != null) {
                // Tab does nothing when the neighbour found is not an InputField.
                if (next.GetComponent<InputField>() == null){
                    return;
                }
                StartCoroutine(Wait(next));
            }
        }
    }

    /// <summary>
    /// When nothing lies in the given direction, falls back to the farthest selectable in the
    /// opposite direction, which wraps from the last field to the first.
    /// </summary>
    private static Selectable GetNextSelectable(Selectable current, Vector3 dir)
    {
        var next = current.FindSelectable(dir);

        if (next == null)
        {
            next = current.FindLoopSelectable(-dir);
        }

        return next;
    }

    private IEnumerator Wait(Selectable next)
    {
        yield return new WaitForEndOfFrame();

        system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelect = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelect = false;
    }
}
