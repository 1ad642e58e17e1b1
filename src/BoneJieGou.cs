/*
 * Drives a clickable skeleton view once the skeleton prefab is loaded. Start either initialises at
 * once or asks LoadPrefab for the model, and Update polls until the load finishes. Initialisation
 * reads database rows of type "JG" into sspInfoList and builds one BoneMarkPoint per row in
 * sspList, keeping the same order. It also caches each model's material textures and mask. On a
 * left click, Update casts five rays, samples the mask colour at the hit and matches it against
 * the markers' start colours. It then broadcasts highlight colours to the model parent and sends
 * the matching record out through UnityMessageManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DB_Classes;
using System.Linq;
using Assets.Scripts.Repository;
using Newtonsoft.Json;
using System.IO;
using UnityEngine.UI;
using ZalmelioCommon;
using Newtonsoft.Json.Linq;

public class BoneJieGou : MonoBehaviour
{

    /// <summary>
    /// Replaced in GetModel by ModelControll.instance.allModelData, so lookups by name in
    /// ShowMuscle and OnClick throw KeyNotFoundException for a name that is not a key.
    /// </summary>
    public Dictionary<string, Model> dic = new Dictionary<string, Model>();
    /// <summary>
    /// Filled the first time GetModel sees each model, with the mask texture of its material at
    /// that moment; the ContainsKey check means an entry is never replaced by later passes.
    /// </summary>
    public Dictionary<Model, Texture2D> model_maskTex_dic = new Dictionary<Model, Texture2D>();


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
    [HideInInspector]
    public List<Model> models = new List<Model>();
    /// <summary>
    /// True until the first GetModel pass ends; that pass records the original textures, and later
    /// passes swap in mymat and put them back by index.
    /// </summary>
    private bool isinit = true;

    /// <summary>
    /// These three lists are index-aligned with the prefab's models array, so later GetModel passes
    /// need the same array order and length as the first.
    /// </summary>
    public List<Texture> maintex = new List<Texture>();
    public List<Texture> normMap = new List<Texture>();
    public List<Texture> maskMap = new List<Texture>();

    /// <summary>
    /// Toggled by OpenSSPList to show or hide MenuPanel; Clear and StartInit reset it to false.
    /// </summary>
    protected bool isListOpen = false;
    private DbRepository<ydjp_bzjg> local_db;
    private DbRepository<StartStopTex> tex_db;//测试用的表

    private List<texture_mask> mask_list = new List<texture_mask>();//贴图数据相关

    public string info;
    /// <summary>
    /// Built in ReadSSPTable in the same order as sspInfoList; Update uses one index j for both
    /// lists.
    /// </summary>
    private List<BoneMarkPoint> sspList;//用于获取起止点信息

    // 肌肉起止点数据库信息
    public List<ydjp_bzjg> sspInfoList;
    private List<StartStopTex> texInfoList;
    // 起止点材质球信息
    [HideInInspector]
    public List<StartStopElement> sspEleList;
    private Material mymat;
    [HideInInspector]
    public GameObject objPa;
    /// <summary>
    /// Holds the last mask sampled; a hit model without a dictionary entry keeps using the previous
    /// one.
    /// </summary>
    private Texture2D maskTexPNG;
    private Color chosCol, transCol;

    public string db_path;//数据库路径
    GameObject currentMuscle;
    [HideInInspector]
    public GameObject lastMuscle;
    [HideInInspector]
    public GameObject lastLabel;
    [HideInInspector]
    public GameObject currentLabel;
    /// <summary>
    /// Counts clicks that hit a non-black mask pixel; Clear treats a count of exactly one as only
    /// clearing the muscle.
    /// </summary>
    private int clickTimes;
    private List<string> list = new List<string>();
    private Dictionary<string, Texture2D> map_dic = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Set in Awake, so the most recently awakened copy is the one other scripts reach.
    /// </summary>
    public static BoneJieGou instance;//使外界能访问该脚本里方法,instance
    infodata infoData;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shape of the JSON held in info: a noun record for ModelControll.ChangeView and a record for
    /// OnClick.
    /// </summary>
    public struct infodata
    {
        public ydjp_noun ydjp_Noun;
        public ydjp_bzjg ydjp_bzjg;


    }
    /// <summary>
    /// True after Start has requested the prefab load; GetModel returns early while it is set, and
    /// Update clears it once LoadFinished.
    /// </summary>
    bool isNeedWait;
    public void Start()
    {

        // With the prefab already present, setup runs now; otherwise Update calls InitModel after
        // the requested load completes.
        if (LoadPrefab.instance.gugeJG != null)
        {
            InitModel();
            return;
        }
        List<string> _models = new List<string>();
        _models.Add("skeletal_2");

        LoadPrefab.instance.SecondLoadModel("BoneStructure", _models, null);
        isNeedWait = true;
    }

    /// <summary>
    /// Runs StartInit, then picks the view from info when set or the default view otherwise; info
    /// is cleared at the end, so the next init uses the default unless info is set again.
    /// </summary>
    public void InitModel()
    {

        StartInit();
        if (!string.IsNullOrEmpty(info))
        {
            // Deserialized once here and reused further down for the OnClick call.
            infoData = JsonConvert.DeserializeObject<infodata>(info);
            ModelControll.instance.ChangeView(infoData.ydjp_Noun);
            UIFunction.instance.button_brush_main.SetActive(false);
            UIFunction.instance.Canvas_publicTools.SetActive(true);
            UIFunction.instance.rightMenuButton.SetActive(false);
        }
        else
        {
            ModelControll.instance.ChangeView("GXJG0001");
            GugeViewChange.instance.uiLeft.SetActive(false);// 改为新的UI显示；
        }

        if (!string.IsNullOrEmpty(info))
        {
            OnClick(infoData.ydjp_bzjg);
        }
        ModelClickController.instance.SetClickActive(false);//关闭点击，添加标注等功能；
        info = null;
    }


    /// <summary>
    /// Same flow as InitModel but without StartInit, so the database is not reread; GetModel now
    /// takes its restore branch, since isinit is false after the first pass.
    /// </summary>
    public void InitModelAgain()
    {

        GetModel();
        if (!string.IsNullOrEmpty(info))
        {
            infoData = JsonConvert.DeserializeObject<infodata>(info);
            ModelControll.instance.ChangeView(infoData.ydjp_Noun);
            UIFunction.instance.button_brush_main.SetActive(false);
            UIFunction.instance.Canvas_publicTools.SetActive(true);
            UIFunction.instance.rightMenuButton.SetActive(false);
        }
        else
        {
            ModelControll.instance.ChangeView("GXJG0001");
            GugeViewChange.instance.uiLeft.SetActive(false);// 改为新的UI显示；
        }

        if (!string.IsNullOrEmpty(info))
        {
            OnClick(infoData.ydjp_bzjg);
        }
        ModelClickController.instance.SetClickActive(false);//关闭点击，添加标注等功能；
        info = null;
    }

    private void StartInit()
    {
        // db_path must be set before ReadSSPTable opens the database below.
        db_path = PublicData.instance.dbPath;

        try
        {
            // Find returns null for missing or inactive objects, and ?. then skips SetActive; the
            // catch only logs.
            GameObject.Find("RightMenuManager")?.SetActive(false);
            GameObject.Find("XiaoRen")?.SetActive(false);
            GameObject.Find("CursorModeCanvas")?.SetActive(false);
        }
        catch (Exception)
        {
            Debug.Log("rightmenumanager error");
        }


        isListOpen = false;
        MenuPanel.SetActive(false);

        // Fresh lists are needed because ReadSSPTable appends to sspList.
        sspList = new List<BoneMarkPoint>();
        sspEleList = new List<StartStopElement>();
        ReadSSPTable();

        Debug.Log("---------链接数据库成功-----------");


        GetModel();//获取模型，实例化
        Debug.Log("----------肌肉起止点测试信息加载成功---------");
    }
    public void GetModel()
    {
        if (isNeedWait) return;

        // A new material is created on each GetModel call and handed to every model's
        // ChangeMaterial on non-first passes.
        mymat = new Material(Shader.Find("MyShader/SignSelect"));
        dic = ModelControll.instance.allModelData;
        Model[] modelLis = LoadPrefab.instance.gugeJG.GetComponent<PrefabData>().models;
        objPa = GameObject.Find("GameObejct-ModelParent");
        Debug.Log("------Shader更换成功----------");
        for (int x = 0; x < modelLis.Length; x++)
        {
            if (isinit)
            {
                // First pass: store each model's current textures so later passes can put them
                // onto the replacement material.
                Texture texObt = modelLis[x].GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
                maintex.Add(texObt);
                texObt = modelLis[x].GetComponent<MeshRenderer>().material.GetTexture("_NormalMap");
                normMap.Add(texObt);
                texObt = modelLis[x].GetComponent<MeshRenderer>().material.GetTexture("_MaskTex");
                maskMap.Add(texObt);
            }
            else
            {
                // Later passes: textures are restored by index x, and brightness is fixed at 0.7.
                modelLis[x].ChangeMaterial(mymat);

                modelLis[x].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", maintex[x]);
                modelLis[x].GetComponent<MeshRenderer>().material.SetTexture("_NormalMap", normMap[x]);
                modelLis[x].GetComponent<MeshRenderer>().material.SetTexture("_MaskTex", maskMap[x]);
                modelLis[x].GetComponent<MeshRenderer>().material.SetFloat("_Brightness", 0.7f);
            }
            if (!model_maskTex_dic.ContainsKey(modelLis[x]))
            {
                model_maskTex_dic.Add(modelLis[x], modelLis[x].GetComponent<MeshRenderer>().material.GetTexture("_MaskTex") as Texture2D);
            }

        }
        isinit = false;
    }
    private void Update()
    {

        // Polled every frame; this branch runs InitModel once when the load requested in Start has
        // finished.
        if (isNeedWait && LoadPrefab.instance.LoadFinished)
        {
            isNeedWait = false;
            InitModel();
        }

        //提示碰撞方法 
        if (Input.GetMouseButtonDown(0))
        {
            // Five rays, at the cursor and two pixels above, below, right and left of it, so a
            // click just off an edge can still hit.
            List<Ray> rayList = new List<Ray>();
            List<RaycastHit> hitList = new List<RaycastHit>();

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            rayList.Add(ray);
            Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0f, 2, 0f));
            rayList.Add(ray2);
            Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0f, -2, 0f));
            rayList.Add(ray3);
            Ray ray4 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(2f, 0f, 0));
            rayList.Add(ray4);
            Ray ray5 = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(-2, 0f, 0f));
            rayList.Add(ray5);

            for (int i = 0; i < rayList.Count; i++)
            {
                // Rays are tried in order. A hit on an object whose name lacks "GXJG_", or that
                // has no Model, ends the whole click handling; a black mask pixel moves on to the
                // next ray.
                if (Physics.Raycast(rayList[i], out RaycastHit hitInfo))
                {
                    hitList.Add(hitInfo);

                    if (!hitInfo.transform.name.Contains("GXJG_"))
                    {
                        return;
                    }
                    if (hitInfo.transform.gameObject.GetComponent<Model>())
                    {
                        if (model_maskTex_dic.ContainsKey(hitInfo.transform.gameObject.GetComponent<Model>()))
                        {
                            maskTexPNG = model_maskTex_dic[hitInfo.transform.gameObject.GetComponent<Model>()];
                        }


                    }
                    else
                    {
                        return;
                    }
                    // The second UV set indexes the mask, for example (0.5, 0.25) on a 1024x1024
                    // mask reads pixel (512, 256); Unity only fills textureCoord2 for MeshCollider
                    // hits.
                    Vector2 textureCoord = hitInfo.textureCoord2;
                    textureCoord.x *= maskTexPNG.width;
                    textureCoord.y *= maskTexPNG.height;
                    chosCol = maskTexPNG.GetPixel((int)textureCoord.x, (int)textureCoord.y);
                    if (chosCol == Color.black)
                    {
                        continue;
                    }
                    clickTimes++;
                    // Marker colours are on a 0–255 scale, so each sampled channel is scaled by
                    // 255 and must lie within 4.5 on all three channels. For example, marker (120,
                    // 40, 200) matches sample (0.47, 0.16, 0.78) → (119.85, 40.8, 198.9). The
                    // first match wins.
                    for (int j = 0; j < sspList.Count; j++)
                    {
                        isListOpen = false;
                        if (Mathf.Abs(sspList[j].startCol.x - chosCol.r * 255) <= 4.5f && Mathf.Abs(sspList[j].startCol.y - chosCol.g * 255) <= 4.5f && Mathf.Abs(sspList[j].startCol.z - chosCol.b * 255) <= 4.5f)
                        {
                            Debug.Log(chosCol + "      " + chosCol * 255 + sspList[j].startCol);
                            objPa.BroadcastMessage("ChangeChoseColor", chosCol);
                            // The stop colour goes into Color as stored; when it equals black,
                            // magenta is broadcast instead.
                            Color stCol = new Color(sspList[j].stopCol.x, sspList[j].stopCol.y, sspList[j].stopCol.z, 1);
                            if (stCol != Color.black)
                                objPa.BroadcastMessage("ChangeResColor", new Color(sspList[j].stopCol.x, sspList[j].stopCol.y, sspList[j].stopCol.z, 1));
                            else
                                objPa.BroadcastMessage("ChangeResColor", Color.magenta);
                            // Index j picks the database record behind the matched marker, which
                            // relies on the two lists staying aligned.
                            ShowMessage(sspInfoList[j]);//开启信息面板 
                            return;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Serializes the record to JSON, passes it through Zalmelio_DirFiles.ToSixteen and sends it
    /// under key AcuMessage in a message named "GXJG"; the callback only logs the reply.
    /// </summary>
    public void ShowMessage(ydjp_bzjg message)
    {
        JObject jb = new JObject();
        jb["AcuMessage"] = Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(message));
        Debug.Log(jb);
        Debug.Log(ToMyString(Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(message))));
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
        {
            name = "GXJG",
            data = jb,
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    /// <summary>
    /// Removes every underscore by splitting on it and rejoining the parts, for example "a_b_c"
    /// becomes "abc"; used here for the debug log.
    /// </summary>
    string ToMyString(string input)
    {
        string[] cells = input.Split('_');
        string output = string.Empty;
        foreach (string cell in cells)
        {
            output += cell;
        }
        return output;
    }
    /// <summary>
    /// Strips commas, newlines, backslashes and spaces, pads an odd length, and then parses each
    /// character pair as one byte. A pair that fails to parse leaves that byte as 0. The bytes are
    /// decoded with the named charset; for example, "48 69" with "utf-8" gives "Hi".
    /// </summary>
    public static string UnHex(string hex, string charset)
    {
        hex = hex.Replace(",", "");
        hex = hex.Replace("\n", "");
        hex = hex.Replace("\\", "");
        hex = hex.Replace(" ", "");
        if (hex.Length % 2 != 0)
        {
            hex += "20";
        }

        byte[] buff = new byte[hex.Length / 2];
        for (int i = 0; i < buff.Length; i++)
        {
            try
            {
                buff[i] = byte.Parse(hex.Substring(i * 2, 2),
                System.Globalization.NumberStyles.HexNumber);
            }
            catch { }
        }
        return System.Text.Encoding.GetEncoding(charset).GetString(buff);
    }
    //展示下方基本信息显示面板
    public void ShowInfo(ydjp_rgb info)
    {
        ChName.text = info.ch_name;
        BiName.text = info.en_name;
        Description.text = string.Format("<size=48><color=#00FFFF>起点</color></size>：\r\n{0}\r\n<size=48><color=#00FFFF>止点</color></size>：\r\n{1}", info.start_desc, info.stop_desc);
    }
    public void ShowMuscle(ydjp_rgb info)
    {
        // Throws KeyNotFoundException when mod_name is not a key of dic.
        dic[info.mod_name].gameObject.SetActive(true);
    }



    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        // A single recorded click only clears the muscle and resets the counter. Otherwise the
        // panels are hidden, the list flag is reset and magenta is broadcast for both colours.
        if (clickTimes == 1) { ClearMuscle(); clickTimes = 0; return; }
        clickTimes = 0;
        ClearMuscle();  //清除选中肌肉

        MenuPanel.SetActive(false);
        ExpPanel.SetActive(false);
        isListOpen = false;
        for (int i = 0; i < sspList.Count; i++)
        {
            objPa.BroadcastMessage("ChangeChoseColor", Color.magenta);
            objPa.BroadcastMessage("ChangeResColor", Color.magenta);
        }
    }

    public void ClearMuscle()
    {
        for (int i = 0; i < sspInfoList.Count; i++)
        {
        }
    }
    public void MenuReset()
    {
    }


    /// <summary>
    /// 退出时把ab包卸载掉 调用unity的quit还是会有问题
    /// </summary>
    public void quitab()
    {

        // Destroys every texture cached by ReadTexture and empties the cache, so
        // GetTextureWithName returns null afterwards.
        foreach (var tex in map_dic.Values) Destroy(tex); map_dic.Clear();
    }

    public void OpenSSPList()
    {
        // Each call flips MenuPanel visibility and keeps isListOpen in step with it.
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

    //起止点相关，有数据可使用
    private void UpdateSSPTable()
    {
        // Writes each record in sspInfoList back through local_db, one Update call per row.
        for (int i = 0; i < sspInfoList.Count; i++)
        {
            local_db.Update(sspInfoList[i]);
        }
    }
    private void ReadSSPTable()
    {
        List<Model> muscleList = ModelControll.instance.allModelData.Values.ToList();
        local_db = new DbRepository<ydjp_bzjg>();
        // Rows must be read before Close; the foreach copies them into sspInfoList first.
        local_db.CreateDb(db_path);

        var list_rgb = local_db.Select<ydjp_bzjg>(row => row != null && row.type == "JG");

        sspInfoList = new List<ydjp_bzjg>();

        foreach (var rgb in list_rgb)
        {
            sspInfoList.Add(rgb);
        }
        local_db.Close();

        // One marker per record, in record order, so sspInfoList[i] and sspList[i] describe the
        // same point.
        for (int i = 0; i < sspInfoList.Count; i++)
        {
            BoneMarkPoint ssp = new BoneMarkPoint(sspInfoList[i]);
            sspList.Add(ssp);
        }
    }
    private void ReadTexTable()
    {
        // Keeps only rows with a bone_name; ReadTexture needs texInfoList filled by this method
        // first.
        tex_db = new DbRepository<StartStopTex>();
        tex_db.CreateDb(db_path);

        var list_rgb = tex_db.Select<StartStopTex>(row => row != null);

        texInfoList = new List<StartStopTex>();

        foreach (var rgb in list_rgb)
        {
            if (rgb.bone_name != null)
                texInfoList.Add(rgb);
        }
        tex_db.Close();
    }
    private void ReadTexture()
    {
        // Scans only the top level of StreamingAssets and loads each file whose name equals a
        // row's main_tex or mask_tex plus ".png"; the ContainsKey check loads a file shared by
        // several rows once.
        DirectoryInfo dir = new DirectoryInfo(Application.streamingAssetsPath);
        FileInfo[] fileinfo = dir.GetFiles();   //返回目录中所有文件

        for (int i = 0; i < fileinfo.Length; i++) //遍历所有文件
        {
            for (int j = 0; j < texInfoList.Count; j++)
            {
                if (texInfoList[j].main_tex + ".png" == fileinfo[i].Name || texInfoList[j].mask_tex + ".png" == fileinfo[i].Name) //匹配贴图名
                {
                    if (!map_dic.ContainsKey(fileinfo[i].Name))
                    {
                        map_dic.Add(fileinfo[i].Name, GetTexture(fileinfo[i].Name));
                    }
                }
            }
        }
        Debug.Log(map_dic.Count);//获得所有贴图的存放字典
    }
    //根据文件名获取贴图
    public Texture2D GetTextureWithName(string filename)
    {
        // The key must include ".png", as stored by ReadTexture; an unknown name logs an error and
        // yields null.
        Texture2D targetTexture = null;
        if (map_dic.TryGetValue(filename, out targetTexture))
        {
            return targetTexture;
        }
        else
        {
            Debug.LogError("无贴图数据：" + filename);
            return null;
        }
    }
    //从 StreamingAssets 读取贴图
    public Texture2D GetTexture(string name)
    {
        // 1024x1024 is only the starting size, because LoadImage resizes the texture to the image;
        // File.ReadAllBytes throws if the file is missing.
        Texture2D tex = new Texture2D(1024, 1024);
        tex.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, name))); return tex;
    }



    public void test()
    {
        // Needs at least 55 rows of type "JG" in sspInfoList.
        OnClick(sspInfoList[54]);
    }

    public void OnClick(ydjp_bzjg ydjp_Rgb)
    {
        // Replays a selection without a click: moves the camera, hides models named by the sm_name
        // of records below index sspEleList.Count, broadcasts the colours and sends the record.
        CameraParamsOpera.instance.ChangeCamera(ydjp_Rgb.camera_params);//设置相机位置

        for (int i = 0; i < sspEleList.Count; i++)
        {
            dic[sspInfoList[i].sm_name].gameObject.SetActive(false);
        }
        //实例化起止点对象
        BoneMarkPoint ssp = new BoneMarkPoint(ydjp_Rgb);
        // The start colour is divided by 255 into Unity's 0–1 range, for example (255, 128, 0)
        // becomes (1, 0.502, 0).
        objPa.BroadcastMessage("ChangeChoseColor", new Color(ssp.startCol.x / 255, ssp.startCol.y / 255, ssp.startCol.z / 255, 1));
        Color stCol = new Color(ssp.stopCol.x, ssp.stopCol.y, ssp.stopCol.z, 1);
        if (stCol != Color.black)
            objPa.BroadcastMessage("ChangeResColor", new Color(ssp.stopCol.x, ssp.stopCol.y, ssp.stopCol.z, 1));
        else
            objPa.BroadcastMessage("ChangeResColor", Color.magenta);

        ShowMessage(ydjp_Rgb);

    }
}

/// <summary>
/// Plain holder pairing a name with two colours.
/// </summary>
public class param2
{
    public string name;
    public Color color, color2;
}
