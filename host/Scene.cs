// The scene's root objects, as the Unity scene holds them: MainRoot, the singletons the code reaches through
// .instance, the account panels (root objects found by name, inactive until pushed), and the objects the code finds by name.
using System;
using System.Linq;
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
        typeof(ArteryNerveCtrl), typeof(SplitMode),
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
        "MessagePanel_PC", "GameObejct-ModelParent", "RightMenuManager", "XiaoRen", "CursorModeCanvas",
    };

    public static void Build(MainConfig config)
    {
        Models.Register();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.SetParent(new GameObject("CameraRig").transform); // the rig that turns and lifts the camera
        new GameObject("EventSystem").AddComponent<EventSystem>();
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
        MuscleAnimation();
        WireModelView();
        WireBoneStepper();
        WireSubScenes();
        Bookmarks(Engine.Find("BookMarkUIManager").GetComponent<BookMarkUIManager>());
        InfoMenu();
        RightMenuAndAcu();
        AccountPanels();
        ToolBar();
        ScreenSets();
        ZoomAndFields();
        DebugTools();
    }

    // The wheel zoom (ChangeScale on the main camera, about the point on the background), and the login and register
    // panels' input fields, each panel's a column, that Tab moves down (ChangeInputFieldCursor).
    static void ZoomAndFields()
    {
        var zoom = Engine.Find("Main Camera").AddComponent<ChangeScale>();
        zoom.camera = zoom.GetComponent<Camera>();
        zoom.mMoveObject = Engine.Find("TouchCtrl").GetComponent<TouchCtrl>().mMoveObject = PlaceholderChild(Engine.Find("TouchCtrl"), "mMoveObject");
        new GameObject("BG") { tag = "BG" }.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 10);
        var login = Engine.Find("LoginViewPanel_PC").GetComponent<LoginViewPanel_PC>();
        Column(login, 100, "UserName", "UserPassword", "CheckCodePassword");
        login.UsernamePreTile = Control<Text>(login.UserName.gameObject, "Placeholder"); // the user name's hint
        login.UserName.placeholder = login.UsernamePreTile;
        Column(Engine.Find("RegistPanel_PC").GetComponent<RegistPanel_PC>(), 500, "UserName", "CheckCodePassword", "UserPassword", "UserPassword2");
    }

    static void Column(Component panel, int x, params string[] fields)
    {
        for (int i = 0; i < fields.Length; i++)
        {
            var field = Control<InputField>(panel.gameObject, fields[i]);
            field.transform.position = new Vector3(x, -100 * i);
            field.gameObject.AddComponent<ChangeInputFieldCursor>();
            field.textComponent = Control<Text>(field.gameObject, "Text");
            if (fields[i].StartsWith("UserPassword")) field.contentType = InputField.ContentType.Password;
            panel.GetType().GetField(fields[i]).SetValue(panel, field);
        }
    }

    // The scene's debug tools: the socket test panel (its buttons btn, connServer, sendMSG) and the hotkeys, key P
    // showing the start-stop view its name field holds.
    static void DebugTools()
    {
        new GameObject("SocketTest").AddComponent<SocketTest>();
        new GameObject("TestADDprefab").AddComponent<TestADDprefab>().name = "{\"names\":\"HuanZhuiC1\",\"muscle\":\"SanJiaoJi_R_01\"}";
    }

    // ScreenChange's two UI sets, 0 portrait and 1 landscape (SetHorzontal shows the landscape set when React Native
    // asks, IsLandSpace): a main canvas and blank parts of each; the entity canvases (UIFunction's fields take these
    // at scene load), right menu, tools and undo button are the host's one set, serving both.
    static void ScreenSets()
    {
        var change = Engine.Find("ScreenChange").GetComponent<ScreenChange>();
        var ui = Engine.Find("UIFunction").GetComponent<UIFunction>();
        GameObject[] Pair(string name) => new[] { Engine.Placeholder(name + "_V"), Engine.Placeholder(name + "_H") };
        T[] Both<T>(T part) => new[] { part, part };
        change.mainUICanvers = Pair("MainCanvas");
        change.mainUICanvers[1].SetActive(false);
        ui.canvas_main = Engine.Find("ModelControll").GetComponent<ModelControll>().MainCanvas = change.mainUICanvers[0];
        var ar = Engine.Find("ARControll").GetComponent<ARControll>(); // AR's canvas takes the place of the main camera and UI
        (ar.MainCamera, ar.mainUI, ar.ARUI) = (Engine.Find("Main Camera"), change.mainUICanvers[0], Inactive("ARCanvas"));
        ar.oldui = new System.Collections.Generic.List<GameObject> { Engine.Find("RightMenuManager"), Engine.Find("ToolBar") };
        (change.Canvas_publicTools, change.button_brush_main, change.rightMenuButton, change.leftMenuButton, change.ImageNoModel) =
            (Pair("PublicTools"), Pair("BrushMain"), Pair("RightMenuBtn"), Pair("LeftMenuBtn"), Pair("ImageNoModel"));
        change.CanvasAnimEntities = Both(Engine.Find("CanvasAnim").GetComponent<CanvasAnimEntity>());
        change.CanvasSplitEntities = Both(ui.canvasSplitEntity);
        change.CanvasDrawLineEntities = Both(Part<CanvasDrawLineEntity>(ui.gameObject));
        var iso = Part<CanvasIsoEntity>(ui.gameObject);
        change.CanvasIsoEntities = Both(iso);
        iso.buttonBoom = PlaceholderButton(iso.gameObject, "Boom", () => ModelControll.instance.BoomAll(false));
        iso.buttonClearboom = PlaceholderButton(iso.gameObject, "ClearBoom", () => ModelControll.instance.BoomAll(true));
        iso.buttonClearboom.SetActive(false);
        change.CanvasQzdEntities = Both(Part<CanvasQzdEntity>(ui.gameObject));
        var menu = Engine.Find("RightMenuUIcontroll").GetComponent<RightMenuUIcontroll>();
        (change.rightButtonList_H, change.rightButtonParentList_H) = (menu.rightButtonList, menu.rightButtonParentList);
        change.RightMenuData_H = Engine.Find("RightMenuControll").GetComponent<RightMenuControll>().RightMenuData;
        (change.ToolsUI_H, change.RecoverBtn_H) = (ui.ToolsUI, ui.RecoverBtn);
    }

    // UIFunction's tool buttons, their clicks wired as the scene wires them (ToolBar/Hide, ..., RecoverBtn: undo);
    // Clear's two looks (shown, cleared), and Button-Reset, which the voice reset finds by name.
    static void ToolBar()
    {
        var ui = Engine.Find("UIFunction").GetComponent<UIFunction>();
        var bar = Engine.Placeholder("ToolBar");
        foreach (var (name, click) in new (string, UnityEngine.Events.UnityAction)[]
        {
            ("Hide", ui.hide), ("HideOther", ui.hideOther), ("Fade", ui.fade), ("FadeOther", ui.fadeOther),
            ("Iso", ui.Iso), ("MultiChoose", ui.OpenMultiChoose), ("Search", ui.OpenSearch), ("Library", ui.SelectModelBtnClick),
            ("Tools", ui.ClickTools), ("Split", ui.OpenSplitMode), ("Button-Reset", ui.ResetModel),
        })
        {
            Control<Button>(bar, name).onClick.AddListener(click);
        }
        var clear = Control<ClearBtnState>(bar, "Clear");
        clear.btnStates = new[] { PlaceholderChild(clear.gameObject, "Shown"), Hidden(clear.gameObject, "Cleared") };
        clear.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.ClearUIBtnClick(clear));
        ui.RecoverBtn = Engine.Placeholder("RecoverBtn").AddComponent<Button>();
        ui.RecoverBtn.transform.SetParent(bar.transform);
        ui.RecoverBtn.onClick.AddListener(ui.BackLastStep);
    }

    // The bone stepper: its levels' nouns, its add/reduce buttons stepping by one, the right menu's level sprites,
    // and the viewers of levels 2-4 (start/stop, bone structure, bone landmark) on ctrlList objects that stay
    // inactive until the stepper steps into them; UIFunction's reset finds them (and GXBZProduct) by index.
    static void WireBoneStepper()
    {
        var stepper = Engine.Find("GugeViewChange").GetComponent<GugeViewChange>();
        stepper.SubmodelList = new[] { "YD0101047", "QZDZL001", "GXJG0001", "GXBZ0002" };
        stepper.addBtn = stepper.transform.GetChild(2).gameObject.AddComponent<Button>();
        stepper.addBtn.onClick.AddListener(() => stepper.change(1));
        stepper.reduceBtn = stepper.transform.GetChild(3).gameObject.AddComponent<Button>();
        stepper.reduceBtn.onClick.AddListener(() => stepper.change(-1));
        var menu = Engine.Find("RightMenuUIcontroll").GetComponent<RightMenuUIcontroll>();
        menu.oneScene = new Sprite[2];
        menu.fourScene = new Sprite[5];
        stepper.ctrlList = new[] { typeof(StartStopTest), typeof(BoneJieGou), typeof(BoneMark) }.Select(type =>
        {
            var viewer = Inactive(type.Name);
            viewer.AddComponent(type);
            return viewer;
        }).ToArray();
        var gxbz = Engine.Find("GXBZProduct");
        Engine.Find("UIFunction").GetComponent<UIFunction>().GXBZCtrl = new[] { stepper.ctrlList[0], stepper.ctrlList[2], stepper.ctrlList[1], gxbz };
        Engine.Find("ModelControll").GetComponent<ModelControll>().GXBZCtrl = gxbz;
        // References the scene leaves empty, which the code fills once the sub-scene's models are loaded.
        var load = Engine.Find("LoadPrefab").GetComponent<LoadPrefab>();
        load.guge = load.gugeBZ = load.gugeJG = None();
        var cfd = Engine.Find("CFDControll").GetComponent<CFDControll>();
        cfd.cp = None().transform;
        cfd.qiuP = cfd.showskinmodel = None();
        Engine.Find("ARControll").GetComponent<ARControll>().go = None();
    }

    // The sub-scenes' other scene parts: the stepper's level data (the bone button of the right menu), the models'
    // parent the bone viewers broadcast their mark colours to, the trigger-point scene's button pairs and looks, the
    // AR prefab (Void3DUIScript over ARModel, Location and Refresh, its camera) and the isolate zoom box (four trigger sides).
    static void WireSubScenes()
    {
        Engine.Find("GugeViewChange").GetComponent<GugeViewChange>().rightMenuData = Engine.Find("RightMenuButton1").GetComponent<RightMenuData>();
        Engine.Find("LoadPrefab").GetComponent<LoadPrefab>().modelParent = Engine.Find("GameObejct-ModelParent").transform;
        var cfd = Engine.Find("CFDControll").GetComponent<CFDControll>();
        Image[] Pair(string name) => new[] { Control<Image>(cfd.gameObject, name + "0"), Control<Image>(cfd.gameObject, name + "1") };
        (cfd.tongQuBtn, cfd.musclebut, cfd.skinBtn) = (Pair("TongQuBtn"), Pair("MuscleBtn"), Pair("SkinBtn"));
        cfd.controllUI = Pair("ControllUI").Select(image => image.gameObject).ToArray();
        cfd.messageUI = Pair("MessageUI").Select(image => image.gameObject).ToArray();
        (cfd.tongQuUI, cfd.muscleUI, cfd.skinUI) = (new Sprite[2], new Sprite[2], new Sprite[2]);
        var ar = Engine.Find("ARControll").GetComponent<ARControll>();
        ar.ARPrefab = Prefab("ARPrefab", "ARModel", "Location", "Refresh", "ARCamera");
        var arCamera = ar.ARPrefab.transform.Find("ARCamera"); // the main camera while AR shows
        arCamera.tag = "MainCamera";
        arCamera.gameObject.AddComponent<Camera>();
        ar.ARPrefab.AddComponent<Void3DUIScript>();
        ar.ARPrefab.transform.Find("Refresh").gameObject.AddComponent<Button>();
        ar.ARPrefab.transform.Find("Location").gameObject.AddComponent<Image>();
        ar.ARPrefab.AddComponent<SimpleRotateScale>().model = ar.ARPrefab.transform.Find("ARModel");
        var box = Engine.Find("BoxControll").GetComponent<BoxControll>();
        box.BoxPrefab = Prefab("BoxPrefab", "Left", "Right", "Up", "Down");
        foreach (Transform side in box.BoxPrefab.transform)
        {
            side.tag = "box";
            side.localPosition = new[] { Vector3.left, Vector3.right, Vector3.up, Vector3.down }[side.GetSiblingIndex()] * 51.5f;
            var wall = side.gameObject.AddComponent<BoxCollider>(); // a wall 1.5 from the centre
            wall.isTrigger = true;
            wall.size = new Vector3(100, 100, 10);
            side.gameObject.AddComponent<boxTrigger>();
        }
    }

    /// <summary>A prefab (kept out of the scene) with blank children.</summary>
    static GameObject Prefab(string name, params string[] children)
    {
        var prefab = new GameObject(name);
        AssetRegistry.Register(name, prefab);
        foreach (var child in children) new GameObject(child).transform.SetParent(prefab.transform);
        return prefab;
    }

    // A reference field set to None in the scene: an object that compares equal to null (Unity's fake null).
    static GameObject None()
    {
        var none = new GameObject("None");
        UnityEngine.Object.DestroyImmediate(none);
        return none;
    }

    /// <summary>The model view's scene wiring: right menu buttons, tool buttons, UI lists, CFD canvases.</summary>
    static void WireModelView()
    {
        var rightMenu = Engine.Find("RightMenuManager").transform;
        var items = new RightMenuUIAnimation[6];
        for (int i = 0; i < items.Length; i++)
        {
            var item = Engine.Placeholder("RightMenuButton" + i);
            item.transform.SetParent(rightMenu);
            item.AddComponent<Button>();
            items[i] = item.AddComponent<RightMenuUIAnimation>();
            items[i].RightMenuData = item.AddComponent<RightMenuData>();
        }
        var menu = Engine.Find("RightMenuUIcontroll").GetComponent<RightMenuUIcontroll>();
        menu.rightButtonParentList = items;
        menu.rightButtonList = items.Select(item => item.GetComponent<Button>()).ToArray();
        menu.zeroScene = new Sprite[5];
        menu.twoScene = new Sprite[5];
        menu.threeScene = new Sprite[5];
        menu.fiveScene = new Sprite[5];
        Engine.Find("RightMenuControll").GetComponent<RightMenuControll>().RightMenuData = items.Select(item => item.RightMenuData).ToArray();
        var ui = Engine.Find("UIFunction").GetComponent<UIFunction>();
        ui.ToolsUI = new[] { Engine.Placeholder("ToolsClosed"), Engine.Placeholder("ToolsOpen") };
        ui.isMan = false; // the screen starts not cleared
        ui.canvasSplitEntity = Inactive("CanvasSplit").AddComponent<CanvasSplitEntity>();
        ui.canvasSplitEntity.lockBtnImage = Control<Image>(ui.canvasSplitEntity.gameObject, "LockBtn");
        ui.canvasSplitEntity.lockSprites = new Sprite[2];
        for (int i = 0; i < 6; i++) ui.uiList.Add(Engine.Placeholder("UI" + i));
        ui.uiList.Add(rightMenu.gameObject);
        var tools = new GameObject("ToolsGO_PC").AddComponent<RectTransform>();
        Engine.Find("UIFunction_PC").GetComponent<UIFunction_PC>().ToolsGO = tools;
        new GameObject("Button-Split").AddComponent<Button>().transform.SetParent(tools);
        new GameObject("Reset").AddComponent<Button>().transform.SetParent(tools);
        Engine.Find("SplitMode").GetComponent<SplitMode>().skinList = new System.Collections.Generic.List<GameObject>();
        Engine.Placeholder("MouseTrack").AddComponent<MouseTrack>();
        var cursor = Inactive("Cursor");
        cursor.transform.SetParent(Engine.Find("CursorModeCanvas").transform);
        var mode = cursor.AddComponent<CursorMode>();
        PlaceholderButton(Engine.Find("CursorModeCanvas"), "PlayByButton", mode.PlayByButton);
        PlaceholderButton(Engine.Find("CursorModeCanvas"), "PlayByLongClick", mode.PlayByLongClick);
        PlaceholderButton(cursor, "Close", mode.CloseCursor);
        Engine.Find("ModelControll").GetComponent<ModelControll>().CFDCanvas = new[] { Inactive("CFDCanvas0"), Inactive("CFDCanvas1") };

        // The search panel: its input field lists the matching parts, one button (a copy of modelItem) each.
        var search = Engine.Find("SearchPanel_PC").GetComponent<SearchModelController>();
        search.listContent = new System.Collections.Generic.List<GameObject>();
        search.modelItem = Template(search.gameObject, "ModelItem");
        var searchInput = Control<InputField>(search.gameObject, "SearchInput");
        searchInput.onEndEdit.AddListener(_ => search.OnChangeInput(searchInput));
        // The model library panel: a title and a row of items (copies of the templates) per group.
        var library = Engine.Find("ChangeView_PC").GetComponent<ChangeViewController>();
        library.structList = new System.Collections.Generic.List<GameObject>();
        library.mobLibList = new System.Collections.Generic.List<GameObject>();
        library.FyNameTitle = Template(library.gameObject, "FyNameTitle");
        library.ModelList = Template(library.gameObject, "ModelList");
        library.ModelItem = Template(library.gameObject, "LibModelItem");
        // The model check tool, its remark typed in RemarkInput.
        var check = Engine.Placeholder("CheckModel").AddComponent<CheckModel>();
        check.RemarkInput = Control<InputField>(check.gameObject, "RemarkInput").gameObject;
        check.RemarkInput.GetComponent<InputField>().onEndEdit.AddListener(_ => check.OnChangeInput(check.RemarkInput.GetComponent<InputField>()));
    }

    /// <summary>A prefab: a Button with an Image child 0 and a Text child 1.</summary>
    static GameObject Template(GameObject parent, string name)
    {
        var template = Control<Button>(parent, name).gameObject;
        Control<Image>(template, "Icon");
        Control<Text>(template, "Text");
        template.transform.SetParent(null);
        AssetRegistry.Register(name, template);
        return template;
    }

    static T Control<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    static GameObject Inactive(string name)
    {
        var placeholder = Engine.Placeholder(name);
        placeholder.SetActive(false);
        return placeholder;
    }

    // The muscle-animation canvas (inactive until an animation opens): play and pause buttons, the prime mover,
    // synergist and antagonist buttons (three looks each), the slider with TimeLineSliderCtrl for its pointer events,
    // the hide and fade buttons; and the inactive templates that AnimationMenuItemManager instantiates.
    static void MuscleAnimation()
    {
        var timeline = Engine.Find("TimeLineController").GetComponent<TimeLineController>();
        var theme = Engine.Find("ThemeController").GetComponent<ThemeController>();
        if (theme.themeConfigs == null)
        {
            theme.themeConfigs = new System.Collections.Generic.List<ThemeConfig>();
            foreach (ThemeType type in Enum.GetValues(typeof(ThemeType)))
            {
                var config = ScriptableObject.CreateInstance<ThemeConfig>();
                config.themeType = type;
                byte shade = new byte[] { 40, 70, 230 }[(int)type / 2]; // panels on black, grey, white
                config.zero = new Color32(shade, shade, shade, 255);
                theme.themeConfigs.Add(config);
            }
            theme.runTimeThemeConfig = theme.themeConfigs[0];
        }
        // The panels the themes colour (colorZero) and the light the setting dims.
        foreach (var part in new[] { "MessagePanel_PC", "RightMenuManager" }) Engine.Find(part).AddComponent<ThemeInitSprite>();
        Engine.Find("SceneEvenrimentSetting").GetComponent<SceneEvenrimentSetting>().SceneLight = new GameObject("Directional Light").AddComponent<Light>();
        var canvas = new GameObject("CanvasAnim");
        canvas.SetActive(false);
        var entity = canvas.AddComponent<CanvasAnimEntity>();
        entity.playAndPauseBtns = new[] { Child(canvas, "PlayBtn", timeline.AnimPlay), Child(canvas, "PauseBtn", timeline.AnimPause) };
        entity.jrAnimBtnElements = new JRAnimBtnElement[3];
        for (int i = 0; i < 3; i++)
        {
            int group = i;
            var element = Child(canvas, "JRAnimBtn" + i, () => timeline.ChangeJrsColor(group)).AddComponent<JRAnimBtnElement>();
            element.WhiteSprites = new Sprite[3];
            element.GreyBlackSprites = new Sprite[3];
            for (int look = 0; look < 3; look++)
            {
                element.WhiteSprites[look] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                element.GreyBlackSprites[look] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            }
            entity.jrAnimBtnElements[i] = element;
        }
        var slider = new GameObject("AnimSlider");
        slider.transform.SetParent(canvas.transform);
        entity.animslider = slider.AddComponent<Slider>();
        var scrub = slider.AddComponent<TimeLineSliderCtrl>();
        var trigger = slider.AddComponent<PointerTrigger>();
        trigger.down.AddListener(scrub.PointerDown);
        trigger.drag.AddListener(scrub.Drag);
        trigger.up.AddListener(scrub.PointerUp);
        canvas.AddComponent<AnimationMenuitemUIManager>();

        var menu = Engine.Find("AnimationMenuItemManager").GetComponent<AnimationMenuItemManager>();
        menu.ButtonMenuItem = Child(menu.gameObject, "ButtonMenuItem", null);
        PersistentCall.Add(menu.ButtonMenuItem.GetComponent<Button>(), menu.ButtonMenuItem.AddComponent<AnimationButtonMenuItemUI>(), "OnClick");
        menu.MenuPanel = Child(menu.gameObject, "MenuPanel", null);
        foreach (var name in new[] { "info", "yuandong", "xietong", "jiekang" }) Child(menu.MenuPanel, name, null).AddComponent<AnimationMenuItemUI>();
        menu.ElementButton = Child(menu.gameObject, "ElementButton", null);
        Child(menu.ElementButton, "Text", null).AddComponent<Text>();
        // Prefab assets, out of the scene.
        foreach (var template in new[] { menu.ButtonMenuItem, menu.MenuPanel, menu.ElementButton }) AssetRegistry.Register("Anim" + template.name, template);
    }

    static GameObject Child(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.AddComponent<Image>();
        child.AddComponent<Button>().onClick.AddListener(click ?? (() => { }));
        return child;
    }

    // The bookmark panel: its letter group, entry and index prefabs, the list, and the buttons that open it, add,
    // edit and close it.
    static void Bookmarks(BookMarkUIManager ui)
    {
        var entry = Engine.Placeholder("Bookmark");
        var element = entry.AddComponent<BookMarkUIElement>();
        element.thisBtn = entry.GetComponent<Button>();
        element.delete = PlaceholderChild(entry, "delete");
        element.renameBtn = PlaceholderChild(entry, "renameBtn").GetComponent<Button>();
        element.rename_txt = PlaceholderChild(element.renameBtn.gameObject, "Text").GetComponent<Text>();
        element.nameText = PlaceholderChild(entry, "nameText").GetComponent<InputField>();
        element.Pre_image = PlaceholderChild(entry, "Pre_image").GetComponent<Image>();
        element.rawimage = PlaceholderChild(entry, "rawimage").GetComponent<RawImage>();
        element.WriteIcon = PlaceholderChild(entry, "WriteIcon");
        element.delete.SetActive(false);
        PersistentCall.Add(element.thisBtn, element, "ReadBookMark");
        PersistentCall.Add(element.delete.GetComponent<Button>(), element, "Delete");
        PersistentCall.Add(element.renameBtn, element, "OpenInputInReact");
        var group = Engine.Placeholder("Bookmarks").AddComponent<BookMarksNode>();
        group.Label = PlaceholderChild(group.gameObject, "Label").GetComponent<Text>();
        group.T_instance = entry;
        var index = Engine.Placeholder("RightItem").AddComponent<RightItem>();
        index.label = index.GetComponent<Text>();
        PersistentCall.Add(index.GetComponent<Button>(), index, "ClickBtn");
        AssetRegistry.Register("Bookmark", entry);
        AssetRegistry.Register("Bookmarks", group.gameObject);
        AssetRegistry.Register("RightItem", index.gameObject);
        ui.Bookmarks = group.gameObject;
        ui.RightItem = index.gameObject;
        ui.MainUICanvas = Engine.Placeholder("MainUICanvas");
        ui.MainBookMarkUI = PlaceholderChild(ui.MainUICanvas, "MainBookMarkUI");
        ui.MainBookMarkUI.SetActive(false);
        ui.contentFrame = PlaceholderChild(ui.MainBookMarkUI, "Scroll").GetComponent<RectTransform>();
        ui.gridFrame = PlaceholderChild(ui.contentFrame.gameObject, "Grid").GetComponent<RectTransform>();
        ui.MainMarkParent = ui.BookmarkParent = ui.gridFrame;
        ui.RightItemParent = PlaceholderChild(ui.MainBookMarkUI, "Index").transform;
        ui.AddBookmarkSprite = PlaceholderButton(ui.MainBookMarkUI, "Add", ui.Add);
        ui.EditorSprite = PlaceholderButton(ui.MainBookMarkUI, "Edit", ui.EditorBookmarkList);
        ui.EditorComplieSprite = PlaceholderButton(ui.MainBookMarkUI, "Done", ui.EditorBookmarkList);
        ui.EditorComplieSprite.SetActive(false);
        PlaceholderButton(ui.MainBookMarkUI, "Back", ui.Back);
        PlaceholderButton(ui.MainUICanvas, "Button-Bookmark", ui.OpenBookmarkUI);
    }

    /// <summary>A part of an object whose content is unknown here: a blank placeholder.</summary>
    static GameObject PlaceholderChild(GameObject parent, string name)
    {
        var part = Engine.Placeholder(name);
        part.transform.SetParent(parent.transform, false);
        return part;
    }

    static GameObject PlaceholderButton(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        var button = PlaceholderChild(parent, name);
        button.GetComponent<Button>().onClick.AddListener(click);
        return button;
    }

    // The account panels' scene wiring: the login panel's buttons for register, forgotten password, QR and guest
    // login; the identity choice template; the personal centre's parts (each shown as its own object, so its
    // Start runs at its first showing) with their lists, templates and inputs; the help list's templates and video
    // player; a browser view on each panel that shows pages.
    static void AccountPanels()
    {
        var login = Engine.Find("LoginViewPanel_PC").GetComponent<LoginViewPanel_PC>();
        Control<Button>(login.gameObject, "RegistBtn").onClick.AddListener(login.Regist);
        Control<Button>(login.gameObject, "ForgetPasswordBtn").onClick.AddListener(login.ForgetPassword);
        Control<Button>(login.gameObject, "WxLoginBtn").onClick.AddListener(login.WxLogin);
        Control<Button>(login.gameObject, "YkLoginBtn").onClick.AddListener(login.YkLogin);
        login.browserController = Browser(login.gameObject);

        var regist = Engine.Find("RegistPanel_PC").GetComponent<RegistPanel_PC>();
        var identity = Prefab(Template(regist.gameObject, "Identity"));
        identity.AddComponent<IdentityElement>().obj = Control<Image>(identity, "Chosen").gameObject;
        identity.GetComponent<IdentityElement>().obj.SetActive(false);
        regist.IdentityElement = identity;
        regist.IdentityPanel = Hidden(regist.gameObject, "IdentityPanel");

        var my = Engine.Find("My_PC").GetComponent<My_PC>();
        Control<Button>(my.gameObject, "BackBtn").onClick.AddListener(my.BackLastPage);
        my.buyVip = Part<BuyVip>(my.gameObject);
        my.buyVip.BuyVipPanel = my.buyVip.gameObject;
        my.buyVip.tempPriceListContent = new System.Collections.Generic.List<GameObject>();
        my.buyVip.PriceBtn = Prefab(Row(my.buyVip.gameObject, "PriceBtn", 3));
        my.buyVip.PriceList = Control<GridLayoutGroup>(my.buyVip.gameObject, "PriceList").transform;
        my.buyVip.PayOrder = Hidden(my.buyVip.gameObject, "PayOrder");
        my.buyVip.PaySuccess = Hidden(my.buyVip.gameObject, "PaySuccess");
        my.buyVip.DescImg = Hidden(my.buyVip.gameObject, "DescImg");
        my.logoutPanel = Hidden(my.gameObject, "logoutPanel");
        my.activeCode = Part<ActiveCode>(my.gameObject);
        my.activeCode.ActiveCodePanel = my.activeCode.gameObject;
        my.activeCode.ActiveSuccess = Hidden(my.activeCode.gameObject, "ActiveSuccess");
        var code = Control<InputField>(my.activeCode.gameObject, "CodeInput");
        code.onEndEdit.AddListener(_ => my.activeCode.OnChangeInput(code));
        my.aboutUs = Part<AboutUs>(my.gameObject);
        my.aboutUs.AboutUsPanel = my.aboutUs.gameObject;
        my.heZuo = Part<HeZuo>(my.gameObject);
        my.heZuo.HeZuoPanel = my.heZuo.gameObject;
        my.heZuo.browserController = Browser(my.heZuo.gameObject);
        my.myOrder = Part<MyOrder>(my.gameObject);
        my.myOrder.MyOrderPanel = my.myOrder.gameObject;
        my.myOrder.listContent = new System.Collections.Generic.List<GameObject>();
        my.myOrder.modelItem = Prefab(Row(my.myOrder.gameObject, "OrderRow", 4));
        my.myOrder.listView = Control<GridLayoutGroup>(my.myOrder.gameObject, "listView").transform;

        var help = Engine.Find("HelpFeedBack_PC").GetComponent<HelpFeedBack_PC>();
        help.browserController = Browser(help.gameObject);
        help.MainHelpData = Control<CreateItemData>(help.gameObject, "HelpList");
        help.MainHelpData.Parent = help.MainHelpData.transform;
        var group = Control<CreateItemData>(help.MainHelpData.gameObject, "HelpGroup");
        group.ItemBg = group.gameObject.AddComponent<Image>();
        group.pic = Control<Image>(group.gameObject, "Icon");
        group.Parent = Control<GridLayoutGroup>(group.gameObject, "Entries").transform;
        group.Item = Prefab(Template(group.gameObject, "HelpEntry"));
        help.MainHelpData.Item = Prefab(group.gameObject);
        help.VideoPlayerController = Part<AVProVideoPlayerController>(help.gameObject);
        help.VideoPlayerController.playui = help.VideoPlayerController.gameObject.AddComponent<AVProVideoUIManager>();

        var set = Engine.Find("Set_PC").GetComponent<Set>();
        var light = Control<Slider>(set.gameObject, "Slider");
        light.minValue = 1; // UnityLight 1-10
        light.maxValue = 10;
        set.Slider = light.gameObject;
    }

    /// <summary>An inactive part of a panel holding its program component.</summary>
    static T Part<T>(GameObject parent) where T : Component
    {
        var part = Control<T>(parent, typeof(T).Name);
        part.gameObject.SetActive(false);
        return part;
    }

    static BrowserController Browser(GameObject panel) => Part<BrowserController>(panel);

    /// <summary>A part of a panel that the code shows when it needs it.</summary>
    static GameObject Hidden(GameObject parent, string name)
    {
        var part = PlaceholderChild(parent, name);
        part.SetActive(false);
        return part;
    }

    /// <summary>A template made a prefab: out of the scene, its copies active.</summary>
    static GameObject Prefab(GameObject template)
    {
        template.SetActive(true);
        AssetRegistry.Register(template.name, template);
        return template;
    }

    /// <summary>An inactive template: a Button whose children are n Texts.</summary>
    static GameObject Row(GameObject parent, string name, int n)
    {
        var row = Control<Button>(parent, name).gameObject;
        row.AddComponent<Image>();
        for (int i = 0; i < n; i++) Control<Text>(row, "Text" + i);
        row.SetActive(false);
        return row;
    }

    // The part info menu: its tab and button templates (MenuItemUI, ButtonMenuItemUI, clicks as the prefabs store
    // them), the button grid prefab, the text panel holding ContentText; the video's download progress with its
    // cancel button, and the video panel: the player (MediaPlayer, controller) and its controls.
    static void InfoMenu()
    {
        var menu = Engine.Find("MenuItemManager").GetComponent<MenuItemManager>();
        var tab = Inactive("MenuItem").AddComponent<MenuItemUI>();
        tab.menuBtn = tab.GetComponent<Button>();
        tab.menuSprite = tab.GetComponent<Image>();
        PersistentCall.Add(tab.menuBtn, tab, "OnClick");
        menu.MenuItemPrefab = tab.gameObject;
        var button = Inactive("ButtonMenuItem").AddComponent<ButtonMenuItemUI>();
        button.ClickBtn = button.GetComponent<Button>();
        button.this_image = button.GetComponent<Image>();
        PersistentCall.Add(button.ClickBtn, button, "OnClick");
        menu.ButtonMenuItemPrefab = button.gameObject;
        menu.ButtonMenuContentPrefab = Engine.Placeholder("ButtonMenuContent");
        AssetRegistry.Register("ButtonMenuContent", menu.ButtonMenuContentPrefab);
        menu.MessageContentPrefab = PlaceholderChild(menu.gameObject, "MessageContent");
        menu.MessageContentPrefab.SetActive(false);
        menu.ContentText = PlaceholderChild(menu.MessageContentPrefab, "ContentText").GetComponent<Text>();
        menu.VideoPanelProgress = Inactive("VideoPanelProgress").AddComponent<ShowProgress>();
        PlaceholderButton(menu.VideoPanelProgress.gameObject, "Cancel", () => menu.CancelDownLoad(menu.VideoPanelProgress.gameObject));
        var video = Engine.Placeholder("VideoPanel").AddComponent<AVProVideoUIManager>();
        video.playPanel = PlaceholderChild(video.gameObject, "PlayPanel");
        video.playPanel.SetActive(false);
        video.Playbutton = PlaceholderButton(video.playPanel, "Play", video.PlayOrPause).GetComponent<Button>();
        PlaceholderButton(video.playPanel, "Close", video.Close);
        video.mSlider = PlaceholderChild(video.playPanel, "Seek").GetComponent<Slider>();
        video.mSlider.onValueChanged.AddListener(_ => video.OnVideoSeekSlider());
        video.time = PlaceholderChild(video.playPanel, "Time").GetComponent<Text>();
        menu.AvProVideoPlayerController = PlaceholderChild(video.gameObject, "Player").AddComponent<AVProVideoPlayerController>();
    }

    // The right layer menu's buttons (open a menu, add and remove a layer), the ACU group menu: its entry prefab
    // (JLRightMenuUICtrl, its add and select buttons) and pictures; the background is the main camera's.
    static void RightMenuAndAcu()
    {
        var menu = Engine.Find("RightMenuUIcontroll").GetComponent<RightMenuUIcontroll>();
        for (int i = 0; i < menu.rightButtonParentList.Length; i++)
        {
            var item = menu.rightButtonParentList[i];
            item.uiAnimationCtrl = item.transform.GetChild(1).GetChild(0).gameObject; // child 1's child 0 shows an open menu
            item.uiAnimationCtrl.SetActive(false);
            menu.rightButtonList[i].onClick.AddListener(() => menu.ClickControllBtn(item));
            item.addBtn = PlaceholderButton(item.gameObject, "Add", () => menu.ClickAddBtn(item)).GetComponent<Button>();
            item.reduceBtn = PlaceholderButton(item.gameObject, "Reduce", () => menu.ClickReduceBtn(item)).GetComponent<Button>();
        }
        var acu = Engine.Placeholder("JLSXUI").AddComponent<JLSXUICtrl>();
        acu.rightMenuPicList = Enumerable.Range(0, 10).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
        var entry = Engine.Placeholder("ACUMenuEntry").AddComponent<JLRightMenuUICtrl>();
        entry.uiAnimationCtrl = entry.transform.GetChild(1).GetChild(0).gameObject; // shown while the entry is open
        entry.uiAnimationCtrl.SetActive(false);
        entry.addBut = PlaceholderChild(entry.uiAnimationCtrl, "AddBtn").GetComponent<Button>();
        PersistentCall.Add(entry.addBut, entry, "clickAddBtn");
        entry.selectBtu = PlaceholderChild(entry.uiAnimationCtrl, "SelectBtn").GetComponent<Button>();
        PersistentCall.Add(entry.selectBtu, entry, "clickSelectBtn");
        entry.addButSprite = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
        entry.selectButSprite = new[] { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) };
        AssetRegistry.Register("ACUMenuEntry", entry.gameObject);
        acu.rightMenuPrefab = entry.gameObject;
        Engine.Find("SceneEvenrimentSetting").GetComponent<SceneEvenrimentSetting>().MainCamera = Engine.Find("Main Camera").GetComponent<Camera>();
    }
}
