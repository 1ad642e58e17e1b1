/*
 * Follows FindSelectable repeatedly in one direction and returns the last selectable reached, or
 * current if none.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Develop
{
    public static Selectable FindLoopSelectable(this Selectable current, Vector3 dir)
    {
        var next = current.FindSelectable(dir);
        if (next != null)
        {
            current = FindLoopSelectable(next, dir);
        }
        return current;
    }
}
