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
