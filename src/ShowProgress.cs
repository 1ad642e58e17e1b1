/*
 * Displays download progress for an HttpDownLoad and watches it for stalls. InitProgress attaches
 * the download and starts a check every 3 seconds; Update copies the received size and progress
 * fraction into the labels and slider each frame. CheckOutTime closes the connection and sets
 * IsNetError when the size stops growing, and Close ends the download manually and clears the
 * error flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowProgress : MonoBehaviour
{
    public static ShowProgress Instance;
    public Text progress;
    public Text sizeText;
    public Text Title;
    public Slider progressSlider;
    public float current_progress;
    private System.Action StartNetError;        //网络异常时的委托
    private HttpDownLoad http;                  //数据下载时存储大小
    private int lastSize;
    private bool startload;
    public bool StartLoad
    {
        get
        {
            return startload;
        }
        set
        {
            startload = value;
        }
    }
    void Awake()
    {
        Instance = this;
    }
    public void InitProgress(HttpDownLoad _http, System.Action _startNetError = null)
    {
        http = _http;
        progressSlider.value = 0;
        StartLoad = true;
        StartNetError = _startNetError;
        lastSize = 0;
        // The first stall check runs 3 seconds after start, then every 3 seconds. lastSize is
        // reset so the first check compares against 0.
        InvokeRepeating("CheckOutTime", 3, 3);
    }
    private void Update()
    {
        if (StartLoad && http != null)
        {
            sizeText.text = http.SizeReceive + "/" + http.TotalSizeToReceive;
            progress.text = http.progress.ToString("0%");
            progressSlider.value = http.progress;
            // Loading is treated as done once progress is within 0.01 of 1, e.g. 0.995; the
            // display then stops updating.
            if (Mathf.Abs(http.progress - 1) < 0.01f)
            {
                startload = false;
            }
        }
    }

    /// <summary>
    /// 传输是否异常
    /// </summary>
    public bool IsNetError
    {
        get;
        private set;
    }
    public void CheckOutTime()
    {
        if (StartLoad)
        {
            Debug.LogError("http.Size" + http.Size);
            Debug.Log(lastSize);
            // StartNetError is called only here. Execution continues, and with lastSize still 0
            // the stall check below also closes the connection.
            if (http.Size == 0)
            {
                IsNetError = true;
                CancelInvoke();
                StartNetError?.Invoke();
            }
            // A gain of under 1000 between checks counts as a stall; e.g. 5000 then 5800 bytes
            // three seconds later differs by 800, so the connection is closed.
            if (Mathf.Abs(http.Size - lastSize) < 1000)
            {
                http.Close();
                CancelInvoke();
                IsNetError = true;
                return;
            }
            lastSize = (int)http.Size;
        }
        else
        {
            CancelInvoke();
        }
    }
    /// <summary>
    /// 设置进度值
    /// </summary>
    /// <param name="value"></param>
    public void SetProgressValue(float value)
    {
         // Setting a value by hand also turns loading on, which resumes the Update display if a
         // download is attached.
         if(!startload)
        {
            startload = true;
        }
        current_progress = value;
        progress.text = value.ToString("0%");
        progressSlider.value = value;
    }
    /// <summary>
    /// 关闭连接
    /// </summary>
    public void Close()
    {
        http.Close();
        CancelInvoke();
        // Unlike the stall path, a manual close clears the error flag.
        IsNetError=false;
    }
}
