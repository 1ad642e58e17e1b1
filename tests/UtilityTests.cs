using System.Net;
using System.Reflection;
using dao.utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The utilities and scene tools: DBUtils, WebClientHelper, FileDownloader helpers, StringUtils/DateUtils,
/// SocketTest, the debug hotkeys, Tab navigation, ResolutionSetting, ScreenChange, SceneModels.</summary>
public class UtilityTests
{
    /// <summary>
    /// Its three public fields give the same columns, in the same order, as the explicit column
    /// list in the first CreateTable call. So inserting an instance fills id, name and size either
    /// way.
    /// </summary>
    public class DbUtilsProbe
    {
        public int id;
        public string name;
        public float size;
    }

    [Fact]
    public void DbUtilsWritesAndReadsBackARowOnTheStreamingAssetsDatabase() => DataTests.OnShippedDatabase(() =>
    {
        // The accessor must hand back one instance on every call, and that instance must be the
        // component found in the scene.
        var db = DBUtils._DBInstance();
        Assert.Same(db, DBUtils._DBInstance());
        Assert.Same(db, UnityEngine.Object.FindObjectOfType<DBUtils>());
        // The table is created before the try, so the finally only drops a table that exists.
        // Insert takes its target from the object, and the reads below show it lands in
        // "DbUtilsProbe".
        db.CreateTable("DbUtilsProbe", new[] { "id", "name", "size" }, new[] { "Int", "Text", "FLOAT" });
        try
        {
            db.Insert(new DbUtilsProbe { id = 1, name = "一", size = 1.5f });
            // Values go as strings in column order. The name written here is overwritten by the
            // next call, so only the updated value is read back.
            db.InsertValues("DbUtilsProbe", new[] { "2", "it's", "2" });
            // The first pair is the column and value to set; the second pair is the column and
            // value to match.
            db.UpdataData("DbUtilsProbe", new[] { "name", "二" }, new[] { "id", "2" });
            // The reader starts before the first row, so Read must succeed before the row is
            // indexed.
            var reader = db.SelectData("DbUtilsProbe", new[] { "name", "size" }, new[] { "id", "2" });
            Assert.True(reader.Read());
            Assert.Equal(("二", 2.0), (reader["name"], Convert.ToDouble(reader["size"])));
            // With a null query, all rows are flattened into one array, row after row. Two rows of
            // three columns give six strings, and 1.5f reads back as "1.5".
            Assert.Equal(new[] { "1", "一", "1.5", "2", "二", "2" }, db.GetDataBySqlQuery("DbUtilsProbe", null));
            db.DeleteValues("DbUtilsProbe", new[] { "id", "1" });
            Assert.Equal(new[] { "2", "二", "2" }, db.GetDataBySqlQuery("DbUtilsProbe", null));
        }
        finally
        {
            // Dropping the table even after a failed assertion lets the second half create
            // DbUtilsProbe afresh from the type's fields.
            db.CloseDB();
            db.DeleteTable("DbUtilsProbe");
            db.CloseDB();
        }
        // the table made from the type's fields answers to the fields' names
        db.CreateTable<DbUtilsProbe>();
        try
        {
            db.Insert(new DbUtilsProbe { id = 3, name = "三", size = 3 });
            var reader = db.SelectData("DbUtilsProbe", new[] { "name" }, new[] { "id", "3" });
            Assert.True(reader.Read());
            Assert.Equal("三", reader["name"]);
        }
        finally
        {
            db.CloseDB();
            db.DeleteTable("DbUtilsProbe");
            db.CloseDB();
        }
    });

    [Fact]
    public void WebClientHelperPostsJsonToTheBackendBlockingAndAsync()
    {
        Backend.Start();
        string url = Backend.Url + "v1/app/xml/insertCheckError";
        // Spaces are stripped so that the check holds whether or not the reply puts a space after
        // the colon.
        Assert.Contains("\"code\":0", WebClientHelper.Post(url, "{\"sm_name\":\"HuanZhuiC1\",\"remark\":\"web\"}").Replace(" ", ""));
        Assert.Contains("sm_name不能为空", WebClientHelper.Post(url, "{\"remark\":\"web\"}"));

        var done = new TaskCompletionSource<string>();
        // The two callbacks complete the TaskCompletionSource. Wait(10000) returns false on a
        // timeout, and it throws if the error callback set an exception.
        WebClientHelper.PostAsync(url, "{\"sm_name\":\"ShuZhuiC2\",\"remark\":\"async\"}", r => done.SetResult(r), e => done.SetException(e));
        Assert.True(done.Task.Wait(10000));
        Assert.Contains("\"code\":0", done.Task.Result.Replace(" ", ""));
        Assert.True(SpinWait.SpinUntil(() => DataTests.Seen(line => line.Contains("ShuZhuiC2: async")), 5000));

        var failed = new TaskCompletionSource<Exception>();
        // Port 1 on loopback is expected to refuse the connection. Both callbacks set a result, so
        // a success would yield null and fail the type check.
        WebClientHelper.PostAsync("http://127.0.0.1:1/", "{}", r => failed.SetResult(null), e => failed.SetResult(e));
        Assert.True(failed.Task.Wait(10000));
        Assert.IsType<WebException>(failed.Task.Result);
    }

    /// <summary>
    /// Looks up a public static method by name on a FileDownloader type and invokes it with no
    /// target. Invoke writes out parameters back into the same args array.
    /// </summary>
    static object CallFileDownloader(string type, string method, params object[] args)
    {
        return typeof(MainRoot).Assembly.GetType("FileDownloader." + type).GetMethod(method).Invoke(null, args);
    }

    [Fact]
    public void FileDownloaderHelpersReplaceAndDeleteFilesAndReadHeaders()
    {
        string dir = Directory.CreateTempSubdirectory("files").FullName;
        string part = Path.Combine(dir, "a.mp4.part"), file = Path.Combine(dir, "a.mp4");
        File.WriteAllText(part, "new!");
        File.WriteAllText(file, "old");
        Assert.True((bool)CallFileDownloader("FileHelpers", "ReplaceFile", part, file));
        Assert.Equal("new!", File.ReadAllText(file));
        Assert.False(File.Exists(part));
        // The second slot receives the out size. "new!" is four characters, so the size read back
        // is 4.
        var args = new object[] { file, 0L };
        Assert.True((bool)CallFileDownloader("FileHelpers", "TryGetFileSize", args));
        Assert.Equal(4L, args[1]);
        Assert.True((bool)CallFileDownloader("FileHelpers", "TryFileDelete", file));
        // The slot is preset to 9 to show that a missing file resets the size to 0 and returns
        // false.
        args = new object[] { file, 9L };
        Assert.False((bool)CallFileDownloader("FileHelpers", "TryGetFileSize", args));
        Assert.Equal(0L, args[1]);
        // The part file was moved away by the first ReplaceFile, so replacing again fails.
        Assert.False((bool)CallFileDownloader("FileHelpers", "ReplaceFile", part, file));

        var headers = new WebHeaderCollection { { "Content-Length", "1234" }, { "Content-Disposition", "attachment; filename=\"b.mp4\"" } };
        Assert.Equal(1234L, CallFileDownloader("WebHeaderCollectionExtensions", "GetContentLength", headers));
        Assert.Equal("b.mp4", ((System.Net.Mime.ContentDisposition)CallFileDownloader("WebHeaderCollectionExtensions", "GetContentDisposition", headers)).FileName);
        // A missing Content-Length gives -1, and a missing Content-Disposition gives null.
        Assert.Equal(-1L, CallFileDownloader("WebHeaderCollectionExtensions", "GetContentLength", new WebHeaderCollection()));
        Assert.Null(CallFileDownloader("WebHeaderCollectionExtensions", "GetContentDisposition", new WebHeaderCollection()));

        // The type is built through its parameterless constructor. "Canceled" is parsed against
        // the property's own enum type, since that type is only known at run time.
        var complete = Activator.CreateInstance(typeof(MainRoot).Assembly.GetType("FileDownloader.StreamCopyCompleteEventArgs"));
        var state = complete.GetType().GetProperty("CompleteState");
        state.SetValue(complete, Enum.Parse(state.PropertyType, "Canceled"));
        Assert.Equal("Canceled", state.GetValue(complete).ToString());
    }

    [Fact]
    public void StringUtilsAndTheExpiryCheck()
    {
        // Every pair is prefixed with '&', the first included, so {a:1, b:x} becomes "&a=1&b=x"
        // and an empty map gives "".
        Assert.Equal("&a=1&b=x", StringUtils.parseParams(new Dictionary<string, string> { { "a", "1" }, { "b", "x" } }));
        Assert.Equal("", StringUtils.parseParams(new Dictionary<string, string>()));
        Assert.Equal("abc", StringUtils.ToStr("\"abc\""));
        Assert.Equal("", StringUtils.ToStr(null));
        // Null, whitespace and the literal text "null" count as null, but "0" does not.
        Assert.Equal(new[] { true, true, true, false }, new object[] { null, "  ", "null", "0" }.Select(StringUtils.isNull));

        // A yyyy-MM-dd date passes while it is today or later. Today and today+30 pass; yesterday
        // and 2000-01-01 fail; text that is not a date throws FormatException.
        Assert.True(DateUtils.checkTimeAndSystemTime(DateTime.Now.ToString("yyyy-MM-dd")));
        Assert.True(DateUtils.checkTimeAndSystemTime(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd")));
        Assert.False(DateUtils.checkTimeAndSystemTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));
        Assert.False(DateUtils.checkTimeAndSystemTime("2000-01-01"));
        Assert.Throws<FormatException>(() => DateUtils.checkTimeAndSystemTime("never"));
    }

    [Fact]
    public void SocketTestPanelStartsTheServerConnectsSendsAndReceives()
    {
        World.Start();
        var panel = World.Get<SocketTest>("SocketTest");
        // a free loopback port instead of the panel's 8001, so that parallel runs do not clash
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Binding to port 0 lets the system choose a free port. The listener stops before the
        // panel's server binds that port through its private field.
        typeof(SocketTest).GetField("port", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, ((IPEndPoint)probe.LocalEndpoint).Port);
        probe.Stop();
        // The clicks must come in this order: start the server, connect the client, then send.
        World.Run("click SocketTest/btn");
        World.Run("click SocketTest/connServer");
        World.Run("click SocketTest/sendMSG");
        // Polls for up to 100 × 50 ms = 5 s for the message to reach recvStr.
        for (int i = 0; i < 100 && !panel.recvStr.Contains("this is a msg"); i++) Thread.Sleep(50);
        Assert.Contains("127.0.0.1", panel.recvStr);
        Assert.Contains(" ----hello !  this is a msg!", panel.recvStr);
    }

    [Fact]
    public void DebugHotkeysOpenTheirViews()
    {
        World.Start();
        // M and Y each select a different noun number; O turns multi-selection on and L turns it
        // off.
        World.Run("key M");
        Assert.Equal("PSJFB001", PublicData.instance.ydjpNoun.nounNo);
        World.Run("key Y");
        Assert.Equal("YD0101047", PublicData.instance.ydjpNoun.nounNo);
        World.Run("key O");
        Assert.True(ModelControll.instance.Multi_Selection);
        World.Run("key L");
        Assert.False(ModelControll.instance.Multi_Selection);
        World.Run("key P"); // the start-stop view that the scene's name field holds
        Assert.Equal(SceneTYPE.START_STOP, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.True(ModelControll.instance.allModelData["SanJiaoJi_R_01"].isSeleted);

        var opera = new GameObject("KeyCodeTestOpera").AddComponent<KeyCodeTestOpera>();
        // One frame runs the component's start, which fills amNoText.
        Engine.Step();
        Assert.Equal("DA0100001", opera.amNoText.text);
        opera.TestAnim();
        Engine.RunSeconds(2);
        // After the animation test, the selected noun matches the number shown in amNoText.
        Assert.Equal("DA0100001", PublicData.instance.ydjpNoun.nounNo);
        // landmark 1 of ydjp_bzjg (type BZ) opens the bone landmark level of the bone stepper
        opera.TestBZJG(1);
        Engine.RunSeconds(1);
        Assert.Equal(4, GugeViewChange.instance.num);
        Assert.True(GugeViewChange.instance.ctrlList[2].activeSelf);
        // the structure tool hands a landmark row on with its camera parameters (JSON text) as a string
        World.Get<TestADDprefab>("TestADDprefab").LoadjgbzModel(new DB_Classes.ydjp_bzjg { id = 1, sm_name = "HuanZhuiC1_QianJieJie", sm_ch_name = "寰椎前结节",
            model_no = "HuanZhuiC1", r = "51", g = "102", b = "153", type = "BZ", camera_params = "{\"camera_pos\":{\"x\":0,\"y\":0,\"z\":-2},\"camera_parent_rot\":{\"x\":0,\"y\":0,\"z\":0},\"camera_parent_pos\":{\"x\":0,\"y\":1,\"z\":0}}" });
        // camera_pos.z of -2 in the JSON is expected to end up as the main camera's local z.
        Engine.RunSeconds(1);
        Assert.Null(BoneMark.instance.info);
        Assert.Equal(-2, Camera.main.transform.localPosition.z);
    }

    [Fact]
    public void TypedTextShowsAndAfterTabGoesIntoTheNextField()
    {
        World.Start();
        Assert.Contains("请输入账号", World.Show("LoginViewPanel_PC"));
        // Tab moves focus from UserName to UserPassword, so the untargeted "text" command fills
        // the password field.
        World.Run("type LoginViewPanel_PC/UserName 13900000000");
        World.Run("key Tab");
        World.Run("text secret1");
        Assert.Equal("secret1", World.Get<InputField>("LoginViewPanel_PC/UserPassword").text);
        var screen = World.Show("LoginViewPanel_PC");
        // The seven characters of "secret1" appear as seven asterisks in the shown screen, while
        // the account number shows in clear.
        Assert.Contains("13900000000\n> *******\n", screen);
        Assert.DoesNotContain("请输入账号", screen);
    }

    [Fact]
    public void AMissingChildOfAPlaceholderIsNoObject()
    {
        World.Start();
        // Tapping a path whose child does not exist throws, and Find returns null for that name.
        Assert.Throws<ArgumentException>(() => World.Run("tap LoginViewPanel_PC/Nothing"));
        Assert.Null(World.Find("Nothing"));
    }

    [Fact]
    public void ResolutionIsKeptFromTheFirstRunAndScreenChangeSwitchesToTheLandscapeSet()
    {
        World.Start();
        // The first call stores 1824×972 in PlayerPrefs and applies it. A later call restores the
        // stored size even after the screen was set to 800×600.
        ResolutionSetting.SetResolution();
        Assert.Equal((1824, 972), (PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height")));
        Assert.Equal((1824, 972), (Screen.width, Screen.height));
        Screen.SetResolution(800, 600, false);
        ResolutionSetting.SetResolution();
        Assert.Equal((1824, 972), (Screen.width, Screen.height));
        // going full screen keeps the stored preferences
        PlayerPrefs.SetString("token", "t1");
        // Going full screen must leave both the stored width and unrelated keys such as the token
        // in place.
        ResolutionSetting.RemoveMenuBar();
        Assert.Equal((1824, "t1"), (PlayerPrefs.GetInt("width"), PlayerPrefs.GetString("token")));

        var change = ScreenChange.instance;
        // Each pair is [vertical, horizontal]: index 0 ends in _V and index 1 in _H.
        GameObject[] Pair(string name) => new[] { new GameObject(name + "_V"), new GameObject(name + "_H") };
        change.mainUICanvers = Pair("Main");
        change.Canvas_publicTools = Pair("Tools");
        change.button_brush_main = Pair("Brush");
        change.rightMenuButton = Pair("Right");
        change.leftMenuButton = Pair("Left");
        change.ImageNoModel = Pair("NoModel");
        // These arrays hold two null slots, the same two-element shape as the object pairs.
        change.CanvasAnimEntities = new CanvasAnimEntity[2];
        change.CanvasDrawLineEntities = new CanvasDrawLineEntity[2];
        change.CanvasSplitEntities = new CanvasSplitEntity[2];
        change.CanvasIsoEntities = new CanvasIsoEntity[2];
        change.CanvasQzdEntities = new CanvasQzdEntity[2];
        // The horizontal canvas starts inactive, so its being active afterwards shows that
        // SetHorzontal switched it on.
        change.mainUICanvers[1].SetActive(false);
        change.SetHorzontal();
        Assert.False(change.mainUICanvers[0].activeSelf);
        Assert.True(change.mainUICanvers[1].activeSelf);
        // Switching hands the horizontal canvas to ModelControll and UIFunction, and the
        // horizontal button list to RightMenuUIcontroll.
        Assert.Same(change.mainUICanvers[1], ModelControll.instance.MainCanvas);
        Assert.Same(change.mainUICanvers[1], UIFunction.instance.canvas_main);
        Assert.Same(change.rightButtonList_H, RightMenuUIcontroll.instance.rightButtonList);
    }

    [Fact]
    public void SceneModelsHidesIsolatesAndShowsItsModels()
    {
        // Build without the five seconds of start-up, so the three models here are the only ones
        // given to SceneModels.
        World.Build();
        var models = new[] { "A", "B", "C" }.Select(name => new GameObject(name).AddComponent<Model>()).ToArray();
        var scene = new GameObject("SceneModels").AddComponent<SceneModels>();
        // One frame runs SceneModels' start before InitModel is called.
        Engine.Step();
        scene.InitModel(models);
        Assert.Equal(3, scene.get_scope_model_numbers());
        scene.ChooseModel(models[0]);
        Assert.Same(models[0], scene.getLastChoose());
        // Hide acts on the last chosen model, A.
        scene.Hide();
        Assert.False(models[0].isActive);
        scene.ShowAll();
        Assert.True(models.All(m => m.isActive));
        // The first ISO shows only the chosen model and hides the rest; the second restores all
        // three.
        scene.ISO();
        Assert.Equal(new[] { true, false, false }, models.Select(m => m.isActive));
        scene.ISO();
        Assert.True(models.All(m => m.isActive));
        scene.InitVariate();
        Assert.NotNull(scene.gameObject);
    }
}
