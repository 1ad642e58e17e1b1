/*
 * Makes the hide and alpha buttons mutually exclusive toggles whose selected state is stored only
 * in each button's Image color. Each click sends a scene message, and the colors change only
 * inside the callbacks passed with those messages. Selecting one button first sends the message
 * that undoes the other one if that one is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationMenuitemUIManager : MonoBehaviour
{
    public Button hideOtherMuscleBtn;//隐藏其他肌肉
    public Color selectColor = new Color(0.32f, 0.73f, 0.88f);//被选中按钮的颜色
    public Color normalColor = new Color(0.34f, 0.34f, 0.34f);//正常状态下颜色
    public Button alphaOtherMuscleBtn;//透明度

    void Start()
    {
        InitBtnClick();
    }

    /// <summary>
    /// 实现按钮的互斥功能
    /// </summary>
    public void InitBtnClick()
    {
        hideOtherMuscleBtn.onClick.AddListener(() =>
        {
            // Selected means the image color equals selectColor, so clicking a selected button
            // sends the undo message and returns.
            if (IsSelect(hideOtherMuscleBtn))//验证该按钮是否被选中
            {
                //显示其他肌肉
                UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationShowJR, "", () =>
                {
                    hideOtherMuscleBtn.GetComponent<Image>().color = normalColor;
                });
                return;
            }
            else
            {
                // The alpha state is undone before hiding, so both are never left selected.
                if (IsSelect(alphaOtherMuscleBtn))//验证透明度按钮是否被选中，如果选中，请求显示
                {
                    //取消透明
                    UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationUnalphaJR, "", () =>
                    {
                        alphaOtherMuscleBtn.GetComponent<Image>().color = normalColor;
                    });
                }
            }
            //隐藏其他肌肉
            UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationHideJR, "", () =>
            {
                // This button turns selected only when the hide message's callback runs.
                hideOtherMuscleBtn.GetComponent<Image>().color = selectColor;
            });

        });
        //透明度改变
        alphaOtherMuscleBtn.onClick.AddListener(() =>
        {
            if (IsSelect(alphaOtherMuscleBtn))
            {
                UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationUnalphaJR, "", () =>
                {
                    alphaOtherMuscleBtn.GetComponent<Image>().color = normalColor;
                });
                return;
            }
            else
            {
                // Mirrors the hide button: the hide state is undone first, then the alpha message
                // is sent.
                if (IsSelect(hideOtherMuscleBtn))//验证隐藏按钮是否被选中，如果选中，请求显示
                {
                    //显示其他肌肉
                    UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationShowJR, "", () =>
                    {
                        hideOtherMuscleBtn.GetComponent<Image>().color = normalColor;
                    });
                }
            }
            UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.AnimationAlphaJR, "", () => {
                alphaOtherMuscleBtn.GetComponent<Image>().color = selectColor;
            });
        });
    }
    /// <summary>
    /// 验证按钮是否被选中
    /// </summary>
    /// <param name="btnItem"></param>
    private bool IsSelect(Button btnItem)
    {
        return btnItem.GetComponent<Image>().color == selectColor;
    }
}
