using UnityEngine;

/// <summary>
/// Only holds object arrays assigned in the Inspector.
/// </summary>
public class ACUData : MonoBehaviour
{
    /// <summary>
    /// 左下角路线图文件夹路径
    /// </summary>
    public GameObject[] acuLineList;

    /// <summary>
    /// 轨道交通、城际铁路
    /// </summary>
    public GameObject[] acuGDFCF;

    /// <summary>
    /// 北京地铁文件夹
    /// </summary>
    public GameObject[] acuBJD;

}
