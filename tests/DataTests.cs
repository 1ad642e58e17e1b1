/*
 * Checks the content database layer, meaning DBUtils' raw SQL, DbRepository and the DAOs, against
 * the shipped database file and the panels that read from it. OnShippedDatabase wraps each change
 * so the file's last-write time is put back, and tests that insert rows delete them again in
 * finally blocks keyed on their own ids. Seen lets a test wait for a line the back-end prints.
 * Some tests start the full program with World.Start; others only build the scene with World.Build
 * and step the engine.
 */
using Assets.Scripts.Repository;
using dao.impl;
using DB_Classes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The content database, DbRepository and the DAOs, on the shipped database and rows a test adds to it.</summary>
public class DataTests
{
    /// <summary>Runs a change on the shipped database in the output folder, which the test leaves as it found it; its
    /// time is kept so that the build still refreshes it from src/StreamingAssets.</summary>
    public static void OnShippedDatabase(Action change)
    {
        string path = Application.streamingAssetsPath + "/db/fensaro-ydjp.db";
        // Only the file time is restored here, even when the change throws; the rows it adds are
        // removed by the caller's own finally.
        var time = File.GetLastWriteTimeUtc(path);
        try
        {
            change();
        }
        finally
        {
            File.SetLastWriteTimeUtc(path, time);
        }
    }

    /// <summary>Whether the back-end stand-in has printed a line so far (it prints as it answers).</summary>
    public static bool Seen(Func<string, bool> line)
    {
        // The lock is held on Output itself while Any runs, so the predicate sees the lines
        // printed so far.
        lock (Backend.Output) return Backend.Output.Any(line);
    }

    /// <summary>Runs the program's raw-SQL helper on the shipped database (the DAOs' source); the rows are removed after.</summary>
    static void AddRows(string table, params string[][] rows)
    {
        // Each row is an array of column values in table order; the connection is closed once
        // after all inserts.
        foreach (var row in rows) DBUtils._DBInstance().InsertValues(table, row);
        DBUtils._DBInstance().CloseDB();
    }

    static void RemoveRows(string table, string column, string value)
    {
        // Deletes every row whose column equals the value, then closes the connection.
        DBUtils._DBInstance().DeleteValues(table, new[] { column, value });
        DBUtils._DBInstance().CloseDB();
    }

    [Fact]
    public void AViewAndPartAddedToTheDatabaseComeBackThroughTheLibraryTheViewTheInfoQueryAndTheSearch() => OnShippedDatabase(() =>
    {
        try
        {
            // added before the program starts, as a new user's database would hold them
            AddRows("ydjp_noun", new[] { "CS000001", "", "", "", "测试视图", "2", "", "", "", "", "", "{\"CeShiJi_L\":1}", "", "", "MODELS" });
            AddRows("ydjp_model_lib", new[] { "901", "models", "测试库", "测试视图", "", "CS000001" });
            AddRows("ydjp_submodel", new[] { "CeShiJi_L", "测试肌(左)", "Test muscle (left)", "", "肌肉", "2", "arm", "2", "(0,0,0)" });
            // Five relation rows, ids 901 to 905, one for each tab type; the two videoList rows
            // share the name 视频, so they form one tab with two entries.
            AddRows("ydjp_res_relation",
                new[] { "901", "CeShiJi_L", "text", "释义", "fy.png", "fy_sel.png", "", "", "测试肌的释义" },
                new[] { "902", "CeShiJi_L", "SSP", "起止点", "", "", "", "", "{\"load_model_list\":\"CeShiJi_L\",\"mod_name\":\"CeShiJi_L\",\"start_desc\":\"起\",\"stop_desc\":\"止\"}" },
                new[] { "903", "CeShiJi_L", "NBZ", "骨性标志", "", "", "", "", "[{\"id\":\"7\",\"sm_name\":\"CeShi_BZ\",\"model_no\":\"CeShiJi_L\"}]" },
                new[] { "904", "CeShiJi_L", "videoList", "视频", "", "", "视频一", "v1.png", "http://127.0.0.1/v1.mp4" },
                new[] { "905", "CeShiJi_L", "videoList", "视频", "", "", "视频二", "v2.png", "http://127.0.0.1/v2.mp4" });
            // The program starts only after the rows are in, so it reads them like any shipped
            // content.
            World.Start();
            // The library is a dictionary whose "models" entry groups rows by library title.
            var lib = (IEnumerable<IGrouping<string, Dictionary<string, object>>>)PublicData.instance.RelationDao.GetModelLibList()["models"];
            var entry = lib.Single(g => g.Key == "测试库").Single();
            Assert.Equal(("测试视图", "CS000001"), (entry["model_name"].ToString(), entry["app_id"].ToString()));
            // Changing to the new view loads its noun and only the one part listed in its JSON.
            ModelControll.instance.ChangeView(entry["app_id"].ToString());
            Engine.RunSeconds(2);
            Assert.Equal("测试视图", PublicData.instance.ydjpNoun.nounName);
            Assert.Equal(new[] { "CeShiJi_L" }, ModelControll.instance.currentModelData.Keys);

            var tabs = PublicData.instance.PC_QueryData("CeShiJi_L").ToList();
            // Tabs come grouped by name, in the order the rows were inserted.
            Assert.Equal(new[] { "释义", "起止点", "骨性标志", "视频" }, tabs.Select(g => g.Key));
            var text = tabs[0].First();
            Assert.Equal(("text", "fy.png", "fy_sel.png", "测试肌的释义"),
                (text["type"].ToString(), text["res_fy_icon_url"].ToString(), text["select_icon_url"].ToString(), text["content"]));
            // SSP content is parsed into a dictionary, and NBZ content into a list of
            // dictionaries.
            var ssp = Assert.IsType<Dictionary<string, object>>(tabs[1].First()["content"]);
            Assert.Equal("止", ssp["stop_desc"]);
            var marks = Assert.IsType<List<Dictionary<string, object>>>(tabs[2].First()["content"]);
            Assert.Equal("CeShi_BZ", marks.Single()["sm_name"]);
            // Both video rows stay in the one tab, in id order.
            Assert.Equal(new[] { "视频一", "视频二" }, tabs[3].Select(row => row["title"].ToString()));
            Assert.Empty(PublicData.instance.PC_QueryData("NoSuchPart"));

            // the search panel lists the parts whose Chinese or model name holds the text
            var found = PublicData.instance.RelationDao.LikeSubmodel("测试").ToList();
            Assert.Equal(("CeShiJi_L", "测试肌(左)"), (found.Single()["sm_name"].ToString(), found.Single()["sm_ch_name"].ToString()));
            // A search matches the model name as well, here giving the three SanJiaoJi parts,
            // sorted before comparing.
            Assert.Equal(new[] { "SanJiaoJi_R_01", "SanJiaoJi_R_02", "SanJiaoJi_R_03" },
                PublicData.instance.RelationDao.LikeSubmodel("SanJiao").Select(row => row["sm_name"].ToString()).OrderBy(s => s));
            // a quote in the text is a value, not SQL
            Assert.Empty(PublicData.instance.RelationDao.LikeSubmodel("' or '1'='1"));
            // getSubmodelList returns the parts of a group, so the new part appears under its
            // group 肌肉.
            Assert.Contains("CeShiJi_L", new ResRelationDaoImpl().getSubmodelList("肌肉").Select(row => row["sm_name"].ToString()));
        }
        finally
        {
            // Each table is cleaned by a column holding the test's own key, so shipped rows are
            // untouched.
            RemoveRows("ydjp_noun", "nounNo", "CS000001");
            RemoveRows("ydjp_model_lib", "app_id", "CS000001");
            RemoveRows("ydjp_submodel", "sm_name", "CeShiJi_L");
            RemoveRows("ydjp_res_relation", "sm_name", "CeShiJi_L");
        }
    });

    [Fact]
    public void ModelLibraryComesGroupedByTitleForTheChangeViewPanel()
    {
        // Only the scene is built and stepped once, with no login, before the DAO is read.
        World.Build();
        Engine.Step();
        var lib = PublicData.instance.RelationDao.GetModelLibList();
        var models = Assert.IsAssignableFrom<IEnumerable<IGrouping<string, Dictionary<string, object>>>>(lib["models"]).ToList();
        var structs = Assert.IsAssignableFrom<IEnumerable<IGrouping<string, Dictionary<string, object>>>>(lib["structs"]).ToList();
        Assert.Equal(new[] { "系统解剖", "局部解剖" }, models.Select(g => g.Key));
        Assert.Equal(new[] { "运动系统", "皮神经分布" }, models[0].Select(row => row["model_name"].ToString()));
        Assert.Equal("YD0101047", models[0].First()["app_id"].ToString());
        Assert.Equal(new[] { "骨骼", "肌肉" }, structs.Select(g => g.Key));
        // Every structure row carries an icon_url column for its list entry.
        Assert.True(structs.SelectMany(g => g).All(row => row.ContainsKey("icon_url")));

        // the panel builds one title and one list per group from it
        var panel = World.Find("ChangeView_PC");
        panel.SetActive(true);
        Engine.RunFrames(3);
        // (the first commit keeps the models branch's objects in structList too: a title after each list)
        var built = panel.GetComponent<ChangeViewController>().structList;
        // With a title after each list, odd indexes hold the titles and index 0 holds the first
        // list.
        Assert.Equal(new[] { "系统解剖", "局部解剖" }, built.Where((go, i) => i % 2 == 1).Select(go => go.GetComponentInChildren<Text>().text));
        // Empty Text components in the first list are dropped before comparing names.
        Assert.Equal(new[] { "运动系统", "皮神经分布" }, built[0].GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
    }

    [Fact]
    public void ErrorRemarkOfTheCurrentPartIsSavedLocally() => OnShippedDatabase(() =>
    {
        World.Build();
        // The checker is added to a new object and given two frames to set itself up.
        var checker = new GameObject("CheckModel").AddComponent<CheckModel>();
        Engine.RunFrames(2);
        // The first bone part is the part the saved report must name.
        string part = new ResRelationDaoImpl().getSubmodelList("骨骼")[0]["sm_name"].ToString();
        try
        {
            checker.reamrk = "颜色不对";
            checker.Save.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            // Selects the report rows whose remark equals the text; exactly one must come back.
            var reader = DBUtils._DBInstance().SelectData("ydjp_check_error", new[] { "sm_name", "remark", "add_time" }, new[] { "remark", "颜色不对" });
            Assert.True(reader.Read());
            Assert.Equal(part, reader["sm_name"]);
            // add_time is parsed from text and must be under a minute old.
            Assert.True(DateTime.Now - DateTime.Parse(reader["add_time"].ToString()) < TimeSpan.FromMinutes(1));
            Assert.False(reader.Read());
            DBUtils._DBInstance().CloseDB();
            // Waits up to five seconds for the back-end to print a report line naming the part and
            // remark.
            Assert.True(SpinWait.SpinUntil(() => Seen(line => line.Contains("Model error report") && line.Contains(part + ": 颜色不对")), 5000));
        }
        finally
        {
            // Removes the report by its remark, even when an assertion above failed.
            RemoveRows("ydjp_check_error", "remark", "颜色不对");
        }
    });

    [Fact]
    public void AnimationByIdComesWithItsOwnDescription()
    {
        var rows = new ResAnimationImpl().QueryAnimationByID("DA0100001");
        var row = Assert.Single(rows);
        Assert.Equal("肩关节前屈", row["am_ch_name"]);
        Assert.StartsWith("三角肌前部为原动肌", row["description"].ToString());
        Assert.Equal("SanJiaoJi_R_01", row["yuandong_list"]);
        Assert.Equal("0°-180°", row["range"]);
        // An id holding quotes must come back empty, not match every row.
        Assert.Empty(new ResAnimationImpl().QueryAnimationByID("DA' or ''='"));
    }

    [Fact]
    public void FreshDataFolderGetsTheShippedDatabaseAndDbRepositoryRoundTrips()
    {
        World.Start();
        string path = PublicData.instance.dbPath;
        // The database path lies under the persistent data folder.
        Assert.StartsWith(Application.persistentDataPath, path);
        // the view opened reads its noun from the copy of the shipped database it finds there
        ModelControll.instance.ChangeView("MXST101F");
        Assert.True(File.Exists(path));
        Assert.Equal("颈部骨骼", PublicData.instance.ydjpNoun.nounName);

        var repo = new DbRepository<ydjp_bookmark>();
        repo.CreateDb(path);
        // CreateTable makes sure the bookmark table exists before rows are written.
        repo.CreateTable();
        var mark = new ydjp_bookmark { add_time = "2026-01-02 03:04:05", name = "书签", appid = "YD0101047" };
        repo.Insert(mark);
        mark.name = "改名";
        repo.Update(mark);
        // The row found by add_time carries the new name, so Update changed the stored row.
        Assert.Equal("改名", repo.SelectOne<ydjp_bookmark>(b => b.add_time == mark.add_time).name);
        // Deletes every bookmark with this appid, then checks that the one inserted is gone.
        foreach (var b in repo.Select<ydjp_bookmark>(b => b.appid == "YD0101047")) repo.Delete(b);
        Assert.Null(repo.SelectOne<ydjp_bookmark>(b => b.add_time == mark.add_time));
        repo.Close();

        // the shipped content is there for the program's own views
        var nouns = new DbRepository<ydjp_noun>();
        nouns.CreateDb(path);
        // A second repository on the same file reads the shipped noun table.
        Assert.Equal("MUSCLE_ANIMATION", nouns.SelectOne<ydjp_noun>(n => n.nounNo == "DA0100001").sceneType);
        nouns.Close();
    }
}
