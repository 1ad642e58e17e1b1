/*
 * Sizes a toast's background to fit its text, fades both out over two seconds, then runs the
 * callback and destroys the toast.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ToastHandler : MonoBehaviour
{
    public Image image;
    public Text text;

    public void InitToast(string str, Action callback)
    {
        text.text = str;

        int strLength = str.Length;//文字 长度 
        int lineWords = 1;
        int lineNum = 1;
        if (strLength > 10)
        {
            // Lines hold ten characters: 23 characters give 3 lines of 10, so the size is 600 by
            // 250, while 5 characters give 350 by 150.
            lineNum = (strLength + 9) / 10;
            lineWords = 10;
        }
        else
        {
            lineWords = strLength;
        }

        image.rectTransform.sizeDelta = new Vector2( 50 * lineWords+100,50 * lineNum + 100);

        FadeOut(callback);
    }

    public void FadeOut(Action callback)
    {
        image.DOFade(0f, 2).OnComplete(() =>
        {
            callback();
            Destroy(this.gameObject);
        });
        text.DOFade(0f, 2);
    }


    public void Move(float speed, int targetPos)
    {
        transform.DOLocalMoveY( targetPos * image.rectTransform.sizeDelta.y, speed);
    }

}
