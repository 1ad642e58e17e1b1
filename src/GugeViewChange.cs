/*
 * Drives a level stepper for the current model, where level num runs from 0 up to subLength and
 * each level picks a view mode. The add and reduce buttons step it through change: steps ending at
 * level 1 or below apply at once, and larger ones run in a coroutine behind a loading indicator.
 * ChangeState and ChooseView set the level directly. Button steps and ChooseView swap the stepper
 * images from the RightMenuUIcontroll sprite sets and call ChangeCtrl. ChangeCtrl adds or removes
 * a model layer at levels 0 and 1, or enters one of three sub-scenes at levels 2 to 4. loadSave
 * leaves a sub-scene again.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GugeViewChange : MonoBehaviour
{
    /// <summary>
    /// These are the model names per level. Outside the special noun, its length is the top level,
    /// and ChangeCtrl's backward path at level 1 opens its first entry.
    /// </summary>
    public string[] SubmodelList;

    /// <summary>
    /// This is the current level. The add button is disabled at subLength or above, and the reduce
    /// button at 0 or below.
    /// </summary>
    public int num = 0;

    public Button addBtn;
    public Button reduceBtn;
    /// <summary>
    /// These three panels are shown one at a time: index 0 for level 2, 1 for level 3 and 2 for
    /// level 4. loadSave and the backward path at level 1 hide all of them.
    /// </summary>
    public GameObject[] ctrlList;
    /// <summary>
    /// Assigned in Awake, so other scripts reach the last instance that woke.
    /// </summary>
    public static GugeViewChange instance;
    public RightMenuData rightMenuData;//当前模型菜单控制参数
    /// <summary>
    /// This is the payload given to ChooseView. Levels 2 to 4 of ChangeCtrl hand it to their
    /// sub-scene once and then set it to null.
    /// </summary>
    string subSceneInfo;
    public Image circleBg;
    public Image bg;

    public Image fill;

    public GameObject uiLeft;

    /// <summary>
    /// This gates button steps: while it is false, Changew and ChangeNew skip the level update and
    /// run only the no-model check.
    /// </summary>
    public bool isTittle = false;
    /// <summary>
    /// Holds the direction of the last button step, +1 or -1. ChangeCtrl uses it at level 1 to tell
    /// stepping down from stepping up.
    /// </summary>
    private int changenum;
    /// <summary>
    /// Set by ChangeState. When true, the oneScene sprites are used instead of fourScene.
    /// </summary>
    private bool isNX;

    /// <summary>
    /// Stays 0 until ChangeState runs, so before that any level disables the add button.
    /// </summary>
    private int subLength;//子场景的长度
    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
       
        // Start assumes the four-level sprite set and checks bounds against SubmodelList.Length,
        // not subLength. ChangeState later replaces both.
        num = 1;
        transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[num];//切换图片
        if (num >= SubmodelList.Length)
        {
            addBtn.interactable = false;

        }
        else
        {
            addBtn.interactable = true;
        }

        if (num <= 0)
        {
            reduceBtn.interactable = false;
        }
        else
        {
            reduceBtn.interactable = true;
        }
       
    }

    /// <summary>
    /// Recounted from zero on every step, so it holds no value between calls.
    /// </summary>
    private int zeroLayerCount;



    /// <summary>
    /// Leaves the current sub-scene. It sends exitSubScene through UnityMessageManager, clears the
    /// sub-scene record, hides all three ctrlList panels, turns model clicking back on and restores
    /// the saved main scene shot.
    /// </summary>
    public void loadSave()
    {        
        Debug.Log("exitSubScene");
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
        {
            name = "exitSubScene",
            callBack = (data) =>
            {
                Debug.Log($"message : {data}");
            }
        });
        SceneManagement.instance.ClearCurrentSubScene();
        ctrlList[0].SetActive(false);
        ctrlList[1].SetActive(false);
        ctrlList[2].SetActive(false);
        ModelClickController.instance.SetClickActive(true);
        ShotManager.instance.RecoveryMainSceneShot();
        // Drawing mode is exited only when its canvas is showing. After that, the brush and
        // right-menu buttons come back and the public tools are hidden.
        if (UIFunction.instance.canvasDrawLineEntity.gameObject.activeSelf)
        {
            UIFunction.instance.EnterOrExitprintingModel(false);
        }
        UIFunction.instance.button_brush_main.SetActive(true);
        UIFunction.instance.Canvas_publicTools.SetActive(false);
        UIFunction.instance.rightMenuButton.SetActive(true);
    }

    public void ChangeState(int num)
    {
        rightMenuData.nowLayerNo = num;
        // One specific noun number uses the single-level oneScene set with subLength 1, and any
        // other uses fourScene with subLength equal to SubmodelList.Length. For example, with four
        // submodels, num 4 disables add and num 0 disables reduce.
        if(PublicData.instance.ydjpNoun.nounNo == "MXST101F")
        {

            isNX = true;
            subLength = 1;
            transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.oneScene[num];//切换图片
        }
        else
        {
            isNX = false;
            subLength = SubmodelList.Length;
            transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[num];//切换图片
        }
        // bg takes the sprite of child 1's own child 1, and fill copies the sprite just assigned
        // to child 1, so that sprite must be set first.
        bg.sprite = transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
        fill.sprite = transform.GetChild(1).GetComponent<Image>().sprite;
        this.num = num;
        
        if (num >= subLength)
        {
            addBtn.interactable = false;

        }
        else
        {
            addBtn.interactable = true;
        }

        if (num <= 0)
        {
            reduceBtn.interactable = false;
        }
        else
        {
            reduceBtn.interactable = true;
        }


    }
    /// <summary>
    /// 区组释义开关用
    /// </summary>
    /// <param name="level"></param>
    /// <param name="info"></param>
    public void ChooseView(int level, string info)
    {
        // Stored before ChangeCtrl runs, because ChangeCtrl reads it at levels 2 to 4.
        subSceneInfo = info;
        if(isNX)
            transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.oneScene[level];//切换图片
        else
            transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[level];//切换图片
        bg.sprite = transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
        fill.sprite = transform.GetChild(1).GetComponent<Image>().sprite;
        // ChangeCtrl gets level as an argument, so calling it before num is updated is harmless.
        // subLength and isNX come from the last ChangeState call.
        ChangeCtrl(level);
        num = level;
        if (num >= subLength)
        {
            addBtn.interactable = false;

        }
        else
        {
            addBtn.interactable = true;
        }

        if (num <= 0)
        {
            reduceBtn.interactable = false;
        }
        else
        {
            reduceBtn.interactable = true;
        }

    }



    /// <summary>
    /// 点击按钮改变状态
    /// </summary>
    /// <param name="step"></param>是返回还是加
    public void change(int step)
    {
        // Steps that end at level 1 or below run at once. For example, from num 1 a step of +1
        // gives 2, so it goes through the coroutine with the loading indicator on.
        if(step+num<=1 )
        {
            Changew(step);
        }
        else
        {
            UIFunction_PC.instance.SetLoading(true);
            StartCoroutine(ChangeNew(step));
        }
    }
    IEnumerator ChangeNew(int a)
    {
        // Moving from level 1 to level 2 requires user state 2. Without it, a PermissionDenied
        // message carrying the user state is sent, the loading indicator is hidden and the step is
        // dropped.
        if (num == 1 && a == 1 && UserStateS.instance.GetState(2) == false)
        {
            JObject req = new JObject();

            req["PermissionDenied"] = UserStateS.instance.userState.ToString();

            Debug.Log(req.ToString());

            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
            {
                name = "PermissionDenied",

                data = req,

                callBack = (data) =>
                {
                    Debug.Log($"message : {data}");
                }
            });

            UIFunction_PC.instance.SetLoading(false);
            yield break;
        }

        // Waits one frame before the level change runs.
        yield return null;



        if (isTittle)
        {
            // isTittle survives only steps between 0 and 1, and any other step clears it. After
            // that, button steps change no level until isTittle is set true again.
            if (num == 1 && a == -1 || num == 0 && a == 1)
            {

            }
            else
            {
                isTittle = false;
            }
            changenum = a;
            // num is updated before the sprite lookup and ChangeCtrl, since both use the new
            // level.
            num = num + a;

            if (num >= subLength)
            {
                addBtn.interactable = false;

            }
            else
            {
                addBtn.interactable = true;
            }

            if (num <= 0)
            {
                reduceBtn.interactable = false;
            }
            else
            {
                reduceBtn.interactable = true;
            }

            if (isNX)
                transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.oneScene[num];//切换图片
            else
                transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[num];

            bg.sprite = transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
            fill.sprite = transform.GetChild(1).GetComponent<Image>().sprite;

            ChangeCtrl(num);
        }
        // A backward step shows the no-model image when every right-menu entry is at layer 0 and
        // the orphan list is empty. Any forward step hides that image.
        if (a == -1)
        {
            zeroLayerCount = 0;
            foreach (var model in RightMenuUIcontroll.instance.rightButtonParentList)
            {
                if (model.GetComponent<RightMenuData>().nowLayerNo == 0)
                {
                    zeroLayerCount++;
                }
            }
            if (zeroLayerCount == RightMenuUIcontroll.instance.rightButtonParentList.Length && ModelControll.instance.orphanList.Count == 0)
            {
                UIFunction.instance.ImageNoModel.SetActive(true);
            }
        }
        else
        {
            zeroLayerCount = 0;
            if (UIFunction.instance.ImageNoModel)
            {
                UIFunction.instance.ImageNoModel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This is the immediate counterpart of ChangeNew for steps ending at level 1 or below. It runs
    /// without a loading indicator, so a denial has nothing to reset.
    /// </summary>
    private void Changew(int a)
    {
        if(num==1&&a==1&&!UserStateS.instance.GetState(2))
        {
           
            JObject req = new JObject();

            req["PermissionDenied"] = UserStateS.instance.userState.ToString();

            Debug.Log(req.ToString());

            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
            {
                name = "PermissionDenied",

                data = req,

                callBack = (data) =>
                {
                    Debug.Log($"message : {data}");
                }
            });

            return ;
        }

       
      

        if (isTittle)
        {
            if (num == 1 && a == -1 || num == 0 && a == 1)
            {

            }
            else
            {
                isTittle = false;
            }
            changenum = a;
            num = num + a;

            if (num >= subLength)
            {
                addBtn.interactable = false;

            }
            else
            {
                addBtn.interactable = true;
            }

            if (num <= 0)
            {
                reduceBtn.interactable = false;
            }
            else
            {
                reduceBtn.interactable = true;
            }

            if(isNX)
                transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.oneScene[num];//切换图片
            else
                transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[num];

            bg.sprite = transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
            fill.sprite = transform.GetChild(1).GetComponent<Image>().sprite;

            ChangeCtrl(num);
        }
        if (a == -1 )
        {
            zeroLayerCount = 0;
            foreach (var model in RightMenuUIcontroll.instance.rightButtonParentList)
            {
                if (model.GetComponent<RightMenuData>().nowLayerNo == 0)
                {
                    zeroLayerCount++;
                }
            }
            if (zeroLayerCount == RightMenuUIcontroll.instance.rightButtonParentList.Length  && ModelControll.instance.orphanList.Count == 0)
            {
                UIFunction.instance.ImageNoModel.SetActive(true);
            }
        }
        else
        {
            zeroLayerCount = 0;
            if(UIFunction.instance.ImageNoModel)
            {
                UIFunction.instance.ImageNoModel.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 切换模型显示状态
    /// </summary>
    /// <param name="num"></param>
    public void ChangeCtrl(int num)
    {
        // Levels 0 and 1 work on model layers through the right menu. Levels 2 to 4 each send a
        // message, hide the left UI, enter a sub-scene, show one ctrlList panel and turn model
        // clicking off. Any other value does nothing.
        switch (num)
        {
            case 0:
                uiLeft.SetActive(true);
                // The layer number is lowered before ModelReduce receives the data.
                rightMenuData.nowLayerNo--;

                RightMenuUIcontroll.instance.rightMenuControll.ModelReduce(rightMenuData);
                break;
            case 1:
                uiLeft.SetActive(true);
                // A backward arrival at level 1 returns to the full view of SubmodelList[0]
                // instead of adding a layer. changenum starts at 0, so level 1 reached through
                // ChooseView before any button step adds a layer.
                if (changenum<0)
                {

                    //定位到通读
                    Debug.Log($"enterZTR");
                    UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
                    {
                        name = "enterZTR",
                        callBack = (data) =>
                        {
                            Debug.Log($"message : {data}");
                        }
                    });
                    ModelControll.instance.ChangeView(SubmodelList[num-1], true, true, true, true, true);
                    ctrlList[0].SetActive(false);
                    ctrlList[1].SetActive(false);
                    ctrlList[2].SetActive(false);
                    ModelClickController.instance.SetClickActive(true);

                }
                else
                {
                    rightMenuData.nowLayerNo++;

                    RightMenuUIcontroll.instance.rightMenuControll.ModelAdd(rightMenuData);
                }
                break;
            case 2:
                uiLeft.SetActive(false);

                Debug.Log($"enterQZD");
                UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
                {
                    name = "enterQZD",
                    callBack = (data) =>
                    {
                        Debug.Log($"message : {data}");
                    }
                });
                // The sub-scene is switched only when info is waiting. The main scene is saved
                // unless a start-stop sub-scene is already current. The info is then handed over
                // and cleared, so it is used only once.
                if (StartStopTest.instance != null)
                {
                    if (!string.IsNullOrEmpty(subSceneInfo))
                    {
                        if (SceneManagement.instance.CurrentSubScene == null || SceneManagement.instance.CurrentSubScene.SceneType != SceneTYPE.START_STOP)
                        {
                            ModelControll.instance.SaveMainScene();
                        }

                        SceneManagement.instance.SetCurrentSubScene("startstop", SceneTYPE.START_STOP);

                        StartStopTest.instance.info = subSceneInfo;

                        subSceneInfo = null;
                    }
                    StartStopTest.instance.Start();
                }
                ctrlList[0].SetActive(true);   
                ctrlList[1].SetActive(false);
                ctrlList[2].SetActive(false);


                if (!string.IsNullOrEmpty(subSceneInfo))
                {
                    if (SceneManagement.instance.CurrentSubScene == null || SceneManagement.instance.CurrentSubScene.SceneType != SceneTYPE.START_STOP)
                    {
                        ModelControll.instance.SaveMainScene();
                    }

                    SceneManagement.instance.SetCurrentSubScene("startstop", SceneTYPE.START_STOP);

                    StartStopTest.instance.info = subSceneInfo;

                    subSceneInfo = null;
                }

                ModelClickController.instance.SetClickActive(false);
                break;
            case 3:
                uiLeft.SetActive(false);

                Debug.Log($"enterGXJG");
                UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
                {
                    name = "enterGXJG",
                    callBack = (data) =>
                    {
                        Debug.Log($"message : {data}");
                    }
                });
                // Follows the same flow as level 2, but it saves the main scene camera shot
                // instead of the main scene. The shot is kept as it is when a bone-structure
                // sub-scene is already current.
                if (BoneJieGou.instance != null)
                {
                    if (!string.IsNullOrEmpty(subSceneInfo))
                    {
                        if (SceneManagement.instance.CurrentSubScene == null || SceneManagement.instance.CurrentSubScene.SceneType != SceneTYPE.BONE_STRUCTRURE)
                        {
                            ShotManager.instance.SaveMainSceneShot();
                        }

                        SceneManagement.instance.SetCurrentSubScene("bone_structrure", SceneTYPE.BONE_STRUCTRURE);

                        BoneJieGou.instance.info = subSceneInfo;

                        subSceneInfo = null;
                    }
                    BoneJieGou.instance.Start();
                }
                ctrlList[0].SetActive(false); 
                ctrlList[1].SetActive(true); 
                ctrlList[2].SetActive(false);

                if (!string.IsNullOrEmpty(subSceneInfo))
                {
                    ShotManager.instance.SaveMainSceneShot();

                    SceneManagement.instance.SetCurrentSubScene("bone_structrure", SceneTYPE.BONE_STRUCTRURE);

                    BoneJieGou.instance.info = subSceneInfo;

                    subSceneInfo = null;
                }

                ModelClickController.instance.SetClickActive(false);
                break;
            case 4:
                uiLeft.SetActive(false);

                Debug.Log($"enterGXBZ");
                UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
                {
                    name = "enterGXBZ",
                    callBack = (data) =>
                    {
                        Debug.Log($"message : {data}");
                    }
                });
                // Follows the same flow for the bone-sign sub-scene and the third panel.
                if (BoneMark.instance != null)
                {
                    if (!string.IsNullOrEmpty(subSceneInfo))
                    {
                        if (SceneManagement.instance.CurrentSubScene == null || SceneManagement.instance.CurrentSubScene.SceneType != SceneTYPE.BONE_SIGN)
                        {
                            ShotManager.instance.SaveMainSceneShot();
                        }
                        SceneManagement.instance.SetCurrentSubScene("bone_sign", SceneTYPE.BONE_SIGN);

                        BoneMark.instance.info = subSceneInfo;

                        subSceneInfo = null;
                    }

                    BoneMark.instance.Start();
                }
                ctrlList[0].SetActive(false);
                ctrlList[1].SetActive(false);
                ctrlList[2].SetActive(true);

                if (!string.IsNullOrEmpty(subSceneInfo))
                {
                    ShotManager.instance.SaveMainSceneShot();

                    SceneManagement.instance.SetCurrentSubScene("bone_sign", SceneTYPE.BONE_SIGN);

                    BoneMark.instance.info = subSceneInfo;

                    subSceneInfo = null;
                }

                ModelClickController.instance.SetClickActive(false);
                break;
        }


    }
}
