using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

public class KeyCodeTestOpera : MonoBehaviour
{
    public static KeyCodeTestOpera instance;
    public string shituNO;
    public string amNo;
    public InputField amNoText;

    private void Awake()
    {
        instance = this;
        amNoText.text = "DA0100001";
    }
    void Update()
    {
    }
    public void TestBZJG(int bzjgId)
    {
        string str = "";
        DbRepository<ydjp_bzjg> dbRepository = new DbRepository<ydjp_bzjg>();
        dbRepository.CreateDb(PublicData.instance.dbPath);
        var tempOne = dbRepository.SelectOne<ydjp_bzjg>(temp =>
        {
            if (bzjgId == temp.id)
            {
                Debug.Log("当前标志id==" + bzjgId);
                return true;
            }
            else
                return false;
        });
        dbRepository.Close();
        if (tempOne != null)
        {
            if (tempOne.type == "BZ")
            {
                string subwl = "{" + "GXBZ_" + tempOne.sm_name + ":-1}";
                str = "{\"ydjp_bzjg\":{\"id\":\"" + tempOne.id + "\",\"sm_name\":" + JsonConvert.ToString(tempOne.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(tempOne.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(tempOne.sm_en_name) + ",\"model_no\":\"" + tempOne.model_no + "\",\"r\":\"" + tempOne.r + "\"," +
                      "\"g\":\"" + tempOne.g + "\",\"b\":\"" + tempOne.b + "\",\"description\":" + JsonConvert.ToString(tempOne.description) + ",\"camera_params\":\"" + tempOne.camera_params.Replace("\"",string.Empty) + "\",\"high_r\":\"" + tempOne.high_r + "\",\"high_g\":\"" + tempOne.high_g + "\",\"high_b\":\"" + tempOne.high_b + "\",\"type\":\"" + tempOne.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + subwl + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
                GugeViewChange.instance.ChooseView(4, str);
            }
            else
            {
                string subwl = "{" + "GXJG_" + tempOne.sm_name + ":-1}";
                str = "{\"ydjp_bzjg\":{\"id\":\"" + tempOne.id + "\",\"sm_name\":" + JsonConvert.ToString(tempOne.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(tempOne.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(tempOne.sm_en_name) + ",\"model_no\":\"" + tempOne.model_no + "\",\"r\":\"" + tempOne.r + "\"," +
                     "\"g\":\"" + tempOne.g + "\",\"b\":\"" + tempOne.b + "\",\"description\":" + JsonConvert.ToString(tempOne.description) + ",\"camera_params\":\"" + tempOne.camera_params.Replace("\"", string.Empty) + "\",\"high_r\":\"" + tempOne.high_r + "\",\"high_g\":\"" + tempOne.high_g + "\",\"high_b\":\"" + tempOne.high_b + "\",\"type\":\"" + tempOne.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + subwl + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
                GugeViewChange.instance.ChooseView(3, str);
            }
        }
    }


    public void TestAnim()
    {
        TimeLineController.instance.OpenAnim(amNoText.text);
    }
}
