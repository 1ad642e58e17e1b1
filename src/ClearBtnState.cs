/*
 * Holds an Inspector-set array of button state objects and has no logic.
 */
using UnityEngine;


public class ClearBtnState : MonoBehaviour
{
    public GameObject[] btnStates;
}
