/*
 * Sets up the home panel. On entry and on resume it reads background colour and light settings
 * from the server into PlayerPrefs, forwards them as scene messages, and sets the user state to
 * VIP or normal from UserCombo.checkPCVIP. Its buttons open the main 3D view or push the help,
 * personal centre, settings and VIP panels onto the UI stack.
 */
using System;
using dao.utils;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UI.PC.Tool;
using Unity.UIWidgets.external.simplejson;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmelioCommon;
using Button = UnityEngine.UI.Button;

using Text = UnityEngine.UI.Text;
using static ReactMessage;

public class Home_PC : BasePanel
{
    private CanvasGroup canvasGroup;
    public Button Help;
    public Button Setting;
    public Button VipCenter;
    public Button Business;
    public Button MyInfo;
    public Button Weike;
    //近期使用
    public Button RecentUse;
    public Button SJKaya;
    public Button JLSX;
    public Button Cfd;
    //主视界
    public Button MainView;
    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        MainView.onClick.AddListener(ShowMainView);
        Help.onClick.AddListener(ShowHelp);
        MyInfo.onClick.AddListener(ShowMyCenter);
        Setting.onClick.AddListener(showSet);
        VipCenter.onClick.AddListener(showVip);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        initBackground();
        InitPremission();
    }
   

    public override void OnResume()
    {
        base.OnResume();
        initBackground();
        InitPremission();
    }

    //初始化主界面背景
    private void initBackground()
    {
        // Stored values survive some failures: code 0 with an empty mbConfig leaves the prefs
        // untouched, while any other code resets them to black and "5".
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "v1/app/mbconfig/info?business=" + HttpHelper.business));
        if (res["code"] == 0)
        {
            if (!StringUtils.isNull(res["mbConfig"]))
            {
                UnityEngine.Debug.Log("配置不为空--" + res["mbConfig"].ToString());
                // configParams is a JSON string inside the response, so it is parsed again with
                // Newtonsoft to reach unityColor and unityLight.
                Dictionary<string, System.Object> configParams =
JsonConvert.DeserializeObject<Dictionary<string, System.Object>>((string)res["mbConfig"]["configParams"]);

                string defultColor = StringUtils.ToStr(configParams["unityColor"].ToString());
                string defultLight = StringUtils.ToStr(configParams["unityLight"].ToString());
               
                UnityEngine.Debug.Log("defultColor--" + defultColor);
                UnityEngine.Debug.Log("defultLight--" + defultLight);

                PlayerPrefs.SetString("UnityColor", defultColor);
                PlayerPrefs.SetString("UnityLight", defultLight);

            }
        }
        else
        {
            PlayerPrefs.SetString("UnityColor", "black");
            PlayerPrefs.SetString("UnityLight", "5");
            Debug.LogError("服务器开小差了");
        }
        // Only "black", "white" and "gray" send a background message; any other stored colour
        // sends none.
        switch (PlayerPrefs.GetString("UnityColor", "black"))
        {
            case "black":
                UnityMessageManager.Instance.ReactToPcMessage(SceneReactMessage.SetBgBlack, "", null); break;
            case "white":
                UnityMessageManager.Instance.ReactToPcMessage(SceneReactMessage.SetBgWhite, "", null); break;
            case "gray":
                UnityMessageManager.Instance.ReactToPcMessage(SceneReactMessage.SetBgGray, "", null); break;

        }
        // An empty stored light value falls back to "5" before it is sent.
        UnityMessageManager.Instance.ReactToPcMessage(SceneReactMessage.SetLightValue, StringUtils.isNull(PlayerPrefs.GetString("UnityLight")) ? "5" : PlayerPrefs.GetString("UnityLight"), null);
    }
    //根据登录状态获取权限
    private void InitPremission()
    {
        // Runs on every entry and resume, so a VIP change made elsewhere is picked up when
        // returning here.
        if (UserCombo.checkPCVIP())
        {
            UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        }
        else
        {
            UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        }
    }

    private void ShowMainView()
    {

        // All panels are hidden before the view change; its completion callback forwards the saved
        // token to the scene as JSON only when one exists.
        UIManager.Instance.DisableAllPanel();
        //模型初始化
        ModelControll.instance.ChangeView("YD0101047", true, true, true, true, true, false, () => { if (!StringUtils.isNull(PlayerPrefs.GetString("token"))) UnityMessageManager.Instance.ReactToPcMessage(SceneReactMessage.SendUserData, new Newtonsoft.Json.Linq.JObject { ["token"] = PlayerPrefs.GetString("token") }.ToString()); });

    }

    private void ShowHelp()
    {
        UIManager.Instance.PushPanel("HelpFeedBack_PC");
    }

    private void ShowMyCenter()
    {
        UIManager.Instance.PushPanel("My_PC");
    }

    private void showSet()
    {
        UIManager.Instance.PushPanel("Set_PC");
    }
    private void showVip()
    {
        // Opens the same personal-centre panel as MyInfo, with an extra ("win", "vip") argument.
        UIManager.Instance.PushPanel("My_PC",("win","vip"));
    }
    public override void OnExit()
    {
        base.OnExit();
        // Leaving the panel disables its CanvasGroup, which Awake cached.
        DisableCanvas(canvasGroup);
    }
}
