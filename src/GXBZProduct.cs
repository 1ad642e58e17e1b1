/*
 * Marks the bone landmark clicked on the models already loaded for the scene. InitModel must run
 * first: it loads the landmark rows of type "BZ" from the local database, builds a BoneMarkPoint
 * per row, and records each current model's textures. GetModel later puts the SignSelect material
 * back on those models with the recorded textures. Until InitModel has run, Update does nothing;
 * after that, a click whose mask colour matches a landmark's start colour highlights it through
 * the model parent and sends that row out as "GXJG".
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ZalmelioCommon;

/// <summary>
/// PSJ 场景的骨性标志（挂在 ModelControll.GXBZCtrl 上）：与 BoneMark 同理，但用的是该场景已加载的模型。
/// 模型用 MyShader/SignSelect，点击处遮罩贴图的颜色对上 ydjp_bzjg（type BZ）的颜色时标出该标志并发送信息。
/// </summary>
public class GXBZProduct : MonoBehaviour
{
    public static GXBZProduct instance;
    /// <summary>
    /// Index-aligned with sspList: sspList[j] is built from sspInfoList[j], so Update uses one
    /// index for both.
    /// </summary>
    public List<ydjp_bzjg> sspInfoList;

    private List<BoneMarkPoint> sspList;
    private List<Model> models = new List<Model>();//当前场景的模型
    /// <summary>
    /// maintex, normMap and maskMap run parallel to models; GetModel pairs them by index.
    /// </summary>
    private List<Texture> maintex = new List<Texture>();
    private List<Texture> normMap = new List<Texture>();
    private List<Texture> maskMap = new List<Texture>();
    private Dictionary<Model, Texture2D> model_maskTex_dic = new Dictionary<Model, Texture2D>();
    private GameObject objPa;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 进入 PSJ 场景：读标志表，记下当前场景模型的贴图
    /// </summary>
    public void InitModel()
    {
        DbRepository<ydjp_bzjg> local_db = new DbRepository<ydjp_bzjg>();
        local_db.CreateDb(PublicData.instance.dbPath);
        // The predicate is a delegate, so rows are fetched and then filtered in memory.
        sspInfoList = local_db.Select<ydjp_bzjg>(row => row != null && row.type == "BZ").ToList();
        local_db.Close();
        sspList = sspInfoList.Select(row => new BoneMarkPoint(row)).ToList();

        // Clearing first keeps a repeated InitModel from adding duplicates or breaking the index
        // pairing.
        models.Clear();
        maintex.Clear();
        normMap.Clear();
        maskMap.Clear();
        model_maskTex_dic.Clear();
        foreach (string name in ModelControll.instance.currentModelData.Keys)
        {
            Model model;
            // Names with no loaded model or no MeshRenderer are skipped, so every list gains
            // entries only together.
            if (ModelControll.instance.allModelData.TryGetValue(name, out model) && model.GetComponent<MeshRenderer>() != null)
            {
                Material material = model.GetComponent<MeshRenderer>().material;
                models.Add(model);
                maintex.Add(material.GetTexture("_MainTex"));
                normMap.Add(material.GetTexture("_NormalMap"));
                maskMap.Add(material.GetTexture("_MaskTex"));
                // Null if the mask is not a Texture2D.
                model_maskTex_dic[model] = material.GetTexture("_MaskTex") as Texture2D;
            }
        }
        objPa = GameObject.Find("GameObejct-ModelParent");
    }

    /// <summary>
    /// 重置后把模型换回 MyShader/SignSelect 并还原贴图
    /// </summary>
    public void GetModel()
    {
        Material mymat = new Material(Shader.Find("MyShader/SignSelect"));
        for (int i = 0; i < models.Count; i++)
        {
            models[i].ChangeMaterial(mymat);
            Material material = models[i].GetComponent<MeshRenderer>().material;
            material.SetTexture("_MainTex", maintex[i]);
            material.SetTexture("_NormalMap", normMap[i]);
            material.SetTexture("_MaskTex", maskMap[i]);
            material.SetFloat("_Brightness", 0.7f);
        }
    }

    private void Update()
    {
        Color chosCol;
        // sspList stays null until InitModel has run.
        if (sspList == null || !PublicTools.ClickedMaskColor(model_maskTex_dic, out chosCol))
        {
            return;
        }
        // The first matching landmark wins; later ones are not checked.
        for (int j = 0; j < sspList.Count; j++)
        {
            if (PublicTools.IsSameColor(sspList[j].startCol, chosCol))
            {
                // Calls the method on every component under objPa that defines it.
                objPa.BroadcastMessage("ChangeChoseColor", chosCol);
                objPa.BroadcastMessage("ChangeResColor", Color.magenta);
                ShowMessage(sspInfoList[j]);
                return;
            }
        }
    }

    public void ShowMessage(ydjp_bzjg message)
    {
        JObject data = new JObject();
        // The row is serialized to JSON, then passed through ToSixteen before sending.
        data["AcuMessage"] = Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(message));
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "GXJG",
            data = data,
            callBack = result =>
            {
                Debug.Log("message : " + result);
            }
        });
    }
}
