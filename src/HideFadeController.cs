/*
 * Keeps a list of part names for multi-selection. An add message puts the model's name in once,
 * any other message name takes it out, and Close empties the list.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Keeps the parts chosen in multi-selection (add/removeMutiChooseElements, by ModelName).
/// </summary>
public class HideFadeController
{
    public static HideFadeController Instance = new HideFadeController();

    private List<string> keepNames = new List<string>();

    public void addOrRemoveModel(string msgName, JObject model)
    {
        string name = model["ModelName"].ToString();
        if (msgName == ReactMessage.SceneInnerMessage.addMutiChooseElements.ToString())
        {
            // The Contains check keeps each name at most once, so a single Remove always takes it
            // out completely.
            if (!keepNames.Contains(name)) keepNames.Add(name);
        }
        else
        {
            keepNames.Remove(name);
        }
    }

    public void ResetOtherColor()
    {
    }

    public void Close()
    {
        keepNames.Clear();
    }
}
