/*
 * Builds the tab menu for the chosen model from grouped rows that
 * `PublicData.instance.PC_QueryData` returns. Each group's type picks a handler, which either
 * returns a content panel shown while the tab is chosen or hooks the tab button to a scene request
 * through `UnityMessageManager`. Each MenuItemUI calls back into `RefashMenuItemList` to keep
 * exactly one chosen tab. Sub-scene replies reselect the first tab through `SetMenuItemList`.
 * Video tabs play from a local cache folder or download into it, and flags let Update show and
 * hide the progress panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dao.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UI.PC;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;

public class MenuItemManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance; MenuItemUI calls back through it.
    /// </summary>
    public static MenuItemManager Instance;
    public RectTransform MenuContentTrans;
    public GameObject MenuItemPrefab;
    /// <summary>
    /// Holds one tab per group in creation order, and index 0 is the tab that `SetMenuItemList(0)`
    /// reselects.
    /// </summary>
    private List<MenuItemUI> MenuItemList = new List<MenuItemUI>();
    /// <summary>
    /// Holds only the panels instantiated here, so a rebuild can destroy them. The shared
    /// MessageContentPrefab used by text tabs is never added, so it survives rebuilds.
    /// </summary>
    private List<GameObject> ContentList = new List<GameObject>();
    public Transform ButtonMenuListTrans;
    public GameObject ButtonMenuContentPrefab;
    public GameObject MessageContentPrefab;
    public Transform ButtonMenuItemListTrans;
    public GameObject ButtonMenuItemPrefab;
    public GameObject SimpleContent;
    public Text Chinese;
    public Text English;
    public Text ContentText;
    public ShowProgress VideoPanelProgress;
    public AnimationMenuItemManager animationMenuItemManager;
    public string model_name;
    public JObject message_data;
    private HttpDownLoad httpDownload;
    /// <summary>
    /// `startDownload` and `CloseDownLoad` are one-shot requests that Update consumes.
    /// `AbortDownLoad` tells the pending completion callback to skip playback.
    /// </summary>
    private bool startDownload;
    private bool CloseDownLoad;
    private bool AbortDownLoad;
    public AVProVideoPlayerController AvProVideoPlayerController;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Rebuilds every tab for a model description that carries ModelName, Chinese and English. Old
    /// tabs and panels are destroyed first, then one tab is created per query group.
    /// </summary>
    public void CreateMenuItems(JObject _message_data)
    {
        if(HideFadeController.Instance!=null){
            HideFadeController.Instance.ResetOtherColor();
        }
        // A call whose ModelName token equals the current one returns here and keeps the existing
        // tabs and listeners. The fade reset above still runs on such a call.
        if (message_data != null && message_data["ModelName"].Equals(_message_data["ModelName"])) return;
        message_data = _message_data;
        model_name = message_data["ModelName"].ToString();
        Chinese.text = message_data["Chinese"].ToString();
        English.text = message_data["English"].ToString();
        var menuGroups = PublicData.instance.PC_QueryData(model_name);
        // Hides the chosen tab's panel before the tabs go. A text tab's panel is the shared
        // MessageContentPrefab, which is not destroyed and would otherwise stay visible.
        SetCurrentMenuContentActive(false);
        foreach (MenuItemUI menuItemUi in MenuItemList)
        {
            Destroy(menuItemUi.gameObject);
        }
        MenuItemList.Clear();

        foreach (GameObject content in ContentList)
        {
            Destroy(content);
        }
        ContentList.Clear();

        
        
        // Each group becomes one tab. Its first row supplies the type and tab data, while
        // videoList and animation tabs make a button from every row of the group.
        foreach (var grouping in menuGroups)
        {
            Dictionary<string, object> _data = grouping.First();
            
            MenuItemUI itemUI = Instantiate(MenuItemPrefab, MenuContentTrans).GetComponent<MenuItemUI>();
            MenuItemData itemData = new MenuItemData(_data);
            
            GameObject ContentPanel = null;
            
            // SSP, video, gongxue and zhipei return no panel and act through listeners on the tab
            // button. Types not listed give a tab that only changes its chosen look.
            switch (_data["type"].ToString())
            {
                case "text":
                    ContentPanel = SetTextContent(_data["content"].ToString(), itemUI);
                    break;
                case "SSP":
                    SetSSPContent(_data["content"] as Dictionary<string,object>, itemUI);
                    break;
                case "NBZ":
                    ContentPanel = SetNBZContent(_data["content"] as List<Dictionary<string, object>>);
                    break;
                case "NJG":
                    ContentPanel = SetNJGContent(_data["content"] as List<Dictionary<string, object>>);
                    break;
                case "video":
                    SetVideoContent(_data, itemUI);
                    break;
                case "videoList":
                    ContentPanel = SetVideoListContent(grouping.ToList());
                    break;
                case "gongxue":
                    SetGongxueContent(_data, itemUI);
                    break;
                case "zhipei":
                    SetZhipeiContent(_data, itemUI);
                    break;
                case "animation":
                    ContentPanel = SetAnimationContent(grouping.ToList());
                    break;
            }

            // Panels start hidden, and `RefashMenuItemList` shows the one for the chosen tab.
            if (ContentPanel != null) ContentPanel.SetActive(false);
            itemUI.ContentPanel = ContentPanel;
            itemUI.gameObject.SetActive(true);
            // ContentPanel is assigned first because InitData may select a text tab at once
            // through `RefashMenuItemList`. The tab joins MenuItemList only afterwards, so that
            // call deselects only earlier tabs.
            itemUI.InitData(itemData,RefashMenuItemList);
            MenuItemList.Add(itemUI);
            
        }

        // Registers QuitAction as the back action for the page once the menu is built.
        UIFunction_PC.instance.SetBackAction(QuitAction);
    }

    /// <summary>
    /// Touches only tabs flagged isChoosed, so passing true shows the panel again without changing
    /// which tab is chosen.
    /// </summary>
    public void SetCurrentMenuContentActive(bool active)
    {
        foreach (MenuItemUI itemUi in MenuItemList)
        {
            if (itemUi.isChoosed && itemUi.ContentPanel != null)
                itemUi.ContentPanel.SetActive(active);
        }
    }

    /// <summary>
    /// Writes the text into the first Text under SimpleContent and shows it; QuitAction hides it
    /// again.
    /// </summary>
    public void SetMessage(string _message_data){
        SimpleContent.GetComponentInChildren<Text>().text = _message_data;
        SimpleContent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The index must fall within MenuItemList. Index 0 also moves the tab list back to its origin
    /// before reselecting.
    /// </summary>
    void SetMenuItemList(int index){

        if(index == 0){
            MenuContentTrans.localPosition = Vector3.zero;
        }
        RefashMenuItemList(MenuItemList[index]);
    }

    /// <summary>
    /// Makes `select` the only chosen tab. Every other tab hides its panel and shows its unselected
    /// sprite, while `select` shows its selected sprite and its panel. SetSprite is then broadcast
    /// to the components under that panel.
    /// </summary>
    public void RefashMenuItemList(MenuItemUI select)
    {
        MenuItemList.ForEach(item =>
        {
            if (select != item)
            {
                if (item.ContentPanel != null)
                    item.ContentPanel.SetActive(false);
                item.ResetSprite();
            }
            else
            {
                select.EnableSprite();
            }
        });
        if (select.ContentPanel != null)
        {
            select.ContentPanel.SetActive(true);
            select.ContentPanel.BroadcastMessage("SetSprite");
        }

    }

    #region override 
    GameObject SetTextContent(string str,MenuItemUI itemUI)
    {
        // Written at creation too, so with several text tabs the label shows the last one created
        // until a text tab is clicked.
        ContentText.text = str;
        // Text tabs share the panel, so each shows its own text when chosen.
        itemUI.menuBtn.onClick.AddListener(() => ContentText.text = str);
        // Returns the shared prefab object itself rather than an instance.
        return MessageContentPrefab;
    }
    
    /// <summary>
    /// Creates a button grid with one button per row. A click turns loading on and sends chooseGXBZ
    /// with JSON built for that row. The reply sets the sub-scene back action.
    /// </summary>
    GameObject SetNBZContent(List<Dictionary<string,object>> _data)
    {
        GameObject go = Instantiate(ButtonMenuContentPrefab, ButtonMenuListTrans);
        ContentList.Add(go);
        Transform ButtonTrans = go.transform.GetComponentInChildren<GridLayoutGroup>().transform;
        foreach (Dictionary<string,object> item in _data)
        {
            ButtonMenuItemUI itemUI = Instantiate(ButtonMenuItemPrefab, ButtonTrans).GetComponent<ButtonMenuItemUI>();
            ButtonMenuItemData itemData = new ButtonMenuItemData(item);
            itemUI.gameObject.SetActive(true);
			// The JSON is built by hand. sm_ch_name, sm_en_name and description go through
			// `JsonConvert.ToString`, which adds quotes and escapes. camera_params has its double
			// quotes removed so it fits in a quoted value, and other fields go in as is. In
			// ydjp_noun only rm_list "1" and submodelList vary; for example, sm_name "M1" gives
			// "{GXBZ_M1:-1}".
			string bzjgstr = "{\"ydjp_bzjg\":{\"id\":\"" + item["id"] + "\",\"sm_name\":\"" + item["sm_name"] + "\",\"sm_ch_name\":" + JsonConvert.ToString(item["sm_ch_name"].ToString()) + ",\"sm_en_name\":" + JsonConvert.ToString(item["sm_en_name"].ToString()) + ",\"model_no\":\"" + item["model_no"] + "\",\"r\":\"" + item["r"] + "\",\"g\":\"" + item["g"] + "\",\"b\":\"" + item["b"] + "\",\"description\":" + JsonConvert.ToString(item["description"].ToString()) + ",\"camera_params\":\"" + item["camera_params"].ToString().Replace("\"", string.Empty) + "\",\"high_r\":\"" + item["high_r"] + "\",\"high_g\":\"" + item["high_g"] + "\",\"high_b\":\"" + item["high_b"] + "\",\"type\":\"" + item["type"] + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"" + 1 + "\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + "{GXBZ_" + item["sm_name"] + ":-1}" + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
			itemUI.InitData(itemData, () => {
				UIFunction_PC.instance.SetLoading(true);
                UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.chooseGXBZ,bzjgstr,()=>{
                    UIFunction_PC.instance.SetSubSceneBack();
                });
                });
        }
        return  go;
    }


    /// <summary>
    /// Works like SetNBZContent, but uses the GXJG_ prefix in submodelList and sends chooseGXJG.
    /// </summary>
    GameObject SetNJGContent(List<Dictionary<string,object>> _data)
    {
        GameObject go = Instantiate(ButtonMenuContentPrefab, ButtonMenuListTrans);
        ContentList.Add(go);
        Transform ButtonTrans = go.transform.GetComponentInChildren<GridLayoutGroup>().transform;
        foreach (Dictionary<string,object> item in _data)
        {
            ButtonMenuItemUI uItem = Instantiate(ButtonMenuItemPrefab, ButtonTrans).GetComponent<ButtonMenuItemUI>();
            ButtonMenuItemData itemData = new ButtonMenuItemData(item);
            uItem.gameObject.SetActive(true);
			string bzjgstr = "{\"ydjp_bzjg\":{\"id\":\"" + item["id"] + "\",\"sm_name\":\"" + item["sm_name"] + "\",\"sm_ch_name\":" + JsonConvert.ToString(item["sm_ch_name"].ToString()) + ",\"sm_en_name\":" + JsonConvert.ToString(item["sm_en_name"].ToString()) + ",\"model_no\":\"" + item["model_no"] + "\",\"r\":\"" + item["r"] + "\",\"g\":\"" + item["g"] + "\",\"b\":\"" + item["b"] + "\",\"description\":" + JsonConvert.ToString(item["description"].ToString()) + ",\"camera_params\":\"" + item["camera_params"].ToString().Replace("\"", string.Empty) + "\",\"high_r\":\"" + item["high_r"] + "\",\"high_g\":\"" + item["high_g"] + "\",\"high_b\":\"" + item["high_b"] + "\",\"type\":\"" + item["type"] + "\"},\"ydjp_noun\":{\"nounNo\":\"\",\"camera_params\":\"\",\"camParentRot\":\"\",\"camParentPos\":\"\",\"nounName\":\"\",\"rm_list\":\"" + 1 + "\",\"layer_list\":\"\",\"collection_b\":\"\",\"nounType\":\"\",\"submodelList\":\"" + "{GXJG_" + item["sm_name"] + ":-1}" + "\",\"cameraDistance\":\"\",\"secondLoad\":\"\",\"sceneType\":\"\"}}";
			uItem.InitData(itemData, () => {
				UIFunction_PC.instance.SetLoading(true);
                UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.chooseGXJG,bzjgstr,()=>{
                    UIFunction_PC.instance.SetSubSceneBack();
                });
            });
        }
        return go;
    }

    /// <summary>
    /// Loading turns on in the click handler, before the coroutine's first frame.
    /// </summary>
    void SetSSPContent(Dictionary<string ,object> _data,MenuItemUI itemUI)
    {
        itemUI.menuBtn.onClick.AddListener(() =>
        {
            UIFunction_PC.instance.SetLoading(true);
            StartCoroutine(SetSSP(_data,itemUI));
        });
    }
    System.Collections.IEnumerator SetSSP(Dictionary<string ,object> _data,MenuItemUI itemUI)
    {
        // Defers the rest to the next frame, after the click handler has turned loading on.
        yield return null;
        
        // Blocks the message panel for the sub-scene; QuitAction lifts the block.
        UIFunction_PC.instance.IsForbidMessagePanel_PC(true);
        string str = "";
        // Non-empty start and stop models are appended with commas. For example, load list "A,B",
        // start "C" and empty stop give "A,B,C".
        str += _data["load_model_list"].ToString();
        if ("" != _data["start_model"].ToString())
        {
            str += "," + _data["start_model"];
        }

        if ("" != _data["stop_model"].ToString())

        {
            str += "," + _data["stop_model"];
        }
		JObject obj = new JObject();
		obj["names"] = str;
		obj["camera_params"] = _data["camera_params"].ToString();
		// getMuscle widens mod_name to the whole comma list that contains it.
		obj["muscle"] = getMuscle(_data["mod_name"].ToString());
		// Two rich-text lines for start and stop descriptions. When `StringUtils.isNull` holds for
		// stop_desc, a fixed fallback word is shown.
		string msg = string.Format("<size=50><color=#00FFFF>起点</color></size>：{0}\r\n<size=50><color=#00FFFF>止点</color></size>：{1}", _data["start_desc"], StringUtils.isNull(_data["stop_desc"]) ? "无" : _data["stop_desc"]);
		SetMessage(msg);
		// After the scene replies, the back action is set and the first tab is chosen again.
		UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.chooseQZD_V2,Newtonsoft.Json.JsonConvert.SerializeObject(obj),()=>{
            UIFunction_PC.instance.SetSubSceneBack();
            SetMenuItemList(0);
        });
    }

    /// <summary>
    /// Each click passes the row's content URL to DownLoadVideo, which plays a cached file or
    /// downloads it first.
    /// </summary>
    void SetVideoContent(Dictionary<string,object> _data,MenuItemUI itemUI)
    {
        itemUI.menuBtn.onClick.AddListener(() =>
        {
			DownLoadVideo(_data["content"].ToString());

            
        });
    }

    /// <summary>
    /// Uses 150×200 cells and makes one button per row from title, icon_url and content; a click
    /// plays that row's content through DownLoadVideo.
    /// </summary>
    GameObject SetVideoListContent(List<Dictionary<string,object>> _data)
    {
        GameObject go = Instantiate(ButtonMenuContentPrefab, ButtonMenuListTrans); 
        ContentList.Add(go);
        GridLayoutGroup gridGroup = go.transform.GetComponentInChildren<GridLayoutGroup>();
        Transform ButtonTrans = gridGroup.transform;
        gridGroup.cellSize = new Vector2(150,200);
        foreach (Dictionary<string,object> item in _data)
        {
            ButtonMenuItemUI uItem = Instantiate(ButtonMenuItemPrefab, ButtonTrans).GetComponent<ButtonMenuItemUI>();
            ButtonMenuItemData menuData =
                new ButtonMenuItemData(item["title"].ToString(),item["icon_url"].ToString(),item["content"].ToString());
            uItem.gameObject.SetActive(true);
            uItem.InitData(menuData,()=>
            {
				DownLoadVideo(menuData.Content);
                
				},true);
        }

        return go;
    }
    
    /// <summary>
    /// Sends OpenArterySupport with the name of entry 0 from
    /// `ModelControll.instance.get_selection_list`, content as the model list and icon_url as
    /// camera params. After the reply the first tab is chosen again.
    /// </summary>
    void SetGongxueContent(Dictionary<string,object> _data,MenuItemUI itemUI)
    {
        itemUI.menuBtn.onClick.AddListener(() =>
        {
			JObject modelData = new JObject();
			modelData["highModelName"] = ModelControll.instance.get_selection_list(0).name;
			modelData["modelList"] = _data["content"].ToString();
			modelData["camera_params"] = _data["icon_url"].ToString();
			UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.OpenArterySupport,JsonConvert.SerializeObject(modelData),()=>{
                UIFunction_PC.instance.SetSubSceneBack();
                SetMenuItemList(0);
            });
        });
    }
    
    /// <summary>
    /// Same shape as SetGongxueContent, but sends OpenNerveSupport.
    /// </summary>
    void SetZhipeiContent(Dictionary<string,object> _data,MenuItemUI itemUI)
    {
        itemUI.menuBtn.onClick.AddListener(() =>
        {

            JObject modelData = new JObject();
			modelData["highModelName"] = ModelControll.instance.get_selection_list(0).name;
			modelData["modelList"] = _data["content"].ToString();
			modelData["camera_params"] = _data["icon_url"].ToString();
			UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.OpenNerveSupport,JsonConvert.SerializeObject(modelData),()=>{
                UIFunction_PC.instance.SetSubSceneBack();
                SetMenuItemList(0);
            });
        });
    }
    
    /// <summary>
    /// Each button sends its row's content through EditAnimationText. The reply passes the whole
    /// group to animationMenuItemManager to build its list, then sets the sub-scene back action.
    /// </summary>
    GameObject SetAnimationContent(List<Dictionary<string, object>> _data)
    {
        GameObject go = Instantiate(ButtonMenuContentPrefab, ButtonMenuListTrans);
        ContentList.Add(go);
        Transform ButtonTrans = go.transform.GetComponentInChildren<GridLayoutGroup>().transform;
        foreach (Dictionary<string,object> item in _data)
        {
            ButtonMenuItemUI itemUI = Instantiate(ButtonMenuItemPrefab, ButtonTrans).GetComponent<ButtonMenuItemUI>();
            ButtonMenuItemData itemData = new ButtonMenuItemData(item["title"].ToString(),item["icon_url"].ToString(),item["content"].ToString());
            itemUI.gameObject.SetActive(true);
			itemUI.InitData(itemData,()=>
			{
                UIFunction_PC.instance.SetLoading(true);
                UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.EditAnimationText,item["content"].ToString(), () =>
                {
                    animationMenuItemManager.CreateListViewMenuItem(_data);
                    UIFunction_PC.instance.SetSubSceneBack();
                });
            });
        }

        return go;
    }
    
    /// <summary>
    /// Back action: allows the message panel again and hides SimpleContent.
    /// </summary>
    public void QuitAction()
    {
        UIFunction_PC.instance.IsForbidMessagePanel_PC(false);
        Instance.SimpleContent.gameObject.SetActive(false);
    }
    #endregion
    
    #region 视频播放测试代码

    /// <summary>
    /// Returns the first list entry that contains `name` as a substring, otherwise `name`
    /// unchanged. For example, "XiongDaJi_L_02" gives
    /// "XiongDaJi_L_01,XiongDaJi_L_02,XiongDaJi_L_03". A partial name such as "SanJiaoJi" matches
    /// the first list.
    /// </summary>
    string getMuscle(string name){
	
        string[] _dataArr = new string[6]{ "SanJiaoJi_R_01,SanJiaoJi_R_02,SanJiaoJi_R_03", "SanJiaoJi_L_01,SanJiaoJi_L_02,SanJiaoJi_L_03", "XiongDaJi_R_01,XiongDaJi_R_02,XiongDaJi_R_03", "XiongDaJi_L_01,XiongDaJi_L_02,XiongDaJi_L_03", "XieFangJi_R_01,XieFangJi_R_02,XieFangJi_R_03", "XieFangJi_L_01,XieFangJi_L_02,XieFangJi_L_03" };
        string muscleName = name;
        foreach (string item in _dataArr)
        {
            if (item.Contains(muscleName)){
                muscleName = item; 
                break;    
            }
        }
        return muscleName;
    }

    /// <summary>
    /// Only the file name of `path` is used, and it is loaded relative to "zalmelio_vsl/", the same
    /// folder DownLoadVideo caches into.
    /// </summary>
    public void OpenVideoPlayerAndPlay(string path)
    {
		CameraSynchronization.instance.SetLittleMapState(false);
        AvProVideoPlayerController.LoadVideo("zalmelio_vsl/" + Zalmelio_DirFiles.get_file_name_from_full_path(path), false);
	}

	void DownLoadVideo(string videoUrl)
    {
		Debug.LogError("play video");
		// Videos are cached under the data path in zalmelio_vsl/, and the folder is created on
		// first use.
		string filePath = PublicData.instance.filePath + "zalmelio_vsl/";
		if (!Directory.Exists(filePath))
		{
			Directory.CreateDirectory(filePath);
		}
		// The cache name is the URL's file name after `Zalmelio_DirFiles.remove_name_suffix`. An
		// existing file plays at once with no download.
		string targetPath = filePath + Zalmelio_DirFiles.remove_name_suffix(Zalmelio_DirFiles.get_file_name_from_full_path(videoUrl));
		if (File.Exists(targetPath))
        {
			 OpenVideoPlayerAndPlay(targetPath);
			 return;
		}
		Debug.LogError("start download video");
		Debug.LogError("videoUrl " + videoUrl);
		Debug.LogError("targetPath " + targetPath);

        // These flags hand the progress-panel work to Update and clear any earlier cancel request.
        startDownload = true;
		AbortDownLoad = false;
		httpDownload = new HttpDownLoad();

		// On completion the download reference is cleared and Update is asked to hide the panel.
		// Playback starts unless CancelDownLoad ran in the meantime, in which case the flag is
		// reset.
		httpDownload.DownLoad(videoUrl, targetPath, () =>{
			httpDownload = null;
			CloseDownLoad = true;
			Debug.Log("download complete");
			if (AbortDownLoad) {
				AbortDownLoad = false;
				return;
			}
            OpenVideoPlayerAndPlay(targetPath);
        },delegate (Exception error) {
            NetError();
		}, false);
    }
 
 
	/// <summary>
	/// Sets the abort flag so completion skips playback, hides the given panel and closes the
	/// progress view.
	/// </summary>
	public void CancelDownLoad(GameObject panel)
    {
		AbortDownLoad = true;
		panel.SetActive(false);
		VideoPanelProgress.Close();
    }

    /// <summary>
    /// VideoPanelProgress.IsNetError tells a network failure apart from a user cancel. Either way a
    /// toast is shown and the progress panel is hidden.
    /// </summary>
    public void NetError()
    {
        if (VideoPanelProgress.IsNetError)
        {
            ToastManager.GetInstance().CreatToast("下载失败，请检查网络链接");
        }
        else
        {
            ToastManager.GetInstance().CreatToast("取消下载");
        }
        VideoPanelProgress.gameObject.SetActive(false);
    }

    void Update()
    {
        // Shows the progress panel and binds it to the current download once per request.
        if (startDownload) {
			VideoPanelProgress.gameObject.SetActive(true);
			VideoPanelProgress.InitProgress(httpDownload,NetError);
            startDownload = false;
        }
        if (CloseDownLoad)
        {
            VideoPanelProgress.gameObject.SetActive(false);
            CloseDownLoad = false;
        }
    }
    #endregion
}
