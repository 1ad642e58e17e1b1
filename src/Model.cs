using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// name carries the primary key attribute.
/// </summary>
[Serializable]
public class GetSubModel
{
    [SQLite4Unity3d.PrimaryKey]
    public string name { get; set; } //模型名
    public string enName { get; set; } //英文名
    public string description { get; set; } //描述
    public string submodelId { get; set; } //父模型名
    public string chName { get; set; } //中文名
    public string partitionName { get; set; } //规则分区名

}

public class color
{
    [SQLite4Unity3d.PrimaryKey]
    public int ID { get; set; }
    public int R { get; set; }
    public int G { get; set; }
    public int B { get; set; }
    public int RANDOM { get; set; }

}

/// <summary>
/// Every field is a string, so CreateTable&lt;ModelInfo&gt; gives every column the Text type.
/// </summary>
public class ModelInfo
{
    public string littleMap;
    public string model_Id;
    public string ModelName;
    public string Chinese;
    public string English;
    public string Note;
    public string position;
}
public class PrefabData : MonoBehaviour
{
    public string[] name;
    public Model[] models;
}

/// <summary>
/// One anatomy part: sits on every mesh of a model prefab (PrefabData.models). Showing and hiding
/// switch the GameObject; the looks (normal, highlighted, translucent, hover, muscle roles) are set
/// as the colour of the Renderer's materials, the original colours being kept on first change.
/// </summary>
public class Model : MonoBehaviour
{
    public static Color HightColor = new Color(0.2f, 0.8f, 1f, 1f);//选中高亮
    public static Color MouseColor = new Color(0.6f, 1f, 0.6f, 1f);//光标悬停
    public static Color YDColor = new Color(1f, 0.25f, 0.25f, 1f);//原动肌
    public static Color XTColor = new Color(1f, 0.75f, 0.2f, 1f);//协同肌
    public static Color JKColor = new Color(0.3f, 0.5f, 1f, 1f);//拮抗肌
    public static float TranslucentAlpha = 0.3f;

    public bool isSeleted;//选中
    public bool isTranslucent;//透明
    public bool isSignShow;//标志显示
    public bool isIgnore;//被关闭，不参与显示
    public int state_index;//子场景中的初始状态：0隐藏，2透明，其余显示
    public int showNum;//右侧菜单按钮显示计数

    private Material[] mats;
    private Color[] normalColors;

    /// <summary>
    /// Shown or hidden; follows the GameObject's own active flag.
    /// </summary>
    public bool isActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public void BecomeHide()
    {
        isActive = false;
    }

    public void BecomeDisplay()
    {
        isActive = true;
    }

    public void BecomeNormal()
    {
        isSeleted = false;
        isTranslucent = false;
        if (GetMaterials() == null) return;
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].color = normalColors[i];
        }
    }

    public void BecomeHight()
    {
        isSeleted = true;
        isTranslucent = false;
        SetColor(HightColor);
    }

    public void BecomeTranslucent()
    {
        isSeleted = false;
        isTranslucent = true;
        if (GetMaterials() == null) return;
        for (int i = 0; i < mats.Length; i++)
        {
            Color c = normalColors[i];
            c.a = TranslucentAlpha;
            mats[i].color = c;
        }
    }

    public void BecomeMouseColor()
    {
        SetColor(MouseColor);
    }

    public void BecomeYDHigh()
    {
        isSeleted = false;
        isTranslucent = false;
        SetColor(YDColor);
    }

    public void BecomeXTHigh()
    {
        isSeleted = false;
        isTranslucent = false;
        SetColor(XTColor);
    }

    public void BecomeJKHigh()
    {
        isSeleted = false;
        isTranslucent = false;
        SetColor(JKColor);
    }

    /// <summary>
    /// Back to the sub-scene's initial state given by state_index.
    /// </summary>
    public void resetState()
    {
        BecomeNormal();
        showNum = state_index == 0 ? 0 : 1;
        if (state_index == 0)
        {
            BecomeHide();
            return;
        }
        BecomeDisplay();
        if (state_index == 2)
        {
            BecomeTranslucent();
        }
    }

    /// <summary>
    /// Puts another material on the part; its colour becomes the part's normal colour.
    /// </summary>
    public void ChangeMaterial(Material material)
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend == null) return;
        rend.material = material;
        mats = null;
        GetMaterials();
    }

    //骨性标志遮罩颜色（GameObejct-ModelParent 广播）
    public void ChangeChoseColor(Color color)
    {
        if (GetMaterials() == null) return;
        foreach (Material m in mats) m.SetColor("_ChoseColor", color);
    }

    public void ChangeResColor(Color color)
    {
        if (GetMaterials() == null) return;
        foreach (Material m in mats) m.SetColor("_ResColor", color);
    }

    private void SetColor(Color color)
    {
        if (GetMaterials() == null) return;
        foreach (Material m in mats) m.color = color;
    }

    private Material[] GetMaterials()
    {
        if (mats == null)
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend == null) return null;
            mats = rend.materials;
            normalColors = new Color[mats.Length];
            for (int i = 0; i < mats.Length; i++)
            {
                normalColors[i] = mats[i].color;
            }
        }
        return mats;
    }
}
