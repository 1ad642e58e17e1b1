// The scene's root objects, as the Unity scene holds them: MainRoot, the singletons the code reaches through
// .instance, the account panels (root objects found by name, inactive until pushed), and the objects the code finds by name.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    static readonly Type[] Singletons =
    {
        typeof(PublicData), typeof(UserStateS), typeof(UnityMessageManager), typeof(LoadPrefab), typeof(ModelControll),
        typeof(UIFunction), typeof(UIFunction_PC), typeof(TouchCtrl),
        typeof(RightMenuUIcontroll), typeof(ModelClickController), typeof(CameraSynchronization), typeof(ShotManager),
        typeof(TimeLineController), typeof(GugeViewChange), typeof(ThemeController), typeof(RecordManager),
        typeof(CFDControll), typeof(RightMenuControll), typeof(MenuItemManager), typeof(ModelSearch),
        typeof(BookMarkUIManager), typeof(BookMarkManager), typeof(dramline),
        typeof(ArteryNerveCtrl), typeof(StartStopTest), typeof(SplitMode), typeof(BoneMark), typeof(BoneJieGou),
        typeof(SceneEvenrimentSetting), typeof(BoxControll), typeof(LoadingManager), typeof(ARControll),
        typeof(ScreenChange), typeof(GXBZProduct), typeof(JLSXCtrl), typeof(AnimationMenuItemManager),
    };

    static readonly (string name, Type type)[] Panels =
    {
        ("LoadingPanel_PC", typeof(LoadingPanel_PC)), ("LoginViewPanel_PC", typeof(LoginViewPanel_PC)),
        ("RegistPanel_PC", typeof(RegistPanel_PC)), ("CodeImagePanel_PC", typeof(CodeImagePanel_PC)),
        ("ChangePasswordPanel_PC", typeof(ChangePasswordPanel_PC)), ("Home_PC", typeof(Home_PC)),
        ("My_PC", typeof(My_PC)), ("HelpFeedBack_PC", typeof(HelpFeedBack_PC)), ("Set_PC", typeof(Set)),
        ("ChangeView_PC", typeof(ChangeViewController)), ("SearchPanel_PC", typeof(SearchModelController)),
    };

    static readonly string[] Named =
    {
        "MessagePanel_PC", "GameObejct-ModelParent", "RightMenuManager", "XiaoRen", "CursorModeCanvas", "ARModel",
        "Location", "Refresh",
    };

    public static void Build(MainConfig config)
    {
        Models.Register();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Button-Reset").AddComponent<Button>();
        foreach (var name in Named) Engine.Placeholder(name);
        var root = new GameObject("MainRoot");
        root.SetActive(false);
        root.AddComponent<MainRoot>().mainConfig = config;
        root.SetActive(true);
        foreach (var type in Singletons) Engine.Placeholder(type.Name).AddComponent(type);
        foreach (var (name, type) in Panels)
        {
            var panel = Engine.Placeholder(name);
            panel.SetActive(false);
            panel.AddComponent<CanvasGroup>();
            panel.AddComponent(type);
        }
    }
}
