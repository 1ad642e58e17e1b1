/*
 * Runs a muscle-animation mode on top of the main model scene. OpenAnim resets earlier state,
 * records the current selection and asks ModelControll.ChangeView to load the animation prefab.
 * When loading finishes, OnAnimPrefabAssetLoaded reads the animation's database row, sorts models
 * into the yuandong, xietong and jiekang groups plus extras, swaps listed originals for the
 * prefab's bs models, binds the timeline tracks, picks the mirror side and starts playback. While
 * isMotorAnatomy is set, Update loops the PlayableDirector, drives the slider and the angle or
 * distance readout, and turns short taps into highlights by raycasting against mesh colliders
 * re-baked every frame. ReleaseAnim and ResetAnimScene undo the pose, mirror, colliders, UI and
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using Assets.Scripts.Repository;

using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;

/// <summary>
/// Other code reaches this component through the static instance set in Awake, so the last instance
/// to run Awake is the one used.
/// </summary>
public class TimeLineController : MonoBehaviour
{
    public static TimeLineController instance;
    public UIFunction uiFunction;
    public TimeLineSliderCtrl timeLineSliderCtrl;
    /// <summary>
    /// Playhead in seconds. Update adds Time.deltaTime * playSpeed each frame and copies it into
    /// pad.time, and loading resets it to initTime.
    /// </summary>
    public float time = 0.416f;//动画播放时间
    /// <summary>
    /// Lower end of the playback loop and zero point of the slider: Update maps time to (time -
    /// initTime) / (endtime - initTime) and wraps back to this value once time reaches endtime.
    /// </summary>
    public float initTime = 0.416f;
    /// <summary>
    /// Set from pad.duration when the animation prefab has loaded; upper end of the loop.
    /// </summary>
    public float endtime;//总长度
    /// <summary>
    /// Multiplier on Time.deltaTime, so at 0.5 a frame lasting 0.02 s moves the playhead 0.01 s.
    /// </summary>
    public float playSpeed = 0.5f;//播放速度
    /// <summary>
    /// Seconds computed in GetCurrentMuscleListData as (first '#' field of am_start_text + 10) /
    /// frameRate; with angleEndTimer it marks the stretch of playback where a live value is shown.
    /// </summary>
    public float angleStartTimer;//起始角度时间
    public float angleEndTimer;//终止角度时间
    /// <summary>
    /// Readout values at angleStartTimer and angleEndTimer, parsed from the second '#' field of the
    /// start and end texts; Update interpolates between them.
    /// </summary>
    public float angleStartNum;//起始角度
    public float angleEndNum;//终止角度
    /// <summary>
    /// Last interpolated readout; starts at angleStartNum when data loads.
    /// </summary>
    private float currentAngleNum;//当前角度数
    /// <summary>
    /// Divisor that turns the frame numbers in am_start_text and am_end_text into seconds.
    /// </summary>
    private float frameRate = 24f;
    public TimelineAsset timeline;
    public PlayableDirector pad;
    /// <summary>
    /// True while Update should advance the playhead; AnimPlay and AnimPause set it and switch the
    /// two play/pause buttons to match.
    /// </summary>
    public bool isStart = false;//动画是否开始播放
    /// <summary>
    /// Gates everything in Update and ClickHighlightControl. OnAnimPrefabAssetLoaded sets it only
    /// after lists, bindings and highlight are ready, and both reset paths clear it.
    /// </summary>
    public bool isMotorAnatomy = false;//是否进入肌肉解剖模式
    /// <summary>
    /// Animation number being shown; OnAnimPrefabAssetLoaded looks for the loaded clone named this
    /// value plus "(Clone)".
    /// </summary>
    [HideInInspector]
    public string current_am_no = "";

    /// <summary>
    /// Loaded animation clone from LoadPrefab.secondLoadPerfabList; its PlayableDirector becomes
    /// pad and its PrefabData supplies the bs models.
    /// </summary>
    public GameObject currentAnimObj;
    public AnimType currentAnimType;
    /// <summary>
    /// Database row for the open animation. Both reset paths set it to null, so AnimRangeUiShow and
    /// SendAnimDataToRN need an animation loaded first.
    /// </summary>
    public DB_Classes.ydjp_animation currentydjpAnim;
    /// <summary>
    /// Names that AddSpecialJrList moves into otherJRList when they are present in currentModelData
    /// and absent from all three groups; each appears both with and without the "jirou_rig_" prefix
    /// so either form is matched.
    /// </summary>
    private List<string> specialJrNameList = new List<string>
    {
        "jirou_rig_SanJiaoJi_R_01",
        "jirou_rig_SanJiaoJi_R_02",
        "jirou_rig_SanJiaoJi_R_03",
        "jirou_rig_SanJiaoJi_L_01",
        "jirou_rig_SanJiaoJi_L_02",
        "jirou_rig_SanJiaoJi_L_03",
        "jirou_rig_XiongDaJi_R_01",
        "jirou_rig_XiongDaJi_R_02",
        "jirou_rig_XiongDaJi_R_03",
        "jirou_rig_XiongDaJi_L_01",
        "jirou_rig_XiongDaJi_L_02",
        "jirou_rig_XiongDaJi_L_03",
        "jirou_rig_XieFangJi_R_01",
        "jirou_rig_XieFangJi_R_02",
        "jirou_rig_XieFangJi_R_03",
        "jirou_rig_XieFangJi_L_01",
        "jirou_rig_XieFangJi_L_02",
        "jirou_rig_XieFangJi_L_03",
        "SanJiaoJi_R_01",
        "SanJiaoJi_R_02",
        "SanJiaoJi_R_03",
        "SanJiaoJi_L_01",
        "SanJiaoJi_L_02",
        "SanJiaoJi_L_03",
        "XiongDaJi_R_01",
        "XiongDaJi_R_02",
        "XiongDaJi_R_03",
        "XiongDaJi_L_01",
        "XiongDaJi_L_02",
        "XiongDaJi_L_03",
        "XieFangJi_R_01",
        "XieFangJi_R_02",
        "XieFangJi_R_03",
        "XieFangJi_L_01",
        "XieFangJi_L_02",
        "XieFangJi_L_03"
    };//在肌肉动画中特殊的肌肉模型名称（数据库没有，依然需要实例化）
    /// <summary>
    /// Holds the originals read from the three group lists and, after loading, each bs replacement
    /// as well; the originals are never removed here, so mirroring, scaling and collider baking
    /// touch both kinds.
    /// </summary>
    public List<GameObject> currentanimJRList = new List<GameObject>();//当前动画的肌肉模型(包含bs和非bs模型)
    /// <summary>
    /// Group lists. They start with originals found by name in allModelData;
    /// OnAnimPrefabAssetLoaded then removes each original that has a bs counterpart and appends the
    /// bs model, so replaced entries end up after the rest.
    /// </summary>
    public List<GameObject> yuandongJRList = new List<GameObject>();
    public List<GameObject> xietongJRList = new List<GameObject>();
    public List<GameObject> jiekangJRList = new List<GameObject>();
    /// <summary>
    /// Models outside the three groups that show, hide and translucent commands still affect;
    /// filled by AddSpecialJrList.
    /// </summary>
    public List<GameObject> otherJRList = new List<GameObject>();

    /// <summary>
    /// Name last highlighted by HightLightModel. It is compared by substring, and after a reset it
    /// is "", which every name contains, so the next highlight skips restoring an old model.
    /// </summary>
    private string oldHighModelName = "old";//上一个高亮显示的模型名
    /// <summary>
    /// Originals that were replaced by bs models; entry i here pairs with entry i of BsModelList
    /// because both are appended in the same loop pass.
    /// </summary>
    public List<GameObject> NoBsModelList = new List<GameObject>();//非bs模型集
    public List<GameObject> BsModelList = new List<GameObject>();//bs模型集

    /// <summary>
    /// Result of the most recent raycast in ClickHighlightControl and what it hit.
    /// </summary>
    bool _rayResult;
    RaycastHit RayInfo;
    /// <summary>
    /// Seconds since the last press on a model; a release on a model within 0.3 s counts as a tap.
    /// </summary>
    public float dateTimeSecond;//开始点击到结束点击总时长
    /// <summary>
    /// Seconds since the last press on anything; a release on the "BG"-tagged object within 0.3 s
    /// restores the initial highlight.
    /// </summary>
    public float blankTimeSecond;
    /// <summary>
    /// True when the animation is shown flipped; read by highlighting, camera choice and
    /// SendAnimDataToRN, and written only through SetMirrorModel.
    /// </summary>
    public bool isMirrorState = false;
    /// <summary>
    /// Copy of ModelControll's selection taken in OpenAnim, cleared by both reset paths.
    /// </summary>
    public List<Model> selectionModels = new List<Model>();//存放选中模型
    /// <summary>
    /// Name highlighted when the animation loads and again when the background is tapped; in mirror
    /// state it is rewritten with "_L" turned into "_R".
    /// </summary>
    public string initSelectModelName;//进入解剖动画之前选中模型名称-根据它需要高亮对应的bs模型
    /// <summary>
    /// Selected name taken in OpenAnim; GetCurrentMuscleListData matches it against the group names
    /// to choose the mirror side.
    /// </summary>
    public string firstSelectName;//第一个被选择的模型名字
    /// <summary>
    /// Last name passed to HightLightModel that passed its checks; RecovryModelsNormal returns that
    /// model to normal.
    /// </summary>
    public string currentHighJrName;//当前高亮模型名字

    //左右肢体判断
    private string[] yuandong_list;
    private string[] xietong_list;
    private string[] jiekang_list;

    /// <summary>
    /// Display-mode flags: AnimationHideJR adds "hide" and AnimationAlphaJR adds "alpha". While any
    /// flag is present HightLightModel ignores highlight requests and the group buttons stay
    /// hidden.
    /// </summary>
    public List<string> hideAlphaStateList = new List<string>();

    void Awake()
    {
        // Set in Awake so other components can call in from their Start or later.
        instance = this;
    }

    //打开肌肉解剖动画
    public void OpenAnim(string am_no)
    {
        // Clears the lists, mirror and pose of any earlier animation first, so the steps below
        // start from empty state. For nouns whose nounNo contains "DA" no screenshot is saved and
        // no selection is copied, so initSelectModelName and firstSelectName keep whatever they
        // held, because ResetAnimScene does not clear them.
        ResetAnimScene();
        if (!PublicData.instance.ydjpNoun.nounNo.Contains("DA"))//动脉不保存
        {
            ShotManager.instance.SaveMainSceneShot();//切换到动画场景前保存截图
            foreach (Model m in ModelControll.instance.getSelects())
            {
                selectionModels.Add(m);
            }
            // Both names take the last copied model whose isSeleted is true; if none is flagged
            // they stay unchanged.
            if (selectionModels.Count > 0)
            {
                foreach (Model sele in selectionModels)
                {
                    if (sele.isSeleted)
                    {
                        initSelectModelName = sele.name;
                        firstSelectName = sele.name;
                    }
                }
            }
        }
        SetShowPLayOrPauseBtn(false);
        current_am_no = am_no;
        // Starts loading the animation view with OnAnimPrefabAssetLoaded as the callback, which
        // does the data and model setup; InitAnim then switches the UI and turns off normal model
        // clicking.
        ModelControll.instance.ChangeView(am_no, false, false, false, false, false, false, OnAnimPrefabAssetLoaded);
        InitAnim(am_no);
    }

    //退出肌肉解剖动画
    public void ExitAnim()
    {
        ReleaseAnim();
    }

    public void SetShowPLayOrPauseBtn(bool isshow)
    {
        // Element 0 is shown when isshow is true and element 1 otherwise, so exactly one of the
        // pair is active; AnimPause passes true and AnimPlay passes false.
        uiFunction.canvasAnimEntity.playAndPauseBtns[0].SetActive(isshow);
        uiFunction.canvasAnimEntity.playAndPauseBtns[1].SetActive(!isshow);
    }

    //初始化肌肉解剖动画
    public void InitAnim(string am_no)
    {
        // Hides the main canvas and shows the animation canvases. ModelClickController is disabled
        // here and enabled again by ResetAnimScene and ReleaseAnim.
        AnimUIChange(false);
        current_am_no = am_no;
        ModelClickController.instance.enabled = false;
    }

    //动画预制体加载完成之后处理
    private void OnAnimPrefabAssetLoaded()
    {
        // Fills the group lists with original models first, because the swap loop below only
        // replaces models already listed.
        GetCurrentMuscleListData(current_am_no);//肌肉解剖动画数据
        // If no loaded clone has the expected name, FindIndex gives -1 and the indexer on the next
        // line throws.
        int animcloneindex = LoadPrefab.instance.secondLoadPerfabList.FindIndex(target => target.name.Equals(current_am_no + "(Clone)"));
        currentAnimObj = LoadPrefab.instance.secondLoadPerfabList[animcloneindex];
        // Restarts from initTime and reads the track length, so the loop in Update runs from
        // initTime to pad.duration.
        time = initTime;
        pad = currentAnimObj.GetComponent<PlayableDirector>();
        pad.time = time;
        endtime = (float)pad.duration;
        timeline = pad.playableAsset as TimelineAsset;
        foreach (Model jr in currentAnimObj.GetComponent<PrefabData>().models)
        {
            // Prefab model names carry a ten-character prefix (the length of "jirou_rig_"), so
            // removing it gives the original model's key; the original is hidden whether or not it
            // belongs to this animation.
            GameObject tempOriModel = ModelControll.instance.allModelData[jr.name.Remove(0, 10)].gameObject;
            GameObject tempBsModel = jr.gameObject;
            tempOriModel.GetComponent<Model>().BecomeHide();
            if (currentanimJRList.Contains(tempOriModel))//只操作当前动画的肌肉
            {
                // An original can sit in more than one group; each group holding it gets the bs
                // model in its place. Jiekang bs models start hidden, like their originals in
                // GetCurrentMuscleListData.
                if (yuandongJRList.Contains(tempOriModel))
                {
                    yuandongJRList.Add(tempBsModel);
                    yuandongJRList.Remove(tempOriModel);
                }
                if (xietongJRList.Contains(tempOriModel))
                {
                    xietongJRList.Add(tempBsModel);
                    xietongJRList.Remove(tempOriModel);

                }
                if (jiekangJRList.Contains(tempOriModel))
                {
                    jiekangJRList.Add(tempBsModel);
                    jiekangJRList.Remove(tempOriModel);
                    tempBsModel.GetComponent<Model>().BecomeHide();

                }
                NoBsModelList.Add(tempOriModel);
                BsModelList.Add(tempBsModel);
                currentanimJRList.Add(tempBsModel);
                Debug.LogError(tempBsModel.transform.parent.parent.parent.parent.parent.name + "===bsobjName===" + tempBsModel.name);
            }
        }
        Debug.Log("当前肌肉动画肌肉数量===" + currentanimJRList.Count);
        int index = 0;
        // index advances for every output, so it stays aligned with GetOutputTrack's numbering;
        // tracks whose source name matches the guge_take or jirou_take state are bound to the
        // loaded "GG(Clone)" or "JR(Clone)" prefab, and other tracks keep their bindings.
        foreach (PlayableBinding output in timeline.outputs)
        {
            string operaName = output.sourceObject.name;
            if (operaName == TimeLineState.guge_take.ToString())
            {
                int modelindex = LoadPrefab.instance.prefabs.FindIndex(target => target.name.Equals("GG(Clone)"));
                pad.SetGenericBinding(timeline.GetOutputTrack(index), LoadPrefab.instance.prefabs[modelindex]);
            }
            else if (operaName == TimeLineState.jirou_take.ToString())
            {
                int modelindex = LoadPrefab.instance.prefabs.FindIndex(target => target.name.Equals("JR(Clone)"));
                pad.SetGenericBinding(timeline.GetOutputTrack(index), LoadPrefab.instance.prefabs[modelindex]);
            }
            index++;
        }
        // Applies the pose at initTime at once, so models show the first animated frame before
        // playback begins.
        pad.Evaluate();
        //设置模型高亮
        if (!string.IsNullOrEmpty(initSelectModelName))
        {
            string tempselectname = initSelectModelName;
            // In mirror state the selected name is switched from "_L" to "_R", and SetMirrorModel
            // runs again now that bs models are in currentanimJRList so they get scaled too;
            // otherwise firstSelectName is used.
            if (isMirrorState)
            {
                tempselectname = initSelectModelName.Replace("_L", "_R");
                SetMirrorModel(true);
            }
            else
            {
                tempselectname = firstSelectName;
            }
            initSelectModelName = tempselectname;
            RNHightLightModel(initSelectModelName);
        }

        // Extra models and play state are set before isMotorAnatomy is raised, so Update's first
        // pass sees a finished setup.
        AddSpecialJrList();
        AnimPlay();
        isMotorAnatomy = true;
    }

    //添加特殊肌肉进入可控制的集合
    private void AddSpecialJrList()
    {
        // Membership is checked against currentModelData, but the object added comes from
        // allModelData under the same key.
        foreach (string item in specialJrNameList)
        {
            string jrname = item.Trim();
            int mindex = yuandongJRList.FindIndex(target => target.name.Equals(jrname));
            int xindex = xietongJRList.FindIndex(target => target.name.Equals(jrname));
            int jindex = jiekangJRList.FindIndex(target => target.name.Equals(jrname));
            if (ModelControll.instance.currentModelData.ContainsKey(jrname)
                && mindex == -1 && xindex == -1 && jindex == -1)
            {
                otherJRList.Add(ModelControll.instance.allModelData[jrname].gameObject);
            }
        }
    }

    //获取当前数据和模型
    private void GetCurrentMuscleListData(string am_no)
    {
        // Fetches the database row, then resets the readout; AnimRangeUiShow("") also sets
        // currentAnimType from am_type_text.
        currentydjpAnim = GetMuscleList(am_no);
        AnimRangeUiShow("");//初始化关节运动范围ui
        // Each text holds a frame number and a value split on '#'. With "0.916#7.3" and
        // "2.3916#13.5", angleStartTimer = (0.916 + 10) / 24 ≈ 0.4548 s, angleEndTimer = (2.3916 +
        // 10) / 24 ≈ 0.5163 s, and the readout runs from 7.3 to 13.5.
        string[] start_t_num = PublicTools.ReturnSplitArray(currentydjpAnim.am_start_text, '#');//am_start_text  "0.916#7.3"
        string[] end_t_num = PublicTools.ReturnSplitArray(currentydjpAnim.am_end_text, '#');//am_end_text  "2.3916#13.5"
        angleStartTimer = (float.Parse(start_t_num[0]) + 10) / frameRate;
        angleEndTimer = (float.Parse(end_t_num[0]) + 10) / frameRate;
        angleStartNum = float.Parse(start_t_num[1]);
        angleEndNum = float.Parse(end_t_num[1]);
        currentAngleNum = angleStartNum;
        Debug.Log("动画名称====" + currentydjpAnim.am_ch_name);
        // Group lists are comma-separated model names; each entry is trimmed before lookup, and
        // names missing from allModelData are logged and skipped.
        yuandong_list = currentydjpAnim.yuandong_list.Split(',');
        xietong_list = currentydjpAnim.xietong_list.Split(',');
        jiekang_list = currentydjpAnim.jiekang_list.Split(',');
        //写入运动肌肉模型列表
        foreach (string jrlist_name in yuandong_list)
        {
            if (ModelControll.instance.allModelData.TryGetValue(jrlist_name.Trim(), out Model jr))
            {
                GameObject tempjr = jr.gameObject;
                currentanimJRList.Add(tempjr);
                yuandongJRList.Add(tempjr);
            } else
            {
                Debug.Log("not found key in allModeldata===" + jrlist_name);
            }
        }

        foreach (string jrlist_name in xietong_list)
        {
            if (ModelControll.instance.allModelData.TryGetValue(jrlist_name.Trim(), out Model jr))
            {
                GameObject tempjr = jr.gameObject;
                currentanimJRList.Add(tempjr);
                xietongJRList.Add(tempjr);
            }
            else
            {
                Debug.Log("not found key in allModeldata===" + jrlist_name);
            }
        }

        foreach (string jrlist_name in jiekang_list)
        {
            if (ModelControll.instance.allModelData.TryGetValue(jrlist_name.Trim(), out Model jr))
            {
                GameObject tempjr = jr.gameObject;
                currentanimJRList.Add(tempjr);
                jiekangJRList.Add(tempjr);
                // Jiekang models start hidden; ResetJrAnimBtnState gives the last button layer 2,
                // the hidden look, to match when there are three buttons.
                tempjr.GetComponent<Model>().BecomeHide();
            }
            else
            {
                Debug.Log("not found key in allModeldata===" + jrlist_name);
            }
        }

        //根据镜像状态决定是否设置对侧动画-----------重要
        string tempselectname = firstSelectName;
        // Mirror side is chosen from yuandong and xietong names only, comparing the raw split
        // entries without the Trim used for the lookups above. A direct match keeps the normal
        // side; if only the "_L"→"_R" form matches, the scene is mirrored; otherwise the state is
        // left as it was and an error is logged.
        string[] tempAllList = yuandong_list.Concat(xietong_list).ToArray();
        if (System.Array.IndexOf(tempAllList, tempselectname) != -1)
        {
            SetMirrorModel(false);
        }
        else
        {
            string tempMirrorName = tempselectname.Replace("_L", "_R");
            if (System.Array.IndexOf(tempAllList, tempMirrorName) != -1)
            {
                SetMirrorModel(true);
            }
            else
            {
                Debug.LogError(firstSelectName + "===not found in jr_list");
            }
        }
        Debug.Log("替换前肌肉列表个数===" + currentanimJRList.Count);
        // Camera settings follow the chosen side: camera_params_L when mirrored, camera_params_R
        // otherwise, and nothing changes if that field is empty.
        if (isMirrorState)
        {
            if (!string.IsNullOrEmpty(currentydjpAnim.camera_params_L))
            {
                CameraParamsOpera.instance.ChangeCamera(currentydjpAnim.camera_params_L);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(currentydjpAnim.camera_params_R))
            {
                CameraParamsOpera.instance.ChangeCamera(currentydjpAnim.camera_params_R);
            }
        }
        // Runs after the mirror decision because SendAnimDataToRN rewrites the rn lists when
        // isMirrorState is true.
        SendAnimDataToRN();
    }

    public void AnimRangeUiShow(string num = "")
    {
        // Rewrites the joint and range labels every call. The value label gets a "°" suffix for
        // "angle" and "mm" for "distance", so "11.3" shows as "11.3°"; other type texts leave
        // currentAnimType and the value label unchanged. An empty num blanks both value labels.
        uiFunction.canvasAnimEntity.textGuanjie.text = "关节：" + currentydjpAnim.yundongguanjie;
        uiFunction.canvasAnimEntity.textRange.text = "运动范围：" + currentydjpAnim.range;
        if (currentydjpAnim.am_type_text == "angle")//动画类型为角度
        {
            currentAnimType = AnimType.Angle;
            uiFunction.canvasAnimEntity.textDynamicUnit.text = "角度：";
            uiFunction.canvasAnimEntity.textDynamicNum.text = num + "°";
        }
        else if (currentydjpAnim.am_type_text == "distance")
        {
            currentAnimType = AnimType.Distance;
            uiFunction.canvasAnimEntity.textDynamicUnit.text = "距离：";
            uiFunction.canvasAnimEntity.textDynamicNum.text = num + "mm";
        }

        if (num == "")
        {
            uiFunction.canvasAnimEntity.textDynamicUnit.text = "";
            uiFunction.canvasAnimEntity.textDynamicNum.text = "";
        }

    }

    //设置动画模型镜像
    private void SetMirrorModel(bool isMirror)
    {
        // Mirroring turns mMoveObject's x scale negative if it is positive, then sets each
        // muscle's local scale to the reciprocal of mMoveObject's scale: (-1, 1, 1) gives (-1, 1,
        // 1) and (-2, 1, 1) gives (-0.5, 1, 1). Unmirroring makes x positive again and puts every
        // muscle back to (1, 1, 1).
        isMirrorState = isMirror;
        if (isMirrorState)//左转右
        {
            isMirrorState = true;
            if (TouchCtrl.instance.mMoveObject.transform.localScale.x > 0)
            {
                TouchCtrl.instance.mMoveObject.transform.localScale =
                    new Vector3(TouchCtrl.instance.mMoveObject.transform.localScale.x * -1,
                    TouchCtrl.instance.mMoveObject.transform.localScale.y,
                    TouchCtrl.instance.mMoveObject.transform.localScale.z);
            }
            //调整肌肉
            foreach (var jr in currentanimJRList)
            {
                float jrx = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.x;
                float jry = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.y;
                float jrz = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.z;
                jr.transform.localScale =
                    new Vector3(jrx, jry, jrz);
            }
        }
        else//右转左
        {
            isMirrorState = false;
            TouchCtrl.instance.mMoveObject.transform.localScale = new Vector3(Mathf.Abs(TouchCtrl.instance.mMoveObject.transform.localScale.x),
                TouchCtrl.instance.mMoveObject.transform.localScale.y,
                TouchCtrl.instance.mMoveObject.transform.localScale.z);
            //调整肌肉
            foreach (var jr in currentanimJRList)
            {
                jr.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    void Update()
    {
        // Only runs between a finished load and the next reset.
        if (isMotorAnatomy)
        {
            ClickHighlightControl();
            float startvalueslider, endvalueslider;
            // The readout window is converted to slider units with the same mapping as the
            // playhead. With initTime 0.416, endtime 2.0 and the timers 0.4548 and 0.5163, the
            // window is about 0.0245 to 0.0633.
            startvalueslider = (angleStartTimer - initTime) / (endtime - initTime);
            endvalueslider = (angleEndTimer - initTime) / (endtime - initTime);
            if (isStart)
            {
                // The last step can push time a little past endtime; the next frame sets it back
                // to initTime, so playback loops.
                if (time < endtime)
                {
                    time += Time.deltaTime * playSpeed;
                    pad.time = time;
                }
                else
                {
                    time = initTime;
                    pad.time = time;
                }
                pad.Evaluate();
                uiFunction.canvasAnimEntity.animslider.value = (time - initTime) / (endtime - initTime);
            }
            // When the start time comes after the end time the window runs backward. Example:
            // start value 90 at 0.6, end value 30 at 0.2, slider 0.4 gives 90 - 0.2 * (60 / 0.4) =
            // 60, then (int)60 - 1 - 30 = 29.
            if (angleStartTimer > angleEndTimer)
            {
                if (uiFunction.canvasAnimEntity.animslider.value >= endvalueslider && uiFunction.canvasAnimEntity.animslider.value <= startvalueslider)
                {
                    currentAngleNum = (int)(angleStartNum - ((uiFunction.canvasAnimEntity.animslider.value - endvalueslider) * ((angleStartNum - angleEndNum) / (startvalueslider - endvalueslider)))) - 1 - angleEndNum;
                    AnimRangeUiShow(currentAngleNum.ToString());
                }
                else
                {
                    AnimRangeUiShow();
                }
            }
            else
            {
                // Forward window, traced with the numbers above: slider 0.0439 gives (0.0439 -
                // 0.0245) * (6.2 / 0.0388) ≈ 3.1, truncated to 3, then 3 + 7.3 + 1 = 11.3. Outside
                // the window the value labels are blanked.
                if (uiFunction.canvasAnimEntity.animslider.value >= startvalueslider && uiFunction.canvasAnimEntity.animslider.value <= endvalueslider)
                {
                    currentAngleNum = (int)((uiFunction.canvasAnimEntity.animslider.value - startvalueslider) * ((angleEndNum - angleStartNum) / (endvalueslider - startvalueslider))) + angleStartNum + 1;
                    AnimRangeUiShow(currentAngleNum.ToString());
                }
                else
                {
                    AnimRangeUiShow();
                }
            }
        }
    }

    //解剖动画的点击判断
    private void ClickHighlightControl()
    {
        // Colliders are re-baked before raycasting so hits follow the current animated shape. Both
        // timers grow every frame and are zeroed on a press, so at release they hold the press
        // length.
        if (isMotorAnatomy)//进入壁纸解剖动画
        {
            RenderNobsJrMesh();
            blankTimeSecond += Time.deltaTime;
            dateTimeSecond += Time.deltaTime;
            if (EventSystem.current == null) return;
            // Clicks are handled only when one touch or no touch is over no UI element; with two
            // or more touches nothing is raycast.
            if ((Input.touchCount == 1 && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            || (Input.touchCount == 0 && !EventSystem.current.IsPointerOverGameObject()))
            {
                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                _rayResult = Physics.Raycast(r, out RayInfo);
                if (_rayResult)
                {
                    // A quick tap on the background highlights initSelectModelName again through
                    // RNHightLightModel.
                    if (RayInfo.transform.tag == "BG")
                    {
                        //按下时计数器清0
                        if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
                        {
                            blankTimeSecond = 0;
                        }
                        //手指起来判断是否时间小于0.3s
                        if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
                        {
                            if (blankTimeSecond < 0.3f)
                            {
                                Debug.Log("initSelectModelName===" + initSelectModelName);
                                //如果没有bs肌肉返回原始肌肉
                                RNHightLightModel(initSelectModelName);
                            }
                        }
                    }
                    else
                    {
                        //按下时计数器清0
                        if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
                        {
                            // After zeroing, this frame's delta is added back, so the press frame
                            // counts toward the 0.3 s limit.
                            dateTimeSecond = 0;
                            blankTimeSecond = 0;
                            dateTimeSecond += Time.deltaTime;
                        }

                        //手指起来判断是否时间小于0.3s
                        if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
                        {
                            if (dateTimeSecond < 0.3f)
                            {
                                // A quick tap on any other object passes the hit object's name to
                                // HightLightModel, which ignores names outside currentModelData.
                                HightLightModel(RayInfo.transform.gameObject.name);
                                Debug.Log("肌肉动画点击模型名==" + RayInfo.transform.gameObject.name);
                            }
                        }
                    }
                }
            }
        }
    }

    //肌肉动画操作
    public void AnimPlay()
    {
        // Starts from the current playhead; nothing here resets time.
        isStart = true;
        SetShowPLayOrPauseBtn(false);
    }
    public void AnimPause()
    {
        // Stops the playhead where it is; the slider and readout keep showing that point.
        isStart = false;
        SetShowPLayOrPauseBtn(true);
    }

    //退出动画
    public void ReleaseAnim()
    {
        //释放动画
        //先还原肌肉动画初相位
        RecovryModelsNormal();
        // Together with RecovryModelsNormal above, this puts the pose back to time 0 and undoes
        // the mirror and collider changes while currentanimJRList is still filled, because the
        // lists are cleared only afterward. Unlike ResetAnimScene it also clears the sub scene,
        // restores the saved screenshot, clears the selection names and always unloads the last
        // second model.
        if (pad != null)
        {
            pad.time = 0;
            pad.Evaluate();
        }
        AnimPause();
        SetMirrorModel(false);
        SceneManagement.instance.ClearCurrentSubScene();
        RecoveryMeshRender();
        ShotManager.instance.RecoveryMainSceneShot();//退出动画场景前还原截图
        ModelClickController.instance.enabled = true;
        AnimUIChange(true);
        currentanimJRList.Clear();
        yuandongJRList.Clear();
        xietongJRList.Clear();
        jiekangJRList.Clear();
        NoBsModelList.Clear();
        BsModelList.Clear();
        selectionModels.Clear();
        hideAlphaStateList.Clear();
        otherJRList.Clear();
        //左右肢体判断
        yuandong_list = null;
        xietong_list = null;
        jiekang_list = null;
        isMotorAnatomy = false;
        currentAnimObj = null;

        currentydjpAnim = null;
        initSelectModelName = "";
        oldHighModelName = "";
        currentHighJrName = "";
        firstSelectName = "";

        //暂时把模型卸载,明确和鉴定共用模型资源必须在两个打开场景的父集下
        LoadPrefab.instance.UnloadLastOneSecondModel();
        //退出找点模式
        if (uiFunction.canvasDrawLineEntity.gameObject.activeSelf)
        {
            uiFunction.EnterOrExitprintingModel(false);
        }
        ShowJRBtns();
        ResetJrAnimBtnState();
    }

    //重置解剖动画场景
    public void ResetAnimScene()
    {
        // Same clean-up as ReleaseAnim without clearing the sub scene, restoring the screenshot or
        // clearing initSelectModelName and firstSelectName; OpenAnim calls it before filling those
        // names again.
        RecovryModelsNormal();
        if (pad != null)
        {
            pad.time = 0;
            pad.Evaluate();
        }
        AnimPause();
        SetMirrorModel(false);
        RecoveryMeshRender();
        ModelClickController.instance.enabled = true;
        AnimUIChange(true);
        currentanimJRList.Clear();
        yuandongJRList.Clear();
        xietongJRList.Clear();
        jiekangJRList.Clear();
        NoBsModelList.Clear();
        BsModelList.Clear();
        selectionModels.Clear();
        hideAlphaStateList.Clear();
        otherJRList.Clear();
        //左右肢体判断
        yuandong_list = null;
        xietong_list = null;
        jiekang_list = null;
        isMotorAnatomy = false;
        currentAnimObj = null;

        currentydjpAnim = null;

        oldHighModelName = "";
        currentHighJrName = "";

        // The last second model is unloaded here only if some loaded second prefab's name contains
        // "DA".
        if (LoadPrefab.instance.secondLoadPerfabList.FindIndex(target => target.name.Contains("DA")) != -1)
        {
            LoadPrefab.instance.UnloadLastOneSecondModel();
        }
        //退出找点模式
        if (uiFunction.canvasDrawLineEntity.gameObject.activeSelf)
        {
            uiFunction.EnterOrExitprintingModel(false);
        }
        ShowJRBtns();
        ResetJrAnimBtnState();
    }

    //还原动画列表
    private void ResetJrAnimBtnState()
    {
        // Returns every group button to layer 0, the normal look, except the last, which gets
        // layer 2, the hidden look ChangeJrsColor and AnimationShowJR read.
        for (int i = 0; i < uiFunction.canvasAnimEntity.jrAnimBtnElements.Length; i++)
        {
            if (i == uiFunction.canvasAnimEntity.jrAnimBtnElements.Length - 1)
            {
                //最后一位设置特殊标志
                uiFunction.canvasAnimEntity.jrAnimBtnElements[i].layer = 2;
            }
            else
            {
                uiFunction.canvasAnimEntity.jrAnimBtnElements[i].layer = 0;
            }
        }
    }

    //还原mesh,退出解剖不动画时其他肌肉的运动状态
    public void RecoveryMeshRender()
    {
        // Puts mMoveObject's scale back to one, then copies each skinned model's current pose into
        // its MeshCollider. Each pass makes a new Mesh and destroys the collider's previous one,
        // so repeated calls replace rather than add meshes.
        TouchCtrl.instance.mMoveObject.transform.localScale = new Vector3(1, 1, 1);
        foreach (var jr in currentanimJRList)
        {
            SkinnedMeshRenderer sr = jr.GetComponent<SkinnedMeshRenderer>();
            if (sr != null && jr.GetComponent<MeshCollider>() != null)
            {
                MeshCollider sm = sr.GetComponent<MeshCollider>();
                //还原模型顶点
                Mesh animmesh = new Mesh();
                sr.BakeMesh(animmesh);
                Destroy(sm.sharedMesh);
                sm.sharedMesh = animmesh;
            }
        }
    }

    //肌肉进入动画模式ui的切换
    public void AnimUIChange(bool isopen)
    {
        // true shows the main canvas and hides the animation and public-tool canvases; false does
        // the reverse. Button sprites are reapplied for the current theme and each button's layer.
        uiFunction.canvas_main.SetActive(isopen);
        uiFunction.canvasAnimEntity.gameObject.SetActive(!isopen);
        uiFunction.Canvas_publicTools.SetActive(!isopen);
        //根据不同主题样式改变肌肉动画时选择不同背景
        foreach (var item in uiFunction.canvasAnimEntity.jrAnimBtnElements)
        {
            item.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), item.layer);
        }
    }

    //获取肌肉数据
    public DB_Classes.ydjp_animation GetMuscleList(string am_no)
    {
        //根据am_no类型获取数据
        DbRepository<DB_Classes.ydjp_animation> entityRepository = new DbRepository<DB_Classes.ydjp_animation>();
        // Opens the database at PublicData.dbPath, asks for a row whose am_no matches and closes
        // the connection before returning that row.
        entityRepository.CreateDb(PublicData.instance.dbPath);
        DB_Classes.ydjp_animation ydjp_animation = entityRepository.SelectOne<DB_Classes.ydjp_animation>(tmp =>
        {

            if (tmp.am_no == am_no)
            {
                Debug.Log(tmp.am_no);
                return true;
            }

            return false;
        });
        entityRepository.Close();
        return ydjp_animation;
    }

    /// <summary>
    /// 解剖动画场景中在最后渲染阶段渲染一次mesh
    /// </summary>
    public void RenderNobsJrMesh()
    {
        // Called every frame from ClickHighlightControl. It reapplies the reciprocal scale used by
        // SetMirrorModel, so muscles added after mirroring also get it, and re-bakes each skinned
        // model with a MeshCollider so raycasts hit the current animated shape.
        foreach (var jr in currentanimJRList)
        {
            if (TouchCtrl.instance.mMoveObject != null)
            {
                float jrx = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.x;
                float jry = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.y;
                float jrz = 1f / TouchCtrl.instance.mMoveObject.transform.localScale.z;
                jr.transform.localScale =
                    new Vector3(jrx, jry, jrz);
            }

            SkinnedMeshRenderer sr = jr.GetComponent<SkinnedMeshRenderer>();
            if (sr != null && jr.GetComponent<MeshCollider>() != null)
            {
                MeshCollider sm = sr.GetComponent<MeshCollider>();
                //还原模型顶点
                Mesh animmesh = new Mesh();
                sr.BakeMesh(animmesh);
                Destroy(sm.sharedMesh);
                sm.sharedMesh = animmesh;
            }
        }
    }

    //高亮模型
    public void RNHightLightModel(string model_name)
    {
        // Names found in a group are used as they are; any other name gets the "jirou_rig_"
        // prefix, so "SanJiaoJi_R_01" becomes "jirou_rig_SanJiaoJi_R_01".
        int mittf = yuandongJRList.FindIndex(target => target.name.Equals(model_name));
        int xittf = xietongJRList.FindIndex(target => target.name.Equals(model_name));
        int jittf = jiekangJRList.FindIndex(target => target.name.Equals(model_name));
        if (mittf != -1 || xittf != -1 || jittf != -1)
        {
            HightLightModel(model_name);
        }
        else
        {
            HightLightModel("jirou_rig_" + model_name);
        }
    }

    //高亮模型
    public void HightLightModel(string model_name)
    {
        // Requests are dropped while hide or translucent mode is on, for the name "BottomUI" and
        // for names not in currentModelData.
        if (hideAlphaStateList.Count > 0)//当处于显示透明状态时不可点击
        {
            return;
        }
        if (model_name == "BottomUI")
        {
            return;
        }
        Debug.Log("model_name===" + model_name + "===oldHighModelName==" + oldHighModelName);
        if (!ModelControll.instance.currentModelData.ContainsKey(model_name))
        {
            Debug.Log("当前肌肉动画加载出来的模型，不包含当前高亮模型===" + model_name + "====请检查数据");
            return;
        }
        currentHighJrName = model_name;
        // Two names where either contains the other count as the same model, so going from
        // "SanJiaoJi_R_01" to "jirou_rig_SanJiaoJi_R_01" skips restoring the old one. Otherwise
        // the old model returns to its group's colour if that group's button is at layer 1, or to
        // normal.
        if (!model_name.Contains(oldHighModelName) && !oldHighModelName.Contains(model_name))
        {
            int mindex = yuandongJRList.FindIndex(target => target.name.Equals(oldHighModelName));
            int xindex = xietongJRList.FindIndex(target => target.name.Equals(oldHighModelName));
            int jindex = jiekangJRList.FindIndex(target => target.name.Equals(oldHighModelName));
            if (uiFunction.canvasAnimEntity.jrAnimBtnElements[0].layer == 1 && mindex != -1)
            {
                yuandongJRList[mindex].GetComponent<Model>().BecomeYDHigh();
            }
            else if (uiFunction.canvasAnimEntity.jrAnimBtnElements[1].layer == 1 && xindex != -1)
            {
                xietongJRList[xindex].GetComponent<Model>().BecomeXTHigh();
            }
            else if (uiFunction.canvasAnimEntity.jrAnimBtnElements[2].layer == 1 && jindex != -1)
            {
                jiekangJRList[jindex].GetComponent<Model>().BecomeJKHigh();
            }
            else
            {
                if (ModelControll.instance.allModelData.TryGetValue(oldHighModelName.Trim(), out Model jro))
                {
                    jro.BecomeNormal();
                }
            }

            // The new model is highlighted and becomes the rotation centre. Its display name comes
            // from infoDic, without the "jirou_rig_" prefix when present, falling back to the
            // model name when m is null, and is then sent with ToSixteen.
            if (ModelControll.instance.allModelData.TryGetValue(model_name.Trim(), out Model jrnew))
            {
                jrnew.BecomeHight();
                TouchCtrl.instance.SetChangeRotateCenter(jrnew);
                ModelInfo m = new ModelInfo();
                if (jrnew.name.Contains("jirou_rig_"))
                {
                    ModelControll.instance.infoDic.TryGetValue(jrnew.name.Remove(0, 10), out m);
                }
                else
                {
                    ModelControll.instance.infoDic.TryGetValue(jrnew.name, out m);
                }
                string jrchname = m != null ? m.Chinese : jrnew.name;
                // In mirror state only the part before the first '_' is kept and "_左" is appended.
                if (isMirrorState)
                {
                    jrchname = jrchname.Split('_')[0] + "_左";
                }
                UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.jrAnimChinese, ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(jrchname));
            }

        }
        else
        {
            if (ModelControll.instance.allModelData.TryGetValue(model_name.Trim(), out Model jrnew))
            {
                jrnew.BecomeHight();
                TouchCtrl.instance.SetChangeRotateCenter(jrnew);
                ModelInfo m = new ModelInfo();
                if (jrnew.name.Contains("jirou_rig_"))
                {
                    ModelControll.instance.infoDic.TryGetValue(jrnew.name.Remove(0, 10), out m);
                }
                else
                {
                    ModelControll.instance.infoDic.TryGetValue(jrnew.name, out m);
                }
                string jrchname = m != null ? m.Chinese : jrnew.name;
                if (isMirrorState)
                {
                    jrchname = jrchname.Split('_')[0] + "_左";
                }
                UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.jrAnimChinese, ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(jrchname));
            }
        }
        // Stored even when the new model was not found in allModelData, so the next call compares
        // against it.
        oldHighModelName = model_name;
    }

    //改变肌肉颜色
    public void ChangeJrsColor(int group)
    {
        // Group 0, 1 and 2 select the yuandong, xietong and jiekang button and list. The button's
        // layer steps up by one and wraps to 0 after WhiteSprites.Length - 1; with three sprites
        // it cycles 0, 1, 2, 0.
        List<GameObject> jrList = new List<GameObject>();
        JRAnimBtnElement jrbtn = new JRAnimBtnElement();
        switch (group)
        {
            case 0:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[0];
                jrList = yuandongJRList;
                break;
            case 1:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[1];
                jrList = xietongJRList;
                break;
            case 2:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[2];
                jrList = jiekangJRList;
                break;
        }
        if (jrbtn.layer < jrbtn.WhiteSprites.Length - 1)
        {
            jrbtn.layer++;
        }
        else
        {
            jrbtn.layer = 0;
        }

        // Layer 0 shows unselected models in normal colour, layer 1 gives them the group's
        // highlight colour and layer 2 hides them; selected models are left alone in every case.
        switch (jrbtn.layer)
        {
            case 0:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        jr.GetComponent<Model>().BecomeDisplay();
                        jr.GetComponent<Model>().BecomeNormal();
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 0);
                break;
            case 1:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        switch (group)
                        {
                            case 0:
                                jr.GetComponent<Model>().BecomeYDHigh();
                                break;
                            case 1:
                                jr.GetComponent<Model>().BecomeXTHigh();
                                break;
                            case 2:
                                jr.GetComponent<Model>().BecomeJKHigh();
                                break;
                        }
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 1);
                break;
            case 2:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        jr.GetComponent<Model>().BecomeHide();
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 2);
                break;
        }
    }

    //还原肌肉颜色
    public void RecoveryJrsColor(int group)
    {
        // Reapplies the look for the button's current layer without stepping it, so a group
        // returns to the state its button shows.
        List<GameObject> jrList = new List<GameObject>();
        JRAnimBtnElement jrbtn = new JRAnimBtnElement();
        switch (group)
        {
            case 0:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[0];
                jrList = yuandongJRList;
                break;
            case 1:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[1];
                jrList = xietongJRList;
                break;
            case 2:
                jrbtn = uiFunction.canvasAnimEntity.jrAnimBtnElements[2];
                jrList = jiekangJRList;
                break;
        }
        switch (jrbtn.layer)
        {
            case 0:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        jr.GetComponent<Model>().BecomeDisplay();
                        jr.GetComponent<Model>().BecomeNormal();
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 0);
                break;
            case 1:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        switch (group)
                        {
                            case 0:
                                jr.GetComponent<Model>().BecomeYDHigh();
                                break;
                            case 1:
                                jr.GetComponent<Model>().BecomeXTHigh();
                                break;
                            case 2:
                                jr.GetComponent<Model>().BecomeJKHigh();
                                break;
                        }
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 1);
                break;
            case 2:
                foreach (var jr in jrList)
                {
                    if (!jr.GetComponent<Model>().isSeleted)
                    {
                        jr.GetComponent<Model>().BecomeHide();
                    }
                }
                jrbtn.SetBtnSprite(ThemeController.instance.runTimeThemeConfig.themeType.ToString(), 2);
                break;
        }
    }

    //更新rn界面肌肉动画相关数据
    public void SendAnimDataToRN()
    {
        // Builds a JSON object from the current row and sends it as "OpenMuscleAnimation"; empty
        // or null fields are sent as "", and the names, description, range, joint and url are
        // passed through ToSixteen.
        JObject obj = new JObject();
        obj["am_id"] = currentydjpAnim.am_id;
        obj["am_no"] = currentydjpAnim.am_no;
        obj["am_ch_name"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(currentydjpAnim.am_ch_name);
        if (string.IsNullOrEmpty(currentydjpAnim.description))
        {
            obj["description"] = "";
        }
        else
        {
            obj["description"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(currentydjpAnim.description);
        }

        // Group name lists and colour fields are sent as stored, without ToSixteen.
        if (string.IsNullOrEmpty(currentydjpAnim.yuandong_list))
        {
            obj["yuandong_list"] = "";
        }
        else
        {
            obj["yuandong_list"] = currentydjpAnim.yuandong_list;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.xietong_list))
        {
            obj["xietong_list"] = "";
        }
        else
        {
            obj["xietong_list"] = currentydjpAnim.xietong_list;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.jiekang_list))
        {
            obj["jiekang_list"] = "";
        }
        else
        {
            obj["jiekang_list"] = currentydjpAnim.jiekang_list;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.yuandong_color))
        {
            obj["yuandong_color"] = "";
        }
        else
        {
            obj["yuandong_color"] = currentydjpAnim.yuandong_color;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.xietong_color))
        {
            obj["xietong_color"] = "";
        }
        else
        {
            obj["xietong_color"] = currentydjpAnim.xietong_color;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.jiekang_color))
        {
            obj["jiekang_color"] = "";
        }
        else
        {
            obj["jiekang_color"] = currentydjpAnim.jiekang_color;
        }

        if (string.IsNullOrEmpty(currentydjpAnim.range))
        {
            obj["range"] = "";
        }
        else
        {
            obj["range"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(currentydjpAnim.range);
        }

        if (string.IsNullOrEmpty(currentydjpAnim.yundongguanjie))
        {
            obj["yundongguanjie"] = "";
        }
        else
        {
            obj["yundongguanjie"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(currentydjpAnim.yundongguanjie);
        }

        if (string.IsNullOrEmpty(currentydjpAnim.url))
        {
            obj["url"] = "";
        }
        else
        {
            obj["url"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(currentydjpAnim.url);
        }

        if (string.IsNullOrEmpty(currentydjpAnim.yuandong_rn_list))
        {
            obj["yuandong_rn_list"] = "";
        }
        else
        {
            // In mirror state the rn lists are rewritten by DealToRnJrListName before ToSixteen.
            string yd_rn_list = currentydjpAnim.yuandong_rn_list;
            if (isMirrorState)
            {
                yd_rn_list = DealToRnJrListName(currentydjpAnim.yuandong_rn_list);
            }
            obj["yuandong_rn_list"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(yd_rn_list);
        }

        if (string.IsNullOrEmpty(currentydjpAnim.xietong_rn_list))
        {
            obj["xietong_rn_list"] = "";
        }
        else
        {
            string xt_rn_list = currentydjpAnim.xietong_rn_list;
            if (isMirrorState)
            {
                xt_rn_list = DealToRnJrListName(currentydjpAnim.xietong_rn_list);
            }
            obj["xietong_rn_list"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(xt_rn_list);
        }

        if (string.IsNullOrEmpty(currentydjpAnim.jiekang_rn_list))
        {
            obj["jiekang_rn_list"] = "";
        }
        else
        {
            string jk_rn_list = currentydjpAnim.jiekang_rn_list;
            if (isMirrorState)
            {
                jk_rn_list = DealToRnJrListName(currentydjpAnim.jiekang_rn_list);
            }
            obj["jiekang_rn_list"] = ZalmelioCommon.Zalmelio_DirFiles.ToSixteen(jk_rn_list);
        }

        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "OpenMuscleAnimation",
            data = obj,
            callBack = (data) =>
            {
                // The reply is only logged.
                Debug.Log("message : " + data);
            }
        });
        Debug.Log("OpenMuscleAnimation=====" + obj.ToString());

    }

    //处理肌肉英文名字
    public string DealToRnJrListName(string jr_list)
    {
        // Replaces every '右' character (right) with '左' (left); the text is otherwise unchanged.
        return jr_list.Replace('右', '左');

    }

    //恢复还原肌肉动画中当前模型和高亮模型
    public void RecovryModelsNormal()
    {
        // Runs before the lists are cleared in both reset paths; the highlighted model is restored
        // separately because it may not be in currentanimJRList.
        foreach (var item in currentanimJRList)
        {
            item.GetComponent<Model>().BecomeNormal();
        }
        if (ModelControll.instance.allModelData.TryGetValue(currentHighJrName.Trim(), out Model tempjr))
        {
            tempjr.BecomeNormal();
        }
    }

    /// <summary>
    /// 解决在默认场景下（人体肌肉系统）某一帧选中肌肉模型,内存炸掉当前过场景之前的时候不渲染mesh，
    /// 进入肌肉场景的时候如果不是bs模型，mesh没有bs中信息 ，mesh标记为不可读状态需要读取调用一遍
    /// </summary>
    public void LoadSceneRenderJR()
    {

        // Allows unlimited bone weights per vertex, then bakes every model of the "JR(Clone)"
        // prefab into its MeshCollider, as RecoveryMeshRender does; if that prefab is not loaded,
        // FindIndex gives -1 and the indexer throws.
        QualitySettings.skinWeights = SkinWeights.Unlimited;

        int jrindex = LoadPrefab.instance.prefabs.FindIndex(target => target.name.Equals("JR(Clone)"));
        Model[] tempjrarr = LoadPrefab.instance.prefabs[jrindex].GetComponent<PrefabData>().models;
        Debug.Log("肌肉人动态渲染一遍mesh的个数" + tempjrarr.Length);
        foreach (var jr in tempjrarr)
        {
            SkinnedMeshRenderer sr = jr.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (sr != null && jr.gameObject.GetComponent<MeshCollider>() != null)
            {
                MeshCollider sm = sr.GetComponent<MeshCollider>();
                //还原模型顶点
                Mesh animmesh = new Mesh();
                sr.BakeMesh(animmesh);
                Destroy(sm.sharedMesh);
                sm.sharedMesh = animmesh;
            }
        }
    }

    /// <summary>
    /// 肌肉显示
    /// </summary>
    public void AnimationShowJR()
    {
        // Shows unselected models of every group whose button is not at layer 2, plus unselected
        // extras, then drops the "hide" flag; the group buttons come back only when no flag
        // remains.
        for (int i = 0; i < uiFunction.canvasAnimEntity.jrAnimBtnElements.Length; i++)
        {
            if (uiFunction.canvasAnimEntity.jrAnimBtnElements[i].layer != 2)
            {
                if (i == 0)
                {
                    foreach (GameObject item in yuandongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeDisplay();
                        }
                    }
                }
                else if (i == 1)
                {
                    foreach (GameObject item in xietongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeDisplay();
                        }
                    }
                }
                else
                {
                    foreach (GameObject item in jiekangJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeDisplay();
                        }
                    }
                }
            }
        }
        foreach (GameObject item in otherJRList)
        {
            if (!item.GetComponent<Model>().isSeleted)
            {
                item.GetComponent<Model>().BecomeDisplay();
            }
        }
        hideAlphaStateList.Remove("hide");
        if (hideAlphaStateList.Count == 0)
        {
            ShowJRBtns();
        }
    }

    /// <summary>
    /// 肌肉隐藏
    /// </summary>
    public void AnimationHideJR()
    {
        // Clears translucency first, which also drops the "alpha" flag, so after this call
        // hideAlphaStateList holds only "hide".
        AnimationUnalphaJR();//隐藏当先其他状态
        for (int i = 0; i < uiFunction.canvasAnimEntity.jrAnimBtnElements.Length; i++)
        {
            if (uiFunction.canvasAnimEntity.jrAnimBtnElements[i].layer != 2)
            {
                if (i == 0)
                {
                    foreach (GameObject item in yuandongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeHide();
                        }
                    }
                }
                else if (i == 1)
                {
                    foreach (GameObject item in xietongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeHide();
                        }
                    }
                }
                else
                {
                    foreach (GameObject item in jiekangJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeHide();
                        }
                    }
                }
            }
        }
        foreach (GameObject item in otherJRList)
        {
            if (!item.GetComponent<Model>().isSeleted)
            {
                item.GetComponent<Model>().BecomeHide();
            }
        }
        if (!hideAlphaStateList.Contains("hide"))
        {
            hideAlphaStateList.Add("hide");
        }
        HideJRBtns();
    }

    /// <summary>
    /// 肌肉透明
    /// </summary>
    public void AnimationAlphaJR()
    {
        // Undoes hiding first, which drops the "hide" flag, so afterward hideAlphaStateList holds
        // only "alpha"; groups at layer 2 stay hidden.
        AnimationShowJR();//显示当前其他状态
        for (int i = 0; i < uiFunction.canvasAnimEntity.jrAnimBtnElements.Length; i++)
        {
            if (uiFunction.canvasAnimEntity.jrAnimBtnElements[i].layer != 2)
            {
                if (i == 0)
                {
                    foreach (GameObject item in yuandongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeTranslucent();
                        }
                    }
                }
                else if (i == 1)
                {
                    foreach (GameObject item in xietongJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeTranslucent();
                        }
                    }
                }
                else
                {
                    foreach (GameObject item in jiekangJRList)
                    {
                        if (!item.GetComponent<Model>().isSeleted)
                        {
                            item.GetComponent<Model>().BecomeTranslucent();
                        }
                    }
                }
            }
        }
        foreach (GameObject item in otherJRList)
        {
            if (!item.GetComponent<Model>().isSeleted)
            {
                item.GetComponent<Model>().BecomeTranslucent();
            }
        }
        if (!hideAlphaStateList.Contains("alpha"))
        {
            hideAlphaStateList.Add("alpha");
        }
        HideJRBtns();
    }

    //重置肌肉外观为常规状态
    public void AnimationUnalphaJR()
    {
        // Reapplies each group's button state and puts unselected extras back to visible and
        // normal, then drops "alpha"; buttons return only if "hide" is also absent.
        RecoveryJrsColor(0);
        RecoveryJrsColor(1);
        RecoveryJrsColor(2);
        foreach (GameObject item in otherJRList)
        {
            if (!item.GetComponent<Model>().isSeleted)
            {
                item.GetComponent<Model>().BecomeDisplay();
                item.GetComponent<Model>().BecomeNormal();
            }
        }
        hideAlphaStateList.Remove("alpha");
        if (hideAlphaStateList.Count == 0)
        {
            ShowJRBtns();
        }
    }

    /// <summary>
    /// 隐藏肌肉动画按钮
    /// </summary>
    private void HideJRBtns()
    {
        // Deactivates each group button that is active; ShowJRBtns reverses this.
        foreach (var item in uiFunction.canvasAnimEntity.jrAnimBtnElements)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示肌肉动画按钮
    /// </summary>
    private void ShowJRBtns()
    {
        // Called when both display flags are gone and by both reset paths.
        foreach (var item in uiFunction.canvasAnimEntity.jrAnimBtnElements)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
            }
        }
    }
}
