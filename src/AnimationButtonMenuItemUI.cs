/*
 * One row of the animation list that can expand and collapse a set of related objects placed under
 * it. Until SetRelationContent supplies those objects, a click only rotates the switch icon and
 * runs the stored callback. After that, clicks hide every related object, or restore each one to
 * the active state that RefrashRelationStage last recorded under its name. Clear and Close destroy
 * the related objects, and Close also destroys the row itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationButtonMenuItemUI : MonoBehaviour
{
    public Image animImage;
    public Text animLabel;
    public Image switchImage;
    List<GameObject> m_relation_list = new List<GameObject>();
    public Image SplitLine;
    public string anim_no;
    Dictionary<string, object> m_data;

    Action CallBack;

    private ButtonMenuItemData m_Data;

    bool isCreate = false;
    bool isActive = true;//点击切换
    /// <summary>
    /// Keyed by GameObject name, so objects that share a name share one entry, and the last one
    /// recorded wins.
    /// </summary>
    Dictionary<string, bool> relationModelStage = new Dictionary<string, bool>();
    public void SetRelationContent(List<GameObject> relation_list)
    {
        // Keeps the caller's list instance rather than a copy, so Clear later empties that same
        // list.
        m_relation_list = relation_list;
        switchImage.gameObject.SetActive(true);
        relationModelStage.Clear();
        RefrashRelationStage();
        isCreate = true;
    }

    public void InitData(Action _CallBack)
    {
        this.CallBack = _CallBack;
    }

    public void InitData(ButtonMenuItemData _data)
    {
        this.m_Data = _data;
        animLabel.text = _data.text_str;

        anim_no = _data.Content;
    }

    public void SetSprite()
    {
        StartCoroutine(ZalmelioCommon.Zalmelio_DirFiles.DownloadImage(this.m_Data.iamge_url, tex2 =>
        {
            animImage.sprite = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
            animImage.color = new Color(1, 1, 1, 1);
        }));
    }

    public void SetActiveRelationActive(bool active)
    {
        if (!active)
        {
            m_relation_list.ForEach((GameObject temp) =>
                    {
                        temp.SetActive(false);
                    }
                );
        }
        else
        {
            // Every object's name must already be in relationModelStage, or the dictionary lookup
            // throws.
            m_relation_list.ForEach((GameObject temp) =>
                    {
                        temp.SetActive(relationModelStage[temp.name]);
                    }
                );
        }
        // The switch icon points at 90 degrees while expanded and 180 while collapsed.
        switchImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, active ? 90 : 180);
        this.isActive = active;
    }

    public void RefrashRelationStage()
    {
        m_relation_list.ForEach((GameObject temp) =>
        {
            // Records each object's current activeSelf so that re-expanding restores exactly what
            // is visible now.
            if (this.relationModelStage.ContainsKey(temp.name))
                this.relationModelStage[temp.name] = temp.activeSelf;
            else
                this.relationModelStage.Add(temp.name, temp.activeSelf);
        });
    }

    public void OnClick()
    {
        if (isCreate)
        {
            SetActiveRelationActive(!isActive);
        }
        else
        {
            //外部拉起按钮列表
            switchImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
            CallBack?.Invoke();
        }
    }
    /// <summary>
    /// 摧毁数据
    /// </summary>
    public void Clear()
    {
        isCreate = false;
        if (switchImage == null)
        {
            Debug.LogError("error destroy ");
        }
        else
        {
            switchImage.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_relation_list.Count; i++)
        {
            // Destroys the related objects themselves, not only the references held here.
            Destroy(m_relation_list[i]);
        }
        m_relation_list.Clear();
    }

    public void Close()
    {
        Clear();
        Destroy(gameObject);
    }
}
