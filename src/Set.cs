/*
 * Edits the user's background colour and light level. On start, loadUserSet fetches the saved
 * config, keeps black and 5 when none exists, writes both values to PlayerPrefs and updates the
 * radio sprites and slider. The buttons and slider only change the in-memory values until save or
 * reset posts them through updateSetting.
 */
using System;
using System.Collections.Generic;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.UI;

public class Set : BasePanel
{
    public GameObject RedioWhite;
    public GameObject RedioGray;
    public GameObject RedioBlack;
    public GameObject Slider;
    public GameObject WhiteBtn;
    public GameObject GrayBtn;
    public GameObject BlackBtn;

    public GameObject resetBtn;
    public GameObject saveBtn;
    public GameObject BackBtn;

    /// <summary>
    /// Index 0 is the unselected radio sprite and index 1 the selected one, as clearBackground and
    /// the click methods use them.
    /// </summary>
    public Sprite[] redio = new Sprite[2];

    string defultColor = "black";
    string defultLight = "5";

    void Start()
    {
        loadUserSet();
        initBtnClick();
    }

    void initBtnClick()
    {
        WhiteBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            defultColor = "white";
            clickWhite();
        });
        GrayBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            defultColor = "gray";
            clickGray();
        });
        BlackBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            defultColor = "black";
            clickBlack();
        });

        // Stores the slider value rounded to a whole number as text, so 4.6 becomes "5".
        Slider.GetComponent<Slider>().onValueChanged.AddListener(delegate (float value) {
            defultLight = Mathf.RoundToInt(value).ToString();
        });

        saveBtn.GetComponent<Button>().onClick.AddListener(() =>{
            updateSetting("save");
        });
        resetBtn.GetComponent<Button>().onClick.AddListener(() =>{
            updateSetting("reset");
        });
        BackBtn.GetComponent<Button>().onClick.AddListener(() =>{
            UIManager.Instance.PopPanel();
        });
    }

    void Update()
    {

    }
    void clearBackground()
    {
        RedioBlack.GetComponent<Image>().sprite = redio[0];
        RedioGray.GetComponent<Image>().sprite = redio[0];
        RedioWhite.GetComponent<Image>().sprite = redio[0];
    }

    public void loadUserSet() {
        var res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou+"v1/app/mbconfig/info?business="+HttpHelper.business));

        if ((int)res["code"] == 0)
        {
            // When mbConfig is null the current values are kept, so a first load uses the field
            // defaults.
            if (!dao.utils.StringUtils.isNull(res["mbConfig"]))
            {
                Debug.Log("配置不为空--" + res["mbConfig"].ToString());
                Debug.Log("---11--" + res["mbConfig"]["configParams"].ToString());
                // configParams arrives as a JSON string inside the response, so it is deserialized
                // a second time to read unityColor and unityLight.
                var config = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>((string)res["mbConfig"]["configParams"]);


                defultColor = dao.utils.StringUtils.ToStr(config["unityColor"].ToString());
                defultLight = dao.utils.StringUtils.ToStr(config["unityLight"].ToString());
                Debug.Log("defultColor--"+ defultColor);
                Debug.Log("defultLight--"+ defultLight);
            }
            // PlayerPrefs are written only here, so saved values reach them on the next load; a
            // reset triggers that load at once.
            PlayerPrefs.SetString("UnityColor", defultColor);
            PlayerPrefs.SetString("UnityLight", defultLight);
            // A colour other than the three known names leaves every radio unselected.
            if ("black".Equals(defultColor)) { clickBlack(); } else if ("gray".Equals(defultColor)) { clickGray(); } else if ("white".Equals(defultColor)) { clickWhite(); }
            // Convert.ToSingle parses the text, so "5" becomes 5; text that is not a number throws
            // here.
            Slider.GetComponent<Slider>().value = Convert.ToSingle(defultLight);
        }
        else
        {
            Debug.LogError("服务器开小差了");
        }
       
    }

    private void clickBlack() {
        clearBackground();
        RedioBlack.GetComponent<Image>().sprite = redio[1];
    }
    private void clickGray()
    {
        clearBackground();
        RedioGray.GetComponent<Image>().sprite = redio[1];
    }
    private void clickWhite()
    {
        clearBackground();
        RedioWhite.GetComponent<Image>().sprite = redio[1];
    }

    public void updateSetting(string type)
    {
        if ("reset".Equals(type)) { 
            defultColor = "black";
            defultLight = "5";
        }
        // Both settings are serialized into a JSON string that is then sent as the value of
        // configParams, matching how loadUserSet reads it back.
        Dictionary<string, string> param = new Dictionary<string, string>()
        {
            { "configParams",Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string>(){ { "unityColor",defultColor },
            { "unityLight",defultLight } }) },
            { "business", HttpHelper.business }
        };
        Debug.Log("-save--" + Newtonsoft.Json.JsonConvert.SerializeObject(param));
        var res = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "v1/app/mbconfig/addOrUpdate", Newtonsoft.Json.JsonConvert.SerializeObject(param)));
        Debug.Log("设置结果res---" + res.ToString());
        if ((int)res["code"] == 0)
        {
            ToastManager.GetInstance().CreatToast("设置成功!");
            Debug.Log("defultColor---"+ defultColor);
            Debug.Log("defultLight---"+ defultLight);

            // After a successful reset the panel reloads from the server, which refreshes
            // PlayerPrefs, the radios and the slider.
            if ("reset".Equals(type))
            {
                loadUserSet();
            }
        }
        else
        {
            ToastManager.GetInstance().CreatToast("服务器开小差了!设置失败!");
        }
    }
}
