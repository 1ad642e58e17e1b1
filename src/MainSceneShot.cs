using System.Collections.Generic;
using DB_Classes;

/// <summary>
/// The main scene kept while a sub-scene is open, restored on the way back.
/// </summary>
public struct MainSceneShot
{
    public List<modelData> mdatas;
    public touch_params location_Params;
    public string right_layer;
    public List<Model> selection;
    public ydjp_noun mainSceneName;
    public List<string> littleModels;
}
