using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// A scene snapshot: an undo record (RecordManager) and, as JSON, a bookmark's mark. mdatas holds the
/// models that differ from the standard state, noneName the nounNo of the scene.
/// </summary>
public class allMark
{
    public modelData[] mdatas;
    public touch_params touch_Params;
    public string right_layer;
    public bool is_multi_Mode;
    public string noneName;
    /// <summary>
    /// Live models, so kept out of the JSON: a mark read from a bookmark has an empty list, and
    /// RevertShot selects again the models mdatas flags isselect.
    /// </summary>
    [JsonIgnore]
    public List<Model> selection = new List<Model>();
    /// <summary>
    /// The lit regions of the mini-map (CameraSynchronization.GetLittleMapState).
    /// </summary>
    public List<string> littleModels;
}
