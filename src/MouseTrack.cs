/*
 * Makes a trail effect follow the mouse while the left button is held, once Init has turned
 * drawing on. Update calls DrawEffect every frame while drawing is on. DrawEffect moves the effect
 * to the cursor and clears its trail one second after release. ClearlightPenRecord hides the
 * effect and turns drawing off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseTrack : MonoBehaviour
{
    private List<Vector3> mouseTrackPositions = new List<Vector3> { };//这是按鼠标时放入的每一个位置，用于画线
    public static MouseTrack instance;
    [Header("设置多远举例记录一个位置")]
    public float distanceOfPositions = 0.01f;
    [Header("获得LineRenderer组件")]
    public LineRenderer lineRenderer;
    public int num;
    Vector3 headPosition;
    Vector3 lastPosition;

    public float timedelay = 1;

    public float speed = 2;

    public float timecancle = 1.5f;

    int positionCount;
    public Camera c;
    Color lightPenColor;
    float lightPenWidth;
    bool isStartDraw = false;
    private float timers2;

    public GameObject SpecialEffects;
    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    public void Init()
    {
        isStartDraw = true;
        SpecialEffects.SetActive(true);
    }
    public IEnumerator stopParticles()
    {
        yield return new WaitForSeconds(timedelay);
    }




    private bool isfirst = false;
    private float timeer = 0;
    public void DrawEffect()
    {
        // On press, the trail is cleared and the object is moved while inactive, so the jump to
        // the new cursor point is not added to the trail.
        if (Input.GetMouseButtonDown(0))
        {
            SpecialEffects.GetComponent<TrailRenderer>().Clear();
            isfirst = false;
            SpecialEffects.SetActive(false);
            // The cursor's world point is shifted 5 units along -z and written as a local
            // position.
            SpecialEffects.transform.localPosition = c.ScreenToWorldPoint(Input.mousePosition)  - new Vector3(0,0,5);
            SpecialEffects.SetActive(true);
        }
        if (Input.GetMouseButton(0))
        {

            SpecialEffects.transform.localPosition = c.ScreenToWorldPoint(Input.mousePosition) - new Vector3(0, 0, 5);
            Debug.Log(SpecialEffects.transform.localPosition);
        }

        if(Input.GetMouseButtonUp(0))
        {
            isfirst = true;
        }

        if(isfirst)
        {
            // Counts seconds after release. At one second, the trail is cleared and counting
            // stops.
            timeer += Time.deltaTime;
            if(timeer>=1)
            {
                SpecialEffects.GetComponent<TrailRenderer>().Clear();
                timeer = 0;
                isfirst = false;
            }
        }
    }


    Coroutine tempCoroutine;
    // Update is called once per frame
    void Update()
    {
        if (isStartDraw)
            DrawEffect();
    }

    private void SetLineRendererPosition()
    {
    }

    /// <summary>
    /// 设置发光笔效果的颜色和宽度
    /// </summary>
    /// <param name="color"></param>
    /// <param name="width"></param>
    public void SetLightPenColorWidth(Color color, float width)
    {
        // Only a width of exactly 0.1f maps to 25, and every other width maps to 20.
        if (width == 0.1f)
            lightPenWidth = 25;
        else
            lightPenWidth = 20;
        this.lightPenColor = color;
    }

    /// <summary>
    /// 清除发光笔的痕迹
    /// </summary>
    public void ClearlightPenRecord()
    {
        stopParticles();
        SpecialEffects.SetActive(false);
        // With this off, Update stops calling DrawEffect until Init runs again.
        isStartDraw = false;
        SetLineRendererPosition();
    }
}
