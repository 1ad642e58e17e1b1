/*
 * Captures and restores scene state for undo and for returning to the main scene.
 * UpdateStandardData records a baseline of each model's visibility, selection, sign and
 * translucency flags. SaveShot compares current models against that baseline and returns an
 * allMark holding only the changed ones plus transform, right-menu, selection and little-map
 * state, which RevertShot reapplies after resetting all models. SaveMainSceneShot and
 * RecoveryMainSceneShot keep one separate snapshot of the current model set. The baseline must be
 * set before SaveShot, because the comparison indexes the parallel lists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShotManager : MonoBehaviour
{
    public static ShotManager instance;
    long start_time;
    /// <summary>
    /// allmodels, pos, modss and mod are filled in parallel by UpdateStandardData, so index i
    /// refers to the same model in each.
    /// </summary>
    private List<GameObject> allmodels = new List<GameObject>();

    private List<Vector3> pos = new List<Vector3>();

    private List<Model> modss = new List<Model>();

    private List<modelmessage> mod = new List<modelmessage>();

    /// <summary>
    /// Scratch list rebuilt on each SaveShot with the transforms of changed models.
    /// </summary>
    private List<Transform> ms_trans = new List<Transform>();

    /// <summary>
    /// Comma-separated keys that SaveMainSceneShot could not find, such as A,B, with a trailing
    /// comma.
    /// </summary>
    public string error = "";

    private MainSceneShot SceneRecoveryallmark;
    void Awake()
    {
        instance = this;
    }
    public void SaveMainSceneShot()
    {
        List<modelData> saveDatas = new List<modelData>();
        error = "";
        // Only keys of the current model set that exist in allModelData and whose GameObject is
        // active are saved. Missing keys are appended to error instead.
        foreach (var md in ModelControll.instance.currentModelData)
        {//遍历当前选中模型
            if (ModelControll.instance.allModelData.ContainsKey(md.Key))
            {

                Model model = ModelControll.instance.allModelData[md.Key];
                if (model.gameObject.activeSelf)
                {
                    modelData saveData = default(modelData);
                    saveData.name = md.Key;

                    saveData.isselect = model.isSeleted;

                    saveData.isTrans = model.isTranslucent;

                    saveData.indexState = model.state_index;
                    saveDatas.Add(saveData);
                }
            }
            else
            {
                error = error + md.Key + ",";
            }
        }
        Debug.LogError("not founed " + error);
        // Overwrites the single stored main-scene snapshot, so only the latest call can be
        // recovered.
        SceneRecoveryallmark.mdatas = saveDatas;
        SceneRecoveryallmark.location_Params = GetModelPosition();
        SceneRecoveryallmark.right_layer = RightMenuUIcontroll.instance.GetRMState();
        SceneRecoveryallmark.selection = new List<Model>();
        SceneRecoveryallmark.selection.AddRange(ModelControll.instance.get_selection_list());
        SceneRecoveryallmark.mainSceneName = PublicData.instance.ydjpNoun;
        SceneRecoveryallmark.littleModels = CameraSynchronization.instance.GetLittleMapState();
    }
    public void RecoveryMainSceneShot()
    {
        // Hides every currently displayed model first so that only models in the saved list end up
        // visible.
        foreach (var md in ModelControll.instance.currentModelData)
        {
            Model model = null;
            ModelControll.instance.allModelData.TryGetValue(md.Key, out model);
            if (model == null)
            {
                Debug.LogError(md.Key + "  not find  when RecoveryMainShot"); continue;
            }
            if (model.isActive)
                model.BecomeHide();
        }
        ModelControll.instance.initModels.Clear();
        foreach (var item in SceneRecoveryallmark.mdatas)
        {
            Model model = ModelControll.instance.allModelData[item.name];
            ModelControll.instance.allModelData[item.name].state_index = item.indexState;
            model.BecomeDisplay();
            // Each model gets one appearance, with selection taking priority over translucency and
            // translucency over normal.
            if (item.isselect)
                model.BecomeHight();
            else if (item.isTrans)
            {
                model.BecomeTranslucent();
            }
            else
            {
                model.BecomeNormal();
            }

            // initModels is rebuilt from the saved list after being cleared above.
            ModelControll.instance.initModels.Add(model);
        }

        changeModelPosition(SceneRecoveryallmark.location_Params);

        RightMenuUIcontroll.instance.ReciveRMState(SceneRecoveryallmark.right_layer);

        ModelControll.instance.Recovery_selection_list(SceneRecoveryallmark.selection);//20200801 此处应该优先保障重复部位获得选中状态

        PublicData.instance.ydjpNoun = SceneRecoveryallmark.mainSceneName;
        // The noun must be restored before this call, since the current model set is read from its
        // submodelList.
        ModelControll.instance.GetCurrentModelData(PublicData.instance.ydjpNoun.submodelList);
        UIFunction.instance.rightMenuButton.SetActive(true);

        ModelControll.instance.RefrashRepeatRmList(PublicData.instance.ydjpNoun.rm_repeat);

        UIFunction.instance.leftMenuButton.SetActive(true);
        CameraSynchronization.instance.SetLittleMapState(true, SceneRecoveryallmark.littleModels);

        // Recording is switched back on once the scene is restored.
        RecordManager.instance.SetRecordManagerActive(true);

        ModelControll.instance.afterLoadedInChangeView = null;
    }
    public void UpdateStandardData(Model[] models)
    {
        // Keeps the existing baseline when a non-empty array has the same count as the stored one,
        // for example 40 models against 40 stored. An empty array or a different count clears all
        // lists and rebuilds them.
        if (models.Length != 0 && models.Length == allmodels.Count)
        {
            return;
        }
        allmodels.Clear();
        pos.Clear();
        modss.Clear();

        mod.Clear();
        ms_trans.Clear();

        for (int i = 0; i < models.Length; i++)
        {
            allmodels.Add(models[i].gameObject);
            pos.Add(models[i].transform.position);
            Model ms = models[i];
            modss.Add(ms);

            modelmessage ms_message;
            ms_message.isActive = ms.isActive;
            ms_message.isselect = ms.isSeleted;
            ms_message.isSignShow = ms.isSignShow;
            ms_message.isTrans = ms.isTranslucent;
            mod.Add(ms_message);
        }
    }
    public allMark SaveShot()
    {
        //遍历标准数据和当前数据
        int i = 0;
        allMark mark = new allMark();
        ms_trans.Clear();
        // A model is marked changed when any of the four flags differs from its baseline value.
        foreach (var item in allmodels)
        {
            Model ms = modss[i];
            if (mod[i].isActive != ms.isActive ||
                mod[i].isselect != ms.isSeleted ||
                mod[i].isSignShow != ms.isSignShow ||
                mod[i].isTrans != ms.isTranslucent)
            {
                ms_trans.Add(item.transform);
            }
            i++;
        }
        // Removes repeated names, keeping the first. For names A, B, A, the third entry's
        // FindIndex returns 0 rather than 2, so it is dropped, giving A, B.
        ms_trans = ms_trans.Where((x, index) => ms_trans.FindIndex(z => z.name == x.name) == index).ToList();
        modelData[] saveDatas = new modelData[ms_trans.Count];
        for (int j = 0; j < ms_trans.Count; j++)
        {
            // Stores the current flags, not the baseline ones, for each changed model.
            saveDatas[j].name = ms_trans[j].name;
            Model md = ms_trans[j].GetComponent<Model>();
            saveDatas[j].isActive = md.isActive;
            saveDatas[j].isselect = md.isSeleted;
            saveDatas[j].isSignShow = md.isSignShow;
            saveDatas[j].isTrans = md.isTranslucent;
        }
        mark.mdatas = saveDatas;
        mark.touch_Params = GetModelPosition();
        mark.right_layer = RightMenuUIcontroll.instance.GetRMState();
        mark.is_multi_Mode = ModelControll.instance.Multi_Selection;
        mark.noneName = PublicData.instance.ydjpNoun.nounNo;
        // Copies the selection into a new list so later changes to the live list do not alter the
        // mark.
        mark.selection = new List<Model>(ModelControll.instance.get_selection_list());
        mark.littleModels = CameraSynchronization.instance.GetLittleMapState();
        return mark;
    }
    /// <summary>
    /// 根据当前数据  回退到前一个状态
    /// </summary>
    /// <param name="allmark"></param>
    public void RevertShot(allMark allmark)
    {
        start_time = System.DateTime.Now.Ticks;
        // All models are reset before anything is reapplied, and changeModelState then applies
        // only the stored differences on top of that reset state.
        ModelControll.instance.ResetAllModels(true);
        RightMenuUIcontroll.instance.ReciveRMState(allmark.right_layer);

        ModelControll.instance.Recovery_selection_list(allmark.selection);//20200802优先保障导向于重复名称部位获得选中状态

        CameraSynchronization.instance.SetLittleMapState(true, allmark.littleModels);
        changeModelPosition(allmark.touch_Params);
        changeModelState(allmark.mdatas);
        // Prints elapsed time in seconds. Ticks are 100-nanosecond units, so 25,000,000 ticks
        // prints 2.5.
        Debug.Log("RevertShot complete" + ((DateTime.Now.Ticks - start_time) / 1e7f).ToString());
    }

    /// <summary>
    /// 模型旋转缩放坐标
    /// </summary>
    /// <returns></returns>
    public touch_params GetModelPosition()
    {
        // Stores the position, rotation and scale of the touch-moved object, the position and
        // rotation of the model parent, and only the main camera's position.
        return new touch_params()
        {
            axis_pos = PublicTools.Vector2vecotor(TouchCtrl.instance.mMoveObject.transform.position),
            axis_rot = PublicTools.Vector2vecotor(TouchCtrl.instance.mMoveObject.transform.eulerAngles),
            axis_scale = PublicTools.Vector2vecotor(TouchCtrl.instance.mMoveObject.transform.localScale),
            parent_pos = PublicTools.Vector2vecotor(LoadPrefab.instance.modelParent.transform.position),
            parent_rot = PublicTools.Vector2vecotor(LoadPrefab.instance.modelParent.transform.eulerAngles),
            cam_pos = PublicTools.Vector2vecotor(Camera.main.transform.position)
        };
    }
    /// <summary>
    /// 根据存储数据修改模型状态  模型回退到存储数据状态
    /// </summary>
    /// <param name="param"></param>
    public void changeModelPosition(touch_params param)
    {
        // Inverse of GetModelPosition: each stored value is converted back and written to the same
        // transform it was read from.
        TouchCtrl.instance.mMoveObject.transform.position = PublicTools.vector2Vecotor(param.axis_pos);//修改目标移动物体
        TouchCtrl.instance.mMoveObject.transform.eulerAngles = PublicTools.vector2Vecotor(param.axis_rot);
        TouchCtrl.instance.mMoveObject.transform.localScale = PublicTools.vector2Vecotor(param.axis_scale);

        LoadPrefab.instance.modelParent.transform.position = PublicTools.vector2Vecotor(param.parent_pos);
        LoadPrefab.instance.modelParent.transform.eulerAngles = PublicTools.vector2Vecotor(param.parent_rot);

        Camera.main.transform.position = PublicTools.vector2Vecotor(param.cam_pos);
    }
    public void changeModelState(modelData[] mdatas)
    {
        print("shot model count :"+mdatas.Length);
        print("shot models :"+JsonConvert.SerializeObject(mdatas));

        foreach (var mdata in mdatas)
        {
            // Looks the model up by GameObject name in the baseline list.
            GameObject target = allmodels.Find(go => go.name.Equals(mdata.name));
            if (!mdata.isActive)
            {
                target.GetComponent<Model>().BecomeHide();
            }
            else
            {
                target.GetComponent<Model>().BecomeDisplay();
            }
            if (mdata.isselect)
            {
                ModelControll.instance.IsChooseModelByNameSelect(mdata.name);
                ModelClickController.instance.SetModelInfo(target.GetComponent<Model>());
            }
            // Translucency is applied by choosing the model by name and then calling Fade.
            if (mdata.isTrans)
            {
                ModelControll.instance.IsChooseModelByNameSelect(mdata.name);
               ModelControll.instance.Fade();
            }
            // Choosing a model displays it: a model hidden while selected is hidden again.
            if (!mdata.isActive) target.GetComponent<Model>().BecomeHide();
        }
    }

}
/// <summary>
/// Plain container of transform values, converted by PublicTools into the vector3 type so they can
/// be stored in a mark.
/// </summary>
public class touch_params
{
    public vector3 parent_rot;
    public vector3 parent_pos;
    public vector3 axis_rot;
    public vector3 axis_pos;
    public vector3 axis_scale;
    public vector3 cam_pos;
}
