/*
 * Picks startup behavior from mainConfig. WebInterface removes the menu bar and skips login by
 * opening a fixed default view, while MasterPC sets the resolution and moves from the loading
 * panel to the login panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;
using Application = UnityEngine.Application;


public class MainRoot : MonoBehaviour
{
    public static MainRoot Instance;
    public MainConfig mainConfig;

    void Awake()
    {
        Instance = this;	
        switch (mainConfig)
        {
            case MainConfig.WebInterface:
                ResolutionSetting.RemoveMenuBar();
                break;
            case MainConfig.MasterPC:
                ResolutionSetting.SetResolution();
                break;		
        }
    }

   

    void Start ()
    {
   
        UIManager.Instance.PushPanel("LoadingPanel_PC"); 
    }

	public void ToLoginView()
    {
        switch (mainConfig)
        {
            case MainConfig.WebInterface:
                OpenDefaultView();
                break;
            case MainConfig.MasterPC:
                // Pops the loading panel so the login panel replaces it rather than stacking over
                // it.
                UIManager.Instance.PopPanel();
                UIManager.Instance.PushPanel("LoginViewPanel_PC"); 
                break;		
        }
    }

    public void LoginCompleted()
    {
        UIManager.Instance.PushPanel("Home_PC");
    }
    public void BackFirstPage()
    {
        UIManager.Instance.PushPanel("Home_PC");
    }
    
    public void OpenDefaultView()
    {      
        // The web path sets VIP user state and hides every panel before switching to the fixed
        // model view.
        UserStateS.instance.userState=UserStateS.UserState.UserStatusVip;
        UIManager.Instance.DisableAllPanel();
        ModelControll.instance.ChangeView("YD0101047", true, true, true, true, true, false, null);
    }
}
public enum MainConfig
{
    WebInterface,MasterPC
}
