/*
 * Keyboard and method hooks for exercising other singletons by hand. Update maps keys to searches,
 * isolation, view switches, saving and restoring the right-menu state, and opening or closing
 * multi-choose. The public methods initialise models and menus and open or close an artery-nerve
 * scene. They also read whole tables from the database at PublicData's dbPath into lists and turn
 * a bone structure or sign row into a JSON payload for GugeViewChange.
 */
using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class TestADDprefab : MonoBehaviour
{
    public string a;
    public List<ydjp_bzjg> bzjgList;
    public List<ydjp_rgb> qzdList;
    public string id;//要载入的部件id
    public string mod_name;
    public int index = 0;

    public string LIST;

    public string type = "bzjg";
    public string bzjgstr = "";

    public string name;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
            ModelSearch.instance.SingleQzd(name);

        if (Input.GetKeyDown(KeyCode.I))
            UIFunction.instance.Iso();


        //Begin
        if (Input.GetKeyDown(KeyCode.M))
        {
            ModelControll.instance.ChangeView("PSJFB001", true, true, true, true, true);
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            ModelControll.instance.ChangeView("QUYU0000", true, true, true, true, true);
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            ModelControll.instance.ChangeView("YD0101047", true, true, true, true, true);
        }
        //End


        if (Input.GetKeyDown(KeyCode.G))
        {
            // G stores the right-menu state string in LIST, and R restores the state captured by
            // the last G.
            LIST = RightMenuUIcontroll.instance.GetRMState();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            RightMenuUIcontroll.instance.ReciveRMState(LIST) ;
        }


        if (Input.GetKeyDown(KeyCode.O))
        {
            UIFunction.instance.OpenMultiChoose(true);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            UIFunction.instance.OpenMultiChoose(false);
        }



    }
    public void testButtonInsiate()//测试模型初始化代码
    {
       
        // Models are initialised before a set is chosen from them. The menu is built last, after
        // group states are set.
        ModelControll.instance.InitAllModel();//初始化所有模型
        ModelControll.instance.GetCurrentModelData(ModelControll.instance.SetSceneType("YD0101047").submodelList);//选择展示模型
        ModelControll.instance.InitModelState();//初始化模型组状态

        RightMenuControll.instance.InitRightMenu();//初始化菜单UI
    }

    /// <summary>
    /// 验收动脉神经样板间方法
    /// </summary>
    public void testOpenArtery()
    {

        // This fixed payload names a highlighted model and a comma-separated list of models to
        // show, with empty camera parameters.
        string showInfo = "{\"highModelName\":\"QianXieJiaoJi_R\",\"modelList\": \"QianXieJiaoJi_R,Di5JingShenJing_L,Di6JingShenJing_L,Di7JingShenJing_L,HuanZhuiC1,ShuZhuiC2,JingZhuiC3,JingZhuiC4,JingZhuiC5,JingZhuiC6,JingZhuiC7,Di1LeiGu_R\",\"camera_params\": \"\"}";

        ArteryNerveCtrl.instance.OpenArteryNerveScene(showInfo,SceneTYPE.ARTERY_SUPPORT);
    }
    public void testCloseArtery()
    {
        ArteryNerveCtrl.instance.ExitArteryNerveScene();
    }


    //骨性结构和标志测试函数
    public void TestGXJGBZ()//测试取数据
    {
        // Resets the browse index and marks the bzjg list as current before reloading it.
        index = 0;

        type = "bzjg";
        DbRepository<ydjp_bzjg> dbbzjg = new DbRepository<ydjp_bzjg>();
        dbbzjg.CreateDb(PublicData.instance.dbPath);
        bzjgList.Clear();
        // The predicate accepts every row, so the list ends up holding the whole table.
        foreach (var item in dbbzjg.Select<ydjp_bzjg>(row => true))
        {
            bzjgList.Add(item);
        }
        Debug.LogError("骨性结构和标志数据初始化完毕，数量为==" + bzjgList.Count);
    }

    public void TestGGQZD()//测试取数据
    {
        index = 0;

        type = "qzd";
        DbRepository<ydjp_rgb> dbqzd = new DbRepository<ydjp_rgb>();
        dbqzd.CreateDb(PublicData.instance.dbPath);
        qzdList.Clear();
        foreach (var item in dbqzd.Select<ydjp_rgb>(row => true))
        {
            qzdList.Add(item);
        }
    }

    public void LoadjgbzModel(ydjp_bzjg bzjg)//载入骨性结构和标志
    {
        id = bzjg.id + "";
        // Type BZ opens level 4 and type JG opens level 3. Rows of any other type do nothing.
        if (bzjg.type.Equals("BZ"))
        {
            // This builds the sub-model entry for the row. For example, sm_name Foo gives
            // {GXBZ_Foo:-1}.
            string json = "{GXBZ_" + bzjg.sm_name + ":-1}";
            // Text fields go through JsonConvert.ToString, which quotes and escapes them. The id,
            // model number, colours and type are inserted raw between quotes. The noun part is
            // empty apart from rm_list and submodelList.
            bzjgstr = "{\"ydjp_bzjg\":{\"id\":\"" + bzjg.id + "\",\"sm_name\":" + JsonConvert.ToString(bzjg.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(bzjg.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(bzjg.sm_en_name) + ",\"model_no\":\"" + bzjg.model_no + "\",\"r\":\"" + bzjg.r + "\",\"g\":\"" + bzjg.g + "\",\"b\":\"" + bzjg.b + "\",\"description\":" + JsonConvert.ToString(bzjg.description) + ",\"camera_params\":" + JsonConvert.ToString(bzjg.camera_params) + ",\"high_r\":\"" + bzjg.high_r + "\",\"high_g\":\"" + bzjg.high_g + "\",\"high_b\":\"" + bzjg.high_b + "\",\"type\":\"" + bzjg.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + json+"\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
            GugeViewChange.instance.ChooseView(4, bzjgstr);
        }
        if (bzjg.type.Equals("JG"))
        {
            string json = "{GXJG_" + bzjg.sm_name + ":-1}";
            bzjgstr = "{\"ydjp_bzjg\":{\"id\":\"" + bzjg.id + "\",\"sm_name\":" + JsonConvert.ToString(bzjg.sm_name) + ",\"sm_ch_name\":" + JsonConvert.ToString(bzjg.sm_ch_name) + ",\"sm_en_name\":" + JsonConvert.ToString(bzjg.sm_en_name) + ",\"model_no\":\"" + bzjg.model_no + "\",\"r\":\"" + bzjg.r + "\",\"g\":\"" + bzjg.g + "\",\"b\":\"" + bzjg.b + "\",\"description\":" + JsonConvert.ToString(bzjg.description) + ",\"camera_params\":" + JsonConvert.ToString(bzjg.camera_params) + ",\"high_r\":\"" + bzjg.high_r + "\",\"high_g\":\"" + bzjg.high_g + "\",\"high_b\":\"" + bzjg.high_b + "\",\"type\":\"" + bzjg.type + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"1\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + json + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
            GugeViewChange.instance.ChooseView(3, bzjgstr);
        }
    }
    public void LoadqzdModel(ydjp_rgb qzd)//载入区组释义
    {
    }

    public void UpdateJGBZcameraParams(ydjp_bzjg bzjg)//更新骨骼标志
    {
        DbRepository<ydjp_rgb> dbqzd = new DbRepository<ydjp_rgb>();
        dbqzd.CreateDb(PublicData.instance.dbPath);
    }

    public void UpdateQZDcameraParams(ydjp_rgb qzd)//更新区组释义
    {
        DbRepository<ydjp_rgb> dbqzd = new DbRepository<ydjp_rgb>();
        dbqzd.CreateDb(PublicData.instance.dbPath);
    }
}
