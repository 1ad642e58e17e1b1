/*
 * Lets a checker step through the submodels of one category named in arr and report a problem with
 * any of them. onChangge loads that category's list through the DAO and resets the position. The
 * Up and Down arrow keys then move currIndexModel within the list, and each move shows the model
 * name and hands it to ModelSearch for selection. A remark panel collects a note, which
 * saveErrData stores locally and posts to the server against the current model name. Arrow keys
 * are ignored while that panel is open.
 */
using dao;
using dao.impl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.UI;

public class CheckModel : MonoBehaviour
{
    public GameObject smName;
    public GameObject RemarkBtn;
    public GameObject RemarkListBtn;
    public GameObject UpdateIndexBtn;
    public GameObject RemarkPanel;
    public bool RemarkPanelActive;
    /// <summary>
    /// Static and not set in this class; getLastIndex reads its ModelName field to jump to the
    /// matching entry.
    /// </summary>
    public static Newtonsoft.Json.Linq.JObject currModel;

    public GameObject Cancel;
    public GameObject Save;
    public GameObject Clear;


    public GameObject RemarkInput;

    public string reamrk;

    /// <summary>
    /// Index into arr of the category last loaded by onChangge.
    /// </summary>
    public int indexRight = 0;


    /**当前模型下标*/
    public int currIndexModel = 0;

    public int maxIndexModel = 0;

    public ResRelationDao RelationDao = new ResRelationDaoImpl();

    /// <summary>
    /// Rows from the DAO; each row's sm_name entry is the model name that is shown, copied and
    /// saved.
    /// </summary>
    List<Dictionary<string, object>> currList = new List<Dictionary<string, object>>();

    public String[] arr = { "骨骼", "骨连结", "肌肉", "动脉", "静脉", "神经", "呼吸", "消化", "淋巴", "泌尿", "内分泌", "皮肤" };

    // Start is called before the first frame update
    void Start()
    {
        init();
    }


    private void init()
    {

        // Loads the first category at startup; nothing is shown or selected until an arrow key is
        // pressed.
        onChangge(0);

        RemarkBtn.GetComponent<Button>().onClick.AddListener(() =>
          {
              RemarkPanelActive = true;
              RemarkPanel.SetActive(RemarkPanelActive);
          });

        Save.GetComponent<Button>().onClick.AddListener(() =>
        {
            saveErrData();
        }
    );

        Cancel.GetComponent<Button>().onClick.AddListener(() =>
        {
            RemarkPanelActive = false;
            RemarkPanel.SetActive(RemarkPanelActive);
        }
    );

        Clear.GetComponent<Button>().onClick.AddListener(() =>
        {
            clearInput();
        }
);
    }


    // Update 每帧都会调用一次
    void Update()
    {
        // Keeps the arrow keys from moving the model while the remark panel is open.
        if (!RemarkPanelActive)
        {
            InputListener();
        }

    }

    public void handerModel()
    {
        string text = currList[currIndexModel]["sm_name"].ToString();
        smName.GetComponent<Text>().text = text;

        ModelSearch.instance.ModelSelectEvent(text);

    }


    public void InputListener()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {

            // The bounds are 0 and maxIndexModel; for an empty list maxIndexModel is -1, so both
            // keys only show their toast.
            if (currIndexModel <= 0)
            {

                ToastManager.GetInstance().CreatToast("已经第一个模型了!");
            }
            else
            {

                currIndexModel -= 1;

                handerModel();
            }


        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {

            if (currIndexModel >= maxIndexModel)
            {

                ToastManager.GetInstance().CreatToast("已经是最后一个模型了!");

            }
            else
            {

                currIndexModel += 1;

                handerModel();

            }


        }
    }

    public void onChangge(int value)
    {
        indexRight = value;
        currIndexModel = 0;

        // Indexes arr directly, so a value outside 0 to 11 throws IndexOutOfRangeException.
        currList = RelationDao.getSubmodelList(arr[value]);

        // maxIndexModel holds the last index; with 5 models it is 4.
        maxIndexModel = currList.Count - 1;

    }


    /**
     * 保存错误数据
     */
    public void saveErrData()
    {
        // Stops with a toast when StringUtils.isNull reports the remark; otherwise the local save
        // happens before the server post.
        if (dao.utils.StringUtils.isNull(reamrk))
        {
            ToastManager.GetInstance().CreatToast("请输入备注!");
            return;
        }
        /**获取模型名称*/
        String sMName = currList[currIndexModel]["sm_name"].ToString();
        /***
         * 保存本地
         * */
        RelationDao.saveErrData(sMName, reamrk);


        /**提交服务端*/
        var ErrorData = new Dictionary<string, object>() {
            {"sm_name",sMName},
            {"remark",reamrk}
        };
        // The post body is the sm_name and remark pair as JSON; the remark panel is closed
        // afterwards whatever the server answers.
        JSONNode vJSONNode = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "/v1/app/xml/insertCheckError", JsonConvert.SerializeObject(ErrorData)));
        if (vJSONNode["code"] == 0)
        {

            ToastManager.GetInstance().CreatToast("服务端保存成功!!");

        }
        else
        {
            ToastManager.GetInstance().CreatToast("服务端保存失败!!");
        }

        RemarkPanelActive = false;
        RemarkPanel.SetActive(RemarkPanelActive);

    }


    public void copy()
    {

        String sMName = currList[currIndexModel]["sm_name"].ToString();
        Debug.Log("复制----" + sMName);

        // TextEditor serves only to put the name on the system clipboard through SelectAll and
        // Copy.
        if ("" != sMName)
        {
            TextEditor textEditor = new TextEditor
            {
                text = sMName
            };
            textEditor.SelectAll();
            textEditor.Copy();
            ToastManager.GetInstance().CreatToast("复制成功!");
        }


    }

    public void getLastIndex()
    {
        if (currModel != null)
        {
            Debug.Log("从-index-" + currModel["ModelName"].ToString() + "--开始");
            // The first exact name match wins; with no match currIndexModel stays as it was, and
            // the success toast appears either way. The new index is not displayed until an arrow
            // key calls handerModel.
            for (int i = 0; i < currList.Count; i++)
            {
                if (currList[i]["sm_name"].ToString().Equals(currModel["ModelName"].ToString()))
                {
                    currIndexModel = i;
                    break;
                }
            }

        }

        ToastManager.GetInstance().CreatToast("设置成功!");
    }




    public void OnChangeInput(InputField inputField)
    {
        // Copies the field's text into reamrk, which saveErrData checks and sends.
        reamrk = inputField.text;
    }

    public void clearInput()
    {
        reamrk = "";
        RemarkInput.GetComponent<InputField>().text = "";
    }
}
