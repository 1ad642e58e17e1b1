/*
 * Holds scene references used to build one list item: its parent, template, background and
 * picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateItemData : MonoBehaviour
{

    public Transform Parent;
    public GameObject Item;
    public Image ItemBg;
    public Image pic;
}
