/*
 * Drives a scene of clickable points held in qiu and skin meshes under cp. It loads two
 * Addressable prefabs and binds each point to its TriggerSubmodel database row. It then reacts to
 * searches, picker choices and mouse clicks. For the selected record, comma-separated fields name
 * models passed to ModelControll.hidemodel, models to highlight and skin meshes to tint red, and
 * the record is hex-encoded and sent out through SendMessageToRN. Shared state (thisqiu, the qiu
 * and skin lists, and the isShowTTQ, isShowSkin and isShowMuscle toggles) is filled by initmodel.
 * Search and click handlers need that state, since they dereference cp, qiu and skin.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Repository;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System;
using DB_Classes;
using Newtonsoft.Json;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class CFDControll : MonoBehaviour
{
    /// <summary>
    /// 触发兽点ORM层
    /// </summary>
    DbRepository<TriggerSubmodel> getTriggerSubmodel_db = new DbRepository<TriggerSubmodel>();
    /// <summary>
    /// 储存所有兽点
    /// </summary>
    public List<GameObject> qiu = new List<GameObject>();
    /// <summary>
    /// 存所有皮肤
    /// </summary>
    public List<Transform> skin = new List<Transform>();
    /// <summary>
    /// Objects looked up by name in SearchNewCFD and all deactivated by initCFD.
    /// </summary>
    public List<GameObject> CFDs = new List<GameObject>();

    /// <summary>
    /// skinORM层
    /// </summary>
    DbRepository<skin> getSkin_db = new DbRepository<skin>();
    /// <summary>
    /// Result and hit of the latest click raycast in Update.
    /// </summary>
    private bool _rayResult;
    private RaycastHit RayInfo;
    /// <summary>
    /// Used outside the "CFD" scene type: initskin finds it as the "skin" child of modelParent and
    /// reactivates it.
    /// </summary>
    public GameObject cfdskin;
    /// <summary>
    /// Applied to a clicked point; initqiu restores normalXiaoqiuColor.
    /// </summary>
    public Material xiaoqiuColor;
    public Material normalXiaoqiuColor;
    public Material skinColor;
    public Material normalSkinColor;
    /// <summary>
    /// The selected point's record, or null after initall or when no row matched. Gaoliang,
    /// showMuscless, showMuscless2, yincang, yincang2, xianshi, SetSkinColor and sendMessage read
    /// its fields, so call the first six only while it is set.
    /// </summary>
    public TriggerSubmodel thisqiu;
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is the one reached.
    /// </summary>
    public static CFDControll instance;
    /// <summary>
    /// True means the last child of every point is active; only ShowTengTongQU should flip it so
    /// the button sprites stay in step.
    /// </summary>
    public bool isShowTTQ = true;
    /// <summary>
    /// 肌肉按钮
    /// </summary>
    public Image[] musclebut;
    public Image newmusclebut;
    /// <summary>
    /// 疼痛区域按钮
    /// </summary>
    public Image[] tongQuBtn;
    /// <summary>
    /// Like musclebut and tongQuBtn, entries 0 and 1 are always shown, hidden and re-sprited
    /// together, so each array needs at least two entries.
    /// </summary>
    public Image[] skinBtn;
    public Image searchBtn;
    /// <summary>
    /// 肌肉UI显示图片
    /// </summary>
    public Sprite[] muscleUI;

    public Sprite[] newmuscleUI;
    /// <summary>
    /// 疼痛区域UI显示图片
    /// </summary>
    public Sprite[] tongQuUI;

    /// <summary>
    /// Index 0 is shown while showskinmodel is hidden and index 1 while it is visible.
    /// </summary>
    public Sprite[] skinUI;
    /// <summary>
    /// Filled by isStart, so dbTest needs isStart to have run first.
    /// </summary>
    string db_path;
    /// <summary>
    /// Points matched by a search or click are appended here; duplicate names add each matching
    /// object.
    /// </summary>
    public List<GameObject> searchqiu = new List<GameObject>();
    public GameObject qiuP;
    public GameObject cfdqiup;
    /// <summary>
    /// messageUI and controllUI are shown alternately: a search in the "CFD" scene type shows the
    /// message panels and hides the controls, and backCFDskin and initmodels do the reverse.
    /// </summary>
    public GameObject[] messageUI;
    public GameObject[] controllUI;
    public List<GameObject> cf = new List<GameObject>();
    public AssetReference pifu;
    public AssetReference tongqu;
    /// <summary>
    /// Chooses the click mode in Update: true reacts to "chufadianskin" meshes, false to
    /// "chufadian" points; initmodels sets it true.
    /// </summary>
    public bool isNewCFD;
    /// <summary>
    /// When false, Update ignores mouse clicks entirely.
    /// </summary>
    public bool iscanClick = true;
    bool isfirst = true;
    public float time = 0.0f;
    public GameObject mainUI;
    public GameObject CFDui;
    public GameObject go;
    public GameObject skinmodel;
    private Transform oldqiut;
    /// <summary>
    /// The new modifier hides UnityEngine.Object.name, so inside this class name means this field,
    /// not the GameObject's name; Update stores the last clicked skin mesh name here.
    /// </summary>
    public new string name;
    private AssetBundle ab;
    private int num;
    /// <summary>
    /// Root of the ChuFaDianPF clone; null means the prefabs have not been loaded yet.
    /// </summary>
    public Transform cp;

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 入口
    /// </summary>
    public void isStart()
    {
        mainUI.SetActive(false);
        CFDui.SetActive(true);
        if (RightMenuControll.instance.ispublicH == true)
        {
            UIFunction.instance.Canvas_publicTools.SetActive(false);
        }
        else{
            UIFunction.instance.Canvas_publicTools.SetActive(true);
        }
        db_path = PublicData.instance.dbPath;
    }
    /// <summary>
    /// 加载兽点和头颈肩模型
    /// </summary>
    public void initmodel()
    {
        if (cp == null)
        {
            Addressables.LoadAssetAsync<GameObject>("ChuFaDianPF").Completed += OnLoadDone;
            Addressables.LoadAssetAsync<GameObject>("CFD-TONGQU").Completed += OnLoadDone;
        }
        else
        {
            initmodels();
        }
    }


    /// <summary>
    /// Each completed load is instantiated under modelParent and counted; initmodels runs once both
    /// loads have arrived, in whichever order they finish.
    /// </summary>
    public void OnLoadDone(AsyncOperationHandle<GameObject> obj)
    {
        loadNum++;
        GameObject.Instantiate(obj.Result, LoadPrefab.instance.modelParent);
        if (loadNum >= 2)
        {
            initmodels();
        }
    }
    /// <summary>
    /// Instantiate names a copy with a "(Clone)" suffix, which the Find strings rely on;
    /// GameObject.Find only matches active objects.
    /// </summary>
    private void initmodels()
    {
        #region ChuFaDianPF.prefab  [Start]
        if (cp == null)
        {
            cp = GameObject.Find("ChuFaDianPF(Clone)").transform;
            cp.transform.SetParent(LoadPrefab.instance.modelParent);
        }
        else
        {
            cp.gameObject.SetActive(true);
        }
        initskin();
        #endregion

        #region CFD-TONGQU.prefab  [Start]
        if (qiuP == null)
        {
            qiuP = GameObject.Find("CFD-TONGQU(Clone)");
            qiuP.transform.SetParent(LoadPrefab.instance.modelParent);
            // qiu now refers to the same List instance as cfdModelList.cfdModel, so changes
            // through either reference are seen by both.
            qiu = qiuP.GetComponent<cfdModelList>().cfdModel;
            qiuP.transform.localPosition = Vector3.zero;
        }


        #endregion
        isNewCFD = true;
        if (showskinmodel == null)
        {
            showskinmodel = GameObject.Find("integumentary_3(Clone)");
        }
        showskinmodel.SetActive(false);
        // Disables ordinary model picking and the small map while this view is active, then resets
        // every toggle button to hidden and shows the control panels.
        ModelClickController.instance.SetClickActive(false);
        CameraSynchronization.instance.SetLittleMapState(false);
        yincangQiu();
        tongQuBtn[0].gameObject.SetActive(false);
        tongQuBtn[1].gameObject.SetActive(false);
        musclebut[0].gameObject.SetActive(false);
        musclebut[1].gameObject.SetActive(false);
        skinBtn[0].gameObject.SetActive(false);
        skinBtn[1].gameObject.SetActive(false);
        controllUI[0].SetActive(true);
        controllUI[1].SetActive(true);
        messageUI[0].SetActive(false);
        messageUI[1].SetActive(false);
        Debug.Log("title");
        // Sends a "title" message with no data.
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "title",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            },
        });
    }
    /// <summary>
    /// 异步加载
    /// </summary>
    IEnumerator LoadAsyncCoroutine(string path, Action<AssetBundle> callback)
    {
        AssetBundleCreateRequest abcr = AssetBundle.LoadFromFileAsync(path);
        yield return abcr;
        callback(abcr.assetBundle);
    }
    /// <summary>
    /// 初始化数据库中触发兽点实体
    /// </summary>
    /// <param name="go">触发兽点</param>
    void initData(GameObject go)
    {

        getTriggerSubmodel_db.CreateDb(PublicData.instance.dbPath);
        go.AddComponent<CFDData>();
        go.AddComponent<MeshCollider>();
        go.GetComponent<CFDData>().triggerSubmodel = getTriggerSubmodel_db.SelectOne<TriggerSubmodel>(tmp => tmp.trigger_no == go.name);
        go.tag = "Finish";
    }
    /// <summary>
    /// 初始化数据库中所有触发兽点实体
    /// </summary>
    void initData()
    {

        getTriggerSubmodel_db.CreateDb(PublicData.instance.dbPath);
        for (int i = 0; i < qiu.Count; i++)
        {
            qiu[i].AddComponent<CFDData>();
              qiu[i].AddComponent<MeshCollider>();

            qiu[i].GetComponent<CFDData>().triggerSubmodel = getTriggerSubmodel_db.SelectOne<TriggerSubmodel>(tmp => tmp.trigger_no == qiu[i].name);
        }
        yincangQiu();
    }
    /// <summary>
    /// 隐藏所有兽点
    /// </summary>
    public void yincangQiu()
    {
        foreach (GameObject go in qiu)
        {
            go.SetActive(false);
        }
    }
    /// <summary>
    /// 测试数据库
    /// </summary>
    public string[] dbTest(string name)
    {
        getSkin_db.CreateDb(db_path);
        skin _skin = getSkin_db.SelectOne<skin>(tmp => tmp.name == name);
        return _skin.cfd.Split(',');
    }
    /// <summary>
    /// 切换所有疼痛区域的显示
    /// </summary>
    public void ShowTengTongQU()
    {
        isShowTTQ = !isShowTTQ;
        if (isShowTTQ)
        {
            tongQuBtn[0].sprite = tongQuUI[0];
            tongQuBtn[1].sprite = tongQuUI[0];
        }
        else
        {
            tongQuBtn[0].sprite = tongQuUI[1];
            tongQuBtn[1].sprite = tongQuUI[1];
        }
        if (isShowTTQ)
        {
            foreach (GameObject go in qiu)
            {
                go.transform.GetChild(go.transform.childCount - 1).gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in qiu)
            {
                go.transform.GetChild(go.transform.childCount - 1).gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 搜索兽点
    /// </summary>
    /// <param name="name">兽点名字</param>
    public void SearchEvent(string name)
    {
        if (PublicData.instance.ydjpNoun.sceneType == "CFD")
        {
            messageUI[0].SetActive(true);
            messageUI[1].SetActive(true);
            controllUI[0].SetActive(false);
            controllUI[1].SetActive(false);
            tongQuBtn[0].gameObject.SetActive(true);
            tongQuBtn[1].gameObject.SetActive(true);
            musclebut[0].gameObject.SetActive(true);
            musclebut[1].gameObject.SetActive(true);
            skinBtn[0].gameObject.SetActive(true);
            skinBtn[1].gameObject.SetActive(true);
        }
        // In search state the earlier points stay visible, so several searches can be shown
        // together.
        if (!isSearchState)
        {
            yincangQiu();
        }
        UIFunction.instance.ResetModel();
        // Clears the muscle flag and sprite directly, without calling ShowMuscle, so no hidemodel
        // calls happen for this reset.
        if (isShowMuscle)
        {
            musclebut[0].sprite = muscleUI[0];
            musclebut[1].sprite = muscleUI[0];
            isShowMuscle = !isShowMuscle;
        }
        initqiu();
        if (thisqiu != null)
        {
            showMuscless();
            showMuscless2();
        }
        GameObject point = qiu.Find(target => target.name.Equals(name));
        // A name with no match returns here, after the UI and model resets above have already run.
        if (point == null) return;
        if (point.tag == "Untagged")
        {
            initData(point);
        }
        // May be null when no database row matched the point name; the checks below guard that.
        thisqiu = point.GetComponent<CFDData>().triggerSubmodel;
        Debug.Log(name);

        cp.gameObject.SetActive(false);
        if (thisqiu != null)
        {
            showMuscless();
            showMuscless2();
            yincang();
            yincang2();
            Gaoliang();
        }
        // ShowTengTongQU and ShowSkin flip their state, so each is called only when needed to end
        // with pain areas shown and skin hidden.
        if (!isShowTTQ)
        {
            ShowTengTongQU();
        }
        if (isShowSkin)
        {
            ShowSkin();
        }
        newMuscleState = 0;
        NewShowMuscle();
        // camera_params holds the value saved by the B key in Update.
        if(thisqiu != null && !string.IsNullOrEmpty(thisqiu.camera_params))
        {
            CameraParamsOpera.instance.ChangeCamera(thisqiu.camera_params);
        }
        foreach (GameObject go in qiu)
        {
            if (go.name == name)
            {
                if (!isSearchState)
                {
                    go.SetActive(true);
                }
                searchqiu.Add(go);
            }
        }
        changeCamera();
        // Only scene types other than "CFD" send the record out here.
        if (PublicData.instance.ydjpNoun.sceneType != "CFD")
        {
            sendMessage();
        }
    }

    /// <summary>
    /// 从选择器搜索兽点
    /// </summary>
    public void ChooseEvent(string name)
    {
        searchBtn.gameObject.SetActive(false);
        SearchEvent(name);
    }
    /// <summary>
    /// Counter stepped by the C key in Update; it is incremented before use, so the first press is
    /// 1.
    /// </summary>
    int cfdNumber = 0;
    // Update is called once per frame
    void Update()
    {
        if (isfirst)
        {
            Debug.Log((time + Time.deltaTime) + "22222222222222222222222222222222222222222222222222222222222");
            isfirst = false;
        }
        if (Input.GetMouseButtonDown(0) && iscanClick)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            _rayResult = Physics.Raycast(ray, out RayInfo);
            if (_rayResult)
            {
                Debug.Log(RayInfo.transform.name);
                // Skin mode: resets all skin colors, hides points, tints the hit mesh red and
                // reports its name.
                if (RayInfo.transform.tag == "chufadianskin" && isNewCFD)
                {
                    initskin();
                    yincangQiu();
                    RayInfo.transform.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                    sendSkinName(RayInfo.transform.name);
                    name = RayInfo.transform.name;
                }
                // Point mode: restores the previous selection, selects the clicked point, tints
                // its pain-area skin and sends the record. The clicked point must be in qiu and
                // bound to CFDData.
                if (RayInfo.transform.tag == "chufadian" && !isNewCFD)
                {
                    if (thisqiu != null)
                    {
                        Gaoliang();
                        showMuscless();
                    }

                    initqiu();
                    initskin();
                    thisqiu = qiu.Find(target => target.name.Equals(RayInfo.transform.name)).GetComponent<CFDData>().triggerSubmodel;
                    Debug.Log("xiaoqiu");
                    foreach (GameObject go in qiu)
                    {
                        if (go.name == RayInfo.transform.name)
                        {
                            searchqiu.Add(go);
                            go.transform.GetComponent<Renderer>().material = xiaoqiuColor;
                        }
                    }
                    // 1.5 enlarges the clicked point against the 1.1994 scale that initqiu
                    // restores.
                    RayInfo.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    SetSkinColor();
                    sendMessage();
                    if (isShowMuscle)
                    {
                        isShowMuscle = false;
                        ShowMuscle();
                    }
                }
            }
        }
        // Stores the current camera parameters in the selected record and writes it to the
        // database, so later searches for that point reuse the view.
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (thisqiu != null)
            {
                thisqiu.camera_params = CameraParamsOpera.instance.GetCameraParam();
                getTriggerSubmodel_db.Update(thisqiu);
            }

            Debug.Log("db success!");
        }
        // Builds a three-digit zero-padded name: 7 gives "CFD007_R", 42 gives "CFD042_R", 123
        // gives "CFD123_R".
        if (Input.GetKeyDown(KeyCode.C))
        {
            cfdNumber++;
            string name;
            if (cfdNumber < 10)
            {
                name = "CFD00" + cfdNumber + "_R";
            }
            else if (cfdNumber < 100)
            {
                name = "CFD0" + cfdNumber + "_R";
            }
            else
            {
                name = "CFD" + cfdNumber + "_R";
            }
            SearchEvent(name);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            if (thisqiu != null)
            {
                thisqiu.camera_params = CameraParamsOpera.instance.GetCameraParam();
                getTriggerSubmodel_db.Update(thisqiu);
            }

            Debug.Log("db success!");
        }
    }
    private void initCFD()
    {
        foreach (GameObject go in CFDs)
        {
            go.SetActive(false);
        }
    }
    /// <summary>
    /// nameS must match an object in CFDs, since the result is used without a check.
    /// </summary>
    public void SearchNewCFD(string nameS)
    {
        GameObject targetS = CFDs.Find(target => target.name.Equals(nameS));
        targetS.SetActive(true);
    }
    /// <summary>
    /// 切换镜头
    /// </summary>
    private void changeCamera()
    {
    }
    /// <summary>
    /// Returns from a point view to the skin overview: shows cp, hides the skin model, points and
    /// toggle buttons, and swaps the message panels back to controls.
    /// </summary>
    public void backCFDskin()
    {
        cp.gameObject.SetActive(true);
        showskinmodel.SetActive(false);
        skinBtn[0].gameObject.SetActive(false);
        tongQuBtn[0].gameObject.SetActive(false);
        musclebut[0].gameObject.SetActive(false);
        skinBtn[1].gameObject.SetActive(false);
        tongQuBtn[1].gameObject.SetActive(false);
        musclebut[1].gameObject.SetActive(false);
        messageUI[0].SetActive(false);
        messageUI[1].SetActive(false);
        controllUI[0].SetActive(true);
        controllUI[1].SetActive(true);
        yincangQiu();
    }
    /// <summary>
    /// 发送兽点信息给RN
    /// </summary>
    public void sendMessage()
    {
        JObject cfdMsg = new JObject();
        cfdMsg["CFDMessage"] = ToSixteen(JsonConvert.SerializeObject(thisqiu));
        Debug.Log(cfdMsg.ToString());
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "cfd",
            data = cfdMsg,
            callBack = (data) =>
             {
                 Debug.Log("message : " + data);
             },
        });
    }
    /// <summary>
    /// 发送皮肤名字给RN
    /// </summary>
    public void sendSkinName(string skinName)
    {
        JObject skinMsg = new JObject();
        skinMsg["skinName"] = skinName;
        Debug.Log(skinMsg.ToString());
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "skinName",
            data = skinMsg,
            callBack = (data) =>
             {
                 Debug.Log("message : " + data);
             },
        });
    }
    /// <summary>
    /// 字符串转16进制
    /// </summary>
    /// <param name="input">输入字符串</param>
    /// <returns>16进制数</returns>
    string ToSixteen(string input)
    {
        char[] asciichar = input.ToCharArray();
        string sixteenResult = string.Empty;
        foreach (char c in asciichar)
        {
            int asciicode = (int)c;
            string sixteenTemp = String.Format("{0:X}", asciicode);
            sixteenResult += sixteenTemp + "_";

        }
        sixteenResult = sixteenResult.Remove(sixteenResult.Length - 1);
        return sixteenResult;

    }
    /// <summary>
    /// 初始化兽点模型
    /// </summary>
    public void initqiu()
    {
        foreach (GameObject go in qiu)
        {
            if (go.GetComponent<MeshRenderer>() != null)
            {
                go.GetComponent<MeshRenderer>().material = normalXiaoqiuColor;
                go.transform.localScale = new Vector3(1.1994f, 1.1994f, 1.1994f);
            }
        }
    }

    /// <summary>
    /// 初始化皮肤
    /// </summary>
    public void initskin()
    {
        if (PublicData.instance.ydjpNoun.sceneType == "CFD")
        {
            if (skin.Count == 0)
            {
                foreach (Transform tr in cp.GetComponentsInChildren<Transform>())
                {
                    if (tr.childCount == 0)
                    {
                        if (tr.name != "QuGan01" && tr.name != "QuGan" && tr.name != "SiZhi")
                        {
                            tr.tag = "chufadianskin";
                            skin.Add(tr);
                        }
                        else
                        {
                            skin.Add(tr);
                        }
                    }
                }
            }
            foreach (Transform trs in skin)
            {
                if (trs.GetComponent<MeshRenderer>() != null)
                {
                    trs.gameObject.SetActive(true);
                    if (trs.name != "QuGan" && trs.name != "SiZhi" && trs.name != "QuGan01")
                    {
                        trs.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color32(255, 255, 255, 255));
                    }
                }
            }
        }
        else
        {
            if (skin.Count == 0)
            {
                cfdskin = LoadPrefab.instance.modelParent.Find("skin").gameObject;
            }
            cfdskin.SetActive(true);
        }


    }
    /// <summary>
    /// 设置皮肤的颜色
    /// </summary>
    public void SetSkinColor()
    {
        string[] tempStrs = thisqiu.tenton_quyu.Split(',');
        for (int i = 0; i < tempStrs.Length; i++)
        {
            string str = tempStrs[i];
            skin.Find(target => target.name.Equals(str)).GetComponent<MeshRenderer>().material.SetColor("_Color", Color.red);
        }
    }
    /// <summary>
    /// 兽点对应肌肉高亮
    /// </summary>
    public void Gaoliang()
    {
        if (!string.IsNullOrEmpty(thisqiu.height_muscle))
        {
            string[] tempStrs = thisqiu.height_muscle.Split(',');
            UIFunction.instance.OpenMultiChoose(true);
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.IsChooseModelByNameSelect(tempStrs[i]);
            }
            ModelControll.instance.Multi_Selection = false;
            ChangeBtnState.SetButtonOpenOrClose(UIFunction.instance.multiChooseBtn, false);
        }
    }
    /// <summary>
    /// 兽点对应肌肉隐藏
    /// </summary>
    public void showMuscless()
    {
        if (!string.IsNullOrEmpty(thisqiu.hide_muscle))
        {

            string[] tempStrs = thisqiu.hide_muscle.Split(',');
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.hidemodel(tempStrs[i], true);
            }
        }
    }
    /// <summary>
    /// 兽点对应肌肉隐藏
    /// </summary>
    public void showMuscless2()
    {
        if (!string.IsNullOrEmpty(thisqiu.hide_showsolo))
        {
            string[] tempStrs = thisqiu.hide_showsolo.Split(',');
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.hidemodel(tempStrs[i], true);
            }
        }
    }
    /// <summary>
    /// 兽点对应肌肉恢复
    /// </summary>
    public void yincang()
    {

        if (!string.IsNullOrEmpty(thisqiu.hide_muscle))
        {

            string[] tempStrs = thisqiu.hide_muscle.Split(',');
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.hidemodel(tempStrs[i], false);
            }
        }
    }
    /// <summary>
    /// 兽点对应肌肉恢复
    /// </summary>
    public void yincang2()
    {

        if (!string.IsNullOrEmpty(thisqiu.hide_showsolo))
        {

            string[] tempStrs = thisqiu.hide_showsolo.Split(',');
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.hidemodel(tempStrs[i], false);
            }
        }
    }
    public void xianshi()
    {

        if (!string.IsNullOrEmpty(thisqiu.hide_muscle))
        {

            string[] tempStrs = thisqiu.hide_muscle.Split(',');
            for (int i = 0; i < tempStrs.Length; i++)
            {
                ModelControll.instance.hidemodel(tempStrs[i], true);
            }
        }
    }
    bool isShowSkin;
    public GameObject showskinmodel;
    /// <summary>
    /// Flips isShowSkin, setting both button sprites and showskinmodel's visibility to match.
    /// </summary>
    public void ShowSkin()
    {
        isShowSkin = !isShowSkin;
        if (isShowSkin)
        {
            skinBtn[0].sprite = skinUI[1];
            skinBtn[1].sprite = skinUI[1];
            showskinmodel.SetActive(true);
        }
        else
        {
            skinBtn[0].sprite = skinUI[0];
            skinBtn[1].sprite = skinUI[0];
            showskinmodel.SetActive(false);
        }
    }
    bool isShowMuscle;
    private int loadNum;
    private bool isSearchState;
    private int newMuscleState;

    /// <summary>
    /// On: hidemodel(…, true) for hide_showsolo, then hidemodel(…, false) for hide_muscle; off:
    /// hidemodel(…, false) for hide_showsolo. Needs thisqiu to be set.
    /// </summary>
    public void ShowMuscle()
    {
        isShowMuscle = !isShowMuscle;
        if (isShowMuscle)
        {
            musclebut[0].sprite = muscleUI[1];
            musclebut[1].sprite = muscleUI[1];

            showMuscless2();
            yincang();


        }
        else
        {
            musclebut[0].sprite = muscleUI[0];
            musclebut[1].sprite = muscleUI[0];

            yincang2();
        }
    }
    //新肌肉按钮
    public void NewShowMuscle()
    {
    }
    /// <summary>
    /// Shows the skin overview with the named mesh tinted red; name must be in the skin list. In
    /// the "CFD" scene type it also forces pain areas back on and hides their buttons.
    /// </summary>
    public void backskinmodel(string name)
    {
        UIFunction.instance.ResetModel();
        if (PublicData.instance.ydjpNoun.sceneType == "CFD")
        {
            if (!isShowTTQ)
            {
                ShowTengTongQU();
            }
            tongQuBtn[0].gameObject.SetActive(false);
            tongQuBtn[1].gameObject.SetActive(false);
        }
        yincangQiu();
        musclebut[0].gameObject.SetActive(false);
        musclebut[1].gameObject.SetActive(false);
        initskin();
        skin.Find(target => target.name.Equals(name)).GetComponent<MeshRenderer>().material.SetColor("_Color", Color.red);

    }
    /// <summary>
    /// 初始化所有渲染
    /// </summary>
    public void initall()
    {
        if (isShowMuscle)
        {
            ShowMuscle();
        }
        thisqiu = null;
        if (PublicData.instance.ydjpNoun.sceneType == "CFD" && !isShowTTQ)
        {
            ShowTengTongQU();
        }
        initqiu();
        initskin();
    }
    /// <summary>
    /// 删除皮肤
    /// </summary>
    public void delectSkin()
    {
        GameObject.Destroy(LoadPrefab.instance.modelParent.Find("ChuFaDian20").gameObject);
    }
}
