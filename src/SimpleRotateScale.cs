/*
 * Turns touch input into rotation and uniform scaling of a model, but only on frames where
 * GetMouseButton(0) reports pressed. A one-finger drag spins the model's first child about world Y
 * by the horizontal movement since the last frame. A two-finger pinch compares the finger spacing
 * with the previous sample and multiplies or divides the scale by scaleSpeed. The position fields
 * carry the previous sample between frames.
 */
using UnityEngine;


public class SimpleRotateScale : MonoBehaviour
{
    private Vector2 oldPos1;
    private Vector2 oldPos1one;
    private Vector2 oldPos2;
    /// <summary>
    /// Factor applied for each frame a finger moves: a scale of 1 becomes 1.025 when growing and
    /// about 0.9756 when shrinking.
    /// </summary>
    public float scaleSpeed = 1.025f;    //缩放速度
    /// <summary>
    /// Negative, so dragging right turns the model the other way: a 20 px drag with deltaTime 0.02
    /// gives 20 * -10 * 0.02 = -4 degrees.
    /// </summary>
    public float xSpeed = -10;
    public Transform model;
    public bool isHuawei;

    private Vector2 temPos1one;

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    temPos1one = Input.GetTouch(0).position;
                    Debug.Log("TEMPOSLONE:"+temPos1one);
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector2 temPos1 = Input.GetTouch(0).position;
                    Debug.Log("temPos1:" + temPos1+"temPos1one"+temPos1one);
                    float value = ((temPos1.x - temPos1one.x) * xSpeed) * Time.deltaTime;
                    Debug.Log(value); 
                    model.GetChild(0).Rotate(new Vector3(0, value, 0), relativeTo: Space.World);
                    // The stored position moves on each frame, so the next delta counts only new
                    // movement.
                    temPos1one = Input.GetTouch(0).position;
                }
            }
            else if (Input.touchCount == 2)
            {
                // A new pinch starts from where its fingers come down.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    this.oldPos1 = Input.GetTouch(0).position;
                    this.oldPos2 = Input.GetTouch(1).position;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 newPos1 = Input.GetTouch(0).position;
                    Vector2 newPos2 = Input.GetTouch(1).position;

                    // The fields hold the last pair seen in this pinch.
                    if (isEnLarge(this.oldPos1, this.oldPos2, newPos1, newPos2))
                    {
                        // Only the x scale is read, and it is written to all three axes, so any
                        // non-uniform scale becomes uniform after the first pinch step.
                        float endValue = this.model.transform.localScale.x * scaleSpeed;
                        this.model.transform.localScale = new Vector3(endValue, endValue, endValue);

                    }
                    else
                    {
                        float endValue = this.model.transform.localScale.x / scaleSpeed;
                        this.model.transform.localScale = new Vector3(endValue, endValue, endValue);
                    }
                    this.oldPos1 = newPos1;
                    this.oldPos2 = newPos2;
                }
            }
        }

    }
    /// <summary>
    /// Compares the straight-line spacing of the two fingers before and after. For example, 100 px
    /// apart before and 110 after returns true, and equal spacing counts as shrinking.
    /// </summary>
    bool isEnLarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置，与本次触摸两点的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //放大手势  
            return true;
        }
        else
        {
            //缩小手势  
            return false;
        }
    }
}
