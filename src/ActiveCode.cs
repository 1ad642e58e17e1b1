/*
 * Redeems an activation code against the combo server. OnChangeInput keeps `code` in step with the
 * input field, and the activate button sends it and shows the server's `msg` as a toast. On
 * success the membership combo is refreshed and the success panel appears; its StartUse button
 * then clears all panels and returns to Home_PC.
 */
using System;
using UI.PC.Tool;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.UI;

public class ActiveCode : MonoBehaviour
{
    public GameObject activeBtn;
    public GameObject ActiveCodePanel;
    public GameObject ActiveSuccess;
    public GameObject StartUse;
    
    public string code = "";
    // Start is called before the first frame update
    void Start()
    {
        initBtn();
    }

    private void initBtn()
    {
        // StartUse can only be reached once ActiveSuccess has been shown. It refreshes the combo
        // again before `DisableAllPanel` and pushes Home_PC with an empty parameter array.
        StartUse.GetComponent<Button>().onClick.AddListener(()=> {
            ActiveSuccess.SetActive(false);
            UserCombo.updateMemberCombo();
            UIManager.Instance.DisableAllPanel();
            UIManager.Instance.PushPanel("Home_PC", new (string, object)[] { });
        });
        activeBtn.GetComponent<Button>().onClick.AddListener(()=>
        {
            Debug.Log("hello-----");
            // An empty code only raises a toast and sends no request.
            if (code == "")
            {
                ToastManager.GetInstance().CreatToast("请输入激活码!");
                return;
            }
            // The GET blocks until the server answers. The code is escaped so characters such as
            // spaces or `&` stay inside the activeCode value.
            JSONNode jsonNode = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "/ultimate/app/combo/useActiveCode?activeCode="+Uri.EscapeDataString(code)));
            if (jsonNode["code"] == 0)
            {
                // A code of 0 means success. The JSON text of a string node carries quotes, so
                // they are stripped before the message is shown.
                ToastManager.GetInstance().CreatToast(jsonNode["msg"].ToString().Replace("\"", ""));
                UserCombo.updateMemberCombo();
                ActiveSuccess.SetActive(true);
            }
            else
            {
                ToastManager.GetInstance().CreatToast(jsonNode["msg"].ToString().Replace("\"", ""));
            }
        });
    }

    public void OnChangeInput(InputField inputField)
    {
        Debug.Log(Time.time+":--code----");
        code = inputField.text;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
