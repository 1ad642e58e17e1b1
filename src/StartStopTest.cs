/*
 * Drives the muscle origin/insertion view. Start uses the already loaded skeleton, or requests
 * skeletal_4 and lets Update wait for loading before calling InitModel. InitModel reads the
 * ydjp_rgb table, records or restores the bone textures, and opens either one entry given in info
 * or the overview. Each frame, a click on a bone's mask is matched against every row's start and
 * stop colour. The first match runs OnClick, which sends both colours to the bone materials, swaps
 * the shown muscle, fills the text boxes and sends an SSP message.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;

/// <summary>
/// 肌肉起止点（GugeViewChange 第 2 级，START_STOP）：与 BoneMark 同理，骨骼 skeletal_4 用 MyShader/SignSelect，
/// 点击处遮罩贴图的颜色对上 ydjp_rgb 的起点(qr,qg,qb)或止点(zr,zg,zb)颜色时，标出起止点、显示对应肌肉并发送 SSP 信息。
/// info 为 {"ydjp_noun":{…},"ydjp_rgb":{…}}（chooseQZD），为空时显示起止点总览。
/// </summary>
public class StartStopTest : MonoBehaviour
{
    [Tooltip("标题显示框")]
    public Text ChName;
    [Tooltip("副标题显示框")]
    public Text BiName;
    [Tooltip("描述内容显示框")]
    public Text Description;

    public static StartStopTest instance;
    public string info;
    /// <summary>
    /// Same order as sspList. Update matches on sspList and uses the same index to pick the row
    /// here.
    /// </summary>
    public List<ydjp_rgb> sspInfoList;
    /// <summary>
    /// These three lists are filled once, on the first GetModel, in the order of the skeleton's
    /// models, and are read back by that index later.
    /// </summary>
    public List<Texture> maintex = new List<Texture>();
    public List<Texture> normMap = new List<Texture>();
    public List<Texture> maskMap = new List<Texture>();

    private List<StartStopPoint> sspList;
    private Dictionary<Model, Texture2D> model_maskTex_dic = new Dictionary<Model, Texture2D>();
    private GameObject objPa;
    /// <summary>
    /// Only one muscle is shown at a time. ShowMuscle hides this one before showing the next.
    /// </summary>
    private GameObject lastMuscle;//上一次显示的肌肉
    /// <summary>
    /// True until the first GetModel has recorded the textures.
    /// </summary>
    private bool isinit = true;
    /// <summary>
    /// Set while skeletal_4 is still loading. It delays InitModel until Update sees LoadFinished.
    /// </summary>
    private bool isNeedWait = false;
    private infodata infoData;

    public struct infodata
    {
        public ydjp_noun ydjp_Noun;
        public ydjp_rgb ydjp_rgb;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        if (LoadPrefab.instance.guge != null)
        {
            InitModel();
            return;
        }
        List<string> list = new List<string>() { "skeletal_4" };
        LoadPrefab.instance.SecondLoadModel("StartStop", list, null);
        isNeedWait = true;
    }

    public void InitModel()
    {
        lastMuscle = null;
        ReadSSPTable();
        GetModel();
        if (!string.IsNullOrEmpty(info))
        {
            // Expects {"ydjp_noun":…,"ydjp_rgb":…}. The noun picks the view and the rgb row is
            // marked at once.
            infoData = JsonConvert.DeserializeObject<infodata>(info);
            ModelControll.instance.ChangeView(infoData.ydjp_Noun, false, true, false, false, false, false);
            UIFunction.instance.button_brush_main.SetActive(false);
            UIFunction.instance.Canvas_publicTools.SetActive(true);
            UIFunction.instance.rightMenuButton.SetActive(false);
            OnClick(infoData.ydjp_rgb);
        }
        else
        {
            //第 n 级显示 SubmodelList[n-1]（同 GugeViewChange 第 1 级）
            ModelControll.instance.ChangeView(GugeViewChange.instance.SubmodelList[1], true, true, true, true, true, false);
            GugeViewChange.instance.uiLeft.SetActive(false);
        }
        // Cleared so that a later InitModel without new info opens the overview.
        info = null;
        // Turns off the general model click, so clicks only go to the mask matching in Update.
        ModelClickController.instance.SetClickActive(false);
    }

    /// <summary>
    /// 首次记下骨骼的贴图，之后（重置后）换回 MyShader/SignSelect 并还原贴图
    /// </summary>
    public void GetModel()
    {
        // Returns while the skeleton is still loading, because guge is not ready. Update calls
        // InitModel again once loading finishes.
        if (isNeedWait)
        {
            return;
        }
        Material mymat = new Material(Shader.Find("MyShader/SignSelect"));
        Model[] modelGroups = LoadPrefab.instance.guge.GetComponent<PrefabData>().models;
        objPa = GameObject.Find("GameObejct-ModelParent");
        for (int i = 0; i < modelGroups.Length; i++)
        {
            Material material = modelGroups[i].GetComponent<MeshRenderer>().material;
            if (isinit)
            {
                maintex.Add(material.GetTexture("_MainTex"));
                normMap.Add(material.GetTexture("_NormalMap"));
                maskMap.Add(material.GetTexture("_MaskTex"));
            }
            else
            {
                modelGroups[i].ChangeMaterial(mymat);
                // Read again because ChangeMaterial replaced the renderer's material.
                material = modelGroups[i].GetComponent<MeshRenderer>().material;
                material.SetTexture("_MainTex", maintex[i]);
                material.SetTexture("_NormalMap", normMap[i]);
                material.SetTexture("_MaskTex", maskMap[i]);
                material.SetFloat("_Brightness", 0.7f);
            }
            // A mask that is not a Texture2D is stored as null, and ClickedMaskColor ignores
            // clicks on that model.
            model_maskTex_dic[modelGroups[i]] = maskMap[i] as Texture2D;
        }
        isinit = false;
    }

    private void ReadSSPTable()
    {
        DbRepository<ydjp_rgb> local_db = new DbRepository<ydjp_rgb>();
        local_db.CreateDb(PublicData.instance.dbPath);
        sspInfoList = local_db.Select<ydjp_rgb>(row => row != null).ToList();
        local_db.Close();
        // StartStopPoint turns each row into start and stop colour vectors on the 0-255 scale.
        sspList = sspInfoList.Select(row => new StartStopPoint(row)).ToList();
    }

    private void Update()
    {
        if (isNeedWait && LoadPrefab.instance.LoadFinished)
        {
            isNeedWait = false;
            InitModel();
        }
        Color chosCol;
        // sspList stays null until InitModel has read the table, so clicks before that are
        // ignored.
        if (sspList == null || !PublicTools.ClickedMaskColor(model_maskTex_dic, out chosCol))
        {
            return;
        }
        for (int j = 0; j < sspList.Count; j++)
        {
            // IsSameColor allows 4.5 per channel. For example, a clicked (1, 0.5, 0) is 255,
            // 127.5, 0 and matches a stored (252, 130, 2).
            if (PublicTools.IsSameColor(sspList[j].startCol, chosCol) || PublicTools.IsSameColor(sspList[j].stopCol, chosCol))
            {
                OnClick(sspInfoList[j]);
                return;
            }
        }
    }

    /// <summary>
    /// 标出一组起止点：起点、止点颜色发给骨骼材质，显示对应肌肉和信息
    /// </summary>
    public void OnClick(ydjp_rgb ydjp_Rgb)
    {
        StartStopPoint point = new StartStopPoint(ydjp_Rgb);
        // Stored 0-255 values become 0-1 colour channels. For example, (255, 128, 0) gives about
        // (1, 0.502, 0, 1).
        objPa.BroadcastMessage("ChangeChoseColor", new Color(point.startCol.x / 255, point.startCol.y / 255, point.startCol.z / 255, 1));
        // A row whose stop colour is all zero sends magenta as the stop colour instead.
        if (point.stopCol != Vector3.zero)
        {
            objPa.BroadcastMessage("ChangeResColor", new Color(point.stopCol.x / 255, point.stopCol.y / 255, point.stopCol.z / 255, 1));
        }
        else
        {
            objPa.BroadcastMessage("ChangeResColor", Color.magenta);
        }
        ShowMuscle(ydjp_Rgb);
        ShowInfo(ydjp_Rgb);
        ShowMessage(ydjp_Rgb);
    }

    //显示肌肉，隐藏上一次的
    public void ShowMuscle(ydjp_rgb info)
    {
        if (lastMuscle != null)
        {
            lastMuscle.SetActive(false);
        }
        Model muscle;
        // When mod_name is empty or not a loaded model, no muscle is shown and lastMuscle keeps
        // its old, already hidden object.
        if (!string.IsNullOrEmpty(info.mod_name) && ModelControll.instance.allModelData.TryGetValue(info.mod_name, out muscle))
        {
            lastMuscle = muscle.gameObject;
            lastMuscle.SetActive(true);
        }
    }

    public void ShowInfo(ydjp_rgb info)
    {
        ChName.text = info.ch_name;
        BiName.text = info.en_name;
        // Puts the start and stop descriptions under two enlarged cyan headings, each on its own
        // line.
        Description.text = string.Format("<size=48><color=#00FFFF>起点</color></size>：\r\n{0}\r\n<size=48><color=#00FFFF>止点</color></size>：\r\n{1}", info.start_desc, info.stop_desc);
    }

    public void ShowMessage(ydjp_rgb message)
    {
        JObject data = new JObject();
        // The row is serialized to JSON and passed through Zalmelio_DirFiles.ToSixteen before it
        // is placed under AcuMessage.
        data["AcuMessage"] = Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(message));
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "SSP",
            data = data,
            callBack = result =>
            {
                // The reply is only logged. Nothing else depends on it.
                Debug.Log("message : " + result);
            }
        });
    }
}
