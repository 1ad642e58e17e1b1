/*
 * Copies LoadPrefab's percentage into the slider and its label each frame, so 0.5 shows as "50%".
 * Once the slider reaches 0.98 it calls MainRoot.Instance.ToLoginView, and keeps calling it every
 * frame while the panel updates.
 */
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.SceneManagement;

public class LoadingPanel_PC : BasePanel
{

    public Image firstPageImg;

    public Slider slider;
    public Text sliderValue;

    /**
     * 获取百分比值
     */
    public void GetLoadingValue()
    {
        slider.value = LoadPrefab.instance.Percent;
        sliderValue.text = slider.value.ToString("0%");
    }


    private void Update()
    {
        if (slider.value < 0.98f)
        {
            GetLoadingValue();
        }
        else
        {
            MainRoot.Instance.ToLoginView();
        }
    }
}
