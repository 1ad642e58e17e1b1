/*
 * Drives a bone-landmark view: it loads the landmark records of type "BZ" from the local database,
 * picks a landmark when the user clicks a model, and highlights it on the models. Start either
 * runs InitModel at once or requests the "skeletal_3" load and lets Update call InitModel once
 * loading finishes. A click reads a pixel from the hit model's mask texture and compares it with
 * each record's start color. A match broadcasts highlight colors to every object under objPa and
 * sends the record to the message bridge. OnClick does the same directly from a record supplied in
 * the info JSON.
 */
using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;

public class BoneMark : MonoBehaviour
{
    [Tooltip("下方菜单列表生成的父物体")]
    public GameObject Parent;
    [Tooltip("标题显示框")]
    public Text ChName;
    [Tooltip("副标题显示框")]
    public Text BiName;
    [Tooltip("描述内容显示框")]
    public Text Description;
    [Tooltip("菜单切换栏")]
    public GameObject ExpPanel;
    [Tooltip("下方信息显示框")]
    public GameObject MenuPanel;
    [Tooltip("清除肌肉按钮")]
    public GameObject ClearMuscleBtn;

    /// <summary>
    /// Toggled by OpenSSPList and reset to false by Clear and by the click matching loop in Update.
    /// </summary>
    protected bool isListOpen = false;//当前下方显示框是否打开
    public string info;
    /// <summary>
    /// Models keyed by name, taken from ModelControll in GetModel; ShowMuscle and OnClick look
    /// names up here.
    /// </summary>
    public Dictionary<string, Model> dic = new Dictionary<string, Model>();
    /// <summary>
    /// Filled once per model in GetModel; Update uses it to find the mask texture of the model
    /// under the cursor.
    /// </summary>
    public Dictionary<Model, Texture2D> model_maskTex_dic = new Dictionary<Model, Texture2D>();//拉取模型对应的遮罩特征贴图
    [HideInInspector]
    public List<Model> models = new List<Model>();//当前持有的模型物体

    private DbRepository<ydjp_bzjg> local_db;
    private DbRepository<StartStopTex> tex_db;
    /// <summary>
    /// Built in ReadSSPTable with one point per sspInfoList entry in the same order, so index j in
    /// one list matches index j in the other.
    /// </summary>
    private List<BoneMarkPoint> sspList = null;
    public List<ydjp_bzjg> sspInfoList;
    private List<StartStopTex> texInfoList;

    [HideInInspector]
    public List<StartStopElement> sspEleList;

    private Material mymat;
    [HideInInspector]
    public GameObject objPa;


    private Texture2D maskTexPNG;
    private Color chosCol;
    private Color transCol;
    public string db_path;
    private GameObject currentMuscle;//当前被选中的肌肉
    [HideInInspector]
    public GameObject lastMuscle;//上一次被选中的肌肉
    [HideInInspector]
    public GameObject lastLabel;
    [HideInInspector]
    public GameObject currentLabel;

    /// <summary>
    /// True only until the first GetModel call finishes, which decides whether GetModel saves the
    /// original textures or puts them back.
    /// </summary>
    private bool isinit=true;
    /// <summary>
    /// Per-model textures captured on the first GetModel call, indexed in the same order as the
    /// prefab's models array.
    /// </summary>
    public List<Texture> maintex=new List<Texture>();
    public List<Texture> normMap = new List<Texture>();
    public List<Texture> maskMap = new List<Texture>();

    /// <summary>
    /// Counted up on each click that lands on a non-black mask pixel; Clear uses it to choose
    /// between a light and a full reset.
    /// </summary>
    private int clickTimes = 0;

    public static BoneMark instance;
    /// <summary>
    /// Holds the deserialized info JSON so the same record can be passed to OnClick after the view
    /// has changed.
    /// </summary>
    private infodata infoData;

    List<DB_Classes.texture_mask> mask_list = new List<DB_Classes.texture_mask>();
    List<string> list = new List<string>();
    Dictionary<string, Texture2D> map_dic = new Dictionary<string, Texture2D>();

    private bool isNeedWait = false;

    /// <summary>
    /// Shape expected of the info JSON: a noun used to pick the camera view and a landmark record
    /// to select.
    /// </summary>
    public struct infodata
    {
        public ydjp_noun ydjp_Noun;
        public ydjp_bzjg ydjp_bzjg;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // If the prefab is already loaded, initialise now; otherwise request it and let Update
        // finish the setup once LoadFinished is true.
        if (LoadPrefab.instance.gugeBZ!=null)
        {
            InitModel();
            return;
        }
        List<string> list = new List<string>() { "skeletal_3" };
        LoadPrefab.instance.SecondLoadModel("BoneMark", list, null);
        isNeedWait = true;
    }
    public void InitModel()
    {
        // StartInit must run first because it fills sspList and sspInfoList and calls GetModel
        // before any record is selected.
        StartInit();
        if (!string.IsNullOrEmpty(info))
        {
            print(info);
            infoData = JsonConvert.DeserializeObject<infodata>(info);
            ModelControll.instance.ChangeView(infoData.ydjp_Noun, false, true, false, false, false, false);
            UIFunction.instance.button_brush_main.SetActive(false);
            UIFunction.instance.Canvas_publicTools.SetActive(true);
            UIFunction.instance.rightMenuButton.SetActive(false);
        }
        else
        {
            ModelControll.instance.ChangeView("GXBZ0002", true, true, true, true, true, false);
            GugeViewChange.instance.uiLeft.SetActive(false);
        }
        // Checked again after the view change so that the record is selected only once the view
        // for its noun is active.
        if (!string.IsNullOrEmpty(info))
        {
            OnClick(infoData.ydjp_bzjg);
        }
        // Cleared so a later InitModelAgain falls back to the default "GXBZ0002" view unless info
        // is set again.
        info = null;
        ModelClickController.instance.SetClickActive(false);
    }
    public void InitModelAgain()
    {
        // Skips the database read, so it relies on sspList and sspInfoList already being filled by
        // an earlier StartInit.
        GetModel();
        if (!string.IsNullOrEmpty(info))
        {
            infoData = JsonConvert.DeserializeObject<infodata>(info);
            ModelControll.instance.ChangeView(infoData.ydjp_Noun, false, true, false, false, false, false);
            UIFunction.instance.button_brush_main.SetActive(false);
            UIFunction.instance.Canvas_publicTools.SetActive(true);
            UIFunction.instance.rightMenuButton.SetActive(false);
        }
        else
        {
            ModelControll.instance.ChangeView("GXBZ0002", true, true, true, true, true, false);
            GugeViewChange.instance.uiLeft.SetActive(false);
        }
        if (!string.IsNullOrEmpty(info))
        {
            OnClick(infoData.ydjp_bzjg);
        }
        info = null;
        ModelClickController.instance.SetClickActive(false);
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void StartInit()
    {
        db_path = PublicData.instance.dbPath;
        try
        {
            GameObject.Find("RightMenuManager")?.SetActive(false);
            GameObject.Find("XiaoRen")?.SetActive(false);
            GameObject.Find("CursorModeCanvas")?.SetActive(false);
        }
        catch (Exception)
        {
            Debug.Log("rightmenumanager error");
        }

        // Created here because ReadSSPTable adds to sspList rather than creating it.
        sspList = new List<BoneMarkPoint>();
        sspEleList = new List<StartStopElement>();
        ReadSSPTable();
        Debug.Log("---------链接数据库成功-----------");
        GetModel();
        Debug.Log("----------肌肉起止点测试信息加载成功---------");
    }
    public void GetModel()
    {
        // Returns while the prefab load is still pending; Update clears the flag and calls
        // InitModel, which calls this again.
        if (isNeedWait)
        {
            return;
        }
        //将模型上的Shader替换成MyShader/SignSelect
        mymat = new Material(Shader.Find("MyShader/SignSelect"));
        dic = ModelControll.instance.allModelData;
        Model[] modelGroups = LoadPrefab.instance.gugeBZ.GetComponent<PrefabData>().models;
        objPa = GameObject.Find("GameObejct-ModelParent");
        Debug.Log("------Shader更换成功----------");
        for (int i = 0; i < modelGroups.Length; i++)
        {

            //更换Shader
            if (isinit)
            {
                Texture t = modelGroups[i].GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
                maintex.Add(t);

                t = modelGroups[i].GetComponent<MeshRenderer>().material.GetTexture("_NormalMap");
                normMap.Add(t);

                t = modelGroups[i].GetComponent<MeshRenderer>().material.GetTexture("_MaskTex");
                maskMap.Add(t);
            }
            else
            {
                modelGroups[i].ChangeMaterial(mymat);
                modelGroups[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", maintex[i]);
                modelGroups[i].GetComponent<MeshRenderer>().material.SetTexture("_NormalMap", normMap[i]);
                modelGroups[i].GetComponent<MeshRenderer>().material.SetTexture("_MaskTex", maskMap[i]);
                modelGroups[i].GetComponent<MeshRenderer>().material.SetFloat("_Brightness", 0.7f);


            }


            //添加自定义数据（拉取遮罩纹理）
            if (!model_maskTex_dic.ContainsKey(modelGroups[i]))
            {
                model_maskTex_dic.Add(modelGroups[i], modelGroups[i].GetComponent<MeshRenderer>().material.GetTexture("_MaskTex") as Texture2D);
            }
        }
        isinit = false;
    }
    private void Update()
    {
        if(isNeedWait && LoadPrefab.instance.LoadFinished)
        {
            isNeedWait = false;
            InitModel();
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Casts five rays: one at the cursor and four offset by 2 pixels up, down, right and
            // left, so a click just beside a thin region can still find it.
            List<Ray> rays = new List<Ray>();
            List<RaycastHit> hits = new List<RaycastHit>();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            rays.Add(ray);

            Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0, 2f, 0));
            rays.Add(ray2);
            Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0, -2f, 0));
            rays.Add(ray3);
            Ray ray4 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(2f, 0, 0));
            rays.Add(ray4);
            Ray ray5 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(-2f, 0, 0));
            rays.Add(ray5);

            for (int i = 0; i < rays.Count; i++)
            {
                RaycastHit hit;


                if (Physics.Raycast(rays[i], out hit))
                {
                    hits.Add(hit);
                    // Any hit on an object whose name lacks "GXBZ_", or that has no Model
                    // component, ends handling of the whole click, not just this ray.
                    if (!hit.transform.name.Contains("GXBZ_"))
                    {
                        return;
                    }

                    if (hit.transform.gameObject.GetComponent<Model>())
                    {
                        if (model_maskTex_dic.ContainsKey(hit.transform.gameObject.GetComponent<Model>()))
                        {
                            maskTexPNG = model_maskTex_dic[hit.transform.gameObject.GetComponent<Model>()];
                        }
                    }
                    else
                    {
                        return;
                    }


                    // The second UV set maps into the mask texture; for example UV (0.5, 0.25) on
                    // a 1024x512 mask reads pixel (512, 128).
                    Vector2 pos = hit.textureCoord2;
                    pos.x *= maskTexPNG.width;
                    pos.y *= maskTexPNG.height;

                    chosCol = maskTexPNG.GetPixel((int)pos.x, (int)pos.y);
                    // Black mask pixels carry no landmark, so the next ray is tried.
                    if (chosCol != Color.black)
                    {
                        clickTimes++;
                        for (int j = 0; j < sspList.Count; j++)
                        {
                            isListOpen = false;
                            // Mask channels are 0–1 and start colors are stored on a 0–255 scale,
                            // so each channel is scaled and must lie within 4.5; for example r =
                            // 0.5 gives 127.5, which matches a stored 125 (difference 2.5).
                            if (Mathf.Abs(sspList[j].startCol.x - chosCol.r * 255) <= 4.5f && Mathf.Abs(sspList[j].startCol.y - chosCol.g * 255) <= 4.5f && Mathf.Abs(sspList[j].startCol.z - chosCol.b * 255) <= 4.5f)
                            {
                                Debug.Log(chosCol + "      " + chosCol * 255 + sspList[j].startCol);

                                objPa.BroadcastMessage("ChangeChoseColor", chosCol);
                                // A black stop color is treated as "no stop point", and magenta is
                                // sent in its place.
                                if ((new Color(sspList[j].stopCol.x, sspList[j].stopCol.y, sspList[j].stopCol.z, 1)) != Color.black)
                                {
                                    objPa.BroadcastMessage("ChangeResColor", new Color(sspList[j].stopCol.x, sspList[j].stopCol.y, sspList[j].stopCol.z, 1));
                                }
                                else
                                {
                                    objPa.BroadcastMessage("ChangeResColor", Color.magenta);
                                }

                                ShowMessage(sspInfoList[j]);

                                // Only the first matching record is used, and the remaining rays
                                // are not cast.
                                return;
                            }

                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// The record is serialized to JSON and passed through Zalmelio_DirFiles.ToSixteen before being
    /// sent as "AcuMessage" in a "GXJG" message; the reply is only logged.
    /// </summary>
    public void ShowMessage(ydjp_bzjg message)
    {
        JObject data = new JObject();
        data["AcuMessage"]= Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(message));
        Debug.Log(data.ToString());
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage { name = "GXJG", data = data, callBack = (result => {
            Debug.Log("message : " + result);
        }) });
    }
    public void ShowInfo(ydjp_rgb info)
    {
        ChName.text = info.ch_name;
        BiName.text = info.en_name;
        // Uses Unity rich text to put cyan, size-48 labels before the start and stop descriptions.
        Description.text = string.Format("<size=48><color=#00FFFF>起点</color></size>：\r\n{0}\r\n<size=48><color=#00FFFF>止点</color></size>：\r\n{1}", info.start_desc, info.stop_desc);
    }

    //显示模型
    public void ShowMuscle(ydjp_rgb info)
    {
        // Throws KeyNotFoundException if mod_name is not a key in dic.
        dic[info.mod_name].gameObject.SetActive(true);
    }


    //清除选择
    public void Clear()
    {
        // After exactly one selection only the muscle state is cleared; any other count also hides
        // both panels and sets both highlight colors to magenta.
        if (clickTimes == 1)
        {
            ClearMuscle();

            clickTimes = 0;
        }
        else
        {
            clickTimes = 0;

            ClearMuscle();
            MenuPanel.SetActive(false);
            ExpPanel.SetActive(false);
            isListOpen = false;
            for (int i = 0; i < sspList.Count; i++)
            {
                objPa.BroadcastMessage("ChangeChoseColor", Color.magenta);
                objPa.BroadcastMessage("ChangeResColor", Color.magenta);
            }

        }
    }
    public void ClearMuscle()
    {
        for (int i = 0; i < sspInfoList.Count; i++)
        {
        }
    }

    //界面恢复初始状态
    public void MenuReset()
    {

    }

    /// <summary>
    /// 卸载资源包 暂时未用到  
    /// 已交由modelcontroller统一管理
    /// </summary>
    public void quitab()
    {
        foreach (var tex in map_dic.Values) Destroy(tex); map_dic.Clear();
    }

    /// <summary>
    /// Toggles MenuPanel visibility and keeps isListOpen in step with it.
    /// </summary>
    public void OpenSSPList()
    {
        if (!isListOpen)
        {
            MenuPanel.SetActive(true);
            isListOpen = true;
        }
        else
        {
            MenuPanel.SetActive(false);
            isListOpen = false;
        }
    }

    /// <summary>
    /// 更新肌肉起始点数据表
    /// </summary>
    private void UpdateSSPTable()
    {
        // Writes each cached record back through local_db, so ReadSSPTable must have created
        // local_db first.
        for (int i = 0; i < sspInfoList.Count; i++)
        {
            local_db.Update(sspInfoList[i]);
        }
    }

    /// <summary>
    /// 读取肌肉起始点数据库
    /// </summary>
    private void ReadSSPTable()
    {
        var List = ModelControll.instance.allModelData.Values.ToArray();
        local_db = new DbRepository<ydjp_bzjg>();

        // Opens the database file at db_path, which StartInit copies from PublicData before
        // calling this.
        local_db.CreateDb(db_path);

        // Keeps only rows whose type is "BZ"; these become both sspInfoList and, in the same
        // order, sspList.
        var data = local_db.Select<ydjp_bzjg>(row => row != null && row.type == "BZ");
        sspInfoList = new List<ydjp_bzjg>();
        foreach (var item in data)
        {
            sspInfoList.Add(item);
        }

        //读数据库的时候关掉对应的连接
        local_db.Close();

        
        //初始化起始点RGB信息
        for (int i = 0; i < sspInfoList.Count; i++)
        {
            BoneMarkPoint sspPoint = new BoneMarkPoint(sspInfoList[i]);
            sspList.Add(sspPoint);
        }
    }

    /// <summary>
    /// 读取贴图数据库
    /// </summary>
    private void ReadTexTable()
    {
        tex_db = new DbRepository<StartStopTex>();
        tex_db.CreateDb(db_path);
        // Reads every row and then keeps only those that name a bone, so records without a
        // bone_name are ignored.
        var data = tex_db.Select<StartStopTex>(row => row != null);
        texInfoList = new List<StartStopTex>();
        foreach (var item in data)
        {
            if (item.bone_name != null)
            {
                texInfoList.Add(item);
            }
            
        }
        tex_db.Close();
    }
    /// <summary>
    /// 读取记录中所有的贴图，然后放进贴图字典里
    /// </summary>
    private void ReadTexture()
    {
        // Searches only the top level of StreamingAssets, with no subfolders.
        DirectoryInfo dir = new DirectoryInfo(Application.streamingAssetsPath);
        FileInfo[] files = dir.GetFiles();
        for (int j = 0; j < files.Length; j++)
        {
            for (int i = 0; i < texInfoList.Count; i++)
            {
                // A file is loaded when its name equals a record's main_tex or mask_tex plus
                // ".png"; dictionary keys keep the extension.
                if (texInfoList[i].main_tex + ".png" == files[j].Name || texInfoList[i].mask_tex + ".png" == files[j].Name)//判断文件名
                {
                    if (!map_dic.ContainsKey(files[j].Name))
                    {
                        map_dic.Add(files[j].Name, GetTexture(files[j].Name));
                    }
                    
                }
            }
        }
        Debug.Log(map_dic.Count);
    }
    /// <summary>
    /// Expects the full file name including ".png", because ReadTexture stores the textures under
    /// that name.
    /// </summary>
    public Texture2D GetTextureWithName(string filename)
    {
        Texture2D tex = null;
        if (map_dic.TryGetValue(filename,out tex))
        {
            return tex;
        }
        else
        {
            Debug.LogError("无贴图数据：" + filename);
            return null;
        }
    }

    public Texture2D GetTexture(string name)
    {
        // The 1024x1024 size is temporary; LoadImage resizes the texture to the dimensions of the
        // PNG or JPG bytes.
        Texture2D tex = new Texture2D(1024, 1024);
        tex.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, name))); return tex;
    }

    /// <summary>
    /// 无需点击调出起止点
    /// </summary>
    public void test()
    {
        OnClick(sspInfoList[100]);
    }

    /// <summary>
    /// 点击对应的起始点信息单元调出起止点
    /// </summary>
    /// <param name="ydjp_Rgb">要调出起止点的细胞对应的数据库信息</param>
    public void OnClick(ydjp_bzjg ydjp_Rgb)
    {
        // Moves the camera to the record's stored parameters before the highlight is applied.
        CameraParamsOpera.instance.ChangeCamera(ydjp_Rgb.camera_params);
        for (int i = 0; i < sspEleList.Count; i++)
        {
            dic[sspInfoList[i].sm_name].gameObject.SetActive(false);
        }

        BoneMarkPoint sspPoint = new BoneMarkPoint(ydjp_Rgb);
        // Start colors are stored on a 0–255 scale and divided to get a Unity color; for example
        // (255, 128, 0) becomes (1, about 0.502, 0).
        objPa.BroadcastMessage("ChangeChoseColor", new Color(sspPoint.startCol.x / 255, sspPoint.startCol.y / 255, sspPoint.startCol.z / 255, 1));
        if ((new Color(sspPoint.stopCol.x, sspPoint.stopCol.y, sspPoint.stopCol.z, 1)) != Color.black)
        {

            objPa.BroadcastMessage("ChangeResColor", new Color(sspPoint.stopCol.x, sspPoint.stopCol.y, sspPoint.stopCol.z, 1));
        }
        else
        {
            objPa.BroadcastMessage("ChangeResColor", Color.magenta);
        }
        // Sends the record through the same bridge message used for mouse selections.
        ShowMessage(ydjp_Rgb);
    }
}
