using System;

namespace DB_Classes
{
    /// <summary>
    /// 名词表: one view (scene) of the models, entered by ModelControll.ChangeView(nounNo).
    /// submodelList is JSON of model name to state index; secondLoad "A,B:C" names the prefabs to load;
    /// rm_list, layer_list and rm_repeat are comma lists; rm_layerlist_list joins "(n,n)" with ':';
    /// sceneType is a SceneTYPE name.
    /// </summary>
    [Serializable]
    public class ydjp_noun
    {
        [SQLite4Unity3d.PrimaryKey]
        public string nounNo { get; set; }
        public string camera_params { get; set; }
        public string camParentRot { get; set; }
        public string camParentPos { get; set; }
        public string nounName { get; set; }
        public string rm_list { get; set; }
        public string layer_list { get; set; }
        public string rm_layerlist_list { get; set; }
        public string rm_repeat { get; set; }
        public string collection_b { get; set; }
        public string nounType { get; set; }
        public string submodelList { get; set; }
        public string cameraDistance { get; set; }
        public string secondLoad { get; set; }
        public string sceneType { get; set; }
    }
}
