/*
 * Sells a membership plan. On start it fetches the plan's price options, builds one button per
 * price, preselects the first and downloads a description image. The buy button copies the
 * selected price into the pay-order panel, posts a new order and downloads its payment QR image.
 * Once that image arrives, Update polls the order state every two seconds through t_Elapsed.
 * Polling ends when payment finishes, the server returns an error, the check limit is reached or
 * the back button is pressed. comboPrices, currPriceIndex and orderNo carry the choice and the
 * order between these steps.
 */
using ZalmelioCommon;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System;
using Unity.UIWidgets.external.simplejson;
using static UI.PC.Tool.UserCombo;

public class BuyVip : BasePanel
{
    public GameObject BuyVipPanel;
    public Transform PriceList;
    public GameObject PriceBtn;
    public GameObject DescImg;
    public GameObject KaitongBtn;
    public GameObject StartUse;

    /// <summary>
    /// Index into comboPrices of the highlighted price; clickPriceItem sets it and the buy button
    /// reads it.
    /// </summary>
    public int currPriceIndex = 0;
    public List<GameObject> tempPriceListContent;

    public JSONNode comboPrices;
    public JSONNode combo;
    public GameObject PaySuccess;
    public GameObject BuyCombo;
    public GameObject PayOrder;
    public GameObject BackBtn;

    public GameObject ERCode;
    private bool IsStartCheck = false;
    private float timeLength = 0;
    private float timeCount = 0;
    public int t_ElapsedCount = 0;
    private int CheckCount = 0;
    private int CheckLength;

    public GameObject TimeValue;
    public GameObject PriceValue;
    public GameObject SellPriceValue;

    /// <summary>
    /// Adds frame time until the total exceeds timeLength, then resets it to zero and runs one
    /// check. With timeLength 2, a check runs on the first frame past 2 s and any leftover time is
    /// dropped.
    /// </summary>
    private void Update()
    {
        if (IsStartCheck)
        {
            if (timeCount > timeLength)
            {
                timeCount = 0;
                t_Elapsed();
            }
            else
            {
                timeCount += Time.deltaTime;
            }
        }
    }
    void Start()
    {
        Debug.LogError(Time.time + ":--BuyComboBuyCombo----");
        getComboList(HttpHelper.ULTIMATE_ANATOMY_VIP);
        initBtnClick();
    }

    private void OnDestroy()
    {
        Debug.Log("退出---111----");
    }

    public void initBtnClick()
    {
        KaitongBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            // Values come back from ToString in quotes, so the quotes are stripped before display
            // or parsing. For example, a deadline of "90" becomes 90, which fmtDay shows as 3 with
            // the month unit.
            var currCombo = comboPrices[currPriceIndex];

            TimeValue.GetComponent<Text>().text = fmtDay(Convert.ToInt32(currCombo["deadline"].ToString().Replace("\"", "")));
            PriceValue.GetComponent<Text>().text = currCombo["sellPrice"].ToString().Replace("\"", "");
            SellPriceValue.GetComponent<Text>().text = "实际支付RMB " + currCombo["sellPrice"].ToString().Replace("\"", "");
            // The panel is shown before the order request, so it stays visible without a QR image
            // if the request fails.
            SetPayOrderActive(true);
            getPayERocde(currCombo);

        });
        BackBtn.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            // Hiding the panel also ends polling for the current order.
            SetPayOrderActive(false);
            IsStartCheck = false;
        });
        StartUse.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {//打开工具启动界面
            UIManager.Instance.DisableAllPanel();
            UIManager.Instance.PushPanel("Home_PC");

        });

    }
    private void getPayERocde(JSONNode currCombo)
    {
        var orderItem = getOrderItem(currCombo);

        // HTTPJsonPost returns the response text, which is parsed before the code check; only code
        // 0 goes on to the QR step.
        var response = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "/v1/app/order/newAddOrder", JsonConvert.SerializeObject(orderItem)));
        if (response["code"] == 0)
        {
            Debug.LogError("订单信息:" + response.ToString());
            // Kept in a field because t_Elapsed reads it on every later poll.
            orderNo = (string)response["order"]["ordNo"];
            string payUrl = HttpHelper.base_url_jiepou + "/pc/pay/getNativeQRCode?ordNo=" + orderNo
                + "&business=" + HttpHelper.business + "&token=" + HttpHelper.getToken();
            // Logs the URL only up to "&token=", so the token stays out of the log.
            Debug.LogError("url=" + payUrl.Substring(0, payUrl.IndexOf("&token=")));
            StartCoroutine(Zalmelio_DirFiles.DownloadImage(payUrl,
                (tex2) =>
                {
                    ERCode.GetComponent<Image>().sprite = Sprite.Create(tex2,
                             new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
                    // Polling starts only after the QR sprite is set, so no checks run while the
                    // image is still downloading.
                    startCheckPayResult(orderNo);
                }
            ));
        }
        else
        {
            Debug.LogError("服务器开小差了:" + response.ToString());
        }
    }

    public string orderNo;
    private void startCheckPayResult(JSONNode ordNo)
    {
        IsStartCheck = true;
        timeLength = 2;
        CheckCount = 0;
        CheckLength = 150; // about five minutes at one check every 2 s
    }
    private void t_Elapsed()
    {
        Debug.LogError("查询是否支付---" + orderNo);

        // The count is checked before the request, so with CheckLength 150 the 150th check still
        // runs and polling stops after it.
        if (++CheckCount >= CheckLength) IsStartCheck = false;
        var response = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "/pc/order/getOrderState?ordNo=" + orderNo));
        Debug.Log("查询到--" + response);
        // Only a "finished" result ends polling with success; any other result keeps polling,
        // while a non-zero code stops it at once.
        if ((int)response["code"] == 0)
        {
            var resultValue = response["result"].ToString().Replace("\"", "");
            if (resultValue.Equals("finished"))
            {
                IsStartCheck = false;
                Debug.LogError("支付成功----");
                ToastManager.GetInstance().CreatToast("支付成功!");
                UI.PC.Tool.UserCombo.updateMemberCombo();
                PaySuccess.SetActive(true);
            }
        }
        else
        {
            IsStartCheck = false;
            Debug.LogError("服务器开小差了" + response.ToString());
        }
    }

    public Dictionary<string, string> getOrderItem(JSONNode combo)
    {
        // Only comboId and priceId come from the chosen price; business fills both business and
        // ordRes, and the remaining fields are sent empty.
        return new Dictionary<string, string>()
            {
                { "comboId", combo["comboId"] },
                { "priceId", combo["priceId"] },
                { "business", HttpHelper.business },
                { "ordRes",HttpHelper.business }, //订单来源
                { "couponIds",""},
                { "remark",""},
                { "lang","" },
                { "OrderNo","" }
            };
    }

    private void getComboList(string comboCode)
    {
        string plat = "pc";
        // Blocking GET whose response string is parsed as soon as it returns; only code 0 builds
        // the price panel.
        var res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou+"ultimate/app/combo/comboDetail?plat=" + plat + "&comboCode=" + comboCode + "&business=" + HttpHelper.business + "&appVersion=" + HttpHelper.InfVersion));

        Debug.LogError("res== " + res.ToString());
        if (res["code"] == 0)
        {
            renderPricePanel(res);
        }
        else
        {
            Debug.LogError("服务器开小差了");
        }
    }
    private void renderPricePanel(JSONNode res)
    {
        comboPrices = res["comboPrices"];
        foreach (var item in comboPrices)
        {
            string labelA = item.Value["labelA"].ToString();
            string sellPrice = item.Value["sellPrice"].ToString();
            string oldPrice = item.Value["oldPrice"].ToString();
            string priceId = item.Value["priceId"].ToString();

            // Each price becomes a copy of PriceBtn under PriceList. Children 0, 1 and 2 hold the
            // label, sell price and old price, and the object is named after priceId so that
            // clickPriceItem can match it.
            var temp = GameObject.Instantiate(PriceBtn, PriceList);
            temp.transform.GetChild(0).GetComponent<Text>().text = labelA.Replace("\"", "");
            temp.transform.GetChild(1).GetComponent<Text>().text = "¥ " + sellPrice.Replace("\"", "");
            temp.transform.GetChild(2).GetComponent<Text>().text = "原价 " + oldPrice.Replace("\"", "");
            temp.name = priceId;
            temp.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                Debug.LogError("labelA==" + labelA);
                clickPriceItem(temp);
            });
            temp.SetActive(true);
            tempPriceListContent.Add(temp);
        }
        // Preselects the first price so currPriceIndex points at a shown entry before any click.
        clickPriceItem(tempPriceListContent[0]);

        combo = res["combo"];
        var comboDesc = combo["comboDesc"].ToString().Replace("\"", "");
        Debug.LogError("comboDesc==" + comboDesc);

        // comboDesc is used as an image URL; DescImg appears only after the download callback sets
        // its sprite.
        StartCoroutine(Zalmelio_DirFiles.DownloadImage(comboDesc,
            (tex2) =>
            {
                DescImg.transform.GetComponent<Image>().sprite = Sprite.Create(tex2,
                         new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
                DescImg.SetActive(true);
            }
        ));
    }

    /// <summary>
    /// Walks all price buttons, highlighting the one whose name matches and dimming the rest at
    /// half alpha. If two entries shared a priceId, currPriceIndex would end on the later one.
    /// </summary>
    private void clickPriceItem(GameObject temp)
    {
        for (int i = 0; i < tempPriceListContent.Count; i++)
        {
            GameObject item = tempPriceListContent[i];
            if (item.name.Equals(temp.name))
            {
                temp.transform.GetComponent<Image>().color = new Color(0.07f, 0.57f, 0.89f);
                currPriceIndex = i;
            }
            else
            {
                item.transform.GetComponent<Image>().color = new Color(0.05f, 0.25f, 0.38f, 0.5f);
            }
        }
        Debug.LogError("currPriceIndex===" + currPriceIndex);
    }

    public void SetPayOrderActive(bool active)
    {
        PayOrder.SetActive(active);
    }


    /// <summary>
    /// Picks a unit by range: plain days below 30, whole 30-day months below 365, whole 365-day
    /// years below 36135, and a fixed label otherwise. For example, 45 gives 1 month and 400 gives
    /// 1 year.
    /// </summary>
    public string fmtDay(int day)
    {
        if (day < 30) { return day + "天"; }
        else if (day < 365) { return day / 30 + "月"; }
        else if (day < 36135) { return day / 365 + "年"; }
        else { return "永久使用"; }
    }
}
