/*
 * Keeps a name-keyed registry of the scene's Model components and drives their visibility,
 * translucency, highlight, selection and exploded positions. InitModel must run first: through
 * InitVariate it makes this component the static instance, recreates the lists and dictionaries,
 * and records each model's name and starting position. The selection lives in an ordered list that
 * ChooseModel toggles in single or multi mode, and each change is reported to React Native through
 * UnityMessageManager. Hide, Fade, HideOthers, FadeOthers and ISO act on that list or on its
 * complement. Reset methods put models back at the recorded positions, and relation-linked models
 * copy a model's hide state or displacement.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using UnityEngine.Serialization;

// 管理场景中所有模型的脚本
// 使用方式，请将脚本拖拽至模型父节点上，模型将被自动管理
// 获取模型父节点的方式：
// GameObject.Find("SceneModels");
public class SceneModels : MonoBehaviour
{
    /// <summary>
    /// Set by InitVariate, not by Start, so it stays null until InitModel or InitVariate has run.
    /// </summary>
    public static SceneModels instance;

    /// <summary>
    /// Every registered model, keyed by GameObject name; InitModel's Add calls throw on a duplicate
    /// name, so names must be unique.
    /// </summary>
    Dictionary<string, Model> Models = new Dictionary<string, Model>();
    private List<String> init_scene_model_name;//场景初始模型名字
    /// <summary>
    /// InitModel fills this with the same names as the initial list; ShowAll, ShowOthers and
    /// DisplayModels act only on names listed here.
    /// </summary>
    public List<String> scope_scene_model_name;//当前项目中模型名字
    private List<string> current_scene_model_name;//当前显示模型名字
    /// <summary>
    /// Holds Model objects, not names, in the order they were chosen; getLastChoose returns the
    /// newest and GetSelectModel the oldest.
    /// </summary>
    private List<Model> selection_scene_model_name;//选择的模型列表
    private Dictionary<String, float> ModelDisplayFormartDic;//模型显示状态
    /// <summary>
    /// Starting positions captured by InitModel; reset methods and getPos read them, and explode
    /// offsets are measured from them.
    /// </summary>
    private Dictionary<String, Vector3> scope_scene_model_position = new Dictionary<string, Vector3>();//模型初始位置
    // 专业关系映射
    private Dictionary<String, List<Model>> modelToRelation = new Dictionary<String, List<Model>>();
    // 是否多选
    private bool is_multi_Mode;
    // 是否爆炸
    private bool isSplit;
    /// <summary>
    /// Models hidden by the ISO switch, kept so that the next ISO call restores exactly those
    /// models and then empties the list.
    /// </summary>
    private List<Model> hidiGOList = new List<Model>();

    private bool isHide;
    private bool isTran;
    private bool isHideOther;
    private bool isFadeOther;
    /// <summary>
    /// Flipped only by ISO, and only while something is selected.
    /// </summary>
    public bool isISO = false;
    private GameObject[] thismodel;
    private Transform[] parent;
    private Vector3[] pos;
    private Vector3 Campos;
    private Vector3 CamBoxpos;
    private string init_nounNo;
    private string scope_nounNo;

    /// <summary>
    /// 场景 — 选中的模型st
    /// </summary>
    private bool IsSelectionLock = false;

    void Start()
    {

    }

    #region Common 
    /// <summary>
    /// 加载模型
    /// </summary>
    /// <param name="temp_models">模型数组</param>
    public void InitModel(Model[] temp_models)
    {
        // InitVariate replaces every collection, so models from an earlier InitModel call are
        // dropped rather than merged.
        InitVariate();
        for (int i = 0; i < temp_models.Length; i++)
        {
            // A repeated name makes Dictionary.Add throw ArgumentException partway through,
            // leaving the earlier models registered.
            Models.Add(temp_models[i].name, temp_models[i]);// 添加至模型字典，模型父级下的所有模型
            init_scene_model_name.Add(temp_models[i].name);//加入初始模型列表
            scope_scene_model_name.Add(temp_models[i].name);//加入当前模型列表
            scope_scene_model_position.Add(temp_models[i].name, temp_models[i].transform.position);//保存初始模型位置
        }
    }

    /// <summary>
    /// 获取模型字典
    /// </summary>
    /// <returns></returns>
    public Model[] Get_init_models()
    {
        // Returns a new array of all registered models, the same set that Get_scope_models gives.
        return Models.Values.ToArray();
    }

    /// <summary>
    /// 获取模型部位数目
    /// </summary>
    /// <returns></returns>
    public int get_scope_model_numbers()
    {
        // Counts the scope list, which InitModel fills with one name per model.
        return scope_scene_model_name.Count;
    }

    /// <summary>
    /// 设置模型爆炸状态
    /// </summary>
    /// <param name="split"></param>
    public void set_Split_mode(bool split)
    {
        isSplit = split;
    }

    /// <summary>
    /// 获取模型爆炸状态
    /// </summary>
    /// <returns></returns>
    public bool get_Split_mode()
    {
        return isSplit;
    }

    /// <summary>
    /// 设置模型多选状态
    /// </summary>
    /// <param name="select"></param>
    public void set_Multi_Selection(bool select)
    {
        is_multi_Mode = select;
        if (select)
        {
            // Mode changes are reported to React Native; turning multi mode off keeps the current
            // selection until the next single-mode ChooseModel clears it.
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.muti_choose_open, "");
        }
        else
        {
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.muti_choose_close, "");
        }
    }

    /// <summary>
    /// 获取模型多选状态
    /// </summary>
    /// <returns></returns>
    public bool get_Multi_Selection()
    {
        return is_multi_Mode;
    }

    /// <summary>
    /// 获取模型显示状态
    /// </summary>
    /// <returns></returns>
    public bool get_Hide_State()
    {
        return isHide;
    }

    /// <summary>
    /// 获取模型透明状态
    /// </summary>
    /// <returns></returns>
    public bool get_Tran_State()
    {
        return isTran;
    }

    /// <summary>
    /// 获取其他模型显示状态
    /// </summary>
    /// <returns></returns>
    public bool get_HideOther_State()
    {
        return isHideOther;
    }

    /// <summary>
    /// 获取其他模型透明状态
    /// </summary>
    /// <returns></returns>
    public bool get_TranOther_State()
    {
        return isFadeOther;
    }

    /// <summary>
    /// 获取选择的模型
    /// </summary>
    /// <returns></returns>
    public GameObject GetSelectModel()
    {
        // Returns the earliest chosen model that is still selected, or null when nothing is
        // selected.
        if (selection_scene_model_name.Count > 0)
        {
            return selection_scene_model_name[0].gameObject;
        }
        return null;
    }

    /// <summary>
    ///  变量初始化
    /// </summary>
    public void InitVariate()
    {
        is_multi_Mode = false;
        isSplit = false;
        // Another registered SceneModels is destroyed together with its whole GameObject, so only
        // one instance remains; calling again on the same component skips this.
        if (instance != null && instance != this)
        {
            DestroyImmediate(instance.gameObject, true);
        }
        instance = this;
        // Only these collections and two flags are reset; modelToRelation, hidiGOList, isISO and
        // the hide and fade flags keep their values.
        init_scene_model_name = new List<String>();
        scope_scene_model_name = new List<String>();
        current_scene_model_name = new List<string>();
        selection_scene_model_name = new List<Model>();
        Models = new Dictionary<string, Model>();
        scope_scene_model_position = new Dictionary<string, Vector3>();
        init_nounNo = string.Empty;
    }

    public GameObject Fedamodel(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            // Activates the model and turns it translucent; returns null when the name is unknown.
            Models[ModelName].isActive = true;
            Models[ModelName].gameObject.SetActive(true);
            Models[ModelName].isTranslucent = true;
            Models[ModelName].BecomeTranslucent();
            return Models[ModelName].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 选择模型
    /// </summary>
    /// <param name="selection_model"></param>
    public void BackSelectModel(List<Model> selection_model)
    {
        selection_scene_model_name.Clear();
        // The last one is left out here, so that ChooseModel selects it rather than toggling it off.
        selection_scene_model_name.AddRange(selection_model.Take(selection_model.Count - 1));
        // An empty list makes the index -1 throw, and the empty catch swallows it, leaving the
        // selection cleared. In single-select mode, CancleSelect inside ChooseModel drops the
        // preloaded items, so only the last stays selected; in multi mode all of them are kept.
        try
        {
            ChooseModel(selection_model[selection_model.Count - 1]);
        }
        catch
        {

        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        for (int i = 0; i < selection_scene_model_name.Count; i++)
        {
            selection_scene_model_name[i].BecomeDisplay();
        }

    }

    /// <summary>
    /// 全部显示
    /// </summary>
    public void ShowAll()
    {
        // Copies the keys first, then shows each one that also appears in the scope list,
        // comparing every pair.
        List<String> model_names = new List<String>();
        model_names.AddRange(Models.Keys);
        for (int i = 0; i < model_names.Count; i++)
        {
            for (int j = 0; j < scope_scene_model_name.Count; j++)
            {
                if (model_names[i] == scope_scene_model_name[j])
                {
                    Models[model_names[i]].BecomeDisplay();
                }
            }
        }

    }

    public void ShowOthers()
    {
        // Inverts visibility across the scope: inactive models are shown and active ones hidden,
        // judged by each model's isActive flag.
        for (int i = 0; i < scope_scene_model_name.Count; i++)
        {
            if (!Models[scope_scene_model_name[i]].isActive)
            {
                Models[scope_scene_model_name[i]].BecomeDisplay();
                continue;
            }
            Models[scope_scene_model_name[i]].BecomeHide();
        }
    }

    public void ISO()
    {
        if (selection_scene_model_name.Count > 0)
        {
            // The mode only toggles when there is a selection; with none, the call does nothing.
            if (isISO == false)
            {
                isISO = true;
            }
            else
            {
                isISO = false;
            }
            if (isISO == true)
            {
                foreach (Model model in Models.Values)
                {
                    // Only active, unselected models are hidden and remembered, so models that
                    // were hidden before ISO stay hidden when it is switched off.
                    if (selection_scene_model_name.Contains(model) == false && model.isActive == true)
                    {
                        hidiGOList.Add(model);
                        model.BecomeHide();
                    }
                }
            }
            else
            {
                foreach (Model model in hidiGOList)
                {
                        // Restored models also return to the normal material state, not just to
                        // being visible.
                        model.BecomeNormal();
                        model.BecomeDisplay();
                }
                hidiGOList.Clear();
            }
        }
    }

    public void CheckSelection()
    {
        // In multi mode, the selection is dropped once after Hide, Fade, HideOthers or FadeOthers
        // has left the lock set; Clear does not restore the models' materials as CancleSelect
        // does.
        if (IsSelectionLock && is_multi_Mode)
        {
            selection_scene_model_name.Clear();
            IsSelectionLock = false;
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        // Toggles each selected model on its own isActive flag, so isHide and IsSelectionLock
        // reflect only the last one: with the first model active and the second hidden, the first
        // is hidden, the second shown, and isHide ends false.
        for (int i = 0; i < selection_scene_model_name.Count; i++)
        {
            Debug.Log(selection_scene_model_name[i].name);
            if (selection_scene_model_name[i].isActive)
            {
                selection_scene_model_name[i].BecomeHide();
                IsSelectionLock = true;
                isHide = true;
            }
            else {
                selection_scene_model_name[i].BecomeDisplay();
                IsSelectionLock = false;
                isHide = false;
            }
        }
    }

    /// <summary>
    /// 处理模型联动隐藏 （只处理模型到模型）
    /// </summary>
    public void relationModelHideOrNormal(string modelName, bool isHide)
    {
        // Models listed for modelName follow its state, and showing them also resets their
        // material with BecomeNormal; unknown names do nothing.
        if (modelToRelation.ContainsKey(modelName))
        {
            foreach (var item in modelToRelation[modelName])
            {
                if (isHide)
                {
                    item.BecomeHide();
                }
                else
                {
                    item.BecomeNormal();
                    item.BecomeDisplay();
                }
            }
        }
    }

    /// <summary>
    /// 模型爆炸
    /// </summary>
    public void SplitModel(string param)
    {
        try
        {
            // Text before the first '$' is the model name and the text after it goes to
            // PublicTools.Str2Vector3; anything after a second '$' is ignored. A missing '$'
            // throws IndexOutOfRangeException, which is logged.
            string[] split = param.Split('$');
            string modelName = split[0];
            Vector3 getVec3 = PublicTools.Str2Vector3(split[1]);
            if (Models.ContainsKey(modelName))
            {
                Models[modelName].transform.position = getVec3;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// 处理模型联动爆炸（只处理模型到模型）
    /// </summary>
    public void relationModelSplite(string modelName, Vector3 currentPos)
    {
        try
        {
            if (modelToRelation.ContainsKey(modelName))
            {
                // The displacement is measured from the model's starting position and added to
                // each related model's own starting position: a model that started at (0,0,0) and
                // is now at (2,0,0) moves a relation that started at (1,1,0) to (3,1,0).
                Vector3 offset = currentPos - instance.getPos(modelName);
                foreach (var item in modelToRelation[modelName])
                {
                    // getPos throws for a name without a stored position; the catch logs it, and
                    // relations already moved keep their new positions.
                    item.transform.position = instance.getPos(item.name) + offset;
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
    }

    /// <summary>
    /// 其它模型显示与隐藏
    /// </summary>
    public void HideOthers()
    {
        // Toggles a shared flag and applies it to every unselected registered model, so two calls
        // restore visibility.
        IsSelectionLock = true;
        isHideOther = !isHideOther;
        foreach (Model model in Models.Values)
        {
            if (selection_scene_model_name.Contains(model) == false)
            {
                if (isHideOther)
                {
                    model.BecomeHide();
                }
                else
                {
                    model.BecomeDisplay();
                }
            }
        }
    }

    /// <summary>
    /// 透明度
    /// </summary>
    public void Fade()
    {
        // Per model, a translucent one is highlighted and the others are made translucent; isTran
        // and IsSelectionLock end up matching the last selected model.
        for (int i = 0; i < selection_scene_model_name.Count; i++)
        {
            if (selection_scene_model_name[i].isTranslucent)
            {
                selection_scene_model_name[i].BecomeHight();
                IsSelectionLock = false;
                isTran = false;
            }
            else {
                selection_scene_model_name[i].BecomeTranslucent();
                IsSelectionLock = true;
                isTran = true;
            }
        }
    }

    /// <summary>
    /// 其它模型置透明
    /// </summary>
    public void FadeOthers()
    {
        IsSelectionLock = true;
        // Shared toggle applied to every unselected model; switching it off calls BecomeNormal on
        // all of them, not only on those this method faded.
        isFadeOther = !isFadeOther;
        foreach (Model model in Models.Values)
        {
            if (selection_scene_model_name.Contains(model) == false)
            {
                if (isFadeOther)
                {
                    model.BecomeTranslucent();
                }
                else
                {
                    model.BecomeNormal();
                }
            }
        }
    }

    // 通过GameObject找到Mode组件
    // 重置模型的状态
    public void ResetModel(GameObject g)
    {
        // g must not be null, and a Model whose name has no stored position makes the dictionary
        // indexer throw KeyNotFoundException.
        Model model = g.GetComponent<Model>();
        if (model != null)
        {
            model.BecomeDisplay();
            model.BecomeNormal();
            model.transform.position = scope_scene_model_position[model.name];
        }
    }

    /// <summary>
    /// 重置模型
    /// </summary>
    public void ResetAllModels(bool isAutoSetPosition = true)
    {
        // Models named in the initial list return to normal, the rest are hidden, and every model
        // goes back to its stored position, which must exist for each.
        foreach (Model model in Models.Values)
        {
            if (init_scene_model_name.Contains(model.name))
            {

                model.BecomeNormal();
            }
            else
            {
                model.BecomeHide();
            }
            model.transform.position = scope_scene_model_position[model.name];
        }
        // When a CameraSynchronization instance exists, every minimap renderer is also reset to
        // the first texture entry.
        if (CameraSynchronization.instance != null)
        {
            for (int i = 0; i < CameraSynchronization.instance.littleMap.Length; i++)
            {
                CameraSynchronization.instance.littleMap[i].material = CameraSynchronization.instance.littleMapTexture[0];
            }
        }
        // The selection is emptied without per-model calls, since the loop above has already set
        // each model's look.
        selection_scene_model_name.Clear();
    }


    /// <summary>
    /// 取消选择
    /// </summary>
    public void CancleSelect()
    {
        if (selection_scene_model_name != null)
        {
            // Translucent models keep their look and the others return to normal; an exception
            // from one model is logged and the loop goes on to the next.
            foreach (Model model in selection_scene_model_name)
            {
                if (model != null)
                {
                    try
                    {
                        if (!model.isTranslucent)
                        {

                            model.BecomeNormal();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
            }
            // Cleared after the loop, because removing items inside a foreach over the same list
            // would throw.
            selection_scene_model_name.Clear();
        }
    }

    /// <summary>
    /// 将模型根据名称选择，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public Model ChooseModelByName(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            // ChooseModel toggles, so calling this for an already selected model deselects it but
            // still returns the model.
            ChooseModel(Models[ModelName]);
            return Models[ModelName];
        }
        return null;
    }

    /// <summary>
    /// 将模型根据名称取消选择，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public Model NoSelectModel(string ModelName)
    {
        if (!string.IsNullOrEmpty(ModelName))
        {
            if (Models.ContainsKey(ModelName))
            {
                // Only resets the material; the model stays in the selection list.
                Models[ModelName].BecomeNormal();
                return Models[ModelName];
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// 将模型根据名称关闭，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public GameObject CloseModelByName(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            // Unlike hidemodel, this also sets isIgnore, which OpenModelByName clears again.
            Models[ModelName].gameObject.SetActive(false);
            Models[ModelName].isActive = false;
            Models[ModelName].isIgnore = true;
            return Models[ModelName].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 将模型根据名称开启，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public GameObject OpenModelByName(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            Models[ModelName].gameObject.SetActive(true);
            Models[ModelName].isActive = true;
            Models[ModelName].isIgnore = false;
            return Models[ModelName].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 将模型据名称选择，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public bool IsChooseModelByName(string ModelName)//forever
    {
        // Toggles like ChooseModelByName; true only means that the name was found.
        if (Models.ContainsKey(ModelName))
        {
            ChooseModel(Models[ModelName]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 将模型据名称选择，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public bool IsChooseModelByNameSelect(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            // ChooseModel runs only while the model's isSeleted flag is clear, so a flagged model
            // is left as it is.
            if (!Models[ModelName].isSeleted)
            {
                ChooseModel(Models[ModelName]);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 将模型据名称选择，变化透明状态，和隐藏无关
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public bool IsChooseModelByNameFadeTOHidi(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            // Clears the translucent flag; a model flagged as selected is then deselected and
            // reselected so that ChooseModel reapplies display and highlight, while an unflagged
            // model is just chosen once.
            Models[ModelName].isTranslucent = false;
            if (Models[ModelName].isSeleted)
            {
                ChooseModel(Models[ModelName]);
            }
            ChooseModel(Models[ModelName]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 将模型据名称选择，变化隐藏，和透明无关
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public GameObject hidemodel(string ModelName, bool isshow)
    {
        if (Models.ContainsKey(ModelName))
        {
            // Sets both the flag and the GameObject's active state, leaving isIgnore and
            // translucency untouched.
            Models[ModelName].isActive = isshow;
            Models[ModelName].gameObject.SetActive(isshow);
            return Models[ModelName].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 获取模型，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称</param>
    /// <returns>模型</returns>
    public Model GetModel(string ModelName)
    {
        if (Models.ContainsKey(ModelName))
        {
            return Models[ModelName];
        }
        return null;
    }

    /// <summary>
    /// 将所有模型按照名称列表进行设置，公开接口
    /// </summary>
    /// <param name="ModelName">模型名称列表</param>
    /// <returns>模型</returns>
    public void DisplayModels(List<String> names)
    {
        // Hides the whole scope first, so afterwards the visible scope models are exactly those in
        // names; unknown names are skipped.
        OperaModelByNameList(model =>
        {
            model.BecomeHide();
        }, scope_scene_model_name);

        OperaModelByNameList(model =>
        {
            model.BecomeDisplay();
        }, names);
    }


    /// <summary>
    /// 按照入参控制名称数组中模型
    /// </summary>
    /// <param name="ac">编辑方式</param>
    /// <param name="names">名称列表</param>
    public void OperaModelByNameList(Action<Model> ac, List<String> names)
    {
        // A null action does nothing, and names not in the registry are skipped without error.
        if (ac != null)
        {
            foreach (string n in names)
            {
                if (Models.ContainsKey(n))
                {
                    ac(Models[n]);
                }
            }
        }
    }

    /// <summary>
    /// 按照入参控制名称数组中模型
    /// </summary>
    /// <param name="ac">编辑方式</param>
    /// <param name="models">模型列表</param>
    public void OperaModelByModelList(Action<Model> ac, List<Model> models)
    {
        if (ac != null)
        {
            // Unlike the name variant, every model in the list gets the action, whether it is
            // registered or not.
            foreach (var n in models)
            {
                ac(n);
            }
        }
    }



    public void inithide()
    {
        isHide = false;
    }

    /// <summary>
    ///  获取选择模型
    /// </summary>
    /// <param name="g">Game Object</param>
    /// <returns></returns>
    public ModelInfo ChooseModel(GameObject g)
    {
        // The selection toggle happens even when no info entry exists, in which case null is
        // returned.
        Model model = g.GetComponent<Model>();
        if (model != null)
        {
            ChooseModel(model);
            if (ModelControll.instance.infoDic.ContainsKey(model.name))
            {
                return ModelControll.instance.infoDic[model.name];
            }
        }
        return null;
    }

    public void ChooseModel(Model m)
    {
        // In single mode, choosing a new model first cancels the whole selection, while choosing
        // the selected one falls through to the removal branch below.
        if (!is_multi_Mode)
        {
            if (selection_scene_model_name.Count != 0)
            {
                if (selection_scene_model_name.Contains(m))
                {
                    m.BecomeNormal();
                }
                else
                {
                    CancleSelect();
                }
            }
        }

        // Membership decides the toggle: a new model is added, reported to React Native, shown and
        // highlighted, while an already chosen one is reported as removed, taken out and made
        // normal.
        if (!selection_scene_model_name.Contains(m))//选择未选过的构件
        {
            selection_scene_model_name.Add(m);
            //发送消息到RN
            var jsonValue = new Newtonsoft.Json.Linq.JObject { ["ModelName"] = m.name };
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.addMutiChooseElements, jsonValue);
            m.BecomeDisplay();
            m.BecomeHight();
        }
        else
        {
            //发送消息到RN
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.removeMutiChooseElements, new Newtonsoft.Json.Linq.JObject { ["ModelName"] = m.name });
            selection_scene_model_name.Remove(m);
            m.BecomeNormal();
        }
    }

    public Model getLastChoose()
    {
        if (selection_scene_model_name.Count != 0)
        {
            // The newest choice, since ChooseModel appends to the end.
            return selection_scene_model_name[selection_scene_model_name.Count - 1];//返回最后一个被选择的构件
        }
        else
        {
            return null;
        }
    }

    // 获取选中的模型
    public List<Model> getSelects()
    {
        // Returns the live list, not a copy, so callers that change it change the selection.
        return selection_scene_model_name;
    }

    //获取某模型初始位置
    public Vector3 getPos(string name)
    {
        // Reads the starting position recorded by InitModel, not the current transform; unknown
        // names throw a plain Exception, which relationModelSplite catches.
        if (scope_scene_model_position.ContainsKey(name))
        {
            return scope_scene_model_position[name];
        }
        else
        {
            throw new Exception("getPos null");
        }
    }

    public Dictionary<string, Model> getModels()
    {
        // The registry itself is returned, so changes made through it affect every lookup here.
        return Models;
    }

    // 获取当前场景下的所有模型数据
    public Model[] Get_scope_models()
    {
        return Models.Values.ToArray();
    }

    public void SendHideMessage(string name)
    {
    }

    public void SendShowMessage(string name)
    {
    }
    #endregion
}
