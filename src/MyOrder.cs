/*
 * Shows the user's orders in a list filtered by four tab buttons. Each tab click resets all tab
 * colours, highlights itself and calls loadOrderList with its state, or an empty state for all
 * orders. loadOrderList destroys the old rows and posts the query. On code 0, renderOrderList
 * builds one row per order from modelItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Unity.UIWidgets.external.simplejson;
using Newtonsoft.Json;

public class MyOrder : MonoBehaviour
{
    public GameObject MyOrderPanel;

    public Color nomalColor = new Color(0,0,0,0);
    public Color selectColor = new Color32(26, 131, 198, 255);

    public List<GameObject> listContent;
    public Transform listView;
    public GameObject modelItem;

    public GameObject NotData;

    public GameObject all;
    public GameObject waitPayment;
    public GameObject finished;
    public GameObject canceled;

    void Start()
    {
        NotData.SetActive(false);
        // Start loads all orders without highlighting any tab.
        loadOrderList("");
        initTabBtn();
    }

    private void clearColor() {
        all.GetComponent<Image>().color = nomalColor;
        waitPayment.GetComponent<Image>().color = nomalColor;
        finished.GetComponent<Image>().color = nomalColor;
        canceled.GetComponent<Image>().color = nomalColor;
    }
    public void initTabBtn() {

        all.GetComponent<Button>().onClick.AddListener(() =>
        {
            clearColor();
            all.GetComponent<Image>().color = selectColor;
            loadOrderList("");
        });
        waitPayment.GetComponent<Button>().onClick.AddListener(() =>
        {
            clearColor();
            waitPayment.GetComponent<Image>().color = selectColor;
            loadOrderList("waitPayment");
        });
        finished.GetComponent<Button>().onClick.AddListener(() =>
        {
            clearColor();
            finished.GetComponent<Image>().color = selectColor;
            loadOrderList("finished");
        });
        canceled.GetComponent<Button>().onClick.AddListener(() =>
        {
            clearColor();
            canceled.GetComponent<Image>().color = selectColor;
            loadOrderList("canceled");
        });
    }

    public void loadOrderList(string ordState)
    {
        Debug.Log("查询订单------" + ordState);
        // Old rows are removed before the request, so a failed request leaves the list empty.
        clearOrderList();
        // Requests only the first page with a limit of 100; the all-orders tab sends an empty
        // ordState.
        Dictionary<string, string> param = new Dictionary<string, string>()
        {
            { "page","1" },
            { "limit","100" },
            { "ordState",ordState },
            { "business", HttpHelper.business }
        };
        var response = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "/v1/app/order/myOrder", JsonConvert.SerializeObject(param)));
        if (response["code"] == 0)
        {
            Debug.Log(Time.time + ":------" + response.ToString());
            renderOrderList(response);
        }
        else
        {
            Debug.LogError("服务器开小差了");
        }
    }

    private void clearOrderList() {
        foreach (GameObject item in listContent)
        {
            GameObject.Destroy(item);
        }
        // Clearing after the destroy loop keeps listContent from holding destroyed objects.
        listContent.Clear();
    }

    private void renderOrderList(JSONNode res) {
        JSONNode orders = res["page"]["list"];
        // An empty result shows the NotData placeholder and a toast and builds no rows; a
        // non-empty result hides the placeholder again.
        if (orders.Count == 0)
        {
            NotData.SetActive(true);
            ToastManager.GetInstance().CreatToast("暂无订单数据!");
            return;
        }
        else {
            NotData.SetActive(false);
        }

        foreach (var item in orders)
        {
            // Children 0 to 3 of each row receive the plan name, creation time, state label and
            // paid price with a currency suffix, each read through StringUtils.ToStr.
            var temp = GameObject.Instantiate(modelItem, listView);
            temp.transform.GetChild(0).GetComponent<Text>().text = dao.utils.StringUtils.ToStr(item.Value["combo_name"]);
            temp.transform.GetChild(1).GetComponent<Text>().text = dao.utils.StringUtils.ToStr(item.Value["create_time"]);
            temp.transform.GetChild(2).GetComponent<Text>().text = getOrderState(dao.utils.StringUtils.ToStr(item.Value["ord_state"]));
            temp.transform.GetChild(3).GetComponent<Text>().text = dao.utils.StringUtils.ToStr(item.Value["pay_price"])+"元";

            temp.SetActive(true);
            listContent.Add(temp);
        }
    }

    /// <summary>
    /// Maps the three known state codes to display labels; any other value, including an empty one,
    /// is shown unchanged.
    /// </summary>
    public string getOrderState(string str)
    {
        if (str == "waitPayment") {
            return "待支付";
        } 
        else if(str == "finished"){
            return "已支付";
        }
        else if (str == "canceled")
        {
            return "已取消";
        }
        else {
            return str;
        }
    }
}
