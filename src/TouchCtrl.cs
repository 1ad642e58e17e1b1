using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns and zooms the anatomy. mMoveObject carries the models (its child 0 is the pivot the model
/// root hangs under): a drag with the left mouse button or one finger turns it around the rotate
/// centre (the chosen model, else mMoveObject's origin); a two-finger pinch scales it (the mouse
/// wheel: ChangeScale). Presses that start on UI are left to the UI.
/// </summary>
public class TouchCtrl : MonoBehaviour
{
    public static TouchCtrl instance;

    /// <summary>
    /// True while the cursor tool picks models; turning waits meanwhile.
    /// </summary>
    public static bool isCurMode;

    public GameObject mMoveObject;

    public float rotateSpeed = 0.3f;//每像素旋转角度

    private bool canRotate = true;
    private Model rotateCenter;
    private float rotateDistance = -4.5f;
    private bool isDrag;
    private Vector3 lastMousePosition;
    private float lastPinch;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.touchCount == 2)
        {
            isDrag = false;
            float pinch = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            if (lastPinch > 0 && pinch > 0)
            {
                Zoom(pinch / lastPinch);
            }
            lastPinch = pinch;
            return;
        }
        lastPinch = 0;
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                isDrag = !IsOverUI(touch.fingerId);
            }
            else if (touch.phase == TouchPhase.Moved && isDrag)
            {
                Rotate(touch.deltaPosition);
            }
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isDrag = !IsOverUI(-1);
            lastMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0) && isDrag)
        {
            Rotate(Input.mousePosition - lastMousePosition);
            lastMousePosition = Input.mousePosition;
        }
    }

    private bool IsOverUI(int pointerId)
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(pointerId);
    }

    private void Rotate(Vector2 delta)
    {
        if (!canRotate || isCurMode || delta == Vector2.zero)
        {
            return;
        }
        Vector3 center = rotateCenter != null ? rotateCenter.transform.position : mMoveObject.transform.position;
        mMoveObject.transform.RotateAround(center, Vector3.up, -delta.x * rotateSpeed);
        mMoveObject.transform.RotateAround(center, Vector3.right, delta.y * rotateSpeed);
    }

    /// <summary>
    /// Scales by factor; the sign of each axis (TimeLineController mirrors x) is kept.
    /// </summary>
    private void Zoom(float factor)
    {
        if (factor <= 0)
        {
            return;
        }
        mMoveObject.transform.localScale *= factor;
    }

    /// <summary>
    /// The model to turn around, null for mMoveObject's origin.
    /// </summary>
    public void SetChangeRotateCenter(Model model)
    {
        rotateCenter = model;
    }

    /// <summary>
    /// Hangs the model root under the pivot and puts the turning centre at distance z in front of
    /// the camera (applied by ResetObject).
    /// </summary>
    public void SetTransformRotateAround(Transform target, float z)
    {
        Transform pivot = mMoveObject.transform.GetChild(0);
        if (target.parent != pivot)
        {
            target.SetParent(pivot, false);
        }
        rotateDistance = z;
    }

    /// <summary>
    /// Back to the start pose: no turn, scale 1, centre at the rotate distance.
    /// </summary>
    public void ResetObject()
    {
        mMoveObject.transform.position = new Vector3(0, 0, rotateDistance);
        mMoveObject.transform.rotation = Quaternion.identity;
        mMoveObject.transform.localScale = Vector3.one;
        Transform pivot = mMoveObject.transform.GetChild(0);
        pivot.localPosition = Vector3.zero;
        pivot.localRotation = Quaternion.identity;
    }

    public void setRotation(bool active)
    {
        canRotate = active;
        isDrag = false;
    }
}
