/*
 * Loads right-menu layer data from the database into the RightMenuData array, then builds the
 * right-menu buttons from the current noun's menu and layer lists, and shows or hides models one
 * layer at a time. StartLoadRightMenu must run before InitRightMenu, because InitRightMenu reads
 * the rmData keys that the load fills. Other scripts reach this component through the static
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Repository;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RightMenuControll : MonoBehaviour
{
    public RightMenuUIcontroll RightMenuUIcontroll;
    public RightMenuData[] RightMenuData;
    public Dictionary<string, GameObject> rightButtonDataList = new Dictionary<string, GameObject>();       //右按钮数据
    public static RightMenuControll instance;

    public bool ispublicH;//是否水平启动的
    private void Awake()
    {
        // Only the first Awake sets the instance; later copies leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // On PC no React Native host sends IsLandSpace, which loads the layers: load them at the start.
        if (MainRoot.Instance.mainConfig == MainConfig.MasterPC) StartLoadRightMenu(false);
    }

    public void StartLoadRightMenu(bool isH)
    {
        ispublicH = isH;
        if (isH)
        {
            ScreenChange.instance.SetHorzontal();
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }        
        DbRepository<DB_Classes.ydjp_RightMenuData> db = new DbRepository<DB_Classes.ydjp_RightMenuData>();
        db.CreateDb(PublicData.instance.dbPath);
        // Each row's rm_id is used as an index into RightMenuData, so every id must be below the
        // array length.
        IEnumerable<DB_Classes.ydjp_RightMenuData> rightMenuData = db.Select<DB_Classes.ydjp_RightMenuData>(tmp => tmp.rm_id >= 0);
        // The check looks only at the first entry. A second load would call Add again with the
        // same layer_no keys, and Dictionary.Add throws on a duplicate key.
        if(RightMenuData.Length != 0 && RightMenuData[0].rmData.Count > 0)
        {
            Debug.Log("rightmenu repeat init data,,back");
            db.Close();
            return;
        }
        foreach (var item in rightMenuData)
        {
            // layerNO counts rows per menu; for example, three rows with rm_id 2 raise
            // RightMenuData[2].layerNO by 3.
            RightMenuData[item.rm_id].layerNO++;
            RightMenuData[item.rm_id].rmData.Add(item.layer_no, item.model_list);
        }
        db.Close();
    }

    public void InitRightMenu()
    {
        string[] rm_list_list = PublicData.instance.ydjpNoun.rm_list.Split(',');
        // With no layer list, every listed menu gets all its layers in ascending key order, so
        // keys 3,1,2 become 1,2,3.
        if (string.IsNullOrEmpty(PublicData.instance.ydjpNoun.layer_list))
        {
            RightMenuUIcontroll.DisabelALLButton();
            for (int i = 0; i < rm_list_list.Length; i++)
            {
                RightMenuData data = RightMenuUIcontroll.rightButtonParentList[int.Parse(rm_list_list[i])].RightMenuData;
                data.nowLayerDataList = data.rmData.Keys.OrderBy(k => k).ToList();
                RightMenuUIcontroll.InitRMUI(rm_list_list[i],true);
            }            
            RightMenuUIcontroll.InitControllBtn();
            global::RightMenuUIcontroll.instance.CloseALLRightMenuChildren();
        }
        else
        {
            string[] layer_list_list = PublicData.instance.ydjpNoun.layer_list.Split(',');
            // The j-th entries of rm_list, layer_list and this colon-separated list belong
            // together, so all three need the same length.
            string[] rm_layerlist_list = PublicData.instance.ydjpNoun.rm_layerlist_list.Split(':');
            RightMenuUIcontroll.DisabelALLButton();
            // Index 0 is skipped. Menus not named in rm_list are initialised as disabled.
            for (int i = 1; i < global::RightMenuUIcontroll.instance.rightButtonParentList.Length; i++)
            {
                var found = false;
                for (int j = 0; j < rm_list_list.Length; j++)
                {
                    if (rm_list_list[j] == i.ToString())
                    {
                        RightMenuUIcontroll.InitRMUI(rm_list_list[j], layer_list_list[j], rm_layerlist_list[j]);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    RightMenuUIcontroll.InitRMUI(i.ToString(), false);
                }
            }        
            global::RightMenuUIcontroll.instance.CloseALLRightMenuChildren();
        }        
        FindAllNowLayerInSubmodel(ModelControll.instance.currentModelData);
    }

    

    public void ModelAdd(RightMenuData rightMenuData)
    {
        // For example, with nowLayerDataList [1,2,3] and nowLayerNo 2, the models of layer key 2
        // are shown.
        string[] nameList = rightMenuData.rmData[rightMenuData.nowLayerDataList[rightMenuData.nowLayerNo - 1]].Split(',');//通过最后一层的位置加1作为下一级层
        ModelControll.instance.ChangeModelShowStateByName(nameList, true);
        PublicTools.SetFrame(false);
    }

    public void ModelReduce(RightMenuData rightMenuData)
    {
        // Here nowLayerNo is used directly as the index, so with nowLayerNo 2 the models of layer
        // key 3 are hidden.
        string[] nameList = rightMenuData.rmData[rightMenuData.nowLayerDataList[rightMenuData.nowLayerNo]].Split(',');//通过最后一层的位置不加1作为下一级层
        ModelControll.instance.ChangeModelShowStateByName(nameList, false);
        ModelControll.instance.CheckorphanListState();
        PublicTools.SetFrame(false);
    }

    public void FindAllNowLayerInSubmodel(Dictionary<string, float> currentModelData)
    {
    }
    /// <summary>
    /// Reverse changes the caller's list in place. The method returns the original last element, so
    /// [1,2,5] gives 5. An empty list throws.
    /// </summary>
    public int FindMaxLayerInList(List<int> keys)
    {
        keys.Reverse();
        return keys[0];
    }
}
