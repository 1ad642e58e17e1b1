/*
 * Keeps bookmarks in step across a local SQLite table, a web service and the list panel. A sync
 * fetches the server list, downloads each entry's icon and mark one at a time, upserts them by
 * add_time, and then rebuilds the panel from the rows of the current app. Saving captures the
 * screen, posts the new bookmark, and stores and shows what the server returns. Deleting and
 * renaming change the local row first and then send the matching request. Each database use opens
 * and closes its own connection on PublicData's dbPath.
 */
using Assets.Scripts;
using Assets.Scripts.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using ZalmelioCommon;

public class BookMarkManager : MonoBehaviour
{
    public static BookMarkManager instance;
    public bool isSaveComlete=true;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Queue of server bookmarks for the current sync; index points at the entry being downloaded.
    /// </summary>
    List<ydjp_bookmark> tempMarks = new List<ydjp_bookmark>();
    List<ydjp_bookmark> tempShowMarks = new List<ydjp_bookmark>();
    int index = 0;
    public void InitBookmarks()
    {
        print("初始化本地书签数据");
        // Only rows whose appid equals the current nounNo are shown, so bookmarks of other apps
        // stay in the table but out of the panel.
        DbRepository<ydjp_bookmark> db = new DbRepository<ydjp_bookmark>();
        db.CreateDb(PublicData.instance.dbPath);
        IEnumerable<ydjp_bookmark> bookmarksEnumerable = db.Select<ydjp_bookmark>(tmp =>
        {
            if (tmp.appid == PublicData.instance.ydjpNoun.nounNo)
            {
                return true;
            }
            return false;
        });
        // ToArray reads the rows before Close runs.
        BookMarkUIManager.instance.InitNodeManager(bookmarksEnumerable.ToArray());
        db.Close();
    }
    public IEnumerator AddOneBookmarkToDb()
    {
        // Hiding the canvas also closes the panel and leaves edit mode through Back before the
        // capture.
        BookMarkUIManager.instance.SetShotScreenActic(false);
        isSaveComlete = false;

        // Waiting for the end of the frame lets the frame render without the hidden canvas before
        // ReadPixels copies it.
        yield return new UnityEngine.WaitForEndOfFrame();
        ydjp_bookmark book = new ydjp_bookmark();
        book.appid = PublicData.instance.ydjpNoun.nounNo;
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        // Yielding a plain object waits one more frame.
        yield return tex;
        // This is the string InitBookMark decodes for type "1".
        book.icon = Zalmelio_DirFiles.CompressPNG(180,240, tex);
        book.id = "";
        book.mb_id = "";
        // add_time is the primary key. A random 0 to 99 is appended to the second-resolution time,
        // so two saves in one second differ unless the draw repeats. The same value also serves as
        // the first name.
        book.add_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+UnityEngine.Random.Range(0,100);
        // The shot state is stored as JSON, which ReadBookMark later turns back into an allMark.
        book.mark = Newtonsoft.Json.JsonConvert.SerializeObject(ShotManager.instance.SaveShot());
        book.name = book.add_time;
        book.type = "1";
        Zalmelio_DirFiles.DelFile(PublicData.instance.filePath + "share.png");
        StartCoroutine(AddBookmarkToWeb(book, (ydjp_bookmark backbook) =>
        {
            if (backbook != null)
            {
                // Create_T files it under its letter and scrolls to the top.
                BookMarkUIManager.instance.Create_T(backbook);
            }
            else
            {
                Debug.LogError("保存书签失败，网络原因");
            }
            BookMarkUIManager.instance.SetShotScreenActic(true);
        }));
        // This runs as soon as the upload coroutine is started, before the server answers. The
        // callback reopens the panel whether the save succeeded or failed.
        isSaveComlete = true;
    }
    public void DeleteDbMark(ydjp_bookmark book)
    {
        DbRepository<ydjp_bookmark> db = new DbRepository<ydjp_bookmark>();
        db.CreateDb(PublicData.instance.dbPath);
        // Every row with this id is removed locally and a web delete is started for each; when
        // none is found, this only logs.
        IEnumerable<ydjp_bookmark> bookmarksEnumerable = db.Select<ydjp_bookmark>(tmp =>
        {
            if (tmp.id == book.id)
            {
                return true;
            }
            return false;
        });
        if (bookmarksEnumerable.Count()==0)
        {
            Debug.LogError(JsonConvert.SerializeObject(book));
            Debug.LogError("delete failed");
        }
        foreach (ydjp_bookmark data in bookmarksEnumerable)
        {
            if (data != null)
            {
                db.Delete(data);
                Debug.Log("delete ydjp_bookmark " + JsonConvert.SerializeObject(data));
                StartCoroutine(DeleteWebMark(data));
            }
        }
        db.Close();
    }
    public IEnumerator GetBookmarkFromWeb(string token)
    {
        string url = PublicData.server_ip + "/ultimate/app/bookmark/list?token=" + token;
        print(PublicData.server_ip + "/ultimate/app/bookmark/list");
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        // The timeout is in seconds, and the token travels in the query string.
        uwr.timeout = 10;
        uwr.SetRequestHeader("User-Agent", "headertest");
        yield return uwr.SendWebRequest();
        // On a request error nothing more runs, so the panel is not rebuilt from this call.
        if (uwr.isDone && String.IsNullOrEmpty(uwr.error))
        {
            // JObject.Parse also accepts single-quoted strings, so an apostrophe inside a value is
            // kept. The expected shape is {"result":{"list":[...]}}.
            ydjp_bookmark[] webBookarks = JsonConvert.DeserializeObject<ydjp_bookmark[]>(JObject.Parse(uwr.downloadHandler.text)["result"]["list"].ToString());
            // The queue is reset so that a repeated sync starts from the first entry.
            tempMarks.Clear();
            tempShowMarks.Clear();
            index = 0;
            for (int i = 0; i < webBookarks.Length; i++)
            {
                tempMarks.Add(webBookarks[i]);
                print(JsonConvert.SerializeObject(webBookarks[i]));
            }
            if (tempMarks.Count>0)
            {
                // Entries are fetched one after another: each finished GetIconAndMark calls
                // LoopGetIconMark, which starts the next. An empty list goes straight to
                // InitBookmarks.
                StartCoroutine(GetIconAndMark(tempMarks[0], LoopGetIconMark));
            }
            else
            {
                InitBookmarks();
            }
        }
    }
    IEnumerator GetIconAndMark(ydjp_bookmark book,Action callBack)
    {
        // From the server, icon and mark hold URLs. Each is replaced by the downloaded text, and
        // on an error the URL stays.
        string url = book.icon;
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            book.icon = www.text;
        }
        url = book.mark;
        www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            book.mark = www.text;
        }
        DbRepository<ydjp_bookmark> db = new DbRepository<ydjp_bookmark>();
        db.CreateDb(PublicData.instance.dbPath);
        db.CreateTable();
        if (db.SelectOne<ydjp_bookmark>(tmp=>
        {
            if (tmp.add_time == book.add_time)
            {
                return true;
            }
            return false;
        })!=null)
        {
            // Update locates the row by its add_time primary key, as the test above does, so a
            // name changed on the server updates the row instead of inserting its key twice.
            db.Update(book);
            print("update " + book.name);
        }
        else
        {
            db.Insert(book);
            print("insert " + book.name);
        }
        db.Close();
        // callBack runs only after the row is written and the connection closed.
        callBack();
    }
    void LoopGetIconMark()
    {
        // Example with three entries: GetBookmarkFromWeb starts index 0, then this starts 1 and 2,
        // and at index 3, equal to Count, it calls InitBookmarks once.
        index++;
        if (index<tempMarks.Count)
        {
            StartCoroutine(GetIconAndMark(tempMarks[index], LoopGetIconMark));
        }
        else
        {
            print("update web bookmark down");
            InitBookmarks();
        }
    }
    /// <summary>
    /// Posts the bookmark as JSON and stores the server's "bookmark" object locally, not _mark. The
    /// callback gets null on a network error or a refused save.
    /// </summary>
    IEnumerator AddBookmarkToWeb(ydjp_bookmark _mark,Action<ydjp_bookmark> callback)
    {
        string markserial = JsonConvert.SerializeObject(_mark);
        // The JSON body is also appended to a local log file before sending.
        Zalmelio_DirFiles.zalmelio_write_log(PublicData.instance.filePath + "zalmelio_log.txt", markserial, "***");
        string url = PublicData.server_ip + "/ultimate/app/bookmark/save?token=" + PublicData.instance.UserToken;
        UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(markserial);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        // This timeout is also in seconds.
        request.timeout = 10;
        yield return request.SendWebRequest();
        if (request.isDone && String.IsNullOrEmpty(request.error))
        {
            JObject job = JObject.Parse(request.downloadHandler.text);
            if (job["bookmark"] == null)
            {
                // A refused save (e.g. no valid token) answers without a bookmark.
                callback(null);
                yield break;
            }
            print(job["bookmark"].ToString());
            // The server's object is what gets stored, so its id is the one that later deletes and
            // renames use.
            ydjp_bookmark bookmark = JsonConvert.DeserializeObject<ydjp_bookmark>(job["bookmark"].ToString());
            DbRepository<ydjp_bookmark> db = new DbRepository<ydjp_bookmark>();
            db.CreateDb(PublicData.instance.dbPath);
            db.Insert(bookmark);
            db.Close();
            callback(bookmark);
        }
        else
        {
            callback(null);
        }
    }
    public IEnumerator DeleteWebMark(ydjp_bookmark mark)
    {
        string url = PublicData.server_ip + "/ultimate/app/bookmark/delete?id=" + mark.id + "&token=" + PublicData.instance.UserToken;
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        uwr.timeout = 10;
        uwr.SetRequestHeader("User-Agent", "headertest");
        yield return uwr.SendWebRequest();
        if (uwr.isDone && String.IsNullOrEmpty(uwr.error))
        {
            // The service reports success with code "0"; any other code is logged as an error.
            if (JObject.Parse(uwr.downloadHandler.text)["code"].ToString() == "0")
            {
                Debug.Log("delete web mark down  " + mark.name);
            }
            else
            {
                Debug.LogError("delete web mark error  " + mark.name);
            }
        }
        else
        {
            Debug.LogError("delete web mark error  " + mark.name);
        }
    }
    public IEnumerator DeleteWebMark(string id)
    {
        string url = PublicData.server_ip + "/ultimate/app/bookmark/delete?id=" + id + "&token=" + PublicData.instance.UserToken;
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        uwr.timeout = 10;
        uwr.SetRequestHeader("User-Agent", "headertest");
        yield return uwr.SendWebRequest();
        // Unlike the overload above, this one logs nothing when the request itself fails.
        if (uwr.isDone && String.IsNullOrEmpty(uwr.error))
        {
            if (JObject.Parse(uwr.downloadHandler.text)["code"].ToString() == "0")
            {
                Debug.Log("delete web mark down  " + id);
            }
            else
            {
                Debug.LogError("delete web mark error  " + id);
            }
        }
    }
    public IEnumerator UpdateWebMark(string mark)
    {
        string url = PublicData.server_ip + "/ultimate/app/bookmark/update?token=" + PublicData.instance.UserToken;
        UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(mark);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        request.timeout = 10;
        yield return request.SendWebRequest();
        // The response is only printed; the local row is not touched here.
        if (request.isDone && String.IsNullOrEmpty(request.error))
        {
            print(request.downloadHandler.text);
        }
    }
    public void UpdateLocalBookmark(ydjp_bookmark oldData, string new_name)
    {
        DbRepository<ydjp_bookmark> db = new DbRepository<ydjp_bookmark>();
        // UI first: ChangeNodel removes the tile for oldData and files dealData under its new
        // letter before the database is checked. The panel therefore shows the new name even when
        // the row is not found and only "rename failed" is logged.
        ydjp_bookmark dealData = DoChange(oldData, new_name);

        BookMarkUIManager.instance.ChangeNodel(oldData, dealData);

        db.CreateDb(PublicData.instance.dbPath);
        if (db.SelectOne<ydjp_bookmark>(tmp => 
        {
            // Matches on id and the old name, so a row whose name differs from oldData is not
            // found.
            if (tmp.id == oldData.id&&tmp.name==oldData.name)
            {
                return true;
            }
            return false;
        }) != null)
        {
            db.Update(dealData);
            // The server gets the whole renamed object as JSON.
            StartCoroutine(UpdateWebMark(JsonConvert.SerializeObject(dealData)));
        }
        else
        {
            Debug.LogError("rename failed");
        }
        db.Close();
    }
    /// <summary>
    /// Builds a new object instead of changing oldData, because DeleteItem and RemoveChild must still
    /// find oldData by reference and by its old name and first. first here has no "#" fallback; Create_T
    /// applies it.
    /// </summary>
    private ydjp_bookmark DoChange(ydjp_bookmark oldData,string new_name)
    {
        return new ydjp_bookmark()
        {
            first = ("" + Zalmelio_DirFiles.GetFirstPY(new_name)).ToUpper(),
            name = new_name,
            add_time = oldData.add_time,
            appid = oldData.appid,
            icon = oldData.icon,
            id = oldData.id,
            mark = oldData.mark,
            mb_id = oldData.mb_id,
            type = oldData.type
        };
    }
    private void Update()
    {
    }
}
