/*
 * A component that only holds a list of objects assigned in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CFD-TONGQU 预制体上的触发点列表（在预制体中赋值）
/// </summary>
public class cfdModelList : MonoBehaviour
{
    public List<GameObject> cfdModel = new List<GameObject>();
}
