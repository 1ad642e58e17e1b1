using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Keeps the parts chosen in multi-selection (add/removeMutiChooseElements, by ModelName) so the
/// info panel can hide or fade all other parts of the scene, and brings those back afterwards.
/// </summary>
public class HideFadeController
{
    public static HideFadeController Instance = new HideFadeController();

    private List<string> keepNames = new List<string>();
    private List<Model> changedModels = new List<Model>();

    public void addOrRemoveModel(string msgName, JObject model)
    {
        string name = model["ModelName"].ToString();
        if (msgName == ReactMessage.SceneInnerMessage.addMutiChooseElements.ToString())
        {
            if (!keepNames.Contains(name)) keepNames.Add(name);
        }
        else
        {
            keepNames.Remove(name);
        }
    }

    public void HideOthers()
    {
        ResetOtherColor();
        foreach (Model model in OtherModels())
        {
            model.BecomeHide();
        }
    }

    public void FadeOthers()
    {
        ResetOtherColor();
        foreach (Model model in OtherModels())
        {
            model.BecomeTranslucent();
        }
    }

    /// <summary>
    /// Shows the hidden or faded parts as they were.
    /// </summary>
    public void ResetOtherColor()
    {
        foreach (Model model in changedModels)
        {
            model.BecomeDisplay();
            model.BecomeNormal();
        }
        changedModels.Clear();
    }

    public void Close()
    {
        ResetOtherColor();
        keepNames.Clear();
    }

    private List<Model> OtherModels()
    {
        foreach (Model model in ModelControll.instance.initModels)
        {
            if (model.isActive && !keepNames.Contains(model.name))
            {
                changedModels.Add(model);
            }
        }
        return changedModels;
    }
}
