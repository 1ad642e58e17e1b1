/*
 * A sub-menu tab that owns a list of element objects. Its button click shows the selected sprite
 * and runs the callback set by InitData, and SetElementActive shows or hides all the elements
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationMenuItemUI : MonoBehaviour
{
    public GameObject ContentPanel { get; set; }

    public Button menuBtn;
    public Image menuSprite;

    public Sprite[] SP_array = new Sprite[2];

    public MenuItemData m_data;

    Action CallBack;

    public List<GameObject> Elements;

    void Start()
    {
        menuBtn.onClick.AddListener(() =>
        {
            OnClick();
        });
    }

    public void InitData(Action _CallBack, List<GameObject> _Elements = null)
    {
        this.CallBack = _CallBack;
        // Elements is null when no list is given; AddElements, CloseElements and SetElementActive
        // then throw.
        this.Elements = _Elements;
    }

    public void AddElements(GameObject obj)
    {
        Elements.Add(obj);
    }

    public void CloseElements()
    {
        for (int i = 0; i < Elements.Count; i++)
        {
            Elements[i].SetActive(false);
        }
    }

    public void SetElementActive(bool active)
    {
        for (int i = 0; i < Elements.Count; i++)
        {
            Elements[i].SetActive(active);
        }
        if (!active)
        {
            // SP_array[1] is the unselected look and SP_array[0] the selected one set in OnClick.
            menuSprite.sprite = SP_array[1];
        }
    }

    public void OnClick()
    {
        menuSprite.sprite = SP_array[0];
        CallBack.Invoke();
    }
    public void ResetSprite()
    {
        menuSprite.sprite = SP_array[1];
    }
}
