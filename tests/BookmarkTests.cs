/*
 * Runs end-to-end checks of bookmarks for a logged-in member. NewUser registers a fresh member
 * through the captcha, SMS-code and register endpoints, reading each code from the back-end's
 * printed output, and LoginToMainView signs that member in through the PC login panel. The tests
 * then drive the bookmark panel and check three copies of the result: the UI elements under
 * BookmarkParent, the back-end's list for the member's token, and the bookmark table in the local
 * database at PublicData.dbPath. The sync tests save bookmarks straight to the back-end before
 * logging in, then sync again by clearing UserToken and sending SendUserData.
 */
using System.Net.Http;
using System.Text;
using Assets.Scripts.Repository;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookmarkTests
{
    /// <summary>
    /// One client reused for every request; calls block on its tasks with Wait or Result.
    /// </summary>
    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// Counter appended to each phone number so that every NewUser call in one process asks for a
    /// different number.
    /// </summary>
    static int users;

    /// <summary>A new member on the back-end (captcha, SMS code, register), as the register panel does it.</summary>
    static string NewUser()
    {
        Backend.Start();
        // Prefix, then the process id mod 1000 padded to three digits, then the counter: process
        // 12345 on its second call gives "1390000" + "345" + "2" = "13900003452". The counter is
        // not padded, so from the tenth call on the number gets one digit longer.
        string tell = "1390000" + (Environment.ProcessId % 1000).ToString("000") + (++users);
        string uuid = Guid.NewGuid().ToString("N");
        // Asking for a captcha for this uuid makes the back-end print its code, which the next
        // request reads back through Printed.
        http.GetStringAsync(Backend.Url + "appCaptcha?uuid=" + uuid).Wait();
        http.GetStringAsync($"{Backend.Url}v1/app/member/getCodeAndCheckCapt?tellAndEmail={tell}&uuid={uuid}&captchaCode={Printed("Captcha code for uuid " + uuid)}&option=register").Wait();
        var form = new JObject { ["tellAndEmail"] = tell, ["password"] = "secret1", ["passwordConfirm"] = "secret1", ["mbIdentity"] = "1", ["code"] = Printed("SMS code for " + tell) };
        // Registration must answer with code 0; the body is matched as text, so the JSON must
        // contain exactly "code":0.
        Assert.Contains("\"code\":0", Post("ultimate/app/member/register", form.ToString()));
        return tell;
    }

    static string Printed(string text)
    {
        // Polls up to 50 times at 20 ms, about one second, and searches a ToArray snapshot of
        // Output each time. If the line never shows up, the loop just ends and LastCode is asked
        // anyway.
        for (int i = 0; i < 50 && !Backend.Output.ToArray().Any(line => line.Contains(text)); i++) Thread.Sleep(20);
        return Backend.LastCode(text);
    }

    /// <summary>
    /// Blocks on both the send and the body read and returns the body whatever the status code, so
    /// callers judge success from the JSON.
    /// </summary>
    static string Post(string path, string json) =>
        http.PostAsync(Backend.Url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;

    /// <summary>
    /// The cast and indexers throw if the reply has no result.list, which fails the calling test.
    /// </summary>
    static JArray WebList(string token) =>
        (JArray)JObject.Parse(http.GetStringAsync(Backend.Url + "ultimate/app/bookmark/list?token=" + token).Result)["result"]["list"];

    static List<ydjp_bookmark> LocalTable()
    {
        // Opens its own repository on the program's database file and closes it before returning,
        // so every call reads the table as it stands at that moment.
        var db = new DbRepository<ydjp_bookmark>();
        db.CreateDb(PublicData.instance.dbPath);
        var rows = db.Select<ydjp_bookmark>(row => true).ToList();
        db.Close();
        return rows;
    }

    /// <summary>Starts the program, logs in on the PC login panel and enters the main view from the home panel.</summary>
    static void LoginToMainView(string tell)
    {
        World.Start();
        World.Run("type LoginViewPanel_PC/UserName " + tell);
        World.Run("type LoginViewPanel_PC/UserPassword secret1");
        World.Run("click LoginViewPanel_PC/LoginBtn");
        // The home panel must be showing before the main view is entered; otherwise the login did
        // not succeed.
        Assert.True(World.Find("Home_PC").activeSelf);
        World.Run("click Home_PC/MainView");
        // Five seconds let the main view load and run its start-up bookmark sync before the test
        // goes on.
        Engine.RunSeconds(5);
    }

    /// <summary>React Native's reply with the name typed (PC mode has no React Native side: driven directly).</summary>
    static void MarkName(string name)
    {
        // The message is MessagePrefix followed by JSON with name MarkName and the typed name as
        // data, fed to onRNMessage as if it had arrived from React Native.
        UnityMessageManager.Instance.onRNMessage(UnityMessageManager.MessagePrefix + new JObject { ["name"] = "MarkName", ["data"] = name });
        Engine.RunSeconds(1);
    }

    /// <summary>
    /// Collects every element under BookmarkParent, across all letter groups, in hierarchy order.
    /// </summary>
    static BookMarkUIElement[] Shown() => BookMarkUIManager.instance.BookmarkParent.GetComponentsInChildren<BookMarkUIElement>();

    static BookMarkUIElement AddBookmark()
    {
        World.Run("click MainUICanvas/Button-Bookmark");
        // The count is taken after the panel opens, so the check below needs exactly one new
        // element.
        int before = Shown().Length;
        World.Run("click MainBookMarkUI/Add");
        Engine.RunSeconds(2);
        // A save that succeeds leaves the panel open; the refused-save test checks the same thing
        // with no element added.
        Assert.True(World.Find("MainBookMarkUI").activeInHierarchy);
        Assert.Equal(before + 1, Shown().Length);
        // The tests use the first element as the bookmark just added; with names taken from the
        // time, new bookmarks come first in the "#" group.
        return Shown()[0];
    }

    [Fact]
    public void GuestMainViewStartsNoBookmarkSync()
    {
        World.Start();
        World.Run("click LoginViewPanel_PC/YkLoginBtn");
        // World.Logged gathers what is logged during the click; a guest must not ask the back-end
        // for bookmark/list.
        Assert.DoesNotContain("bookmark/list", World.Logged(() => World.Run("click Home_PC/MainView")));
    }

    [Fact]
    public void AddThenOpenRestoresTheHiddenModels()
    {
        LoginToMainView(NewUser());
        string token = PlayerPrefs.GetString("token");
        Assert.Equal(token, PublicData.instance.UserToken);
        // Takes the first two active models, by name, so there are states for the bookmark to
        // record.
        var hidden = UnityEngine.Object.FindObjectsOfType<Model>().Where(m => m.isActive).Take(2).Select(m => m.name).ToArray();
        Assert.Equal(2, hidden.Length);
        foreach (var name in hidden)
        {
            // Each model is tapped to select it before the toolbar hides it.
            World.Run("tap " + name);
            World.Run("click ToolBar/Hide");
        }
        Assert.All(hidden, name => Assert.False(ModelControll.instance.allModelData[name].isActive));

        var element = AddBookmark();
        // The back-end list and the local table must each hold exactly one row, with the same id
        // as the element shown.
        var web = Assert.Single(WebList(token));
        var local = Assert.Single(LocalTable());
        Assert.Equal((string)web["id"], local.id);
        Assert.Equal(element.bookmark.id, local.id);
        Assert.Equal("YD0101047", local.appid);
        Assert.True(element.rawimage.texture.width > 2); // the screenshot icon
        var mark = Newtonsoft.Json.JsonConvert.DeserializeObject<allMark>(local.mark);
        // The mark JSON keeps every model's isActive flag; the inactive names must be exactly the
        // hidden ones, compared after sorting because the order of mdatas is not checked.
        Assert.Equal(hidden.OrderBy(n => n), mark.mdatas.Where(d => !d.isActive).Select(d => d.name).OrderBy(n => n));

        // Resetting shows every model again, so the restore below is caused by the bookmark alone.
        UIFunction.instance.ResetModel();
        Engine.RunSeconds(5);
        Assert.All(hidden, name => Assert.True(ModelControll.instance.allModelData[name].isActive));
        World.Run("click MainUICanvas/Button-Bookmark");
        // Opening the bookmark hides the two models again and closes the panel.
        Shown()[0].thisBtn.onClick.Invoke();
        Engine.RunSeconds(1);
        Assert.All(hidden, name => Assert.False(ModelControll.instance.allModelData[name].isActive));
        Assert.False(World.Find("MainBookMarkUI").activeInHierarchy);
    }

    [Fact]
    public void DeleteInEditModeRemovesItLocallyAndOnTheBackend()
    {
        LoginToMainView(NewUser());
        AddBookmark();
        AddBookmark();
        // With two bookmarks, index 1 is the older one, the one that gets deleted.
        var element = Shown()[1];
        Assert.False(element.delete.activeSelf);
        World.Run("click MainBookMarkUI/Edit");
        Assert.True(element.delete.activeSelf);
        // In edit mode each element shows its delete button and its own button stops taking
        // clicks, so a tap cannot open the bookmark by mistake.
        Assert.False(element.thisBtn.interactable);
        element.delete.GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(1);
        var left = Assert.Single(Shown());
        // The element that is left must be the other bookmark, and it must be the only row left
        // locally and on the back-end.
        Assert.NotEqual(element.bookmark.id, left.bookmark.id);
        Assert.Equal(left.bookmark.id, Assert.Single(LocalTable()).id);
        Assert.Equal(left.bookmark.id, (string)Assert.Single(WebList(PlayerPrefs.GetString("token")))["id"]);
        // Done leaves edit mode and brings back the normal buttons.
        World.Run("click MainBookMarkUI/Done");
        Assert.False(left.delete.activeSelf);
        Assert.True(left.thisBtn.interactable);
    }

    [Fact]
    public void RenameThroughTheInputFieldReplyChangesBothCopiesAndTheGroup()
    {
        LoginToMainView(NewUser());
        var element = AddBookmark();
        Assert.Equal("#", element.bookmark.first); // named after its time
        // The rename button opens the name input; MarkName then plays the reply.
        element.renameBtn.onClick.Invoke();
        MarkName("心脏");
        var renamed = Assert.Single(Shown());
        Assert.Equal("心脏", renamed.rename_txt.text);
        // After the rename the element moves from the "#" group to the group the test expects for
        // the new name, X.
        Assert.Equal("X", renamed.GetComponentInParent<BookMarksNode>().First);
        Assert.Equal("心脏", Assert.Single(LocalTable()).name);
        Assert.Equal("心脏", (string)Assert.Single(WebList(PlayerPrefs.GetString("token")))["name"]);
    }

    [Fact]
    public void NameGoesOnlyToTheBookmarkWhoseInputWasOpenedLast()
    {
        LoginToMainView(NewUser());
        AddBookmark();
        var renamed = AddBookmark();
        // Index 1 is the older bookmark, which is not renamed.
        var other = Shown()[1];
        other.renameBtn.onClick.Invoke(); // this input is cancelled: no name comes back
        renamed.renameBtn.onClick.Invoke();
        // The input is opened twice on the same bookmark; the single reply must still rename it
        // once.
        renamed.renameBtn.onClick.Invoke();
        MarkName("心脏");
        // The renamed bookmark now sorts after the older one, since it left the "#" group.
        Assert.Equal(new[] { other.bookmark.name, "心脏" }, Shown().Select(e => e.rename_txt.text));

        // the input opened on a bookmark that is then deleted
        Shown()[0].renameBtn.onClick.Invoke();
        // The bookmark whose input is open is deleted, and a new input is opened on the one that
        // is left, so the reply must not go to the deleted one.
        World.Run("click MainBookMarkUI/Edit");
        Shown()[0].delete.GetComponent<Button>().onClick.Invoke();
        World.Run("click MainBookMarkUI/Done");
        Shown()[0].renameBtn.onClick.Invoke();
        MarkName("肝");
        Assert.Equal("肝", Assert.Single(Shown()).rename_txt.text);
        Assert.Equal("肝", Assert.Single(LocalTable()).name);
    }

    [Fact]
    public void RefusedSaveShowsThePanelAgain()
    {
        World.Start();
        World.Run("click LoginViewPanel_PC/YkLoginBtn"); // a guest has no token: the back-end refuses the save
        World.Run("click Home_PC/MainView");
        Engine.RunSeconds(5);
        World.Run("click MainUICanvas/Button-Bookmark");
        World.Run("click MainBookMarkUI/Add");
        Engine.RunSeconds(2);
        Assert.True(World.Find("MainBookMarkUI").activeInHierarchy);
        // The panel stays open and shows nothing, since no bookmark was saved.
        Assert.Empty(Shown());
    }

    [Fact]
    public void SyncKeepsAnApostropheAndTakesANameChangedOnTheBackend()
    {
        string tell = NewUser();
        // Logs in on the back-end directly to get a token, so bookmarks can be saved before the
        // program starts.
        string token = (string)JObject.Parse(Post("ultimate/app/member/loginForUltimate", new JObject { ["tellAndEmail"] = tell, ["password"] = "secret1" }.ToString()))["token"];
        // A 4×4 texture as a PNG in base64 gives the icon; mark "{}" is an empty state.
        var mark = new ydjp_bookmark { name = "Tom's heart", add_time = "1", appid = "YD0101047", type = "1", icon = Convert.ToBase64String(new Texture2D(4, 4).EncodeToPNG()), mark = "{}" };
        // The id the back-end assigns is kept so the update below targets the same bookmark.
        mark.id = (string)JObject.Parse(Post("ultimate/app/bookmark/save?token=" + token, Newtonsoft.Json.JsonConvert.SerializeObject(mark)))["bookmark"]["id"];
        LoginToMainView(tell);
        World.Run("click MainUICanvas/Button-Bookmark");
        Assert.Equal("Tom's heart", Assert.Single(Shown()).rename_txt.text);

        mark.name = "Tom's lung"; // renamed on another device
        Post("ultimate/app/bookmark/update?token=" + token, Newtonsoft.Json.JsonConvert.SerializeObject(mark));
        // UserToken is cleared before SendUserData carries the stored token, which starts a second
        // sync in this test.
        PublicData.instance.UserToken = "";
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.SendUserData, new JObject { ["token"] = PlayerPrefs.GetString("token") }.ToString());
        Engine.RunSeconds(3);
        Assert.Equal("Tom's lung", Assert.Single(Shown()).rename_txt.text);
        Assert.Equal("Tom's lung", Assert.Single(LocalTable()).name);
    }

    [Fact]
    public void SyncFillsTheListGroupedByFirstLetter()
    {
        string tell = NewUser();
        string token = (string)JObject.Parse(Post("ultimate/app/member/loginForUltimate", new JObject { ["tellAndEmail"] = tell, ["password"] = "secret1" }.ToString()))["token"];
        var icon = new Texture2D(4, 4);
        foreach (var name in new[] { "apple", "Arm", "骨盆", "3D" })
        {
            // add_time repeats the name, so each of the four bookmarks has its own time.
            var mark = new ydjp_bookmark { name = name, add_time = name, appid = "YD0101047", type = "1", icon = Convert.ToBase64String(icon.EncodeToPNG()), mark = "{}" };
            Post("ultimate/app/bookmark/save?token=" + token, Newtonsoft.Json.JsonConvert.SerializeObject(mark));
        }
        LoginToMainView(tell);
        World.Run("click MainUICanvas/Button-Bookmark");
        var groups = BookMarkUIManager.instance.gridFrame.GetComponentsInChildren<BookMarksNode>();
        // "3D" goes to "#", apple and Arm share "A" whatever their case, and the Chinese name goes
        // to "G"; the groups appear in that order.
        Assert.Equal(new[] { "#", "A", "G" }, groups.Select(g => g.First));
        // Per-group counts in the same order: 1, 2 and 1.
        Assert.Equal(new[] { 1, 2, 1 }, groups.Select(g => g.ChildList.Count));
        Assert.Equal(4, LocalTable().Count);
        Assert.Equal("{}", LocalTable().First(row => row.name == "Arm").mark); // fetched from its address
        var index = BookMarkUIManager.instance.RightItemParent.GetComponentsInChildren<RightItem>();
        // The index on the right lists the same letters as the groups.
        Assert.Equal(new[] { "#", "A", "G" }, index.Select(i => i.label.text));

        // a second sync (another SendUserData) shows each bookmark once
        PublicData.instance.UserToken = "";
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.SendUserData, new JObject { ["token"] = PlayerPrefs.GetString("token") }.ToString());
        Engine.RunSeconds(3);
        // Four elements and four rows after a second sync mean nothing was added twice.
        Assert.Equal(4, Shown().Length);
        Assert.Equal(4, LocalTable().Count);
    }
}
