/*
 * Fills a panel with model entries from the relation DAO, grouped under title headers, and
 * rebuilds it when the user switches between the "models" and "structs" tabs. Awake wires the
 * buttons and loads "models". Each load first destroys the objects built by the previous load,
 * then creates new headers, containers and items. Clicking an item sends the change-submodel
 * message for its app_id and closes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using dao;
using dao.impl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;

public class ChangeViewController : BasePanel
{
    public static ChangeViewController Instance;
    /// <summary>
    /// Tint for the selected tab label; the Color converts implicitly to Color32, roughly (82, 186,
    /// 255).
    /// </summary>
    private Color32 colorSel =new Color(0.32f, 0.73f, 1f);
    private Color32 colorNol = Color.white;

    public ResRelationDao RelationDao = new ResRelationDaoImpl();

    public Transform listView;
    public GameObject FyNameTitle;
    public GameObject ModelList;
    public GameObject ChangeView_PC;
    public GameObject ModelItem;
    public Button Cancel;
    public Button Cancel2;
    public Button Moblib;
    public Button StructLib;

    /// <summary>
    /// Holds the objects InitData creates, so that clearList can destroy and empty them at the
    /// start of the next load.
    /// </summary>
    public List<GameObject>structList;
    public List<GameObject>mobLibList;

    private void Awake()
    {
        // The singleton is set before the buttons are wired and the first load starts.
        Instance = this;
        initBtn();
        StartCoroutine(InitData("models"));
    }
    
    

    public void initBtn()
    {
        Cancel.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel(); 
        });
        
        Cancel2.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel(); 
        });
            
        // Each tab click recolors both labels so only the clicked one shows colorSel, then reloads
        // that category.
        Moblib.onClick.AddListener(() =>
        {
            Moblib.transform.GetChild(0).GetComponent<Text>().color =colorSel;
            StructLib.transform.GetChild(0).GetComponent<Text>().color =colorNol;
            StartCoroutine(InitData("models"));
        });
            
        StructLib.onClick.AddListener(() =>
        {
            Moblib.transform.GetChild(0).GetComponent<Text>().color =colorNol;
            StructLib.transform.GetChild(0).GetComponent<Text>().color =colorSel;
            StartCoroutine(InitData("structs"));
        });

       
    }

    public override void OnEnter()
    {
        base.OnEnter();
       
    }

    public IEnumerator InitData(string type)
    {
        Debug.Log("type=="+type+",初始化模型!");
        // Both lists are cleared so content from either tab never mixes with the new content.
        clearList(mobLibList);
        clearList(structList);
            
        Dictionary<string, object> dic= RelationDao.GetModelLibList();
        // The entry for type must exist, or the indexer throws KeyNotFoundException; each
        // grouping's Key becomes a header and its elements become items.
        var list= dic[type] as IEnumerable<IGrouping<string, Dictionary<string, object>>>;
        // Yielding a plain object makes Unity resume the coroutine on the next frame, after the
        // objects destroyed above have been removed.
        yield return list;
        foreach (var dicItem in list)
        {
            var fyNameTitle=Instantiate(FyNameTitle,listView);
            fyNameTitle.GetComponentInChildren<Text>().text=dicItem.Key;
            fyNameTitle.SetActive(true);
            var modelList= Instantiate(ModelList,listView);
            modelList.SetActive(true);
            var modelData=dicItem.ToList();
            if(modelData!=null)
            {
                foreach (var model in modelData)
                {
                    var tempModel = GameObject.Instantiate(ModelItem, modelList.transform);
                    tempModel.GetComponentInChildren<Text>().text = model["model_name"].ToString();
                    // The icon loads asynchronously; the callback resets the tint to white so the
                    // sprite shows its own colors, and the rect spans the whole texture with a
                    // bottom-left pivot.
                    StartCoroutine(Zalmelio_DirFiles.DownloadImage(model["icon_url"].ToString(), (texture) =>
                    {
                        tempModel.transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        tempModel.transform.GetChild(0).GetComponent<Image>().sprite = Sprite.Create(texture,
                             new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                    }));
                    tempModel.SetActive(true);
                    // The lambda captures this iteration's model, so each button reports its own
                    // app_id.
                    tempModel.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // An app_id containing "PSJ" goes back from the sub-scene and restores the
                        // right menu once that back action runs; any other id hides the PC message
                        // panel and quits the current menu action.
                        if (model["app_id"].ToString().Contains("PSJ"))
                        {   
                            UIFunction_PC.instance.SetSubSceneBack();
                            UIFunction_PC.instance.SetBackActionImmediate(()=>{
                                UIFunction_PC.instance.SetRightmenuActive(true);
                            });
                        }
                        else
                        {
                            UIFunction_PC.instance.SetMessagePanelActive_PC(false, true);
                            MenuItemManager.Instance.QuitAction();
                        }
                        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.changeSubmodel,model["app_id"].ToString(), null);
                        UIManager.Instance.PopPanel(); 
                    });
                }
            }
            // The header and container are recorded so that the next InitData call destroys them.
            if (type == "structs")
            {
                structList.Add(modelList);
                structList.Add(fyNameTitle);
            }
            else if(type=="models")
            {
                structList.Add(modelList);
                structList.Add(fyNameTitle);
            }
        }
    }

    

    /// <summary>
    /// Null lists are ignored; otherwise every object is destroyed and the list is emptied so the
    /// next call does not destroy the same objects again.
    /// </summary>
    private void clearList(List<GameObject> tempList)
    {
        if (tempList != null)
        {
            foreach (var obj in tempList)
            {
                GameObject.Destroy(obj);
            }

            tempList.Clear();
        }
    }
}
