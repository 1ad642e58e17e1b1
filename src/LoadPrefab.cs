/*
 * Loads model prefabs through Addressables one at a time, from two queues: a priority queue that
 * is drained before a background queue. Each finished instantiation lands in OnModelAssetLoaded,
 * which records the instance, reports progress, acts on the item's LOAD_FLAG and then starts the
 * next load itself. Because of that chain, workItem, loadState and both queues are shared by every
 * public entry point. Update passes loaded instances one at a time to ModelControll for
 * initialisation, and initModelEnd runs the stored completion callback once the instance of the
 * last priority item is done. Scene requests rebuild the queues, skip assets already loaded or in
 * flight, and can release second-stage instances that are no longer asked for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// One queued load request. The queue builders set flag, and gameObject is filled in only when the
/// instantiation succeeds.
/// </summary>
public class LoadListItem
{
    public LOAD_FLAG flag;
    public string assetName;
    public Transform parent;
    /// <summary>
    /// location decides whether a loaded instance is added to prefabs (0) or to
    /// secondLoadPerfabList (anything else). SecondLoadModel also uses it to pick unload
    /// candidates.
    /// </summary>
    public int location;  //0代表常驻内存，1代表第二阶段载入
    /// <summary>
    /// In LoadModelForWork, only items with resident above 1 (set only by the first SecondLoadModel
    /// overload) can be unloaded when memory is tight.
    /// </summary>
    public int resident;    //0代表手机配置支持初代常驻所有模型，1代表手机配置支持初代常驻一部分模型，2代表后续加载
    public string loaded_scene; //加载的具体地点，以便进入场景时二次加载与场景相关的模型
    public GameObject gameObject;
}
public class LoadPrefab : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns this, so a later instance does not replace the first one.
    /// </summary>
    public static LoadPrefab instance;

    public PrefabDataConfig prefabDataConfig;
    public Dictionary<string, AssetReference> prefabData = new Dictionary<string, AssetReference>();

    public Transform modelParent;

    private List<AssetReference> assetReferences;
    /// <summary>
    /// Filled only from successful loads whose item has location 0.
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();//第一阶段加载完成的模型列表
    public List<GameObject> secondLoadPerfabList = new List<GameObject>();
    /// <summary>
    /// Set when an instance with the matching skeletal_* "(Clone)" name arrives. Each stays null if
    /// that asset never loads.
    /// </summary>
    public GameObject guge;
    public GameObject gugeBZ;
    public GameObject gugeJG;

    /// <summary>
    /// List order is load order. Index 0 is flagged FIRSTFIRST and starts the timing.
    /// </summary>
    private List<string> prefab_emergency_list = new List<string>(new string[] {
        "GG",
        "connective_1","JR",
        "arterial_1",
        "nervous_1",
        "venous_1",
        "digestive_1",
        "endocrine_1",
        "respiratory_1",
        "lymphatic_1",
        "urogenital_1",
        "integumentary_1" });//以上资源优先加载

    /// <summary>
    /// Used only on LOW memory, where each listed name is replaced by its value before being
    /// queued.
    /// </summary>
    private Dictionary<string, string> assetName_ailas = new Dictionary<string, string>{
        { "lymphatic_1","" },
        { "lymphatic_2","" },
        { "integumentary_1","" },
        { "integumentary_2","" },
        { "integumentary_3","" },
        { "integumentary_4","" }
    };
    /// <summary>
    /// Order matters: residentCount keeps the first entries of this list resident, so moving a name
    /// changes whether it stays in memory.
    /// </summary>
    private List<string> prefab_normal_list = new List<string>(new string[] {
        "integumentary_2",
        "JiRouQiZhiDian",
        "connective_2",
        "arterial_2",
        "venous_2",
        "nervous_2",
        "digestive_2",
        "lymphatic_2",
        "respiratory_2",
        "connective_3",
        "arterial_3",
        "venous_3",
        "nervous_3",
        "integumentary_3",
        "integumentary_4",
        "connective_4",
        "arterial_4",
        "venous_4",
        });//以上资源模型后续加载

    /// <summary>
    /// Delimited membership set in the form "#a#b#". Tests use Contains("#" + name + "#"), so a
    /// name cannot match part of another name.
    /// </summary>
    private string OptionResidentList = "#";
    public LOAD_MEMORY_SIZE loadMemorySize = LOAD_MEMORY_SIZE.HIIGH;//标记手机内存情况

    /// <summary>
    /// Priority queue. fetchCurrentLoadlist always empties it before it touches
    /// currentNormalLoadList.
    /// </summary>
    private List<LoadListItem> currentEmergencyLoadList = new List<LoadListItem>();
    private List<LoadListItem> currentNormalLoadList = new List<LoadListItem>();
    /// <summary>
    /// Every successful load in completion order. Removing an entry shifts all later indices down
    /// by one.
    /// </summary>
    private List<LoadListItem> loadedList = new List<LoadListItem>();
    /// <summary>
    /// Indices into loadedList. They stay valid only until loadedList changes, which is why they
    /// are unloaded from the highest index down.
    /// </summary>
    private List<int> canUnloadList = new List<int>();
    /// <summary>
    /// Scratch holder that keeps the pending queues while LoadModelForWork rebuilds them.
    /// </summary>
    private List<LoadListItem> pausedList = new List<LoadListItem>();
    private List<GameObject> initModelList = new List<GameObject>();
    private bool initingModelState = false;
    private bool needDisplayLoadProgress = true;
    public bool LoadFinished = false;
    /// <summary>
    /// Name of the instance produced by the last EMERGENCY_END item. initModelEnd compares against
    /// it.
    /// </summary>
    private string checkFininshObjectName = "";
    private string currenInitObjectName = "";
    /// <summary>
    /// The item currently in flight. OnModelAssetLoaded reads it, so only one load may run at a
    /// time.
    /// </summary>
    private LoadListItem workItem;
    private long start_time;
    /// <summary>
    /// Callback deferred until the last priority item's instance has been initialised.
    /// </summary>
    private System.Action emergency_fun;

    private AsyncOperationHandle<GameObject> handleLoadAsset;

    /// <summary>
    /// Switches once, from EMERGENCY to NORMAL, when the startup priority queue finishes.
    /// </summary>
    private LOAD_PHASE loadPase = LOAD_PHASE.EMERGENCY;
    /// <summary>
    /// Counts list names, 12 + 18 = 30, not the items actually queued. Entries dropped by aliasing
    /// still count.
    /// </summary>
    public int WorkItemCount = 0;
    private LOAD_STATE loadState = LOAD_STATE.WAIT;
    private float percent = 0;
    private float last = 0;
    private int times = 0;
    private float lastDownloadPercent = 0;

    /// <summary>
    /// Sends unityStart through UnityMessageManager before any load begins, since Start runs after
    /// Awake.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        UnityMessageManager.Instance.SendMessageToRn(ReactMessage.FrameWorkMessage.unityStart, "");
    }

    private void Start()
    {
        StartLoadPrefab();
    }

    /// <summary>
    /// Builds the startup queues from the two name lists, then starts the load chain. The memory
    /// class decides how many background models stay resident.
    /// </summary>
    public void StartLoadPrefab()
    {
        Run_Quality quality = PublicData.instance.Quality;
        int residentCount, j;
        LoadListItem item;
        string assetName;
        //紧急队列
        for (j = 0; j < prefab_emergency_list.Count; j++)
        {
            item = new LoadListItem();
            assetName = ReturnLoadAssetName(prefab_emergency_list[j]);
            if (!String.IsNullOrEmpty(assetName))
            {
                item.assetName = assetName;
                item.loaded_scene = "AAAAAA";
                item.parent = modelParent;
                item.resident = 0;
                item.location = 0;
                if (j == 0)
                {
                    // The first name always gets FIRSTFIRST, even if a later one is dropped. If
                    // the first name itself were dropped, nothing would set start_time.
                    item.flag = LOAD_FLAG.FIRSTFIRST;
                }
                else if (j == (prefab_emergency_list.Count - 1))
                {
                    item.flag = LOAD_FLAG.EMERGENCY_END;
                }
                else
                {
                    item.flag = LOAD_FLAG.NOEND;
                }
                this.currentEmergencyLoadList.Add(item);
            }
        }
        // An asset mapped to an empty alias (low memory) is skipped, so the last one queued ends the phase.
        this.currentEmergencyLoadList[this.currentEmergencyLoadList.Count - 1].flag = LOAD_FLAG.EMERGENCY_END;

        // Worked example: on MEDIUM, 18 / 2 = 9, so list positions 0 to 8 (integumentary_2 through
        // respiratory_2) are resident. On HIIGH all 18 are resident, and on LOW none are.
        residentCount = 0;
        switch (this.loadMemorySize)
        {
            case LOAD_MEMORY_SIZE.LOW:
                Debug.Log("low memory");
                residentCount = 0;
                break;
            case LOAD_MEMORY_SIZE.MEDIUM:
                Debug.Log("medium memory");
                residentCount = prefab_normal_list.Count / 2;
                break;
            case LOAD_MEMORY_SIZE.HIIGH:
                Debug.Log("high memory");
                residentCount = prefab_normal_list.Count;
                break;
        }
        //自适应资源
        for (j = 0; j < prefab_normal_list.Count; j++)
        {
            item = new LoadListItem();
            assetName = ReturnLoadAssetName(prefab_normal_list[j]);
            if (!String.IsNullOrEmpty(assetName))
            {
                item.assetName = assetName;
                item.loaded_scene = "AAAAAA";
                item.parent = modelParent;
                // The cut uses the list position j, not the count of queued items, so a skipped
                // entry still uses up a resident slot.
                if (j < residentCount)
                {
                    item.resident = 0;
                    item.location = 0;
                    // Recorded so that later SecondLoadModel requests give these names resident 0
                    // and location 0 again.
                    OptionResidentList = OptionResidentList + item.assetName + "#";
                }
                else
                {
                    item.resident = 1;
                    item.location = 1;
                }
                // NORMAL_END goes only on the entry at the last list position, and only if that
                // entry is queued.
                if (j == (prefab_normal_list.Count - 1))
                {
                    item.flag = LOAD_FLAG.NORMAL_END;
                }
                else
                {
                    item.flag = LOAD_FLAG.NOEND;
                }
                this.currentNormalLoadList.Add(item);
            }
        }

        WorkItemCount = this.prefab_emergency_list.Count + this.prefab_normal_list.Count;

        // Unity's async upload gets a 30 ms time slice per frame and a 64 MB buffer while startup
        // loads. OnModelAssetLoaded drops the slice to 2 ms after the priority phase.
        QualitySettings.asyncUploadTimeSlice = 30;
        QualitySettings.asyncUploadBufferSize = 64;
        startLoading();
    }

    //开始加载
    private void startLoading()
    {
        // While a chain is running, OnModelAssetLoaded fetches the next item itself. Starting here
        // too would run two loads that share workItem.
        if (this.loadState == LOAD_STATE.LOADING)
        {
            return;
        }
        workItem = fetchCurrentLoadlist();
        if (workItem != null)
        {
            handleLoadAsset = Addressables.InstantiateAsync(workItem.assetName, modelParent);
            handleLoadAsset.Completed += OnModelAssetLoaded;
            loadState = LOAD_STATE.LOADING;
            if (workItem.flag == LOAD_FLAG.FIRSTFIRST)
            {
                // Only the FIRSTFIRST item sets start_time, so every later timing is measured from
                // the first startup load.
                start_time = DateTime.Now.Ticks;
            }
        }
    }

    public float Percent
    {
        get { return percent; }
    }

    //加载完成回调
    private void OnModelAssetLoaded(AsyncOperationHandle<GameObject> obj)
    {
        // A failed load has no instance, so nothing is kept or initialised and the chain goes on.
        lastDownloadPercent = 0;
        // A failed load has no instance: nothing is kept or initialised, and the chain goes on.
        if (obj.Result != null)
        {
            if (workItem.location == 0)
            {
                prefabs.Add(obj.Result);
            }
            else
            {
                this.secondLoadPerfabList.Add(obj.Result);
            }
            initModelList.Add(obj.Result);
            // Instantiated objects get a "(Clone)" suffix, so these checks compare against the
            // exact instance names.
            if (obj.Result.name == "skeletal_4(Clone)")
            {
                guge = obj.Result;
            }
            if (obj.Result.name == "skeletal_3(Clone)")
            {
                gugeBZ = obj.Result;
            }
            if (obj.Result.name == "skeletal_2(Clone)")
            {
                gugeJG = obj.Result;
            }
            workItem.gameObject = obj.Result;
            // Only successes enter loadedList. A failed asset therefore counts as not loaded, and
            // a later request can queue it again.
            loadedList.Add(workItem);
        }
        if (loadPase == LOAD_PHASE.EMERGENCY)
        {
            float current = loadedList.Count;
            float total = currentEmergencyLoadList.Count;
            // The queue was already popped, so total is what remains. Worked example: after the
            // first of 12 startup items, 1 / (1 + 11 + 1) ≈ 0.08. After the twelfth, 12 / (12 + 0
            // + 1) ≈ 0.92, so the value never reaches 1 here.
            percent = current / (current + total + 1);
            // Progress is reported only for items whose loaded_scene is "AAAAAA", the value used
            // by StartLoadPrefab and MainSceneEmergencyLoad.
            if (workItem.loaded_scene == "AAAAAA")
            {
                Debug.Log("model load progress " + (percent * 100).ToString());
                UnityMessageManager.Instance.SendMessageToRn(ReactMessage.FrameWorkMessage.loadProgress, percent.ToString("0.00"));
            }
            
        }
        switch (workItem.flag)
        {
            case LOAD_FLAG.FIRSTFIRST:
                // DateTime ticks are 100 ns each, so dividing by 10,000,000 gives seconds.
                float ftimeConsum = (DateTime.Now.Ticks - start_time) / 10000000.0f;
                UnityMessageManager.Instance.SendMessageToRn(ReactMessage.FrameWorkMessage.benchmark, ftimeConsum.ToString());
                Debug.Log("bench mark:" + ftimeConsum.ToString());
                break;
            case LOAD_FLAG.EMERGENCY_END:
                // Remembered so initModelEnd can tell when the instance of the last priority item
                // has finished initialising.
                checkFininshObjectName = obj.Result != null ? obj.Result.name : "";
                Debug.Log("emergency tasks load times: " + (((DateTime.Now.Ticks - start_time) / 10000000.0f)).ToString());
                if (workItem.loaded_scene == "AAAAAA")
                {
                    if (TimeLineController.instance != null)
                    {
                        TimeLineController.instance.LoadSceneRenderJR();
                    }
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.FrameWorkMessage.unityReady, "");
                    // For "AAAAAA" items, this end of the priority queue is the only place the
                    // phase changes and the upload slice shrinks.
                    QualitySettings.asyncUploadTimeSlice = 2;
                    loadPase = LOAD_PHASE.NORMAL;
                }      
                needDisplayLoadProgress = false;
                break;
            case LOAD_FLAG.NORMAL_END:
                Debug.Log("加载完成所有任务");
                Debug.Log("all tasks load times: " + (((DateTime.Now.Ticks - start_time) / 10000000.0f)).ToString());
                // Background completion pins progress at 0.99.
                percent = 0.99f;
                break;
            default:
                break;
        }
        // The next item comes from the heads of the current queues. Items that LoadModelForWork
        // queued while this load was in flight are picked up here, before older background items.
        workItem = fetchCurrentLoadlist();
        if (workItem != null)
        {
            last = 0;
            times = 0;
            handleLoadAsset = Addressables.InstantiateAsync(workItem.assetName, modelParent);
            handleLoadAsset.Completed += OnModelAssetLoaded;
            loadState = LOAD_STATE.LOADING;
        }
        else
        {
            Debug.Log("LoadAllComplete");
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.FrameWorkMessage.LoadAllComplete, "");
            // WAIT is set only when both queues are empty, which lets startLoading begin a new
            // chain.
            loadState = LOAD_STATE.WAIT;
        }
    }

    /// <summary>
    /// True once the "AAAAAA" priority queue has completed.
    /// </summary>
    public bool getLoadReady()
    {
        if (loadPase == LOAD_PHASE.NORMAL)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    ///场景加载完成后需要初始化
    /// </summary>
    void Update()
    {

        // Gate: a new initialisation starts only after initModelEnd clears this flag, so instances
        // are initialised one at a time in load order.
        if (this.initingModelState)
        {
            return;
        }
        if (this.initModelList.Count == 0)
        {
            return;
        }
        // The coroutine calls initModelEnd when it finishes. The list head is removed at once, so
        // each instance is handed over only once.
        StartCoroutine(ModelControll.instance.incrementInitModel(this.initModelList[0], initModelEnd));
        this.currenInitObjectName = this.initModelList[0].name;
        this.initModelList.RemoveAt(0);
        this.initingModelState = true;
    }

    /// <summary>
    /// 获取当前需要加载的模型列表
    /// </summary>
    /// <returns></returns>
    private LoadListItem fetchCurrentLoadlist()
    {
        LoadListItem result = null;
        // Takes from the front of the queues, so loads run first in, first out, with priority
        // items first.
        if (currentEmergencyLoadList.Count > 0)
        {
            result = currentEmergencyLoadList[0];
            currentEmergencyLoadList.RemoveAt(0);
        }
        else if (currentNormalLoadList.Count > 0)
        {
            result = currentNormalLoadList[0];
            currentNormalLoadList.RemoveAt(0);
        }
        return result;
    }

    /// <summary>
    /// 销毁后清除资源
    /// </summary>
    private void OnDestroy()
    {
        // Hands each successfully loaded instance back to Addressables when this component is
        // destroyed.
        for (int i = 0; i < loadedList.Count; i++)
        {
                Addressables.Release<GameObject>(loadedList[i].gameObject);
        }
    }

    /// <summary>
    /// 初始化模型
    /// </summary>
    private void initModelEnd()
    {
        // Only the instance named in checkFininshObjectName marks the request finished and fires
        // the deferred callback.
        if (currenInitObjectName.Equals(checkFininshObjectName))
        {
            LoadFinished = true;
            if (emergency_fun != null)
            {
                emergency_fun();
            }
        }
        initingModelState = false;
    }
	/// <summary>
	/// Releases one loadedList entry: ModelControll undoes its initialisation, then the entry
	/// leaves loadedList and secondLoadPerfabList and is released. An index out of range does
	/// nothing. Later indices shift down by one afterwards.
	/// </summary>
	public void UnloadSecondLoadedAsset(int loadedListIndex)
    {
        if(loadedListIndex<0 || loadedListIndex >= this.loadedList.Count)
        {
            return;
        }
		if(this.loadedList[loadedListIndex].gameObject != null)
        {
            GameObject obj = this.loadedList[loadedListIndex].gameObject;
            ModelControll.instance.decrementInitModel(obj);
            this.loadedList.RemoveAt(loadedListIndex);
            for(int i =0;i<this.secondLoadPerfabList.Count;i++)
            {
                if(this.secondLoadPerfabList[i] == obj)
                {
                    this.secondLoadPerfabList.RemoveAt(i);
                    break;
                }
            } 
            Addressables.Release<GameObject>(obj); 
		}
    }  
    /// <summary>
    /// Requests scene-specific models as resident 2, which lets LoadModelForWork unload them later
    /// when memory is tight. Names go through the LOW-memory alias first.
    /// </summary>
    public void SecondLoadModel(string senceName, List<string> emergency_list, System.Action all_completed = null)
    {
        List<LoadListItem> loadlist = new List<LoadListItem>();
        for (int i = 0; i < emergency_list.Count; i++)
        {
            LoadListItem item = new LoadListItem();
            string assetName = ReturnLoadAssetName(emergency_list[i]);
            if (!String.IsNullOrEmpty(assetName))
            {
                item.assetName = assetName;
                item.parent = modelParent;
                item.resident = 2;
                item.location = 1;
                item.loaded_scene = senceName;
                loadlist.Add(item);
            }
        }
        LoadModelForWork(loadlist, all_completed);
    }
    /// <summary>
    /// Splits a scene's request into a priority queue and a background queue, skipping anything
    /// loaded or in flight. It also records which second-stage instances the request leaves out, so
    /// they can be unloaded.
    /// </summary>
    public void SecondLoadModel(string senceName,List<string> emergency_list, List<string> normal_list, System.Action all_completed = null)
    {
        string loadedString = "#";
        for (int i=0; i < this.loadedList.Count; i++)
        {
            loadedString = loadedString + this.loadedList[i].assetName + "#";
        }
        // The in-flight item is not yet in loadedList, so it is added here to avoid queuing it a
        // second time.
        if(loadState == LOAD_STATE.LOADING && this.workItem != null)
        {
            loadedString = loadedString + this.workItem.assetName + "#";
        }
        
        string currentNeedLoadList = "#";
        for (int i=0; i < emergency_list.Count; i++)
        {
            currentNeedLoadList = currentNeedLoadList + emergency_list[i] + "#";
        }
        for (int i=0; i < normal_list.Count; i++)
        {
            currentNeedLoadList = currentNeedLoadList + normal_list[i] + "#";
        }
        this.canUnloadList.Clear();
        for (int i = 0; i < this.loadedList.Count; i++)
        {
            // Only location-0 instances stay in memory. Any other loaded instance the new request
            // does not name becomes an unload candidate.
            if (this.loadedList[i].location != 0)
            {
                //可以卸载
                if (!currentNeedLoadList.Contains("#" + this.loadedList[i].assetName + "#"))
                {
                    this.canUnloadList.Add(i);
                }
            }
        }
        List<LoadListItem> prioritylist = new List<LoadListItem>();
        List<LoadListItem> backlist = new List<LoadListItem>();
        for (int i = 0; i < emergency_list.Count; i++)
        {
            if (!loadedString.Contains("#" + emergency_list[i] + "#"))
            {
                LoadListItem item = new LoadListItem();
                string assetName = ReturnLoadAssetName(emergency_list[i]);
                if (!String.IsNullOrEmpty(assetName))
                {
                    item.assetName = assetName;
                    item.parent = modelParent;
                    // A name that was resident at startup (see OptionResidentList) keeps location
                    // 0 and so is never unloaded.
                    if(this.OptionResidentList.Contains("#" + assetName + "#"))
                    {
                        item.resident = 0;
                        item.location = 0;
                    }
                    else
                    {
                        item.resident = 1;
                        item.location = 1;
                    }
                    item.loaded_scene = senceName;
                    prioritylist.Add(item);
                    // Appending the queued name stops a duplicate later in either list from being
                    // queued twice.
                    loadedString = loadedString + assetName + "#";
                }
            }
        }
        for (int i=0;i<normal_list.Count; i++)
        {
            if (!loadedString.Contains("#" + normal_list[i] + "#"))
            {
                LoadListItem item = new LoadListItem();
                string assetName = ReturnLoadAssetName(normal_list[i]);
                if (!String.IsNullOrEmpty(assetName))
                {
                    item.assetName = assetName;
                    item.parent = modelParent;
                    if(this.OptionResidentList.Contains("#" + assetName + "#"))
                    {
                        item.resident = 0;
                        item.location = 0;
                    }
                    else
                    {
                        item.resident = 1;
                        item.location = 1;
                    }
                    item.loaded_scene = senceName;
                    backlist.Add(item);
                    loadedString = loadedString + assetName + "#";
                }
            }
        }
        // The four-argument overload replaces the queues and, for the current model scene, unloads
        // the candidates found above.
        LoadModelForWork(senceName,prioritylist, backlist,all_completed);
    }
    public void UnloadLastOneSecondModel()
    {
        // Unloads the most recently loaded entry, whatever its location. An empty list gives -1,
        // which the bounds check ignores.
        UnloadSecondLoadedAsset(this.loadedList.Count-1);
    }
    /// <summary>
    /// Names are queued as given, without aliasing, as resident 1 and location 0, so they are not
    /// released by the resident-above-1 rule.
    /// </summary>
    public void FirstLoadModel(string senceName, List<string> emergency_list, System.Action all_completed = null)
    {
        List<LoadListItem> loadlist = new List<LoadListItem>();
        for (int i = 0; i < emergency_list.Count; i++)
        {
            LoadListItem item = new LoadListItem();
            item.assetName = emergency_list[i];
            item.parent = modelParent;
            item.resident = 1;
            item.location = 0;
            item.loaded_scene = senceName;
            loadlist.Add(item);
        }
        LoadModelForWork(loadlist, all_completed);
    }

    /// <summary>
    /// Like FirstLoadModel, but with the "AAAAAA" scene value, so progress messages are sent, and
    /// with no completion callback.
    /// </summary>
    public void MainSceneEmergencyLoad(List<string> emergency_list)
    {
        List<LoadListItem> loadlist = new List<LoadListItem>();
        for (int i = 0; i < emergency_list.Count; i++)
        {
            LoadListItem item = new LoadListItem();
            item.assetName = emergency_list[i];
            item.parent = modelParent;
            item.resident = 1;
            item.location = 0;
            item.loaded_scene = "AAAAAA";
            loadlist.Add(item);
        }
        LoadModelForWork(loadlist);
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    public void LoadModelForWork(List<LoadListItem> emergency_list, System.Action all_completed = null)
    {
        // An empty request completes at once. This path leaves the queues and emergency_fun
        // unchanged.
        if (emergency_list.Count == 0)
        {
            LoadFinished = true;
            if (all_completed != null)
            {
                all_completed();
            }
            return;
        }
        LoadFinished = false;
        // Pending work from both queues is set aside so the new request runs first. It is
        // re-queued behind it below, keeping its old flags.
        this.pausedList.Clear();
        this.pausedList.AddRange(currentEmergencyLoadList);
        this.pausedList.AddRange(currentNormalLoadList);
        this.currentEmergencyLoadList.Clear();
        this.currentNormalLoadList.Clear();
        string loadedString = "#";
        for (int i=0; i < this.loadedList.Count; i++)
        {
            loadedString = loadedString + this.loadedList[i].assetName + "#";
        }
        if (loadState == LOAD_STATE.LOADING && this.workItem != null)
        {
            loadedString = loadedString + this.workItem.assetName + "#";
        }
        string currentNeedLoadList = "#";
        for (int i = 0; i < emergency_list.Count; i++)
        {
            string underTest = "#";
            LoadListItem item = emergency_list[i];
            underTest = underTest + item.assetName + "#";
            currentNeedLoadList = currentNeedLoadList + item.assetName + "#";
            // Skips assets already loaded, in flight or repeated in this request. Only new ones
            // are queued, each flagged NOEND.
            if (!loadedString.Contains(underTest))
            {
                item.flag = LOAD_FLAG.NOEND;
                this.currentEmergencyLoadList.Add(item);
                loadedString = loadedString + item.assetName + "#";
            }
        }
        
        // Everything requested is already present, so the callback runs now instead of after
        // initialisation.
        if (this.currentEmergencyLoadList.Count == 0)
        {
            LoadFinished = true;
            if (all_completed != null)
            {
                all_completed();
            }
        }
        else
        {
            // Marking the last new item makes OnModelAssetLoaded record its instance, so
            // initModelEnd can run emergency_fun.
            this.currentEmergencyLoadList[this.currentEmergencyLoadList.Count - 1].flag = LOAD_FLAG.EMERGENCY_END;
            if (all_completed != null)
            {
                emergency_fun = all_completed;
            }
            else
            {
                emergency_fun = null;
            }
            
        }
        for (int i = 0; i < this.pausedList.Count; i++)
        {
            string underTest = "#";
            LoadListItem item = this.pausedList[i];
            underTest = underTest + item.assetName + "#";
            // A paused item that this request just queued is dropped, so it is not loaded twice.
            if (!loadedString.Contains(underTest))
            {
                this.currentNormalLoadList.Add(item);
            }
        }
        // On POOL quality, or with more than three second-stage instances, every resident-above-1
        // instance not in this request is released. The loop runs from the end so removals do not
        // shift the indices still to visit.
        if(PublicData.instance.Quality == Run_Quality.POOL || this.secondLoadPerfabList.Count>3)
        {
            for (int i=this.loadedList.Count-1; i >= 0; i--)
            {
                if(this.loadedList[i].resident>1 && !currentNeedLoadList.Contains("#" + this.loadedList[i].assetName + "#"))
                {
                    UnloadSecondLoadedAsset(i);
                }
            }
        }
        // If a load is already in flight this does nothing, and the chain takes the new queue head
        // when that load completes.
        startLoading();
    }
    /// <summary>
    /// Unlike the other overload, this one discards all pending queue entries and replaces them
    /// with the two lists. The last entry of each list gets the flag that ends its phase.
    /// </summary>
    public void LoadModelForWork(string senceName, List<LoadListItem> emergency_list,List<LoadListItem> normal_list, System.Action all_completed = null)
    {
        this.currentEmergencyLoadList.Clear();
        this.currentNormalLoadList.Clear();
        for (int i = 0; i < emergency_list.Count; i++)
        {
            LoadListItem item = emergency_list[i];
            if (i == (emergency_list.Count - 1))
            {
                item.flag = LOAD_FLAG.EMERGENCY_END;
            }
            else
            {
                item.flag = LOAD_FLAG.NOEND;
            }
            this.currentEmergencyLoadList.Add(item);
        } 
        for (int i = 0; i < normal_list.Count; i++)
        {
            LoadListItem item = normal_list[i];
            if (i == (normal_list.Count - 1))
            {
                item.flag = LOAD_FLAG.NORMAL_END;
            }
            else
            {
                item.flag = LOAD_FLAG.NOEND;
            }
            this.currentNormalLoadList.Add(item);
        }
        // With no priority items the callback runs now, even while background items are still
        // loading.
        if (this.currentEmergencyLoadList.Count == 0)
        {
            LoadFinished = true;
            if (all_completed != null)
            {
                all_completed();
            }
        }
        else
        {
            if (all_completed != null)
            {
                emergency_fun = all_completed;
            }
            else
            {
                emergency_fun = null;
            }

        }
        // Candidates from SecondLoadModel are released only when the request targets the current
        // main scene and that scene is a MODELS scene. They go from the highest index down so
        // earlier indices stay valid.
        if(SceneManagement.instance.CurrentMainScene.GetSceneName() == senceName && SceneManagement.instance.CurrentMainScene.SceneType == SceneTYPE.MODELS)
        {
            for (int i=this.canUnloadList.Count-1; i>=0; i--)
            {
                UnloadSecondLoadedAsset(this.canUnloadList[i]);
            }
        }
        if (this.currentEmergencyLoadList.Count + this.currentNormalLoadList.Count <= 0)
        {
            return;
        }
        if (this.loadState != LOAD_STATE.LOADING)
        {
            startLoading();
        }
    }
    /// <summary>
    /// On LOW memory, a name found in assetName_ailas is swapped for its alias. Otherwise the name
    /// is returned unchanged. Callers skip null or empty results.
    /// </summary>
    private string ReturnLoadAssetName(string name)
    {
        string assetName = name;
        if ((this.loadMemorySize == LOAD_MEMORY_SIZE.LOW) && this.assetName_ailas.ContainsKey(name))
        {
            assetName = this.assetName_ailas[name];
        }
        return assetName;
    }
}

/// <summary>
/// Position markers that OnModelAssetLoaded acts on: FIRSTFIRST reports the benchmark,
/// EMERGENCY_END closes the priority queue and NORMAL_END sets progress to 0.99.
/// </summary>
public enum LOAD_FLAG
{
    FIRSTFIRST,
    NOEND,
    EMERGENCY_END,
    NORMAL_END
}

/// <summary>
/// Chooses how many background models stay resident and whether aliasing applies.
/// </summary>
public enum LOAD_MEMORY_SIZE
{
    LOW,
    MEDIUM,
    HIIGH
}

/// <summary>
/// getLoadReady reports true once this reaches NORMAL.
/// </summary>
public enum LOAD_PHASE
{
    EMERGENCY,
    NORMAL
}

/// <summary>
/// LOADING holds from the first start until the chain finds both queues empty.
/// </summary>
public enum LOAD_STATE
{
    WAIT,
    LOADING
}
