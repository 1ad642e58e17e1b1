/*
 * Keeps a name-keyed registry of the scene's Model components, the current selection and the
 * display state of each model: hidden, translucent, highlighted, isolated or exploded. Prefab data
 * is registered into allModelData and allModels by InitAllModel or incrementInitModel. ChangeView
 * then reads a noun row from the SQLite database and asks LoadPrefab to load it, with InitSubmodel
 * as the callback. InitSubmodel parses the sub-scene's JSON into currentModelData, sets each
 * model's state, fills initModels and loads infoDic. ChooseModel grows a click into its relation
 * group in selection_scene_model_name, which Hide, Fade, HideOthers, FadeOthers and ISO then act
 * on. ISO copies the selection into the thismodel arrays that CalculateCamera, Boom, ClearBoom and
 * IEBoomAll read later, so ISO has to be entered first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using Assets.Scripts.Repository;
using DG.Tweening;

public class ModelControll : MonoBehaviour
{

    /// <summary>
    /// Singleton reference set by the first Awake; any later instance leaves it unchanged.
    /// </summary>
    public static ModelControll instance;
    //保存所有的显示状态
    public Dictionary<string, Vector3> allModelPosition = new Dictionary<string, Vector3>();


    /// <summary>
    /// Keyed by model name; the first model registered under a name wins and later duplicates are
    /// hidden instead.
    /// </summary>
    public Dictionary<string, Model> allModelData = new Dictionary<string, Model>();//全部model字段

    /// <summary>
    /// Parsed from the noun's JSON. A key's presence puts the model in the current sub-scene, its
    /// value cast to int becomes the model's state_index, and RefrashRepeatRmList checks it for
    /// nonzero.
    /// </summary>
    public Dictionary<string, float> currentModelData = new Dictionary<string, float>();//存储当前每个模型状态信息

    /// <summary>
    /// InitAllModel appends every prefab model here, duplicates included, while incrementInitModel
    /// appends only newly registered ones.
    /// </summary>
    public List<Model> allModels = new List<Model>();//全部model列表

    /// <summary>
    /// Rebuilt by InitModelState and Get_current_init_models; the array overload of
    /// ChangeModelShowStateByName can also append to it.
    /// </summary>
    public List<Model> initModels = new List<Model>();//当前子场景显示的models

    /// <summary>
    /// Per-model database info keyed by sm_name; UpdateModelInfo fills it only while it is empty.
    /// </summary>
    public Dictionary<string, ModelInfo> infoDic = new Dictionary<string, ModelInfo>();


    /// <summary>
    /// Selection list. One click can add a whole three-model relation group, and getLastChoose
    /// returns its final element.
    /// </summary>
    private List<Model> selection_scene_model_name = new List<Model>();//选中状态的物体

    /// <summary>
    /// Models whose show count fell to zero while they were selected, so they were left visible;
    /// CheckorphanListState drops the ones that have since become inactive.
    /// </summary>
    public List<Model> orphanList = new List<Model>(); //子场景隐藏关联的物体队列

    private bool is_multi_Mode; //是否是多选模式

    /// <summary>
    /// Relation groups. Choosing any name in a group selects all three of its models, and each name
    /// has to be registered in allModelData or the lookup throws KeyNotFoundException.
    /// </summary>
    private string[] relation_names_1 = { "XiongDaJi_R_01", "XiongDaJi_R_02", "XiongDaJi_R_03" };
    private string[] relation_names_2 = { "XiongDaJi_L_01", "XiongDaJi_L_02", "XiongDaJi_L_03" };
    private string[] relation_names_3 = { "SanJiaoJi_R_01", "SanJiaoJi_R_02", "SanJiaoJi_R_03" };
    private string[] relation_names_4 = { "SanJiaoJi_L_01", "SanJiaoJi_L_02", "SanJiaoJi_L_03" };
    private string[] relation_names_5 = { "XieFangJi_R_01", "XieFangJi_R_02", "XieFangJi_R_03" };
    private string[] relation_names_6 = { "XieFangJi_L_01", "XieFangJi_L_02", "XieFangJi_L_03" };
    private string[] relation_names_7 = { "GongSanTouJiChangTou_L", "GongSanTouJiJian_L", "GongSanTouJiWaiCeT_L" };
    private string[] relation_names_8 = { "GongSanTouJiChangTou_R", "GongSanTouJiJian_R", "GongSanTouJiWaiCeT_R" };

    /// <summary>
    /// Models that entering ISO hid because they were active and not selected.
    /// </summary>
    public List<Model> hidiGOList = new List<Model>();
    private bool isSplit;
    private bool isHide;
    private bool isTran;
    private bool isHideOther;
    private bool isFadeOther;

    /// <summary>
    /// Index-aligned with parentGame, positionGroup and rotationGroup: entry i of each list
    /// describes the same exploded model (its pivot, original parent, local position and local
    /// Euler angles).
    /// </summary>
    public List<GameObject> emptyGames = new List<GameObject>();
    private List<Transform> parentGame = new List<Transform>();
    private List<Vector3> positionGroup = new List<Vector3>();
    private List<Vector3> rotationGroup = new List<Vector3>();
    /// <summary>
    /// Factor used by Boom and ClearBoom. With 2, a world position of (1,2,0) becomes (2,4,0) and
    /// later returns to (1,2,0). Changing it between the two calls leaves models where they do not
    /// return to their start.
    /// </summary>
    public int boomNum = 2;

    /// <summary>
    /// Set or toggled by Hide, Fade, HideOthers and FadeOthers; CheckSelection clears the selection
    /// only while this is set and multi mode is on.
    /// </summary>
    private bool IsSelectionLock; //选中锁定

    /// <summary>
    /// Reset by InitModelState, then raised and lowered by the array overload of
    /// ChangeModelShowStateByName as it shows or hides models.
    /// </summary>
    public int showModelNum = 0;
    public bool isISO;
    /// <summary>
    /// Snapshot of the selection taken when ISO is entered, sized to the selection count; Boom,
    /// ClearBoom and IEBoomAll iterate over it.
    /// </summary>
    GameObject[] thismodel;
    Model[] thismodelM;
    Transform[] parent;
    Vector3[] pos;
    /// <summary>
    /// Snapshot of the active initModels. FadeOthers uses it to decide which models to fade or
    /// restore.
    /// </summary>
    public List<Model> ActiveModels = new List<Model>();
    Vector3 Campos = new Vector3();
    Vector3 CamBoxpos = new Vector3();
    Quaternion CamBoxRot = new Quaternion();
    /// <summary>
    /// Multi-mode setting and selection count recorded when ISO is entered; CalculateCamera sizes
    /// its arrays from nums.
    /// </summary>
    bool isMuilt;
    int NUM;
    int nums;
    public GameObject BOX;
    public bool isboom = false;

    /// <summary>
    /// Copied from ChangeView's arguments so that InitSubmodel, which runs after the asynchronous
    /// load, can read them.
    /// </summary>
    private bool isSetCameraInChangeView = true;
    private bool isNeedXiaoRenInChangeView = true;
    private bool isNeedRightMenuInChangeView = true;
    private bool isNeedLeftMenuInChangeView = true;
    private bool isNeedShotInChangeView = true;
    private bool isNeedBookMarkInChangeView = true;

    /// <summary>
    /// Set of models that were displayed when HideOthers first ran, so toggling back shows the same
    /// models again.
    /// </summary>
    List<Model> TempDisplayModels;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Counts finished incrementInitModel runs and is compared with
    /// LoadPrefab.instance.WorkItemCount.
    /// </summary>
    private int allLoad_index = 0;

    /// <summary>
    /// 场景加载完成后使用 
    /// </summary>
    public System.Action afterLoadedInChangeView;

    public Model[] Get_init_models()
    {
        // Returns initModels as it was last built.
        return initModels.ToArray();
    }

    /// <summary>
    /// 设置为模型拆分模式
    /// </summary>
    /// <param name="split"></param>
    public void set_Split_mode(bool split)
    {
        isSplit = split;
    }
    /// <summary>
    /// 读取拆分模式状态
    /// </summary>
    public bool get_Split_mode()
    {
        return isSplit;
    }

    /// <summary>
    /// 设置/读取多选模式
    /// </summary>
    public bool Multi_Selection
    {
        set { is_multi_Mode = value; }
        get { return is_multi_Mode; }
    }

    /// <summary>
    /// 选中物体List中模型数量
    /// </summary>
    /// <returns></returns>
    public int get_selection_scene_model_name_count()
    {
        return selection_scene_model_name.Count;
    }

    /// <summary>
    /// 读取索引位置的物体
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Model get_selection_list(int index)
    {
        // Accepts indices 0 to Count-1. An empty selection rejects every index.
        if (index > selection_scene_model_name.Count - 1 || index < 0)
        {
            throw new IndexOutOfRangeException();
        }
        else
            return selection_scene_model_name[index];
    }

    /// <summary>
    /// 读取选中物体集合
    /// </summary>
    /// <returns></returns>
    public List<Model> get_selection_list()
    {
        // Returns the live list rather than a copy, so callers that modify it change the
        // selection.
        return selection_scene_model_name;
    }

    /// <summary>
    /// 恢复之前选中的物体（用于保存shotmarkpage恢复快照）
    /// </summary>
    public void Recovery_selection_list(List<Model> selection_list)
    {
        // The passed list becomes the selection itself, so later selection changes also change the
        // caller's list. Info is shown for each model flagged isSeleted.
        selection_scene_model_name = selection_list;

        for (int i = 0; i < selection_list.Count; i++)
        {
            if (selection_list[i].isSeleted == true)
            {
                //页面物体信息
                ModelClickController.instance.SetModelInfo(selection_list[i]);
            }
        }

    }

    /// <summary>
    /// 清除当前选中物体
    /// </summary>

    public void CheckSelection()
    {
        // Only the list is emptied; the models keep their current highlight or fade state.
        if (IsSelectionLock && is_multi_Mode)
        {
            selection_scene_model_name.Clear();
            IsSelectionLock = false;
        }
    }

    /// <summary>
    /// 关联选择的物体返回集合
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public List<Model> RelationModelChoose(Model model)
    {
        // Returns a new list. If the model's name is in a group, the list holds all three group
        // models from allModelData in array order, the named model included. For example,
        // "SanJiaoJi_L_02" yields the three SanJiaoJi_L models. Otherwise the list holds just the
        // model.
        List<Model> modelsStatus = new List<Model>();//临时关联物体集合
        if (relation_names_1.Contains(model.name))
        {
            for (int i = 0; i < relation_names_1.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_1[i]]);
            }
        }
        else if (relation_names_2.Contains(model.name))
        {
            for (int i = 0; i < relation_names_2.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_2[i]]);
            }
        }
        else if (relation_names_3.Contains(model.name))
        {
            for (int i = 0; i < relation_names_3.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_3[i]]);
            }
        }
        else if (relation_names_4.Contains(model.name))
        {
            for (int i = 0; i < relation_names_4.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_4[i]]);
            }
        }
        else if (relation_names_5.Contains(model.name))
        {
            for (int i = 0; i < relation_names_5.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_5[i]]);
            }
        }
        else if (relation_names_6.Contains(model.name))
        {
            for (int i = 0; i < relation_names_6.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_6[i]]);
            }
        }
        else if (relation_names_7.Contains(model.name))
        {
            for (int i = 0; i < relation_names_7.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_7[i]]);
            }
        }
        else if (relation_names_8.Contains(model.name))
        {
            for (int i = 0; i < relation_names_8.Length; i++)
            {
                modelsStatus.Add(allModelData[relation_names_8[i]]);
            }
        }
        else
        {
            modelsStatus.Add(model);
        }
        return modelsStatus;
    }

    /// <summary>
    /// 传递选中的model相关功能，判断是否可以模型被选中
    /// </summary>
    public void Hide()
    {
        // Toggles each selected model: an active one is hidden and an inactive one is displayed.
        for (int i = 0; i < selection_scene_model_name.Count; i++)
        {
            Debug.Log(selection_scene_model_name[i].name);
            //只存在选中一个物体
            if (selection_scene_model_name[i].isActive)
            {
                selection_scene_model_name[i].BecomeHide();//隐藏状态
                // Both flags are overwritten for every item, so after the loop they match the last
                // selected model.
                IsSelectionLock = true;//进入锁定状态
                isHide = true;//进入隐藏状态
            }
            else
            {
                selection_scene_model_name[i].BecomeDisplay();
                IsSelectionLock = false;
                isHide = false;
            }
        }
    }

    /// <summary>
    /// 进入隔离等轴测视图
    /// </summary>
    public void ISO()
    {
        // Entering needs at least one selected model. Leaving is allowed with an empty selection
        // because the guard only returns while isISO is false.
        NUM = selection_scene_model_name.Count;
        Debug.Log("ISO: " + NUM);
        if (NUM <= 0 && !isISO)
            return;
        if (!isISO)
        {
            // The selection is copied into fixed arrays so that later explode and restore calls
            // act on the same models even if the selection changes.
            nums = NUM;
            isMuilt = is_multi_Mode;
            thismodel = new GameObject[NUM];
            parent = new Transform[NUM];
            thismodelM = new Model[NUM];
            pos = new Vector3[NUM];

            for (int i = 0; i < NUM; i++)
            {
                thismodel[i] = selection_scene_model_name[i].gameObject;
                thismodelM[i] = selection_scene_model_name[i];
            }
            #region 隔离方式1
            // Recenters the view on the copied models before the box trigger below reads the
            // child's new local z.
            CalculateCamera();
            //计算出选中模型公用的东西
            #endregion

            BoxControll.instance.StartTrigger(0, 0, TouchCtrl.instance.mMoveObject.transform.GetChild(0).localPosition.z - 4.5f);
        }
        // On leaving, only this flag flips; hidiGOList keeps the models it gathered on entry.
        isISO = !isISO;
        if (isISO)
        {
            hidiGOList.Clear();
            // Hides every active model outside the selection and records it, then sets selected
            // models back to normal so none stays highlighted or translucent.
            foreach (var item in allModels)
            {
                if (!selection_scene_model_name.Contains(item))
                {
                    if (item.isActive)
                    {
                        hidiGOList.Add(item);
                        item.BecomeHide();
                    }
                }
                else
                {
                    item.BecomeNormal();
                }
            }
        }
    }

    /// <summary>
    /// 计算选中相机位置
    /// </summary>
    public void CalculateCamera()
    {
        // Needs nums of at least one, or reading element 0 of the sorted lists below throws; ISO
        // guarantees this on entry.
        float[] x_pos = new float[nums];
        float[] y_pos = new float[nums];
        float[] z_pos = new float[nums];
        //先选择第三层， 再选择第二层
        TouchCtrl.instance.mMoveObject.transform.localScale = Vector3.one;
        TouchCtrl.instance.mMoveObject.transform.position = new Vector3(0, 0, -4.5f);
        TouchCtrl.instance.mMoveObject.transform.GetChild(0).localPosition = Vector3.zero;
        for (int i = 0; i < nums; i++)
        {
            if (infoDic.ContainsKey(thismodel[i].name))
            {
                if (string.IsNullOrEmpty(infoDic[thismodel[i].name].position))
                {
                    pos[i] = thismodel[i].transform.localPosition;
                }
                else
                {
                    // A stored position is used with x negated, as getModelPosition also does; a
                    // stored (0.5,1,2) becomes (-0.5,1,2). Models with no stored position use
                    // their local position.
                    pos[i] = new Vector3(-PublicTools.Parse(infoDic[thismodel[i].name].position).x, PublicTools.Parse(infoDic[thismodel[i].name].position).y, PublicTools.Parse(infoDic[thismodel[i].name].position).z);
                }
            }
            else
            {
                pos[i] = thismodel[i].transform.localPosition;
            }
            parent[i] = thismodel[i].transform.parent;
            x_pos[i] = pos[i].x;
            y_pos[i] = pos[i].y;
            z_pos[i] = pos[i].z;
        }
        // The center on each axis is the midpoint of the minimum and maximum. For x values -1, 0.2
        // and 3 the sorted ends are -1 and 3, so x is 1.
        ArrayList heapx = new ArrayList(x_pos);
        heapx.Sort();
        float x_min = (float)Convert.ToDouble(heapx[0]);

        float x_max = (float)Convert.ToDouble(heapx[heapx.Count - 1]);
        float x = (x_min + x_max) / 2;
        ArrayList heapy = new ArrayList(y_pos);
        heapy.Sort();
        float y_min = (float)Convert.ToDouble(heapy[0]);
        float y_max = (float)Convert.ToDouble(heapy[heapy.Count - 1]);
        float y = (y_min + y_max) / 2;
        ArrayList heapz = new ArrayList(z_pos);
        heapz.Sort();
        float z_min = (float)Convert.ToDouble(heapz[0]);
        float z_max = (float)Convert.ToDouble(heapz[heapz.Count - 1]);
        float z = (z_min + z_max) / 2;

        Vector3 getrotate = TouchCtrl.instance.mMoveObject.transform.GetChild(0).rotation.eulerAngles;
        // The midpoint is turned by the child's current rotation through
        // PublicTools.GetWorldPosition and subtracted from the child's position, which brings the
        // selection's center to the pivot.
        Vector3 Center = PublicTools.GetWorldPosition(new Vector3(x, y, z), getrotate);
        TouchCtrl.instance.mMoveObject.transform.GetChild(0).position -= Center;

        TouchCtrl.instance.SetChangeRotateCenter(null);
        Debug.Log(Center);
    }

    /// <summary>
    /// 爆炸所有子模型
    /// </summary>
    /// <param name="BoomFlag"></param>
    public void BoomAll(bool BoomFlag)
    {
        // Shows the loading indicator; the coroutine's one-frame wait lets it appear before the
        // work starts.
        UIFunction_PC.instance.SetLoading(true);
        StartCoroutine(IEBoomAll(BoomFlag));
    }
    IEnumerator IEBoomAll(bool BoomFlag)
    {
        yield return null;
        // A false flag explodes the models and a true flag restores them. The flag is only a local
        // copy, so the caller decides the next direction.
        if (!BoomFlag)
        {
            foreach (var item in thismodel)
            {
                try
                {
                    // Each model is handled inside try, so a name missing from allModelData or a
                    // failed lookup skips only that model.
                    Model itemModel = allModelData[item.name];
                    if (itemModel.isActive)
                    {
                        GameObject emptyGame = new GameObject();
                        parentGame.Add(itemModel.transform.parent);
                        positionGroup.Add(itemModel.transform.localPosition);
                        rotationGroup.Add(itemModel.transform.localEulerAngles);
                        emptyGames.Add(emptyGame);
                        // Each model gets its own empty pivot at the model's database position,
                        // and the model becomes the pivot's child.
                        emptyGame.transform.position = getModelPosition(itemModel.name);
                        itemModel.transform.SetParent(emptyGame.transform);
                        emptyGame.transform.SetParent(LoadPrefab.instance.modelParent);//爆炸模型
                        // Scaling the pivot's world position pushes the model outward from the
                        // origin. A pivot at (0.2,1,0) moves to (0.3,1.5,0).
                        emptyGame.transform.position *= 1.5f;
                    }

                }
                catch { }
            }
            UIFunction.instance.canvasIsoEntity.buttonBoom.SetActive(false);
            UIFunction.instance.canvasIsoEntity.buttonClearboom.SetActive(true);
            BoomFlag = true;
        }
        else
        {
            // Restoring reads the parallel lists by pivot, each holding its model as child 0, then
            // destroys the pivots and empties all four lists.
            for (int i = 0; i < emptyGames.Count; i++)
            {
                try
                {
                    Transform itemModel = emptyGames[i].transform.GetChild(0);
                    // SetParent keeps the world position, so the saved local position and rotation
                    // are applied afterwards to return the model to its exact pose. Destroy takes
                    // effect at the end of the frame, so the model has already left the pivot by
                    // then.
                    itemModel.SetParent(parentGame[i]);
                    Destroy(emptyGames[i]);
                    itemModel.localPosition = positionGroup[i];
                    itemModel.localRotation = Quaternion.Euler(rotationGroup[i]);
                }
                catch { }
            }
            UIFunction.instance.canvasIsoEntity.buttonBoom.SetActive(true);
            UIFunction.instance.canvasIsoEntity.buttonClearboom.SetActive(false);
            emptyGames.Clear();
            positionGroup.Clear();
            rotationGroup.Clear();
            parentGame.Clear();
            BoomFlag = false;
        }
        UIFunction_PC.instance.SetLoading(false);
    }

    public Vector3 getModelPosition(string modelname)
    {
        // Opens and closes the repository on every call and takes the first row whose sm_name
        // matches.
        DbRepository<DB_Classes.ydjp_submodel> repo = new DbRepository<DB_Classes.ydjp_submodel>();
        repo.CreateDb(PublicData.instance.dbPath);
        DB_Classes.ydjp_submodel submodel = repo.SelectOne<DB_Classes.ydjp_submodel>(row =>
         {
             if (row.sm_name == modelname)
             {
                 return true;
             }

             return false;
         });
        repo.Close();

        if (submodel != null)
        {
            if (submodel.position != null)
            {
                Vector3 position = PublicTools.Parse(submodel.position);
                // The stored x is negated. A row with no position falls back to the model's
                // current world position, and no row at all gives the origin.
                return new Vector3(-position.x, position.y, position.z);
            }
            else
            {
                return allModelData[modelname].transform.position;
            }
        }
        else
        {
            return new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// 爆炸（人体）
    /// </summary>
    public void Boom()
    {
        // Scales world positions about the origin by boomNum on the models copied at ISO entry,
        // then recenters. isboom stops a second explode from stacking.
        if (isboom == false && gameObject.activeSelf)
        {
            foreach (GameObject model in thismodel)
            {
                model.transform.position = model.transform.position * boomNum;
            }
            CalculateCamera();
            isboom = true;
        }
    }

    /// <summary>
    /// 清空爆炸（人体）
    /// </summary>
    public void ClearBoom()
    {
        if (isboom == true && gameObject.activeSelf)
        {
            foreach (GameObject model in thismodel)
            {
                // Divides by the same factor, which must be nonzero, to undo Boom, then recenters.
                model.transform.position = model.transform.position / boomNum;
            }
            CalculateCamera();
            isboom = false;
        }
    }

    /// <summary>
    /// 在进入隔离时改变分辨率下用， 具体看问题16：其他的组件在改变分辨的隔离状态下显示有问题
    /// </summary>
    public void ResetHideOtherResolution()
    {
        Debug.Log("reset hide other state");
        // Clearing the flag and taking a fresh snapshot means the next HideOthers call hides
        // rather than shows.
        isHideOther = false;
        GetDisplayModels();
    }

    private void GetDisplayModels()
    {
        if (TempDisplayModels != null)
        {
            TempDisplayModels.Clear();
        }

        // Snapshot of the initModels that are active right now.
        TempDisplayModels = new List<Model>();
        foreach (var item in initModels)
        {
            if (item.isActive)
            {
                TempDisplayModels.Add(item);
            }
        }
    }

    /// <summary>
    /// 隐藏选中模型外的所以物体
    /// </summary>
    public void HideOthers()
    {
        // Both flags flip on each call, so calls alternate between hiding and showing.
        IsSelectionLock = !IsSelectionLock;
        isHideOther = !isHideOther;
        // The snapshot is taken only once, or again after ResetHideOtherResolution, so showing
        // restores exactly the models hidden before.
        if (TempDisplayModels == null)
        {
            GetDisplayModels();
        }
        foreach (var item in TempDisplayModels)
        {
            if (!selection_scene_model_name.Contains(item))
            {
                if (isHideOther)
                {
                    item.BecomeHide();
                }
                else
                {
                    item.BecomeDisplay();
                }
            }
        }
    }

    /// <summary>
    /// 透明
    /// </summary>
    public void Fade()
    {
        // Toggles each selected model between translucent and highlighted; the flags end up
        // matching the last model.
        for (int i = 0; i < selection_scene_model_name.Count; i++)
        {
            //只存在选中一个物体
            if (selection_scene_model_name[i].isTranslucent)
            {
                selection_scene_model_name[i].BecomeHight();//高亮状态
                IsSelectionLock = false;//解除锁定状态
                isTran = false;//退出透明状态
            }
            else
            {
                selection_scene_model_name[i].BecomeTranslucent();
                IsSelectionLock = true;
                isTran = true;
            }
        }
    }

    /// <summary>
    /// 保存子场景现实的模型
    /// </summary>
    public void GetActiveModels()
    {
        // Rebuilt from scratch each time, keeping only the initModels that are active.
        ActiveModels.Clear();
        for (int i = 0; i < initModels.Count; i++)
        {
            if (initModels[i].isActive)
                ActiveModels.Add(initModels[i]);
        }
    }

    /// <summary>
    /// 切换子场景时候清除
    /// </summary>
    public void ClearActiveModels()
    {
        // Only the lists are cleared; no model's display state changes.
        if (ActiveModels != null)
        {
            ActiveModels.Clear();
        }
        if (selection_scene_model_name != null)
        {
            selection_scene_model_name.Clear();
        }
    }

    /// <summary>
    /// 透视其他物体
    /// </summary>
    public void FadeOthers()
    {
        // The snapshot is taken only when empty, and the array overload of
        // ChangeModelShowStateByName also refreshes it.
        if (ActiveModels.Count == 0)
        {
            GetActiveModels();
        }
        IsSelectionLock = !IsSelectionLock;
        isFadeOther = !isFadeOther;
        // Only models outside the selection that were active in the snapshot are faded or set back
        // to normal; hidden models stay as they are.
        foreach (var item in initModels)
        {
            if (!selection_scene_model_name.Contains(item))
            {
                if (ActiveModels.Contains(item))
                {
                    if (isFadeOther)
                    {
                        item.BecomeTranslucent();
                    }
                    else
                    {
                        item.BecomeNormal();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 复原单个模型
    /// </summary>
    public void ResetModel(GameObject g)
    {
        // Does nothing for an object without a Model component; otherwise the model is displayed
        // and set to normal.
        Model model = g.GetComponent<Model>();
        if (model != null)
        {
            model.BecomeDisplay();
            model.BecomeNormal();
        }
    }

    /// <summary>
    /// 复原全部模型
    /// </summary>
    public void ResetAllModels(bool isAutoSetPosition = true)
    {
        foreach (var item in allModelData.Values)
        {
            // Every registered model is reset, and models outside the current sub-scene are hidden
            // as well. For example, with currentModelData holding only "A", every other registered
            // model ends up hidden.
            if (currentModelData.ContainsKey(item.name))
            {
                item.resetState();
            }
            else
            {
                item.resetState();
                item.BecomeHide();
            }
        }
        if (CameraSynchronization.instance != null)
        {
            for (int i = 0; i < CameraSynchronization.instance.littleMap.Length; i++)
            {
                // Gives every minimap renderer the first texture in littleMapTexture.
                CameraSynchronization.instance.littleMap[i].material = CameraSynchronization.instance.littleMapTexture[0];
            }
        }
        // The list is emptied without per-model calls because resetState has already been applied
        // above.
        selection_scene_model_name.Clear();
    }

    /// <summary>
    /// 取消选中状态
    /// </summary>
    public void CancleSelect()
    {
        if (selection_scene_model_name != null)
        {
            foreach (var item in selection_scene_model_name)
            {
                if (item != null)
                {
                    try
                    {
                        // Translucent models keep their fade when deselected; the others go back
                        // to normal. An exception on one model is logged and the loop moves on.
                        if (!item.isTranslucent)
                            item.BecomeNormal();
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                    }
                }
            }
            selection_scene_model_name.Clear();
        }
        TouchCtrl.instance.SetChangeRotateCenter(null);
    }

    /// <summary>
    /// 显示隐藏指定名称的模型
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <param name="isshow">显示或与隐藏</param>
    public GameObject hidemodel(string ModelName, bool isshow)
    {
        if (allModelData.ContainsKey(ModelName))
        {
            // Sets isActive directly before calling the display method. An unknown name changes
            // nothing and returns null.
            allModelData[ModelName].isActive = isshow;
            if (isshow)
            {
                allModelData[ModelName].BecomeDisplay();
            }
            else
            {
                allModelData[ModelName].BecomeHide();
            }
            return allModelData[ModelName].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 根据名称选中物体单个关联
    /// </summary>
    /// <param name="ModelName"></param>
    /// <returns></returns>
    public Model ChooseModelByName(string ModelName)
    {
        if (allModelData.ContainsKey(ModelName))
        {
            // Goes through ChooseModel, so relation groups apply. In single mode, calling it on an
            // already selected model deselects it.
            ChooseModel(allModelData[ModelName]);
            return allModelData[ModelName];
        }
        return null;
    }

    public Model IsChooseModelByNameSelect(string ModelName)
    {
        // Only names in the current sub-scene are considered, and the name must also be registered
        // in allModelData. An already selected model is returned without being toggled off.
        if (currentModelData.ContainsKey(ModelName))
        {
            if (!allModelData[ModelName].isSeleted)
            {
                ChooseModel(allModelData[ModelName]);
            }
            return allModelData[ModelName];
        }

        return null;

    }

    /// <summary>
    /// 按物体关联内外选择
    /// </summary>
    /// <param name="g"></param>
    public ModelInfo ChooseModel(GameObject g)
    {
        // The model is selected even when infoDic has no entry for it; only the return value
        // becomes null.
        Model model = g.GetComponent<Model>();
        if (model != null)
        {
            ChooseModel(model);
            if (infoDic.ContainsKey(model.name))
            {
                return infoDic[model.name];
            }
        }
        return null;
    }

    /// <summary>
    ///物体关联内外选择 无旋转中心
    /// </summary>
    /// <param name="g"></param>
    public Model ChooseModelnoSetRotate(GameObject g)
    {
        // The model is selected either way, but it is returned only when infoDic has an entry for
        // its name.
        Model model = g.GetComponent<Model>();
        if (model != null)
        {
            ChooseModelNoSetRotate(model);
            if (infoDic.ContainsKey(model.name))
            {
                return model;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过点选选择单个或多个模型
    ///  主要是肌肉、骨骼、血管
    /// </summary>
    /// <param name="m"></param>
    public void ChooseModel(Model m)
    {
        //关联物体集合
        List<Model> modelsStatus = RelationModelChoose(m);

        //单选
        if (is_multi_Mode == false)
        {
            //判断list集合之前是否存在选中的物体   当前集合只有一个单选物体
            if (selection_scene_model_name.Count != 0)
            {
                // In single mode, clicking the selected model again sets its whole group to normal
                // and empties the selection.
                if (m.isSeleted)
                {
                    for (int i = 0; i < modelsStatus.Count; i++)
                    {
                        modelsStatus[i].BecomeNormal();
                    }
                    selection_scene_model_name.Clear();
                    TouchCtrl.instance.SetChangeRotateCenter(null);
                    return;
                }

                //list集合存在之前的选中物体
                foreach (var item in selection_scene_model_name)
                {
                    // Earlier selections go back to normal unless translucent, then the new group
                    // replaces them.
                    if (!item.isTranslucent)
                        item.BecomeNormal();
                }

                selection_scene_model_name.Clear();
                selection_scene_model_name.AddRange(modelsStatus);
                //高亮选中物体
                m.BecomeDisplay();
                // Only the clicked model is highlighted; the other group members are in the list
                // but keep their current look.
                m.BecomeHight();

                TouchCtrl.instance.SetChangeRotateCenter(m);
            }
            else
            {
                selection_scene_model_name.AddRange(modelsStatus);

                m.BecomeDisplay();
                m.BecomeHight();
                TouchCtrl.instance.SetChangeRotateCenter(m);
            }
        }
        //多选
        else
        {
            // In multi mode, an unlisted model adds its whole group. Because groups are added
            // together, the list can hold models that were never clicked.
            if (!selection_scene_model_name.Contains(m))
            {
                selection_scene_model_name.AddRange(modelsStatus);
                m.BecomeDisplay();
                m.BecomeHight();
                TouchCtrl.instance.SetChangeRotateCenter(m);
            }
            else
            {
                if (m.isSeleted)
                {
                    // Clicking a highlighted listed model returns it to normal. The group leaves
                    // the list only once no member is still flagged isSeleted; while one is, the
                    // group stays in the list.
                    m.BecomeNormal();
                    bool anySelect = true;
                    for (int i = 0; i < modelsStatus.Count; i++)
                    {
                        if (modelsStatus[i].isSeleted)
                        {
                            anySelect = false;
                            break;
                        }
                    }
                    if (anySelect)
                    {
                        for (int i = 0; i < modelsStatus.Count; i++)
                        {
                            selection_scene_model_name.Remove(modelsStatus[i]);
                        }
                    }
                }
                else
                {
                    // A model that is listed but not flagged isSeleted is highlighted again
                    // without changing the list.
                    m.BecomeDisplay();
                    m.BecomeHight();

                }



            }
        }



    }


    /// <summary>
    /// 通过点选选择单个或多个模型
    ///  主要是肌肉、骨骼、血管
    /// </summary>
    /// <param name="m"></param>
    public void ChooseModelNoSetRotate(Model m)
    {

        //判断list集合之前是否存在选中的物体
        if (is_multi_Mode == false && selection_scene_model_name.Count != 0)
        {
            // No relation groups and no rotation center here. In single mode, clicking the
            // selected model sets it to normal and the branch below removes it. Clicking a
            // different model first clears the selection through CancleSelect.
            if (selection_scene_model_name.Contains(m))
            {

                m.BecomeNormal();
            }
            else
            {
                CancleSelect();
            }
        }
        //如果之前没有相同单选体
        if (!selection_scene_model_name.Contains(m))
        {
            // Adding and removing toggle the model's membership. In multi mode, clicking A then B
            // then A leaves only B selected.
            selection_scene_model_name.Add(m);
            m.BecomeDisplay();
            m.BecomeHight();
        }
        //已经有选中的这个物体单选或者多选
        else
        {
            selection_scene_model_name.Remove(m);
            m.BecomeNormal();
        }
    }

    /// <summary>
    /// 读取上一个选中的物体
    /// </summary>
    /// <returns></returns>
    public Model getLastChoose()
    {
        // For a group selection this is the last group member in array order, which may not be the
        // clicked model.
        if (selection_scene_model_name.Count != 0)
            return selection_scene_model_name[selection_scene_model_name.Count - 1];
        else
            return null;
    }

    public List<Model> getSelects()
    {
        // Returns the same live list as get_selection_list.
        return selection_scene_model_name;
    }

    public void InitAllModel()
    {

        foreach (var item in LoadPrefab.instance.prefabs)
        {
            // models and name are parallel arrays indexed together, so name needs at least as many
            // entries as models.
            Model[] models = item.GetComponent<PrefabData>().models;
            allModels.AddRange(models);
            string[] name = item.GetComponent<PrefabData>().name;
            int length = models.Length;//总个数
            for (int i = 0; i < length; i++)
            {
                if (!allModelData.ContainsKey(name[i]))
                {
                    allModelData.Add(name[i], models[i]);
                }
                else
                {
                    // A later model with an already registered name is hidden but has already been
                    // appended to allModels.
                    models[i].BecomeHide();
                }
                Debug.Log(name[i] + "           " + models[i]);
            }
        }
    }

    public IEnumerator incrementInitModel(GameObject prefebSet, Action init_end = null)
    {
        Model[] models = prefebSet.GetComponent<PrefabData>().models;
        string[] name = prefebSet.GetComponent<PrefabData>().name;
        int length = models.Length;//总个数

        // Waits for the end of the frame before registering, then yields whenever i is a multiple
        // of 50.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < length; i++)
        {
            if (!allModelData.ContainsKey(name[i]))
            {
                allModelData.Add(name[i], models[i]);
                allModels.Add(models[i]);
            }
            else
            {
                // Unlike InitAllModel, a duplicate is neither registered nor added to allModels;
                // it is only hidden.
                models[i].BecomeHide();
            }
            //每帧加载50个物体
            if (i % 50 == 0)
            {
                // With 120 models, i=0 yields after one model, then 1 to 50 and 51 to 100 run in
                // later frames, and 101 to 119 in the last one.
                yield return null;
            }
        }
        print(prefebSet.name + "allModelData------------------:" + allModelData.Count);
        allLoad_index++;
        if (LoadPrefab.instance.WorkItemCount == allLoad_index)
        {
            Debug.Log("加载完成所有资源");
            allLoad_index = 11111;
        }

        // The optional callback runs after this prefab's models are registered, whether or not all
        // work items are done.
        if (init_end != null)
        {
            init_end();
        }
    }
    /// <summary>
    /// 减量加载
    /// </summary>
    public void decrementInitModel(GameObject prefebSet)
    {

        Model[] models = prefebSet.GetComponent<PrefabData>().models;
        string[] name = prefebSet.GetComponent<PrefabData>().name;
        int length = models.Length;//总个数
        for (int i = 0; i < length; i++)
        {
            // An entry is removed only when the registered model is this prefab's own instance.
            // That model is removed without being hidden; models whose name belongs to another
            // prefab's model are hidden instead.
            if (allModelData.ContainsKey(name[i]) && allModelData[name[i]] == models[i])
            {
                allModelData.Remove(name[i]);
                allModels.Remove(models[i]);
            }
            else
            {
                models[i].BecomeHide();
            }
            Debug.Log(name[i] + "           " + models[i]);
        }
    }


    /// <summary>
    /// 从sqlitera文件更新各模型的信息  （名称，中文名，英文名，备注等）
    /// </summary>
    public void UpdateModelInfo(string db_name)
    {
        // Runs only once while infoDic is empty, so later calls with another database path change
        // nothing.
        if (infoDic.Count > 0)
        {
            Debug.Log("repet init info");
            return;
        }

        Debug.Log("--------------------ReadModelInfo");
        DbRepository<DB_Classes.ydjp_submodel> sqlModelInfo = new DbRepository<DB_Classes.ydjp_submodel>();
        sqlModelInfo.CreateDb(db_name);
        // Reads every row, and the first row per sm_name wins.
        var models = sqlModelInfo.Select<DB_Classes.ydjp_submodel>(tempt => true);
        if (infoDic == null)
        {
            Debug.Log("init info dic faile");
        }
        foreach (DB_Classes.ydjp_submodel item in models)
        {
            if (!infoDic.ContainsKey(item.sm_name))
            {
                ModelInfo modelInfo = new ModelInfo();
                modelInfo.ModelName = item.sm_name;
                modelInfo.model_Id = item.sm_name;
                modelInfo.English = item.sm_en_name;
                modelInfo.littleMap = item.partion_name;
                modelInfo.position = item.position;
                // If either assignment throws, the remaining fields stay at their defaults and the
                // entry is still added.
                try
                {
                    modelInfo.Note = item.sm_description;
                    modelInfo.Chinese = item.sm_ch_name;
                }
                catch
                {

                }
                if (!infoDic.ContainsKey(modelInfo.ModelName))
                {
                    infoDic.Add(modelInfo.ModelName, modelInfo);
                }
                else
                {
                    Debug.Log("重复 " + modelInfo.ModelName);
                }
            }
        }
        sqlModelInfo.Close();
        Debug.Log(infoDic.Count + "  总文档长度");
    }

    /// <summary>
    /// 保存本次子场景的模型已经款选中的模型
    /// </summary>
    /// <param name="submodellist"></param>
    public void GetCurrentModelData(string submodellist)
    {
        // Replaces the dictionary with a new one. A JSON object of {"A":1,"B":0} puts both A and B
        // in the current sub-scene.
        currentModelData = JsonConvert.DeserializeObject<Dictionary<string, float>>(submodellist);
        print("currentModelData------------------:" + currentModelData.Count);
    }
    /// <summary>
    /// 读取当前使用的所有模型组，可以任意组合，
    /// </summary>
    /// <returns></returns>
    public Model[] Get_current_init_models()
    {
        // Rebuilds initModels from the registered models in the current sub-scene without touching
        // their display state.
        initModels.Clear();
        foreach (var item in allModelData)
        {
            Model m_item = allModelData[item.Key];
            //allModelData【item.key】  字段的key 是模型的名字
            if (currentModelData.ContainsKey(item.Key))
            {
                initModels.Add(m_item);
            }

        }
        return initModels.ToArray();
    }

    /// <summary>
    /// 初始化模型显示，按当前名称设定
    /// </summary>
    public void InitModelState()
    {
        // Unlike Get_current_init_models, this also applies each model's state and hides every
        // model outside the sub-scene.
        showModelNum = 0;
        initModels.Clear();
        foreach (var item in allModelData)
        {
            Model m_item = allModelData[item.Key];
            //allModelData【item.key】  字段的key 是模型的名字
            if (currentModelData.ContainsKey(item.Key))
            {
                // The JSON value is truncated to an int state index before resetState applies it;
                // 1.0 becomes state 1.
                m_item.state_index = (int)currentModelData[item.Key];
                m_item.resetState();
                initModels.Add(m_item);
            }
            else
            {
                m_item.BecomeHide();
            }
        }
    }

    /// <summary>
    /// 刷新子场景中的反复模型列表
    /// </summary>
    /// <param name="repetitionModelName"></param>
    public void RefrashRepeatRmList(string repetitionModelName)
    {
        if (string.IsNullOrEmpty(repetitionModelName))
        {
            return;
        }
        // Takes comma-separated names. For "A,B" with A at 1 and B at 0, only A gets a show count
        // of 2, so two hide requests are needed before it disappears.
        string[] names = repetitionModelName.Split(',');
        for (int i = 0; i < names.Length; i++)
        {
            if (currentModelData.ContainsKey(names[i]))
            {
                if (currentModelData[names[i]] != 0)
                {
                    // Expects every such name to be registered in allModelData as well.
                    allModelData[names[i]].showNum = 2;
                }
            }
        }
    }

    /// <summary>
    /// 按模型名称改变显示状态（当前活跃状态也会改变）
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isshow"></param>
    public void ChangeModelShowStateByName(string name, bool isshow)
    {

        // Show requests raise the count and always display; hide requests lower it and hide at
        // zero or below. With a count of 2, the first hide leaves the model visible and the second
        // hides it.
        if (currentModelData.ContainsKey(name) && allModelData.ContainsKey(name))
        {
            if (isshow)
            {
                allModelData[name].showNum++;
                allModelData[name].BecomeDisplay();
            }
            else
            {
                allModelData[name].showNum--;
                if (allModelData[name].showNum <= 0)
                {
                    allModelData[name].BecomeHide();
                }
            }

        }
    }

    /// <summary>
    /// 改变按钮事件关联模型的显示
    /// </summary>
    /// <param name="names"></param>
    /// <param name="isshow"></param>
    public void ChangeModelShowStateByName(string[] names, bool isshow)
    {
        // Model names of the current selection, each between '#'. Selected models are never
        // shown or hidden by this method.
        string selectAll = "#";
        foreach (var item in selection_scene_model_name)
        {
            selectAll += item.name + "#";
        }
        for (int i = 0; i < names.Length; i++)
        {
            if (currentModelData.ContainsKey(names[i]))
            {
                if (allModelData.ContainsKey(names[i]))
                {
                    if (isshow)
                    {
                        allModelData[names[i]].showNum++;
                        // The '#' around each name stops partial matches, so a selection of
                        // "Arm_L" does not match the name "Arm".
                        if (!selectAll.Contains("#" + names[i] + "#")) //不在选中物体中
                        {
                            // Only non-selected models that are currently inactive are displayed,
                            // added to initModels and counted, so a model already visible is not
                            // counted twice.
                            if (!allModelData[names[i]].gameObject.activeSelf)
                            {
                                allModelData[names[i]].BecomeDisplay();
                                if (!initModels.Contains(allModelData[names[i]]))
                                {
                                    initModels.Add(allModelData[names[i]]);
                                }
                                showModelNum++;
                            }
                        }
                    }
                    else
                    {
                        allModelData[names[i]].showNum--;
                        if (allModelData[names[i]].showNum <= 0)
                        {
                            if (!selectAll.Contains("#" + names[i] + "#"))
                            {
                                if (allModelData[names[i]].gameObject.activeSelf)
                                {
                                    allModelData[names[i]].BecomeHide();
                                    showModelNum--;
                                }
                            }
                            else
                            {
                                // A selected model whose count reached zero stays visible and is
                                // queued in orphanList instead.
                                if (!orphanList.Contains(allModelData[names[i]]))
                                {
                                    orphanList.Add(allModelData[names[i]]);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Refreshes ActiveModels so that FadeOthers sees the visibility changes made above.
        GetActiveModels();
    }
    /// <summary>
    /// 查看孤儿队列的后续操作
    /// </summary>
    public void CheckorphanListState()
    {
        // Runs backwards so that removing an element does not skip the one after it.
        for (int i = orphanList.Count - 1; i >= 0; i--)
        {
            if (!orphanList[i].gameObject.activeSelf)
            {
                orphanList.Remove(orphanList[i]);
            }
        }
    }

    /// <summary>
    /// 进入各个补钢
    /// </summary>
    /// <param name="noun"></param>
    public void ChangeView(string noun, bool isSetCamera = true, bool isNeedXiaoRen = true, bool isNeedRightMenu = true, bool isNeedLeftMenu = true, bool isNeedShot = true, bool isNeedBookMark = false, Action afterLoaded = null)
    {

        // An unknown noun returns here with nothing changed; a known one has already set the scene
        // type in SceneManagement.
        DB_Classes.ydjp_noun ydjpNoun = SetSceneType(noun);
        if (ydjpNoun == null)
        {
            return;
        }

        ChangeView(ydjpNoun, isSetCamera, isNeedXiaoRen, isNeedRightMenu, isNeedLeftMenu, isNeedShot, isNeedBookMark, afterLoaded);
    }
    public void ChangeView(DB_Classes.ydjp_noun ydjp_Noun, bool isSetCamera = true, bool isNeedXiaoRen = true, bool isNeedRightMenu = true, bool isNeedLeftMenu = true, bool isNeedShot = true, bool isNeedBookMark = false, Action afterLoaded = null)
    {
        if (ydjp_Noun != null)
        {
            PublicData.instance.ydjpNoun = ydjp_Noun;
        }
        //限定切换界面时的帧数
        Application.targetFrameRate = 0;
        if (ydjp_Noun != null)
        {
            PublicData.instance.ydjpNoun = ydjp_Noun;
        }
        PublicTools.SetFrame(true);
        // The options are stored in fields because the load is asynchronous and InitSubmodel reads
        // them later.
        isSetCameraInChangeView = isSetCamera;
        isNeedXiaoRenInChangeView = isNeedXiaoRen;
        isNeedRightMenuInChangeView = isNeedRightMenu;
        isNeedLeftMenuInChangeView = isNeedLeftMenu;
        isNeedShotInChangeView = isNeedShot;
        isNeedBookMarkInChangeView = isNeedBookMark;
        if (afterLoaded != null)
        {
            afterLoadedInChangeView = afterLoaded;
        }
        else
        {
            afterLoadedInChangeView = null;
        }
        List<string> firstModels = new List<string>();
        List<string> secondModels = new List<string>();

        // secondLoad is split on ':' and then on ','. "A,B:C" gives first models A and B and
        // second model C, and only the first list is passed to the loader.
        if (!string.IsNullOrEmpty(ydjp_Noun.secondLoad))
        {
            string[] models = ydjp_Noun.secondLoad.Split(':');
            if (models.Count() >= 1)
            {
                firstModels.AddRange(models[0].Split(','));
            }
            if (models.Count() >= 2)
            {
                secondModels.AddRange(models[1].Split(','));
            }
        }
        // InitSubmodel is the loader's completion callback, so every sub-scene setup below runs
        // after these prefabs are loaded.
        LoadPrefab.instance.SecondLoadModel(ydjp_Noun.nounNo, firstModels, InitSubmodel);
    }

    /// <summary>
    /// 进入子场景模型的初始化信息
    /// </summary>
    private void InitSubmodel()
    {
        // The selection, the active snapshot and the orphans of the previous sub-scene are cleared
        // before the new sub-scene's data is read.
        ClearActiveModels();
        orphanList.Clear();
        if (UIFunction.instance.canvasIsoEntity.buttonBoom)
        {
            UIFunction.instance.canvasIsoEntity.buttonBoom.SetActive(false);
        }
        if (UIFunction.instance.canvasIsoEntity.buttonClearboom)
        {
            UIFunction.instance.canvasIsoEntity.buttonClearboom.SetActive(false);
        }
        if (UIFunction.instance.ImageNoModel)
        {
            UIFunction.instance.ImageNoModel.SetActive(false);
        }

        // currentModelData has to be parsed before InitModelState, which uses it to set states and
        // fill initModels.
        GetCurrentModelData(PublicData.instance.ydjpNoun.submodelList);
        InitModelState();
        UpdateModelInfo(PublicData.instance.dbPath);//把数据表中每个模型的基本信息解析进infoDic
        if (isNeedRightMenuInChangeView)
        {
            RightMenuControll.instance.InitRightMenu();
            // Runs after InitModelState, which has just rebuilt the membership this method reads;
            // the menu's initial state string is then kept in RMInitState.
            RefrashRepeatRmList(PublicData.instance.ydjpNoun.rm_repeat);
            RMInitState = RightMenuUIcontroll.instance.GetInitRMState();
        }
        //unity右侧菜单是否显示
        UIFunction.instance.rightMenuButton.SetActive(isNeedRightMenuInChangeView);
        //unity左侧菜单是否显示
        UIFunction.instance.leftMenuButton.SetActive(isNeedLeftMenuInChangeView);
        if (isSetCameraInChangeView)
        {
            // Sets modelParent as the rotation target, with -4.5 as its second argument, then
            // resets the touch object.
            TouchCtrl.instance.SetTransformRotateAround(LoadPrefab.instance.modelParent, -4.5f);
            TouchCtrl.instance.ResetObject();
        }
        if (isNeedXiaoRenInChangeView)
        {
            CameraSynchronization.instance.SetLittleMapState(true);
        }
        else
        {
            CameraSynchronization.instance.SetLittleMapState(false);
        }
        if (isNeedShotInChangeView)
        {
            UIFunction.instance.RecoverBtn.interactable = false;
            if (!RightMenuControll.instance.ispublicH)
            {

                PublicTools.DisableBtnColor(UIFunction.instance.RecoverBtn.gameObject, UIFunction.instance.RecoverBtn.transform.GetChild(1).gameObject, UIFunction.instance.RecoverBtn.transform.GetChild(0).gameObject);

            }
            // Clears the recording and passes the freshly built initModels to ShotManager as its
            // standard data.
            RecordManager.instance.Clear();
            RecordManager.instance.SetRecordManagerActive(true);
            ShotManager.instance.UpdateStandardData(Get_init_models());
        }
        else
        {
            RecordManager.instance.SetRecordManagerActive(true);
        }
        if (SceneManagement.instance.CurrentSubScene == null)
            initMainCanvas();

        if (CFDControll.instance != null && CFDControll.instance.cp != null)
            CFDControll.instance.cp.gameObject.SetActive(false);
        UIFunction.instance.SelfClearBtnClick();

        // The scene type string picks the controller. PSJ and CFD turn on their own controllers
        // and turn off model clicking; every other type except ACU turns off the three controllers
        // and turns clicking back on.
        if (PublicData.instance.ydjpNoun.sceneType == "PSJ")
        {
            GXBZCtrl.SetActive(true);
            GXBZProduct.instance.InitModel();
            ModelClickController.instance.SetClickActive(false);
        }
        else if (PublicData.instance.ydjpNoun.sceneType == "CFD")
        {
            CFDCtrl.SetActive(true);
            CFDControll.instance.isStart();
            CFDControll.instance.initmodel();
            ModelClickController.instance.SetClickActive(false);
        }
        else if (PublicData.instance.ydjpNoun.sceneType == "ACU")
        {
            JLSXCtrl.instance.InitAll();
        }
        else
        {
            GXBZCtrl.SetActive(false);
            CFDCtrl.SetActive(false);
            SSPCtrl.SetActive(false);
            ModelClickController.instance.SetClickActive(true);
        }
        if (UIFunction.instance.canvasDrawLineEntity.gameObject.activeSelf)
            UIFunction.instance.EnterOrExitprintingModel(false);
        if (PublicData.instance.ydjpNoun.sceneType != "CFD")
        {
            Debug.Log("title");
            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
            {
                name = "title",
                callBack = data =>
                {
                    Debug.Log("message : "+data);
                }
            });
        }
        GugeViewChange.instance.isTittle = true;
        // The caller's callback runs after all setup, just before PublicTools.SetFrame(false).
        if (afterLoadedInChangeView != null)
        {
            afterLoadedInChangeView();
        }

        PublicTools.SetFrame(false);
    }

    //用于save主场景
    public GameObject MainCanvas;

    public GameObject[] CFDCanvas;

    public GameObject GXBZCtrl, CFDCtrl, SSPCtrl;

    private allMark allMark;

    public string RMInitState;

    public void SaveMainScene()
    {
        // BackToMainScene reads this snapshot, so it must be taken first or allMark stays null.
        allMark = ShotManager.instance.SaveShot();
    }
    public void initMainCanvas()
    {
        // Expects CFDCanvas to hold at least two entries.
        MainCanvas.SetActive(true);
        UIFunction.instance.Canvas_publicTools.SetActive(false);
        CFDCanvas[0].SetActive(false);
        CFDCanvas[1].SetActive(false);
        CameraSynchronization.instance.SetLittleMapState(true);

        if (CFDControll.instance != null)
            CFDControll.instance.showskinmodel.SetActive(true);
    }
    public void BackToMainScene()
    {
        #region test ModelControll.ChangeView
        Debug.Log("BackToMainScene");
        // Restores the saved noun and its model set, then rebuilds initModels before
        // ResetAllModels hides every model outside that set.
        PublicData.instance.ydjpNoun = SetSceneType(allMark.noneName);

        GetCurrentModelData(PublicData.instance.ydjpNoun.submodelList);
        UIFunction.instance.rightMenuButton.SetActive(true);
        RightMenuUIcontroll.instance.ReciveRMState(allMark.right_layer);


        UIFunction.instance.leftMenuButton.SetActive(true);
        CameraSynchronization.instance.SetLittleMapState(true);
        RecordManager.instance.SetRecordManagerActive(true);
        ShotManager.instance.UpdateStandardData(Get_current_init_models());

        instance.ResetAllModels();


        // Saved camera or touch parameters and per-model states are applied last, on top of the
        // reset.
        ShotManager.instance.changeModelPosition(allMark.touch_Params);
        ShotManager.instance.changeModelState(allMark.mdatas);
        Debug.Log("BackToMainScene complete");
        #endregion
    }

    public DB_Classes.ydjp_noun SetSceneType(string noun)
    {
        var ydjpNoun = GetNounDBData(noun);
        if (ydjpNoun == null)
        {
            Debug.LogError("not found  noun : " + noun);
            return null;
        }
        Debug.Log("noun type : " + ydjpNoun.sceneType);
        // Enum.Parse is case-sensitive and throws ArgumentException when sceneType is not a
        // SceneTYPE name.
        SceneTYPE SceneType = (SceneTYPE)Enum.Parse(typeof(SceneTYPE), ydjpNoun.sceneType);
        switch (SceneType)
        {
            // These four types are registered as sub-scenes; the next group of types is registered
            // as main scenes.
            case SceneTYPE.START_STOP:
            case SceneTYPE.MUSCLE_ANIMATION:
            case SceneTYPE.BONE_SIGN:
            case SceneTYPE.BONE_STRUCTRURE:
                SceneManagement.instance.SetCurrentSubScene(ydjpNoun.nounNo, SceneType);
                break;
            case SceneTYPE.ACU:
            case SceneTYPE.CFD:
            case SceneTYPE.MODELS:
            case SceneTYPE.ALL_BONE_SIGN:
            case SceneTYPE.ALL_START_STOP:
            case SceneTYPE.ALL_BONE_STRUCTRURE:
            case SceneTYPE.PSJ:
                SceneManagement.instance.SetCurrentMainScene(ydjpNoun.nounNo, SceneType);
                break;
            default:
                Debug.LogError("changeview scenetype error");
                break;
        }
        return ydjpNoun;
    }

    public void saveAllModelPostion()
    {
        // The dictionary is cleared first, so each name is added once. A name missing from
        // allModelData is logged and skipped.
        allModelPosition.Clear();
        foreach (var item in currentModelData)
        {
            try
            {
                string name = item.Key;
                Model model = allModelData[name];
                allModelPosition.Add(name, model.transform.localPosition);
            }
            catch (Exception)
            {
                Debug.Log("miss model ");
            }
        }
    }

    /// <summary>
    /// 获取名词信息
    /// </summary>
    /// <param name="noun">名词 Key</param>
    /// <returns></returns>
    private DB_Classes.ydjp_noun GetNounDBData(string noun)
    {

        // Returns the first row whose nounNo equals the key, or null when there is none.
        DbRepository<DB_Classes.ydjp_noun> repo = new DbRepository<DB_Classes.ydjp_noun>();
        repo.CreateDb(PublicData.instance.dbPath);
        DB_Classes.ydjp_noun tNoun = repo.SelectOne<DB_Classes.ydjp_noun>(tmp =>
        {
            if (tmp.nounNo == noun)
            {
                Debug.Log(tmp.nounNo);
                return true;
            }
            return false;
        });
        repo.Close();
        return tNoun;
    }
}
