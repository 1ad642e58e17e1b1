/*
 * Holds references to two panel buttons, buttonBoom and buttonClearboom.
 */
using UnityEngine;

public class CanvasIsoEntity : MonoBehaviour
{
    public GameObject buttonBoom;
    public GameObject buttonClearboom;
}
