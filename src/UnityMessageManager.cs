/*
 * Connects Unity and a React Native host by passing JSON strings that start with MessagePrefix.
 * Each outgoing message gets an id from generateId, and one that carries a callback waits in
 * waitCallbackMessageMap until onRNMessage receives a message with seq "end" and the same id.
 * SceneInnerMessage names are handled inside Unity and then answered locally with such an end
 * message, while FrameWorkMessage names are only sent out. Incoming messages with any other seq
 * are parsed as SceneReactMessage and dispatched to scene singletons, and ReactToPcMessage feeds
 * such messages in directly.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using dao.utils;
using UI.PC;


public class UnityMessageManager : MonoBehaviour
{
    //消息头，分隔RN和Unity发来的消息
    public const string MessagePrefix = "@UnityMessage@";

    public const string ShowTextPrefix = "@Text@";


    /// <summary>
    /// Shared by every instance and never reset, so ids count up from 1 for the life of the
    /// process.
    /// </summary>
    private static int ID=0;

    private static int generateId()
    {
        ID++;
        return ID;
    }
    public static UnityMessageManager Instance { get; private set; }

    /// <summary>
    /// 等待回调的消息列表
    /// </summary>
    private Dictionary<int, UnityMessage> waitCallbackMessageMap = new Dictionary<int, UnityMessage>();

    public delegate void MessageDelegate(string message);

    public event MessageDelegate OnMessage;

    /// <summary>
    /// Set from the result of SetMessagePanelActive_PC when openBrush arrives, so closeBrush
    /// reopens the panel only when that result was true.
    /// </summary>
    private bool messagePanelClosedByBrush;

    public delegate void MessageHandlerDelegate(MessageHandler handler);
	public event MessageHandlerDelegate OnRNMessage;
	private Dictionary<int,bool> TempBoolState =new Dictionary<int, bool>();
	
	
	public event MessageDelegate GetNameEvent;

    void Awake(){
		Instance = this;
		// Keeps this object, and with it any pending callbacks, across scene loads; Instance
		// points at whichever copy woke last.
		DontDestroyOnLoad (this);
	}

	public static string app_buffur ="";

	public void   GiveMessge(string str){

		Debug.Log (str);
	}

	void Start(){
		GiveMessge ("msg--");
	}


	/// <summary>
	/// The callback ignores the reply and logs the caller's log text once the matching end message
	/// arrives.
	/// </summary>
	public void   SendMessageToRN(string message,JObject jobjct,string log){
		SendMessageToRN(new UnityMessage() {
			name = message, 
				data = jobjct, 
				callBack = (data) => {
				Debug.Log ("message : " + log); 
			}
		});	
	}

	public void   SendMessageToRN(string message){
		// Off Android, only a bare SceneInnerMessage name does anything: it is wrapped and passed
		// to the UnityMessage overload, which handles it locally. The prefixed JSON built by that
		// overload is not an enum name, so off Android it is not sent.
		if (Application.platform != RuntimePlatform.Android && Enum.IsDefined(typeof(ReactMessage.SceneInnerMessage), message)) { SendMessageToRN(new UnityMessage { name = message }); return; }
		if (Application.platform == RuntimePlatform.Android) {
			try {

				// On Android the string goes to the static onUnityMessage method of the Java
				// UnityUtils class, and any exception from that call is caught and dropped without
				// a log.
				using (AndroidJavaClass cls_UnityUtils = new AndroidJavaClass ("com.reactnative.unity.view.UnityUtils")) {
					cls_UnityUtils.CallStatic ("onUnityMessage", message);
				} 
			} catch {

			}
		}

	}

	public void SendMessageToRN(UnityMessage message){
		// Sent out with a fresh id; the callback waits for the "end" answer with that id.
		int id = generateId();
		// Only messages with a callback are stored. The entry leaves the map when an end reply
		// with this id reaches onRNMessage, and it stays if no such reply comes.
		if (message.callBack != null) waitCallbackMessageMap[id] = message;
		// For id 7, name title and no data, the string is
		// @UnityMessage@{"id":7,"seq":"","name":"title","data":null}, because the anonymous
		// members become the JSON keys.
		SendMessageToRN(MessagePrefix + JsonConvert.SerializeObject(new { id, seq = "", message.name, message.data }));
		// Names in neither enum are logged as errors after sending. FrameWorkMessage names also
		// return here, so their callback waits for a real answer from React Native.
		if (!Enum.IsDefined(typeof(ReactMessage.SceneInnerMessage),message.name))
		{
            if (!Enum.IsDefined(typeof(ReactMessage.FrameWorkMessage),message.name)) {
				Debug.LogError("Undefined message : "+message.name);
				return;
			}
            ReactMessage.FrameWorkMessage message_type =  (ReactMessage.FrameWorkMessage)System.Enum.Parse(typeof(ReactMessage.FrameWorkMessage), message.name);
			return;
		}
		Debug.LogError ("接收消息name:"+message.name+",data:"+message.data);
        // Enum.Parse cannot fail here because Enum.IsDefined has just confirmed the name.
        ReactMessage.SceneInnerMessage type =  (ReactMessage.SceneInnerMessage)System.Enum.Parse(typeof(ReactMessage.SceneInnerMessage), message.name);
		switch (type)
		{
            case ReactMessage.SceneInnerMessage.openBrush:
			{
				UIFunction_PC.instance.IsForbidMessagePanel_PC(true);
				// Keeps the bool this call returns so closeBrush knows whether to reopen the
				// panel.
				messagePanelClosedByBrush = UIFunction_PC.instance.SetMessagePanelActive_PC(false, true);


			}break;
            case ReactMessage.SceneInnerMessage.closeBrush:
			{
				UIFunction_PC.instance.IsForbidMessagePanel_PC(false);
				if(messagePanelClosedByBrush)
					UIFunction_PC.instance.SetMessagePanelActive_PC(true, true);
			}break;
            case ReactMessage.SceneInnerMessage.sspModel:
			{
				// The data must carry a Chinese key for this toast.
				ToastManager.GetInstance().CreatToast (message.data["Chinese"].ToString());

			}break;

		case ReactMessage.SceneInnerMessage.title:
			{
				UIFunction_PC.instance.SetLoading (false);
			}break;
		case ReactMessage.SceneInnerMessage.enterZTR:
			{
				MenuItemManager.Instance.QuitAction ();
			}break;
		case ReactMessage.SceneInnerMessage.enterQZD:
			{
				UIFunction_PC.instance.SetMessagePanelActive_PC(false, true);

			}break;
		case ReactMessage.SceneInnerMessage.GXJG:
			{
                UIFunction_PC.instance.IsForbidMessagePanel_PC(true);
                // AcuMessage holds a JSON string, so it is parsed a second time, and its
                // description field is shown.
                JObject json=  JObject.Parse(message.data["AcuMessage"].ToString());

                MenuItemManager.Instance.SetMessage(json["description"].ToString ());

			}break;
		case ReactMessage.SceneInnerMessage.SSP:
			{
                UIFunction_PC.instance.IsForbidMessagePanel_PC(true);
                JObject json=  JObject.Parse(message.data["AcuMessage"].ToString());

                // Builds rich text with size and color tags around the start and stop
                // descriptions. When StringUtils.isNull reports stop_desc as empty, a fixed
                // fallback text takes its place.
                string str = string.Format("<size=50><color=#00FFFF>起点</color></size>：{0}\r\n<size=50><color=#00FFFF>止点</color></size>：{1}",json["start_desc"],!StringUtils.isNull(json["stop_desc"])?json["stop_desc"]:"无");
                MenuItemManager.Instance.SetMessage(str);
			}break;
		case ReactMessage.SceneInnerMessage.OpenSplit:
			{
				UIFunction_PC.instance.SetSubSceneBack ();
				UIFunction_PC.instance.IsForbidMessagePanel_PC(true);
			}break;
		case ReactMessage.SceneInnerMessage.exit:
			{
				MenuItemManager.Instance.QuitAction ();
				MainRoot.Instance.BackFirstPage ();
			}break;
		case ReactMessage.SceneInnerMessage.model:
			{
				// Returning here also skips the local end reply at the end of this method, so a
				// callback registered for this id stays in waitCallbackMessageMap.
				if (UIFunction_PC.instance.IsHideUI)return;

                // The model data is stored before the permission check, so it is kept even when
                // access is denied.
                CheckModel.currModel = message.data;
                // GetState uses a strict greater-than on the enum value, so passing TmpFree (2)
                // lets only Vip (3) through. Tourist, Normal and TmpFree users get the
                // PermissionDenied branch.
                if (UserStateS.instance.GetState((int)UserStateS.UserState.UserStatusTmpFree))
                {
                    UIFunction_PC.instance.SetMessagePanelActive_PC(true, true);
                    // When the choose panel is allowed, menu items are built from the data.
                    // Otherwise a toast shows the Chinese field, except in split mode, where
                    // nothing is shown.
                    if (!UIFunction_PC.instance.IsForbidChoosePanel)
                    {
                        MenuItemManager.Instance.CreateMenuItems(message.data);
                    }
                    else
                    {
                        if (SplitMode.isSpliteMode)
                        {
                            
                        }
                        else
                        {
                            ToastManager.GetInstance().CreatToast(message.data["Chinese"].ToString());
                        }
                    }
                }
                else
                {
                    // PermissionDenied is itself a SceneInnerMessage, so this call re-enters
                    // SendMessageToRN, and its case below fills logoutPanel before the outer
                    // message finishes.
                    SendMessageToRn(ReactMessage.SceneInnerMessage.PermissionDenied,"");
                }
			}break;
		case ReactMessage.SceneInnerMessage.removeMutiChooseElements://去除掉多选物体
			{
				// Both multi-choose cases make the same call and differ only in the message name
				// passed along with the data.
				HideFadeController.Instance.addOrRemoveModel(message.name, message.data);
			}break;
		case ReactMessage.SceneInnerMessage.addMutiChooseElements://添加多选物体
			{
				HideFadeController.Instance.addOrRemoveModel(message.name, message.data);
			}break;
		case ReactMessage.SceneInnerMessage.ClickBlank://点击空白
			{
				// After a blank click the panel is shown only while multi-selection is on.
				UIFunction_PC.instance.SetMessagePanelActive_PC(ModelControll.instance.Multi_Selection,true);
			}break;
		case ReactMessage.SceneInnerMessage.OpenMuscleAnimation://肌肉动画
			{
				Debug.LogError("animation message.data:"+message.data);
				AnimationMenuItemManager.Instance.CreateMenuItem(message.data.ToString ());
			}break;
		case ReactMessage.SceneInnerMessage.SearchModel://搜索模块
			{
				Debug.Log(Time.time+":---SearchModelSearchModelSearchModel---");
				UIManager.Instance.PushPanel("ChangeView_PC" );

			}break;
		case ReactMessage.SceneInnerMessage.ArteryChinese://动脉分枝
			{
				MenuItemManager.Instance.SetMessage(message.data["value"].ToString ());
			}break;
		case ReactMessage.SceneInnerMessage.NerveChinese://神经支配
			{
				MenuItemManager.Instance.SetMessage(message.data["value"].ToString ());
			}break;
		case ReactMessage.SceneInnerMessage.PermissionDenied://无权限提示信息回传
			{

                UIFunction_PC.instance.logoutPanel.InitData("该内容需要开通VIP才能查看,确定要购买吗?",()=>{

                    // Confirming pushes the My_PC panel with a single key/value parameter, win set
                    // to vip.
                    UIManager.Instance.PushPanel("My_PC",new (string key,object value)[]{("win","vip")});
                  
                });
			}break;
		case ReactMessage.SceneInnerMessage.openSearch:
			{
				UIManager.Instance.PushPanel ("SearchPanel_PC");

			}break;
		case ReactMessage.SceneInnerMessage.hideUI:
			UIFunction_PC.instance.HideUIMessagePanel_PC (true);
			break;
		case ReactMessage.SceneInnerMessage.showUI:
			UIFunction_PC.instance.HideUIMessagePanel_PC (false);
			break;
		case ReactMessage.SceneInnerMessage.reset:
                    // reset does nothing when no HideFadeController exists.
                    if (HideFadeController.Instance != null)
                    {
                        HideFadeController.Instance.Close();
                    }

			break;
		default:
			break;
		}
		// Handled here, as React Native would: answer it.
		onRNMessage(MessagePrefix + JsonConvert.SerializeObject(new { id, seq = "end", message.name, message.data }));
	}
 

	void onMessage(string message)
	{

		// Raises OnMessage only when it has a subscriber, since invoking a null event would throw.
		if (OnMessage != null) {
			OnMessage (message);
		}
	}

	#region 发送消息到RN
            /// <summary>
            ///  unity发送消息给RN
            /// </summary>
            /// <param name="message"></param>
            /// <param name="data_obj"></param>
            public void SendMessageToRn(ReactMessage.FrameWorkMessage message, JObject data_obj)
	{
		Debug.Log ("send message : type:" + message.ToString () + "; data:" + data_obj);		
		// FrameWorkMessage names are sent out but not handled here, so this logging callback runs
		// only when React Native answers with an end message carrying the same id.
		Instance.SendMessageToRN(new UnityMessage() {
			name = message.ToString(),
			data = data_obj, 
			callBack = (data) => {
				Debug.Log ("message : " + data); 
			}
		});
	}
     
    public void SendMessageToRn(ReactMessage.FrameWorkMessage message, string data_str = "")
            {
                Debug.Log("send message : type:" + message.ToString() + "; data:" + data_str);
		        JObject data_obj = new JObject ();
		        // A plain string is wrapped as {"value": data_str}, and the default empty string
		        // still produces the value key.
		        data_obj ["value"] = data_str;
		        Instance.SendMessageToRN(new UnityMessage() {
			        name = message.ToString(),
			        data = data_obj, 
			        callBack = (data) => {
				        Debug.Log ("message : " + data); 
			        }
		        });
            }

    public void SendMessageToRn(ReactMessage.SceneInnerMessage message, JObject data_obj)
    {
        Debug.Log("send message : type:" + message.ToString() + "; data:" + data_obj);
        // SceneInnerMessage names are handled inside SendMessageToRN and answered locally at once,
        // so this callback runs before the call returns unless the handler returns early.
        Instance.SendMessageToRN(new UnityMessage()
        {
            name = message.ToString(),
            data = data_obj,
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }

    public void SendMessageToRn(ReactMessage.SceneInnerMessage message, string data_str = "")
    {
        Debug.Log("send message : type:" + message.ToString() + "; data:" + data_str);
        JObject data_obj = new JObject(); 
        // Same wrapping as the FrameWorkMessage overload: for example, "" becomes {"value":""}.
        data_obj["value"] = data_str;   
        Instance.SendMessageToRN(new UnityMessage()
        {
            name = message.ToString(),
            data = data_obj,
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });

        
    }

    #endregion

    /// <summary>
    /// PC端发出的消息格式
    /// </summary>
    public void ReactToPcMessage(ReactMessage.SceneReactMessage type, string data = "", Action callBack = null)
    {
		JObject json = new JObject ();
		json["id"] = "111";
		// This seq is not "end", so onRNMessage dispatches the message through the
		// SceneReactMessage switch instead of treating it as a reply, and the fixed id is never
		// looked up.
		json["seq"] = "@end@";
		json["name"] = type.ToString ();
		json["data"]= data;
		onRNMessage(MessagePrefix + json);
        if(callBack!=null)
        {
			// The callback runs after onRNMessage returns, so it sees the effects of the handled
			// message.
			callBack ();
        }
    }
	public void onRNMessage(string message)
	{
		// Strings without the prefix are ignored. Replace removes every occurrence of the prefix,
		// including any inside the payload, not only the leading one.
		if (message.StartsWith (MessagePrefix)) {

			message = message.Replace (MessagePrefix,"");
		} else {
			return;
		}

		//强制转换下，直接取对应模型，不需要再循环。
		MessageHandler handler = MessageHandler.Deserialize (message);

		UnityMessage waitMsg;

		// An end reply only completes a waiting message: the entry is removed before its callback
		// runs, and ids with no entry are dropped without notice.
		if ("end".Equals (handler.seq)) {
			if (waitCallbackMessageMap.TryGetValue (handler.id, out waitMsg)) {
				waitCallbackMessageMap.Remove (handler.id);
				if (waitMsg.callBack != null) {
					waitMsg.callBack (handler.getData<object>());
				}
			}
			return;
		}


		// SendUserData, whose data carries the user token, is the only message not logged here.
		if (handler.name != ReactMessage.SceneReactMessage.SendUserData.ToString())
			Debug.Log ("get react message :" + JsonConvert.SerializeObject(handler)+"data:"+handler.getData<string>());

		//以下是通过这个函数，自己去做判断，switch匹配一个个的执行，不用RN去分这么多行为

        

        ReactMessage.SceneReactMessage type = (ReactMessage.SceneReactMessage)System.Enum.Parse(typeof(ReactMessage.SceneReactMessage), handler.name);
		// Enum.Parse throws ArgumentException for a name that is not in SceneReactMessage, so
		// unknown requests never reach this switch.
		switch (type) {


		case ReactMessage.SceneReactMessage.changeSubmodel:   //模块切换
		{
                // Resets the GugeViewChange counter and re-runs its Start before the view changes.
                // The CFD panel is hidden only when CFDControll exists.
                GugeViewChange.instance.num = 0;
                GugeViewChange.instance.Start();

                if (CFDControll.instance != null)
                {
                    CFDControll.instance.cp.gameObject.SetActive(false);
                }
				ModelClickController.instance.SetClickActive (true);
                Debug.Log(handler.getData<string>());
                ModelControll.instance.ChangeView(handler.getData<string>(), true, true, true,true,true,false);
			}
			break;
                case ReactMessage.SceneReactMessage.CloseSplit:
                        {
                            UIFunction.instance.CloseSplitMode();
                            Debug.Log("关闭拆分模式："+type);
                }
                    break;
                case ReactMessage.SceneReactMessage.OpenMuscleAnimation:
                        {
                            TimeLineController.instance.OpenAnim(handler.getData<string>());
                            Debug.Log("进入肌肉：===开启动画=="+handler.getData<string>());
                }
                    break;
                case ReactMessage.SceneReactMessage.jrAnim:
                        {
                            TimeLineController.instance.RNHightLightModel(handler.getData<string>());
                            Debug.Log("点击前端动画列表里的按钮时传给unity："+handler.getData<string>());
                }
                    break;
                case ReactMessage.SceneReactMessage.CloseMuscleAnimation:
                        {
                            Debug.Log("关闭肌肉：===CloseMuscleAnimation");
                            TimeLineController.instance.ExitAnim();

                        }
                    break;
                case ReactMessage.SceneReactMessage.AnimationShowJR:
			   {
                            Debug.Log("===AnimationShowJR===");
                            TimeLineController.instance.AnimationShowJR();
                        }
                    break;
                case ReactMessage.SceneReactMessage.AnimationHideJR:
			   {
                            Debug.Log("===AnimationHideJR===");
                            TimeLineController.instance.AnimationHideJR();
                        }
                        break;
                case ReactMessage.SceneReactMessage.AnimationAlphaJR:
			   {
                            Debug.Log("===AnimationAlphaJR===");
                            TimeLineController.instance.AnimationAlphaJR();
                        }
                        break;
                case ReactMessage.SceneReactMessage.AnimationUnalphaJR:
			   {
                            Debug.Log("===AnimationUnalphaJR===");
                            TimeLineController.instance.AnimationUnalphaJR();
                        }
                        break;

                case ReactMessage.SceneReactMessage.IsLoadReady:
                    // Answers with loadReadyFlag and the ready state as the text true or false,
                    // which SendMessageToRn wraps as {"value": ...}.
                    Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.loadReadyFlag, 
                        LoadPrefab.instance.getLoadReady()? "true" : "false");
                    break;
                case ReactMessage.SceneReactMessage.chooseQZD:
                // The three choose messages differ only in the first argument given to ChooseView:
                // 2, 3 or 4.
                GugeViewChange.instance.ChooseView(2, handler.getData<string>());
			    break;
			case ReactMessage.SceneReactMessage.chooseGXJG:
                GugeViewChange.instance.ChooseView(3, handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.chooseGXBZ:
                GugeViewChange.instance.ChooseView(4, handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.chooseQZD_V2://自主起止点
				ModelSearch.instance.SingleQzd (handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.hideSel://隐藏选中物体
				UIFunction.instance.hide ();
				break;
			case ReactMessage.SceneReactMessage.hideOther://隐藏其他物体
				UIFunction.instance.hideOther ();
				break;
			case ReactMessage.SceneReactMessage.alphaSel://透明选中物体
				UIFunction.instance.fade ();
				break;
			case ReactMessage.SceneReactMessage.iso://孤立选中物体
				UIFunction.instance.Iso();
				break;
			case ReactMessage.SceneReactMessage.alphaOther://透明其他物体
				UIFunction.instance.fadeOther ();
				break;	
			case ReactMessage.SceneReactMessage.selectSubmodel:
				ModelSearch.instance.ModelSelectEvent(handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.selectCFD:
				CFDControll.instance.SearchEvent (handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.backCFD:
				CFDControll.instance.backCFDskin ();
				break;
                case ReactMessage.SceneReactMessage.back:
                        // With a sub-scene open, back leaves it according to its SceneType and
                        // then reports backSubSceneComplete with the type name. ISOLATE calls Iso
                        // again, and both bone types restore through loadSave.
                        if (SceneManagement.instance.CurrentSubScene != null)
                        {
                            SceneTYPE subSceneType = SceneManagement.instance.CurrentSubScene.SceneType;
                            switch (subSceneType)
                            {
                            case SceneTYPE.ISOLATE:
							UnityEngine.Debug.LogError ("back"+"  iso");
							UIFunction.instance.Iso ();
							break;
                            case SceneTYPE.SPLIT:
                                    SplitMode.instance.CloseSplitMode();
                                    break;
                                case SceneTYPE.MUSCLE_ANIMATION:
                                                TimeLineController.instance.ExitAnim();
                                                break;
                                case SceneTYPE.ARTERY_SUPPORT:
                                                ArteryNerveCtrl.instance.ExitArteryNerveScene();
                                                break;
                                case SceneTYPE.NERVE_SUPPORT:
                                                ArteryNerveCtrl.instance.ExitArteryNerveScene();
                                                break;
                                case SceneTYPE.START_STOP:
                                    ModelSearch.instance.ReSetSingleQzd();
                                               break;
                                case SceneTYPE.BONE_STRUCTRURE:
                                               GugeViewChange.instance.loadSave();
                                               break;
                                case SceneTYPE.BONE_SIGN:
                                                GugeViewChange.instance.loadSave();
                                                break;
                                case SceneTYPE.AR:
                                                ARControll.instance.CloseAR();
                                                break;
                                case SceneTYPE.PSJ:
                                                ModelControll.instance.GXBZCtrl.SetActive(false);
                                                ModelClickController.instance.SetClickActive(true);
                                                break;
                            }

                            Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.backSubSceneComplete, subSceneType.ToString());

                        }
                        else
                        {
                            UIFunction.instance.ResetModel();
                            // exit is a SceneInnerMessage, so it is handled locally: QuitAction
                            // runs and MainRoot returns to the first page.
                            Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.exit, "");
                        }
                break;
			case ReactMessage.SceneReactMessage.voiceReset:
				Debug.Log ("voiceReset");
                // Replays a UI click on the object named Button-Reset. GameObject.Find returns
                // null when that object is missing or inactive.
                GameObject.Find("Button-Reset").GetComponent<Button>().onClick.Invoke();

				break;
			case ReactMessage.SceneReactMessage.voicePaint:
				Debug.Log ("voicePaint");
				UIFunction.instance.EnterOrExitprintingModel(true);
				break;
			case ReactMessage.SceneReactMessage.voiceAR:
				Debug.Log ("voiceAR");
				UIFunction.instance.ARBtnClick ();
				break;
			case ReactMessage.SceneReactMessage.selectModels://多选
				Debug.Log (handler.getData<string>());
				ModelSearch.instance.ModelSelectEvent (handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.modelList:
				Debug.Log (handler.getData<string>());
				ModelSearch.instance.ModelSearchEvent (handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.hideModels://多选隐藏
				Debug.Log (handler.getData<string>());
				ModelSearch.instance.ModelHideEvent (handler.getData<string>());
				break;
			case ReactMessage.SceneReactMessage.autoRot://自动旋转控制
				Debug.Log ("autoRot");
				break;
			case ReactMessage.SceneReactMessage.MultiSelectionOpen:
				UIFunction.instance.OpenMultiChoose (true);
				break;
			case ReactMessage.SceneReactMessage.MultiSelectionClose:
				UIFunction.instance.OpenMultiChoose (false);
				break;

		case ReactMessage.SceneReactMessage.OpenArterySupport://动脉
			{
				Debug.Log ("进入动脉：==="+handler.getData<string>());
				ArteryNerveCtrl.instance.OpenArteryNerveScene (handler.getData<string>(),SceneTYPE.ARTERY_SUPPORT);
			}
			break;
		case ReactMessage.SceneReactMessage.OpenNerveSupport://神经支配
			{
				Debug.Log ("进入神经支配：==="+handler.getData<string>());
				ArteryNerveCtrl.instance.OpenArteryNerveScene (handler.getData<string>(),SceneTYPE.NERVE_SUPPORT);
			}
			break;
		//横竖屏切换
		case ReactMessage.SceneReactMessage.IsLandSpace:
			// Only the exact string true selects landscape; any other value, including an empty
			// one, selects portrait, and the right menu reloads for the chosen orientation.
			if (handler.getData<string>()=="true") {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				RightMenuControll.instance.StartLoadRightMenu (true);
			} else {
				Screen.orientation = ScreenOrientation.Portrait;
				RightMenuControll.instance.StartLoadRightMenu (false);
			}
			break;
		//横竖屏切换权限
		case ReactMessage.SceneReactMessage.LandSpacePermission:
			// Same test as IsLandSpace, but the right menu is not reloaded.
			if (handler.getData<string>()=="true") {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			} else {
				Screen.orientation = ScreenOrientation.Portrait;
			}
			break;
	
			//设置书签名字
		case ReactMessage.SceneReactMessage.MarkName:
			print ("get new name :"+ handler.getData<string>());
			// The event is raised without a null check, so a handler must be attached to
			// GetNameEvent before a MarkName message arrives.
			GetNameEvent (handler.getData<string>());
			break;
		case ReactMessage.SceneReactMessage.UserPremission:
			Debug.Log(handler.getData<string>());
			// The data must be an exact UserState name such as UserStatusVip, or Enum.Parse
			// throws. The setter shows a toast for tourists.
			UserStateS.instance.userState  = (UserStateS.UserState)Enum.Parse(typeof(UserStateS.UserState), handler.getData<string>());
                break;
		case ReactMessage.SceneReactMessage.SendUserData:
			{
				JObject json =  JObject.Parse(handler.getData<string>().ToString());

					// A new token is stored in PublicData and PlayerPrefs, and bookmarks are
					// fetched for it in a coroutine. The same token only re-initializes the
					// bookmarks already held.
					if(PublicData.instance.UserToken!=json["token"].ToString ()){
						PublicData.instance.UserToken  = json["token"].ToString ();
						PlayerPrefs.SetString ("token",json["token"].ToString ());
						StartCoroutine (BookMarkManager.instance.GetBookmarkFromWeb(json["token"].ToString ()));

					}
					else{
						BookMarkManager.instance.InitBookmarks ();
					}
			}break;

		case ReactMessage.SceneReactMessage.removeMutiChooseElements://去除掉多选物体
			{
				// The data is a JSON string, and its ModelName field chooses the model by name.
				JObject json_obj =  JObject.Parse(handler.getData<string>().ToString());
				// RN传过来的物体无法区分分支物体

                ModelControll.instance.ChooseModelByName(json_obj["ModelName"].ToString());
			}break;	
            #region 场景环境设置
            case ReactMessage.SceneReactMessage.SetBgGray:
                SceneEvenrimentSetting.instance.SetBgGray();
                break;
            case ReactMessage.SceneReactMessage.SetBgBlack:
                SceneEvenrimentSetting.instance.SetBgBlack();
                break;
            case ReactMessage.SceneReactMessage.SetBgWhite:
                SceneEvenrimentSetting.instance.SetBgWhite();
                break;
            case ReactMessage.SceneReactMessage.SetLightValue:
                // int.Parse throws FormatException when the data is not an integer.
                SceneEvenrimentSetting.instance.SetLightColor(int.Parse(handler.getData<string>().ToString()));
                break;
            #endregion
            case ReactMessage.SceneReactMessage.singleShow:
                {
                }
                break;
			case ReactMessage.SceneReactMessage.UserStatusTourist:
                {
                         
                }
                break;
		default:
			break;
		}
	}
}
