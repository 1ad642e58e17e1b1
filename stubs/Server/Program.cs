// Stand-in for the program's back-end web service (see README): an ASP.NET Core minimal API on 127.0.0.1
// (port 8003 unless --urls or ASPNETCORE_URLS says otherwise) answering the endpoints the program calls.
// State is kept in memory: members, tokens, SMS and captcha codes (printed, since nothing is sent), settings,
// bookmarks, orders (never paid), feedback and model error reports. Activation codes are always refused.
// Identities, combos and the help list come from data.json beside it; files/ holds the pages and images it names.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:8003");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    // Field names go out exactly as written (List, mbConfig, ...); Chinese text stays readable.
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
});
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var filesDir = Path.Combine(AppContext.BaseDirectory, "files");
var members = new Dictionary<string, Member>();          // by phone or e-mail
var tokens = new Dictionary<string, Member>();
var smsCodes = new Dictionary<string, string>();          // by phone or e-mail
var captchas = new Dictionary<string, string>();          // by uuid
var qrKeys = new HashSet<string>();
var orders = new List<Order>();
var feedback = new List<JsonObject>();
var checkErrors = new List<JsonObject>();
var gate = new SemaphoreSlim(1);

// One line per request; requests are handled one at a time, so the state needs no further locking. Paths
// may come with doubled slashes or under a prefix (the server_ip's /zalmelio-jiepao-test/): both are dropped.
string[] roots = { "v1", "ultimate", "pc", "appCaptcha", "files" };
app.Use(async (ctx, next) =>
{
    string original = ctx.Request.Path.Value ?? "/";
    var segments = original.Split('/', StringSplitOptions.RemoveEmptyEntries);
    int first = Array.FindIndex(segments, s => roots.Contains(s));
    ctx.Request.Path = "/" + string.Join("/", first < 0 ? segments : segments[first..]);
    await gate.WaitAsync();
    try
    {
        await next();
    }
    finally
    {
        gate.Release();
    }
    Console.WriteLine($"{ctx.Request.Method} {original}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
});
app.UseRouting(); // after the path is tidied

// Query values, then the members of a JSON body, as text.
async Task<Dictionary<string, string>> Params(HttpRequest req)
{
    var p = req.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
    string body = await new StreamReader(req.Body).ReadToEndAsync();
    if (body.TrimStart().StartsWith("{") && JsonNode.Parse(body) is JsonObject obj)
        foreach (var kv in obj)
            p[kv.Key] = kv.Value is JsonValue v && v.TryGetValue(out string s) ? s : kv.Value?.ToJsonString() ?? "";
    return p;
}

string Get(Dictionary<string, string> p, string key) => p.TryGetValue(key, out var v) ? v.Trim() : "";

// The caller's member from the token header, Authorization (Bearer) or the token query; null if unknown.
Member Caller(HttpRequest req)
{
    string t = req.Headers["token"].ToString();
    if (t == "")
        t = req.Headers.Authorization.ToString().Replace("Bearer ", "");
    if (t == "")
        t = req.Query["token"].ToString();
    return tokens.GetValueOrDefault(t.Trim().Trim('"'));
}

string Server(HttpRequest req) => $"{req.Scheme}://{req.Host}/";
JsonNode Content(HttpRequest req, string name) => JsonNode.Parse(data[name].ToJsonString().Replace("{server}", Server(req)));

IResult Ok(object fields = null)
{
    var o = fields == null ? new JsonObject() : JsonSerializer.SerializeToNode(fields).AsObject();
    o.Insert(0, "code", 0);
    return Results.Json(o);
}
IResult Fail(string msg, int code = 1) => Results.Json(new JsonObject { ["code"] = code, ["msg"] = msg });
IResult TokenFail() => Fail("token失效", 500);

string Code(int length, string alphabet)
{
    var sb = new StringBuilder();
    for (int i = 0; i < length; i++)
        sb.Append(alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]);
    return sb.ToString();
}

void SendSms(string tell)
{
    smsCodes[tell] = Code(6, "0123456789");
    Console.WriteLine($"SMS code for {tell}: {smsCodes[tell]}");
}

bool TakeSms(string tell, string code)
{
    if (code == "" || !smsCodes.TryGetValue(tell, out var sent) || sent != code)
        return false;
    smsCodes.Remove(tell);
    return true;
}

IResult LoggedIn(Member m, HttpRequest req)
{
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    tokens[token] = m;
    return Ok(new { member = m.Json(Server(req)), token });
}

// Accounts.
app.Map("/v1/app/sms/getMessageCode", (HttpRequest req) =>
{
    string tell = req.Query["tellAndEmail"].ToString().Trim();
    if (!members.ContainsKey(tell))
        return Fail("账号不存在");
    SendSms(tell);
    return Ok(new { msg = "发送成功" });
});

app.Map("/appCaptcha", (HttpRequest req) =>
{
    string uuid = req.Query["uuid"].ToString();
    captchas[uuid] = Code(4, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
    Console.WriteLine($"Captcha code for uuid {uuid}: {captchas[uuid]}");
    return Results.File(Png.Plain(120, 40, 0xE0, 0xE8, 0xF0), "image/png");
});

app.Map("/v1/app/member/getCodeAndCheckCapt", (HttpRequest req) =>
{
    string tell = req.Query["tellAndEmail"].ToString().Trim();
    string uuid = req.Query["uuid"].ToString();
    bool right = captchas.TryGetValue(uuid, out var shown)
        && string.Equals(shown, req.Query["captchaCode"].ToString().Trim(), StringComparison.OrdinalIgnoreCase);
    captchas.Remove(uuid);
    if (!right)
        return Fail("图形验证码错误");
    if (tell == "")
        return Fail("请输入手机号或邮箱");
    if (req.Query["option"] == "register" && members.ContainsKey(tell))
        return Fail("该账号已注册");
    SendSms(tell);
    return Ok(new { msg = "发送成功" });
});

app.Map("/ultimate/app/member/register", async (HttpRequest req) =>
{
    var p = await Params(req);
    string tell = Get(p, "tellAndEmail"), password = Get(p, "password"), identity = Get(p, "mbIdentity");
    if (tell == "" || password == "")
        return Fail("账号和密码不能为空");
    if (members.ContainsKey(tell))
        return Fail("该账号已注册");
    if (password != Get(p, "passwordConfirm"))
        return Fail("两次密码不一致");
    if (!data["identities"].AsArray().Any(i => (string)i["identityId"] == identity))
        return Fail("请选择身份");
    if (!TakeSms(tell, Get(p, "code")))
        return Fail("验证码错误");
    members[tell] = new Member
    {
        Id = (members.Count + 1).ToString(),
        Name = "用户" + tell[Math.Max(0, tell.Length - 4)..],
        Tell = tell,
        PasswordHash = Member.Hash(password),
        Identity = identity,
        RegSource = Get(p, "mbRegSource"),
    };
    return Ok(new { msg = "注册成功" });
});

app.Map("/ultimate/app/member/loginForUltimate", async (HttpRequest req) =>
{
    var p = await Params(req);
    return members.TryGetValue(Get(p, "tellAndEmail"), out var m) && m.PasswordHash == Member.Hash(Get(p, "password"))
        ? LoggedIn(m, req)
        : Fail("账号或密码错误");
});

app.Map("/v1/app/member/codeLogin", async (HttpRequest req) =>
{
    var p = await Params(req);
    string tell = Get(p, "tellAndEmail");
    if (!members.TryGetValue(tell, out var m))
        return Fail("账号不存在");
    return TakeSms(tell, Get(p, "code")) ? LoggedIn(m, req) : Fail("验证码错误");
});

app.Map("/v1/app/member/updateTellPassword", async (HttpRequest req) =>
{
    var p = await Params(req);
    string tell = Get(p, "tell"), password = Get(p, "password");
    if (!members.TryGetValue(tell, out var m))
        return Fail("账号不存在");
    if (password == "")
        return Fail("密码不能为空");
    if (!TakeSms(tell, Get(p, "code")))
        return Fail("验证码错误");
    m.PasswordHash = Member.Hash(password);
    return Ok(new { msg = "修改成功" });
});

// QR (WeChat) login: with no phone app to scan the code, a login stays pending until the client gives up.
app.Map("/ultimate/pc/login/qrLogin", (HttpRequest req) =>
{
    string key = Guid.NewGuid().ToString("N");
    qrKeys.Add(key);
    return Ok(new { uuid = key, url = Server(req) + "ultimate/pc/login/qrPage?key=" + key });
});

app.Map("/ultimate/pc/login/qrPage", (HttpRequest req) => Results.Content(
    "<html><body><p>扫码登录 " + WebUtility.HtmlEncode(req.Query["key"].ToString()) + ": no phone app can scan this code here.</p></body></html>",
    "text/html; charset=utf-8"));

app.Map("/ultimate/pc/login/loginRotationTraining", (HttpRequest req) =>
    qrKeys.Contains(req.Query["key"].ToString()) ? Fail("等待扫码", 1000) : Fail("二维码已失效"));

app.Map("/v1/app/member/getAllIdentity", (HttpRequest req) =>
{
    string state = req.Query["state"].ToString();
    var list = data["identities"].AsArray()
        .Where(i => state == "" || (string)i["state"] == state)
        .Select(i => new { identityId = (string)i["identityId"], identityTitle = (string)i["identityTitle"] });
    return Ok(new { List = list });
});

// Settings.
app.Map("/v1/app/mbconfig/info", (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    return Ok(new { mbConfig = m.ConfigParams == null ? null : new { configParams = m.ConfigParams } });
});

app.Map("/v1/app/mbconfig/addOrUpdate", async (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    string configParams = Get(await Params(req), "configParams");
    if (!configParams.StartsWith("{"))
        return Fail("configParams不能为空");
    m.ConfigParams = configParams;
    return Ok();
});

// Combos, orders and activation: an order is never paid, an activation code never accepted.
app.Map("/ultimate/app/combo/comboDetail", (HttpRequest req) =>
{
    var combo = Content(req, "combos").AsArray().FirstOrDefault(c => (string)c["comboCode"] == req.Query["comboCode"].ToString());
    if (combo == null)
        return Fail("套餐不存在");
    var prices = combo["comboPrices"];
    combo.AsObject().Remove("comboPrices");
    return Ok(new { combo, comboPrices = prices });
});

app.Map("/ultimate/app/personalCenter/getActiveComboList", (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var list = orders.Where(o => o.Member == m && o.State == "finished").Select(o => new
    {
        comboCode = o.ComboCode,
        comboName = o.ComboName,
        startTime = o.Created.ToString("yyyy-MM-dd HH:mm:ss"),
        endTime = o.Created.AddDays(o.Days).ToString("yyyy-MM-dd HH:mm:ss"),
    });
    return Ok(new { list });
});

app.Map("/v1/app/order/newAddOrder", async (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var p = await Params(req);
    var combo = data["combos"].AsArray().FirstOrDefault(c => (string)c["comboId"] == Get(p, "comboId"));
    var price = combo?["comboPrices"].AsArray().FirstOrDefault(x => (string)x["priceId"] == Get(p, "priceId"));
    if (price == null)
        return Fail("套餐价格不存在");
    var order = new Order
    {
        No = DateTime.Now.ToString("yyyyMMddHHmmss") + Code(6, "0123456789"),
        Member = m,
        ComboCode = (string)combo["comboCode"],
        ComboName = (string)combo["comboName"],
        Price = (decimal)price["sellPrice"],
        Days = (int)price["deadline"],
        Created = DateTime.Now,
        State = "waitPayment",
    };
    orders.Add(order);
    return Ok(new { order = new { ordNo = order.No, ordState = order.State, payPrice = order.Price } });
});

app.Map("/pc/pay/getNativeQRCode", (HttpRequest req) =>
{
    var order = orders.FirstOrDefault(o => o.No == req.Query["ordNo"].ToString());
    if (order == null || Caller(req) != order.Member)
        return Results.NotFound();
    Console.WriteLine($"Payment QR code for order {order.No} ({order.Price}): nothing can pay it here");
    return Results.File(Png.Plain(200, 200, 0xFF, 0xFF, 0xFF), "image/png");
});

app.Map("/pc/order/getOrderState", (HttpRequest req) =>
{
    var order = orders.FirstOrDefault(o => o.No == req.Query["ordNo"].ToString());
    return order == null ? Fail("订单不存在") : Ok(new { result = order.State });
});

app.Map("/v1/app/order/myOrder", async (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var p = await Params(req);
    string state = Get(p, "ordState");
    int page = Math.Max(1, int.TryParse(Get(p, "page"), out var n) ? n : 1);
    int limit = Math.Max(1, int.TryParse(Get(p, "limit"), out var l) ? l : 10);
    var mine = orders.Where(o => o.Member == m && (state == "" || o.State == state)).OrderByDescending(o => o.Created).ToList();
    var list = mine.Skip((page - 1) * limit).Take(limit).Select(o => new
    {
        ord_no = o.No,
        combo_name = o.ComboName,
        create_time = o.Created.ToString("yyyy-MM-dd HH:mm:ss"),
        ord_state = o.State,
        pay_price = o.Price,
    });
    return Ok(new { page = new { total = mine.Count, list } });
});

app.Map("/ultimate/app/combo/useActiveCode", (HttpRequest req) =>
    Caller(req) == null ? TokenFail() : Fail("激活码无效"));

// Help, feedback and model error reports.
app.Map("/ultimate/app/personalCenter/getHelpList", (HttpRequest req) => Ok(new { list = Content(req, "helpList") }));

app.Map("/ultimate/app/personalCenter/pushMsg", async (HttpRequest req) =>
{
    var p = await Params(req);
    if (Get(p, "content") == "")
        return Fail("反馈内容不能为空");
    var entry = JsonSerializer.SerializeToNode(p).AsObject();
    entry["mbTell"] = Caller(req)?.Tell;
    feedback.Add(entry);
    Console.WriteLine($"Feedback {feedback.Count} from {Get(p, "contact")}: {Get(p, "content")}");
    return Ok();
});

app.Map("/v1/app/xml/insertCheckError", async (HttpRequest req) =>
{
    var p = await Params(req);
    if (Get(p, "sm_name") == "")
        return Fail("sm_name不能为空");
    checkErrors.Add(new JsonObject { ["sm_name"] = Get(p, "sm_name"), ["remark"] = Get(p, "remark") });
    Console.WriteLine($"Model error report {checkErrors.Count} for {Get(p, "sm_name")}: {Get(p, "remark")}");
    return Ok();
});

// Bookmarks: the list gives icon and mark as addresses the client then fetches; save and update give them back whole.
app.Map("/ultimate/app/bookmark/list", (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var list = m.Bookmarks.Select(b =>
    {
        var copy = b.DeepClone().AsObject();
        copy["icon"] = Server(req) + "ultimate/app/bookmark/icon?id=" + (string)b["id"];
        copy["mark"] = Server(req) + "ultimate/app/bookmark/mark?id=" + (string)b["id"];
        return copy;
    });
    return Ok(new { result = new { list } });
});

IResult BookmarkPart(HttpRequest req, string part)
{
    var b = members.Values.SelectMany(x => x.Bookmarks).FirstOrDefault(x => (string)x["id"] == req.Query["id"].ToString());
    return b == null ? Results.NotFound() : Results.Text((string)b[part] ?? "", "text/plain; charset=utf-8");
}
app.Map("/ultimate/app/bookmark/icon", (HttpRequest req) => BookmarkPart(req, "icon"));
app.Map("/ultimate/app/bookmark/mark", (HttpRequest req) => BookmarkPart(req, "mark"));

app.Map("/ultimate/app/bookmark/save", async (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var b = Bookmark(await new StreamReader(req.Body).ReadToEndAsync());
    if (b == null)
        return Fail("书签数据错误");
    if (string.IsNullOrEmpty((string)b["id"]))
        b["id"] = Guid.NewGuid().ToString("N");
    if (string.IsNullOrEmpty((string)b["add_time"]))
        b["add_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    m.Bookmarks.RemoveAll(x => (string)x["id"] == (string)b["id"]);
    m.Bookmarks.Add(b);
    return Ok(new { bookmark = b });
});

app.Map("/ultimate/app/bookmark/update", async (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    var b = Bookmark(await new StreamReader(req.Body).ReadToEndAsync());
    int i = b == null ? -1 : m.Bookmarks.FindIndex(x => (string)x["id"] == (string)b["id"]);
    if (i < 0)
        return Fail("书签不存在");
    m.Bookmarks[i] = b;
    return Ok(new { bookmark = b });
});

app.Map("/ultimate/app/bookmark/delete", (HttpRequest req) =>
{
    var m = Caller(req);
    if (m == null)
        return TokenFail();
    return m.Bookmarks.RemoveAll(x => (string)x["id"] == req.Query["id"].ToString()) > 0 ? Ok() : Fail("书签不存在");
});

// Pages, images and videos (data.json and the content database name them).
app.Map("/files/{name}", (string name) =>
{
    string path = Path.Combine(filesDir, Path.GetFileName(name));
    string type = Path.GetExtension(path) switch { ".png" => "image/png", ".html" => "text/html; charset=utf-8", ".mp4" => "video/mp4", _ => "application/octet-stream" };
    return File.Exists(path) ? Results.File(path, type) : Results.NotFound();
});

app.Run();

// A bookmark as the client's ydjp_bookmark: only its fields, each as text.
static JsonObject Bookmark(string body)
{
    string[] fields = { "id", "mb_id", "add_time", "name", "icon", "appid", "mark", "first", "type" };
    if (!body.TrimStart().StartsWith("{") || JsonNode.Parse(body) is not JsonObject obj)
        return null;
    var b = new JsonObject();
    foreach (var f in fields)
        b[f] = obj[f] is JsonValue v && v.TryGetValue(out string s) ? s : null;
    return b;
}

class Member
{
    public string Id, Name, Tell, PasswordHash, Identity, RegSource, ConfigParams;
    public List<JsonObject> Bookmarks = new();

    public static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));

    public object Json(string server) => new { mbId = Id, mbName = Name, mbTell = Tell, mbHeadUrl = server + "files/avatar.png", mbIdentity = Identity, mbRegSource = RegSource };
}

class Order
{
    public string No, ComboCode, ComboName, State;
    public Member Member;
    public decimal Price;
    public int Days;
    public DateTime Created;
}

// Writes a PNG of one colour (the captcha and payment-code images; no font or QR encoder here).
static class Png
{
    public static byte[] Plain(int width, int height, byte r, byte g, byte b)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < height; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < width; x++)
            {
                raw.WriteByte(r);
                raw.WriteByte(g);
                raw.WriteByte(b);
            }
        }
        var packed = new MemoryStream();
        using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
            raw.WriteTo(z);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8;
        header[9] = 2;
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", packed.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] body)
    {
        var typed = Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
        var n = new byte[4];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(n, body.Length);
        s.Write(n);
        s.Write(typed);
        System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(n, Crc(typed));
        s.Write(n);
    }

    static uint Crc(byte[] bytes)
    {
        uint c = 0xFFFFFFFF;
        foreach (byte x in bytes)
        {
            c ^= x;
            for (int k = 0; k < 8; k++)
                c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}
