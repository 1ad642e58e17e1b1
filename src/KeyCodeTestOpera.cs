/*
 * Provides test hooks for the viewer. TestBZJG looks up one ydjp_bzjg row by id in the local
 * database, wraps it in a JSON payload and opens it through GugeViewChange. TestAnim plays the
 * animation whose number is typed into the input field. Awake registers the static instance and
 * prefills that field.
 */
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
        // The repository is opened on the shared database path and closed as soon as the lookup
        // returns, before the payload is built.
        dbRepository.CreateDb(PublicData.instance.dbPath);
        var bzjg = dbRepository.SelectOne<ydjp_bzjg>(row =>
        {
            if (bzjgId == row.id)
            {
                Debug.Log("当前标志id==" + bzjgId);
                return true;
            }
            else
                return false;
        });
        dbRepository.Close();
        // When no row matches the id, str stays empty and no view is opened.
        if (bzjg != null)
        {
            if (bzjg.type == "BZ")
            {
                // The sub-model list holds a single entry built from the prefix and the row's
                // sm_name, so sm_name Heart gives {GXBZ_Heart:-1}. Rows of type BZ use the GXBZ_
                // prefix and open view 4.
                string subwl = "{" + "GXBZ_" + bzjg.sm_name + ":-1}";
                // Text fields go through JsonConvert.ToString, which adds the quotes and escapes
                // the content. Other fields are pasted between literal quotes, and camera_params
                // has its double quotes stripped so it cannot end the string early. The ydjp_noun
                // part is empty except for rm_list set to 1 and the sub-model list.
                str = "{\"ydjp_bzjg\":{\"id\":\"" + bzjg.id + "\",\"sm_name\":" + JsonConvert.ToString(bzjg.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(bzjg.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(bzjg.sm_en_name) + ",\"model_no\":\"" + bzjg.model_no + "\",\"r\":\"" + bzjg.r + "\"," +
                      "\"g\":\"" + bzjg.g + "\",\"b\":\"" + bzjg.b + "\",\"description\":" + JsonConvert.ToString(bzjg.description) + ",\"camera_params\":\"" + bzjg.camera_params.Replace("\"",string.Empty) + "\",\"high_r\":\"" + bzjg.high_r + "\",\"high_g\":\"" + bzjg.high_g + "\",\"high_b\":\"" + bzjg.high_b + "\",\"type\":\"" + bzjg.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + subwl + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
                GugeViewChange.instance.ChooseView(4, str);
            }
            else
            {
                // Every other type uses the GXJG_ prefix and opens view 3 with the same payload
                // layout.
                string subwl = "{" + "GXJG_" + bzjg.sm_name + ":-1}";
                str = "{\"ydjp_bzjg\":{\"id\":\"" + bzjg.id + "\",\"sm_name\":" + JsonConvert.ToString(bzjg.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(bzjg.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(bzjg.sm_en_name) + ",\"model_no\":\"" + bzjg.model_no + "\",\"r\":\"" + bzjg.r + "\"," +
                     "\"g\":\"" + bzjg.g + "\",\"b\":\"" + bzjg.b + "\",\"description\":" + JsonConvert.ToString(bzjg.description) + ",\"camera_params\":\"" + bzjg.camera_params.Replace("\"", string.Empty) + "\",\"high_r\":\"" + bzjg.high_r + "\",\"high_g\":\"" + bzjg.high_g + "\",\"high_b\":\"" + bzjg.high_b + "\",\"type\":\"" + bzjg.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + subwl + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
                GugeViewChange.instance.ChooseView(3, str);
            }
        }
    }


    public void TestAnim()
    {
        TimeLineController.instance.OpenAnim(amNoText.text);
    }
}
