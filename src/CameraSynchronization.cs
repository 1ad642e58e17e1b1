using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The orientation mini-map: a little figure (XiaoRen) that turns with the models, whose regions
/// (littleMap, named after ydjp_submodel.partion_name) light up for the selected parts.
/// littleMapTexture[0] is the plain region material, [1] the lit one.
/// </summary>
public class CameraSynchronization : MonoBehaviour
{
    public static CameraSynchronization instance;

    public GameObject XiaoRen;
    public Transform littleMapPoint_H;//横屏时小人的位置
    public Renderer[] littleMap = new Renderer[0];
    public Material[] littleMapTexture = new Material[0];

    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        if (XiaoRen.activeSelf && TouchCtrl.instance != null)
        {
            XiaoRen.transform.rotation = TouchCtrl.instance.mMoveObject.transform.rotation;
        }
    }

    public void SetLittleMapState(bool active)
    {
        XiaoRen.SetActive(active);
    }

    /// <summary>
    /// Shows or hides the mini-map and lights the regions named in litRegions (GetLittleMapState).
    /// </summary>
    public void SetLittleMapState(bool active, List<string> litRegions)
    {
        SetLittleMapState(active);
        for (int i = 0; i < littleMap.Length; i++)
        {
            bool lit = litRegions != null && litRegions.Contains(littleMap[i].name);
            littleMap[i].material = littleMapTexture[lit ? 1 : 0];
        }
    }

    /// <summary>
    /// Names of the lit regions, for snapshots and bookmarks.
    /// </summary>
    public List<string> GetLittleMapState()
    {
        List<string> litRegions = new List<string>();
        for (int i = 0; i < littleMap.Length; i++)
        {
            if (littleMap[i].sharedMaterial == littleMapTexture[1])
            {
                litRegions.Add(littleMap[i].name);
            }
        }
        return litRegions;
    }

    /// <summary>
    /// Lights the regions of the selected parts.
    /// </summary>
    public void RefrashLittleMap()
    {
        List<string> litRegions = new List<string>();
        foreach (Model model in ModelControll.instance.get_selection_list())
        {
            ModelInfo info;
            if (ModelControll.instance.infoDic.TryGetValue(model.name, out info) && !string.IsNullOrEmpty(info.littleMap))
            {
                litRegions.Add(info.littleMap);
            }
        }
        SetLittleMapState(XiaoRen.activeSelf, litRegions);
    }

    /// <summary>
    /// Moves the mini-map to its landscape place.
    /// </summary>
    public void SetLittleMapHorzontal()
    {
        XiaoRen.transform.SetParent(littleMapPoint_H, false);
    }
}
