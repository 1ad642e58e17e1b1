using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Blocking JSON requests to the back-end. Its address is "server" in StreamingAssets/settings.json,
/// or the environment variable ANATOMY_SERVER when set. Every request carries the saved login token
/// in the "token" header.
/// </summary>
public static class HttpHelper
{
    public static string base_url_jiepou = ReadServer();
    public static string business = "anatomymaster";
    public static string InfVersion = "PC_1.0.0";
    public static string ULTIMATE_ANATOMY_VIP = "ULTIMATE_ANATOMY_VIP";

    private static readonly HttpClient client = new HttpClient();

    private static string ReadServer()
    {
        string server = Environment.GetEnvironmentVariable("ANATOMY_SERVER");
        if (string.IsNullOrEmpty(server))
        {
            string settings = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "settings.json"));
            server = (string)JObject.Parse(settings)["server"];
        }
        return server.EndsWith("/") ? server : server + "/";
    }

    public static string getToken()
    {
        return PlayerPrefs.GetString("token");
    }

    /// <summary>
    /// Returns the reply body whatever the status; a failed connection throws.
    /// </summary>
    public static string HTTPJsonGet(string url)
    {
        return Send(new HttpRequestMessage(HttpMethod.Get, url));
    }

    public static string HTTPJsonPost(string url, string json)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
        request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        return Send(request);
    }

    private static string Send(HttpRequestMessage request)
    {
        request.Headers.TryAddWithoutValidation("token", getToken());
        using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
        {
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
    }
}
