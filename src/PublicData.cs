/*
 * Scene-wide holder of global settings, reached through the static instance. Awake fills in the
 * file, streaming-asset and database paths and picks a graphics quality tier from system memory.
 * PC_QueryData passes a model name straight to the relation DAO and returns its rows grouped by a
 * string key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DB_Classes;
using UnityEngine;
using dao;
using dao.impl;
public class PublicData : MonoBehaviour
{
    public static PublicData instance;

    public ydjp_noun ydjpNoun ;

    //全局参数
    public string dbPath;
    public string filePath;
    public string streamPath;

    public bool IsHavePremission = false;

    public ResRelationDao RelationDao = new ResRelationDaoImpl();


    public Run_Quality Quality = Run_Quality.GOOD;

    //NEW Data
    public string UserToken = "YOUR_USER_TOKEN";
    public static string version = "1.1.0";

    public PlatForm platform = PlatForm.Android;

   
    public static string server_ip = HttpHelper.base_url_jiepou;

    private void Awake()
    {
        // Only the first instance becomes the singleton, but later copies still compute their own
        // paths and quality.
        if (instance == null)
        {
            instance = this;
        }
        DefinePath();
        defineDeviceQuality();

    }

   
    public IEnumerable<System.Linq.IGrouping<string, Dictionary<string, System.Object>>> PC_QueryData(string model_name)
    {
        return RelationDao.QueryRelationBySmName(model_name);
    }

    private void DefinePath()
    {
        IsHavePremission = true;


        filePath = Application.persistentDataPath + "/";

        streamPath = Application.streamingAssetsPath + "/";
 
        // 本地数据库路径
        dbPath = filePath + "/db/fensaro-ydjp.db";
        Debug.LogError ("1.streamPath======" + streamPath);
        Debug.LogError ("2.dbPath======" + dbPath);
    }
    private void defineDeviceQuality()
    {
        //判断系统是否高配
        if (SystemInfo.systemMemorySize <= 4400)
        {
            QualitySettings.currentLevel = QualityLevel.Fastest;
            Quality = Run_Quality.POOL;
        }
        else
        {
            QualitySettings.currentLevel = QualityLevel.Good;
            Quality = Run_Quality.GOOD;
        }
        Debug.Log("Quality :" + Quality);
    }
}
