/*
 * Exposes one muscle button object, muscleBtnXzbg, to other scripts.
 */
using UnityEngine;

public class CanvasQzdEntity : MonoBehaviour
{
    public GameObject muscleBtnXzbg;
}
