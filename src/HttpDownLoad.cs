/*
 * Downloads one file on a thread-pool task, streaming the body into savePath plus ".tmp" and
 * renaming that file to savePath at the end. DownLoad captures the caller's synchronization
 * context, so done and error run there, or on the download thread when there is none. The task
 * writes size and totalSize, and the progress properties read them through Interlocked. Close
 * cancels the token of the latest DownLoad call, which ends in the error callback.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// 后台线程下载文件：先写 savePath + ".tmp"，完成后改名为 savePath。
/// 进度界面读取已收/总大小与进度；完成、出错（含 Close 取消）回调交给发起下载线程的同步上下文（Unity 主线程），没有时在下载线程上调用。
/// </summary>
public class HttpDownLoad
{
    private static readonly HttpClient client = new HttpClient();
    /// <summary>
    /// Replaced by each DownLoad call, so Close only reaches the most recent download.
    /// </summary>
    private CancellationTokenSource cancel;
    private long size;
    private long totalSize;

    /// <summary>
    /// 已接收的字节数
    /// </summary>
    public long Size
    {
        get { return Interlocked.Read(ref size); }
    }

    /// <summary>
    /// 已接收大小（MB）
    /// </summary>
    public string SizeReceive
    {
        get { return ToMB(Size); }
    }

    /// <summary>
    /// 总大小（MB），服务器未给出长度时下载完成前为 0
    /// </summary>
    public string TotalSizeToReceive
    {
        get { return ToMB(Interlocked.Read(ref totalSize)); }
    }

    /// <summary>
    /// 进度 0..1
    /// </summary>
    public float progress
    {
        get
        {
            long total = Interlocked.Read(ref totalSize);
            // The ratio is received bytes over the expected total: 5242880 of 10485760 bytes gives
            // 0.5. It stays 0 while no total is known.
            return total > 0 ? (float)Size / total : 0f;
        }
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <param name="isResume">true 时从上次留下的 .tmp 续传</param>
    public void DownLoad(string url, string savePath, Action done, Action<Exception> error, bool isResume)
    {
        cancel = new CancellationTokenSource();
        CancellationToken token = cancel.Token;
        // Captured on the calling thread, before Task.Run, because the pool thread has no context
        // of its own.
        SynchronizationContext context = SynchronizationContext.Current;
        // Tells the context that a download is under way, until its callback is posted.
        context?.OperationStarted();
        Task.Run(async () =>
        {
            try
            {
                string tempPath = savePath + ".tmp";
                // When resuming, the download restarts from the byte count already in the temp
                // file. Otherwise it starts at 0.
                long start = isResume && File.Exists(tempPath) ? new FileInfo(tempPath).Length : 0;
                // A path without a host is on the back-end.
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(HttpHelper.base_url_jiepou), url));
                if (start > 0)
                {
                    // Asks only for the bytes from start to the end of the file.
                    request.Headers.Range = new RangeHeaderValue(start, null);
                }
                // With ResponseHeadersRead, the body is streamed as it arrives instead of being
                // buffered in memory first.
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.EnsureSuccessStatusCode();
                    // A server that ignores the Range header answers with the full body. Resetting
                    // start makes the temp file get recreated instead of appended to.
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                    {
                        start = 0;
                    }
                    Interlocked.Exchange(ref size, start);
                    // Content-Length only counts the bytes still to come. For example, 1000 bytes
                    // on disk and a length of 4000 give a total of 5000.
                    Interlocked.Exchange(ref totalSize, start + (response.Content.Headers.ContentLength ?? 0));
                    using (Stream input = await response.Content.ReadAsStreamAsync())
                    using (FileStream output = new FileStream(tempPath, start > 0 ? FileMode.Append : FileMode.Create))
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            Interlocked.Add(ref size, read);
                        }
                    }
                }
                // Setting the total to the bytes received makes progress reach 1 even when the
                // server gave no length.
                Interlocked.Exchange(ref totalSize, Size);
                // File.Move throws when the target exists, so an older copy is deleted first.
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                File.Move(tempPath, savePath);
                Post(context, done);
            }
            catch (Exception e)
            {
                // Cancellation from Close arrives here as an OperationCanceledException, so it is
                // reported through the error callback.
                Post(context, () => error(e));
            }
            finally
            {
                // Balances OperationStarted whatever the outcome, after the callback has been
                // posted.
                context?.OperationCompleted();
            }
        });
    }

    /// <summary>
    /// 中断下载，随后调用出错回调
    /// </summary>
    public void Close()
    {
        // Does nothing before the first DownLoad call.
        if (cancel != null)
        {
            cancel.Cancel();
        }
    }

    private static void Post(SynchronizationContext context, Action action)
    {
        if (context != null)
        {
            context.Post(state => action(), null);
        }
        else
        {
            action();
        }
    }

    private static string ToMB(long bytes)
    {
        // For example, 1572864 bytes become "1.50M".
        return (bytes / 1048576f).ToString("0.00") + "M";
    }
}
