/*
 * Switches the app between the main 3D view and an AR view, and tells the host React Native side
 * about each step through UnityMessageManager. openAR registers the AR sub-scene and saves the
 * main-scene shot, then calls clickAR. clickAR copies the model parent into a new root and lifts
 * it so the lowest active model rests at height zero. It then hides the original models, the main
 * camera and the listed UI, and shows the AR UI. CloseAR reverses this: it destroys the AR prefab
 * instance and the copy, then restores the UI, camera, rotation and saved shot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ARControll : MonoBehaviour
{
    /// <summary>
    /// 进入AR后隐藏的UI确保只剩模型
    /// </summary>
    public List<GameObject> oldui;
    public GameObject ARPrefab;
    public GameObject HuaweiARPrefab;
    public GameObject go;

    public GameObject ARUI;//Inside
    public GameObject mainUI;//Outside

    public GameObject go3;
    /// <summary>
    /// Set in Awake so other scripts reach this component; if several exist, the last one to wake
    /// wins.
    /// </summary>
    public static ARControll instance;
    private bool installRequested;
    private bool isOpenAR;
    public GameObject MainCamera;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 点击启动AR
    /// </summary>
    public void ClickARButton()
    {
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "ClickAR",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    public void openAR()
    {
        isOpenAR = false;
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "openAR",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
        // The sub-scene is registered before the shot is saved and the AR view is built, and
        // CloseAR clears it before tearing the view down.
        SceneManagement.instance.SetCurrentSubScene("ar", SceneTYPE.AR);
        ShotManager.instance.SaveMainSceneShot();
        clickAR();
    }
    public void clickAR()
    {
        // A new empty root for the AR copy, stored in the field below.
        GameObject arRoot = new GameObject();
        // allModels must not be empty. minY ends as the lowest Y among active models, seeded by
        // model 0 whether active or not.
        float minY = ModelControll.instance.allModels[0].transform.position.y;
        foreach (var model in ModelControll.instance.allModels)
        {
            if (model.isActive)
            {
                if (minY > model.transform.position.y)
                {
                    minY = model.transform.position.y;
                }
            }
        }

        // Cloning happens before the original is hidden, because Instantiate copies the active
        // state and a clone taken after the hide would start inactive.
        GameObject modelCopy = Instantiate(LoadPrefab.instance.modelParent.gameObject);
        LoadPrefab.instance.modelParent.gameObject.SetActive(false);//隐藏初始模型
        // A minY of 2.5 puts the copy at y -2.5, so with the parent at the origin the lowest
        // active model lands at y 0.
        modelCopy.transform.position = new Vector3(0, -minY, 0);
        modelCopy.transform.SetParent(arRoot.transform);
        // go3 keeps the AR root so CloseAR can destroy the copy.
        go3 = arRoot;
        foreach (var ui in oldui)
        {
            ui.SetActive(false);
        }
        // The first entry builds the AR prefab, and later entries reuse it.
        if (go == null)
        {
            go = Instantiate(ARPrefab);
            this.go3.transform.SetParent(GameObject.Find("ARModel").transform);
        }
        else
        {
            go.SetActive(true);
            Void3DUIScript.instance.ResetInit();
            // GameObject.Find skips inactive objects, so ARModel is switched on long enough to be
            // found and cleared, then switched off until OnStartMarkless shows it.
            Void3DUIScript.instance.Model.SetActive(true);
            if (Void3DUIScript.instance.Model.transform.childCount != 0)
            {
                // Only the first child is removed, and Destroy takes effect at the end of the
                // frame.
                Destroy(Void3DUIScript.instance.Model.transform.GetChild(0).gameObject);
            }
            this.go3.transform.SetParent(GameObject.Find("ARModel").transform);
            Void3DUIScript.instance.Model.SetActive(false);
        }
        MainCamera.SetActive(false);
        // Touch rotation of the main model stays off while in AR, and CloseAR turns it back on.
        TouchCtrl.instance.setRotation(false);
        mainUI.SetActive(false);
        ARUI.SetActive(true);
        LoadPrefab.instance.modelParent.gameObject.SetActive(false);
    }

    public void CloseAR()
    {
        Debug.Log("exitSubScene");
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "exitSubScene",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
        SceneManagement.instance.ClearCurrentSubScene();
        Debug.Log(go + " +++++++++++++++++++++++++++++++++++++++++++     " + go3);
        // DestroyImmediate removes the prefab at once, and go then compares equal to null under
        // Unity's equality, so the next clickAR instantiates ARPrefab again.
        DestroyImmediate(go);
        // Destroy is deferred, so the log on the next line can still print go3.
        Destroy(go3);
        Debug.Log(go + " +++++++++++++++++++++++++++++++++++++++++++     " + go3);
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "ARBack",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
        TouchCtrl.instance.setRotation(true);
        // The originals come back, because the AR copy lived only under go3.
        LoadPrefab.instance.modelParent.gameObject.SetActive(true);
        ARUI.SetActive(false);
        mainUI.SetActive(true);
        MainCamera.SetActive(true);
        foreach (var ui in oldui)
        {
            ui.SetActive(true);
        }
        ModelClickController.instance.SetClickActive(true);
        ShotManager.instance.RecoveryMainSceneShot();
    }

}
