/*
 * Drives an on-screen cursor that follows the pointer and picks 3D models by raycasting just above
 * it. PlayByButton and PlayByLongClick each show the cursor and set one of two flags. While a flag
 * holds, Update tracks the pointer, highlights the model under the cursor through SelectModel and
 * commits it through Select on release. LastModel and currentModel remember hovered models so the
 * one left behind can be restored to its selected, translucent or normal look. CloseCursor clears
 * both flags and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorMode : MonoBehaviour
{
    /// <summary>
    /// Screen-space shift added before raycasting, so the ray hits what lies 150 pixels above the
    /// pointer rather than what is under the finger.
    /// </summary>
    Vector3 offset = new Vector3(0,150);
    

    Model LastModel;

    Model currentModel;

    private bool  enable_play = false;

    private bool click_enable_play=false;


    void Start()
    {
       
    }

    //使用按钮点击 激活功能
    public void PlayByLongClick(){
      click_enable_play= true;
      gameObject.SetActive(true);
    }

    public void  PlayByButton(){
        enable_play = true;
        // Snaps the cursor to the pointer straight away, before Update first moves it.
        this.transform.position = Input.mousePosition ;
        gameObject.SetActive(true);
    }



    public void CloseCursor(){
        click_enable_play= false;
        enable_play = false;
        gameObject.SetActive(false);
        TouchCtrl.isCurMode = false;
    }

    private void Update()
    {
       
        //使用按钮模式
        if(enable_play){
            // Button mode tracks only while the button is held, whereas long-click mode below
            // tracks every frame.
            if(Input.GetMouseButton(0)){
                this.transform.position=Input.mousePosition;
                SelectModel();
            }

            if(Input.GetMouseButtonUp(0)){
                Select();
            }
        }

        //触摸任意点，点击模式选择
        if(click_enable_play)
        {
            this.transform.position=Input.mousePosition;
            SelectModel();
            if(Input.GetMouseButtonUp(0)){
                Select();
                // Long-click mode is one-shot: the first release commits the pick and closes the
                // cursor.
                CloseCursor();
            }

        }
        
    }


    // 当光标选中此模型时
    public void SelectModel()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition + offset);
        if (Physics.Raycast(ray, out hit))
        {
            Model model = hit.transform.GetComponent<Model>();
            if (model != null)
            {
                currentModel = model;
                if(LastModel == null)
                {
                    LastModel = model;
                }
                else
                {

                    // The model left behind is restored to the look its own flags call for, and
                    // being selected takes precedence over being translucent.
                    if(LastModel.isSeleted)
                    {
                        LastModel.BecomeHight();
                    }else
                    {
                        if (LastModel.isTranslucent)
                        {
                            LastModel.BecomeTranslucent();
                        }else{
                            LastModel.BecomeNormal();
                        }
                       
                    }
                    LastModel = currentModel;
                }
                model.BecomeMouseColor();
                ModelClickController.instance.SetModelInfo(model);
            }
        }else{

            if(currentModel != null)
            {
                 if(currentModel.isSeleted)
                {
                    currentModel.BecomeHight();
                }else{
                    if (currentModel.isTranslucent)
                    {
                        currentModel.BecomeTranslucent();
                    }
                    else
                    {
                        currentModel.BecomeNormal();
                    }
                }
            }
        }

    }

     public void Select()
     {
         if(currentModel != null)
         {
            ModelControll.instance.ChooseModel(currentModel);
            ModelClickController.instance.SetModelInfo(currentModel);
         }
        
     }

    private void OnDestroy()
    {
        if (currentModel != null)
        {
            currentModel.BecomeNormal();
        }
        if(LastModel != null)
        {
            LastModel.BecomeNormal();
        }
       
    }
}
