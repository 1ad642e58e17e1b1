/*
 * Model search panel. Each input change rebuilds the result list from RelationDao.LikeSubmodel
 * using the typed text. Clicking a row closes the panel and passes that row's sm_name to
 * ModelSearch, while both cancel buttons just close the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchModelController : BasePanel
{

    public Transform listView;
    public List<GameObject> listContent;
    public GameObject modelItem;

    public dao.ResRelationDao RelationDao = new dao.impl.ResRelationDaoImpl();

    public GameObject SearchPanel_PC;
    public Button Cancel;
    public Button Cancel2;

    void Awake()
    {
        Cancel.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel();
        });
        Cancel2.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel();
        });

    }

    public void OnChangeInput(InputField inputField)
    {
       

        // Times only the destruction of the old rows and logs how long it took.
        DateTime startDate = DateTime.Now;
        foreach (GameObject item in listContent)
        {
            GameObject.Destroy(item);
        }
        listContent.Clear();
        DateTime stopDate = DateTime.Now;
        Debug.LogError("时间:" + (stopDate - startDate));
        var listRelations = RelationDao.LikeSubmodel(inputField.text);

        foreach (var model in listRelations)
        {
            GameObject listItem = GameObject.Instantiate(modelItem, listView);
            listItem.GetComponentInChildren<Text>().text = model["sm_ch_name"].ToString();
            listItem.SetActive(true);
            // Each lambda captures its own model from the loop, so a click reports the name of the
            // row that was clicked.
            listItem.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                ClickItem(model["sm_name"].ToString());
            });

            listContent.Add(listItem);
        }
    }

    void ClickItem(string modelName)
    {
        UIManager.Instance.PopPanel();
        ModelSearch.instance.ModelSelectEvent(modelName);
    }
}
