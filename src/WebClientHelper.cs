/*
 * Sends a JSON string as the UTF-8 body of an HTTP POST and returns the response decoded as UTF-8,
 * either by blocking or through callbacks.
 */
using System;
using System.Text;
using System.Net;

public static class WebClientHelper
{
    public static string Post(string url, string jsonData)
    {
        using WebClient client = new WebClient();
        client.Headers.Add(HttpRequestHeader.ContentType, "application/json");//设置json头文件
        client.Encoding = Encoding.UTF8;
        //将要发送的数据转为字节码串
        Byte[] postBytes = Encoding.UTF8.GetBytes(jsonData);
        Byte[] responsBytes = client.UploadData(new Uri(url), "POST", postBytes);
        return Encoding.UTF8.GetString(responsBytes);
    }
    /// <summary>
    /// The client is disposed inside its own completion handler instead of a using block, because
    /// it has to live until the upload finishes; onComplete gets the decoded body and onError gets
    /// e.Error.
    /// </summary>
    public static void PostAsync(string url, string jsonData, Action<string> onComplete, Action<Exception> onError)
    {
        WebClient client = new WebClient();
        client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
        client.Encoding = Encoding.UTF8;
        Byte[] postBytes = Encoding.UTF8.GetBytes(jsonData);
        client.UploadDataCompleted += (s, e) =>
        {
            client.Dispose();
            if (e.Error == null && e.Result != null)
            {
                onComplete(Encoding.UTF8.GetString(e.Result));
            }
            else
            {
                onError(e.Error);
            }
        };
        client.UploadDataAsync(new Uri(url), "POST", postBytes);
    }
}
