/*
 * Per-entry state of a right-menu button: its layer count, its current layer and the layer ids
 * parsed for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RightMenuData : MonoBehaviour
{
    public int layerNO = 0;
    public int nowLayerNo = 0;
    public int initLayerNo = 0;

    public Dictionary<int, string> rmData = new Dictionary<int, string>();
    public List<int> nowLayerDataList = new List<int>();
}
