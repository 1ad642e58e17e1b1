using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Selects, shows and hides parts named by the search panel, the check tool and RN messages
/// (comma-separated names), and opens the single origin/insertion view (START_STOP sub-scene).
/// </summary>
public class ModelSearch : MonoBehaviour
{
    public static ModelSearch instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Selects the named parts (several at once as in multi-selection) and turns around the last.
    /// </summary>
    public void ModelSelectEvent(string names)
    {
        string[] list = names.Split(',');
        bool multi = ModelControll.instance.Multi_Selection;
        ModelControll.instance.CancleSelect();
        ModelControll.instance.Multi_Selection = multi || list.Length > 1;
        foreach (string name in list)
        {
            Model model = ModelControll.instance.ChooseModelByName(name.Trim());
            if (model != null)
            {
                ModelClickController.instance.SetModelInfo(model);
            }
        }
        ModelControll.instance.Multi_Selection = multi;
        CameraSynchronization.instance.RefrashLittleMap();
    }

    /// <summary>
    /// Shows only the named parts of the current scene.
    /// </summary>
    public void ModelSearchEvent(string names)
    {
        List<string> list = new List<string>(names.Split(','));
        foreach (Model model in ModelControll.instance.initModels)
        {
            if (!list.Contains(model.name))
            {
                model.BecomeHide();
            }
        }
        foreach (string name in list)
        {
            Model model;
            if (ModelControll.instance.allModelData.TryGetValue(name.Trim(), out model))
            {
                model.BecomeDisplay();
            }
        }
    }

    /// <summary>
    /// Hides the named parts.
    /// </summary>
    public void ModelHideEvent(string names)
    {
        foreach (string name in names.Split(','))
        {
            ModelControll.instance.hidemodel(name.Trim(), false);
        }
    }

    /// <summary>
    /// Enters the origin/insertion view of one muscle: JSON {names, camera_params, muscle} with
    /// comma-separated bone names and muscle parts; only these stay shown, the muscle highlighted.
    /// </summary>
    public void SingleQzd(string json)
    {
        JObject data = JObject.Parse(json);
        if (SceneManagement.instance.CurrentSubScene == null || SceneManagement.instance.CurrentSubScene.SceneType != SceneTYPE.START_STOP)
        {
            ModelControll.instance.SaveMainScene();
        }
        SceneManagement.instance.SetCurrentSubScene("startstop", SceneTYPE.START_STOP);
        ModelControll.instance.CancleSelect();
        List<string> names = new List<string>(data["names"].ToString().Split(','));
        List<string> muscle = new List<string>(data["muscle"].ToString().Split(','));
        foreach (Model model in ModelControll.instance.allModelData.Values)
        {
            if (muscle.Contains(model.name))
            {
                model.BecomeDisplay();
                model.BecomeHight();
            }
            else if (names.Contains(model.name))
            {
                model.BecomeDisplay();
                model.BecomeNormal();
            }
            else
            {
                model.BecomeHide();
            }
        }
        string cameraParams = data["camera_params"] == null ? "" : data["camera_params"].ToString();
        if (!string.IsNullOrEmpty(cameraParams))
        {
            CameraParamsOpera.instance.ChangeCamera(cameraParams);
        }
    }

    /// <summary>
    /// Leaves the origin/insertion view (either way in) back to the main scene SaveMainScene kept.
    /// </summary>
    public void ReSetSingleQzd()
    {
        SceneManagement.instance.ClearCurrentSubScene();
        GugeViewChange.instance.ctrlList[0].SetActive(false);
        ModelClickController.instance.SetClickActive(true);
        UIFunction.instance.button_brush_main.SetActive(true);
        ModelControll.instance.initMainCanvas();
        ModelControll.instance.BackToMainScene();
    }
}
