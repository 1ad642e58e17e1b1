/*
 * Pairs a lock button image with an array of lock sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasSplitEntity : MonoBehaviour
{
    public Image lockBtnImage;
    public Sprite[] lockSprites;
}
