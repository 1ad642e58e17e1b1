/*
 * Zooms a target object in or out about the point under the cursor on a BG-tagged collider, on
 * each frame the mouse wheel turns. Update calls the wheel handler, which raycasts from the camera
 * and records an anchor (object position and x scale) when the hit point changes. It then rescales
 * the object by a fixed percentage and shifts it so the zoom centres on that point.
 */
using UnityEngine;

public class ChangeScale : MonoBehaviour
{
    public GameObject mMoveObject;
    public Camera camera;
    //你想让背景放大的速度，在Inspector面板可调
    public float ZoomSpeed = 1;

    Vector3 point = new Vector3();//放大中心点
    Vector3 pos = new Vector3();//开始缩放时物体的位置
    /// <summary>
    /// X scale recorded with pos; each step's scale change is divided by it.
    /// </summary>
    float scale;

    void Start()
    {

    }

    void Update()
    {
        MouseRollWheel();
    }

    //放大缩小功能
    public void MouseRollWheel()
    {
        //放大
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {

            //找到鼠标点击在背景上的位置做为放大的中心点
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            // If no BG-tagged collider is hit, vec stays zero and the world origin becomes the
            // zoom centre.
            Vector3 vec = Vector3.zero;
            vec.z = 0;
            //发射一条射线，与背景上的碰撞体相检测判断，找到点击的位置，从而获得该位置的坐标作为放大的中心点。
            //我的背景图片是UI，必须添加碰撞体，否则找不到碰撞体的位置；
            foreach (RaycastHit hit in Physics.RaycastAll(ray))
            {
                // The first hit tagged BG wins; other colliders along the ray are ignored.
                if (hit.transform.tag == "BG")
                {
                    vec = hit.point;
                    break;
                }
            }

            //如果发射线检测到的中心店有变化时，从新计算。
            if (point != vec)
            {
                //获取中心点
                pos = mMoveObject.transform.position;
                point = vec;
                scale = mMoveObject.transform.localScale.x;
            }

            //放大
            vec.z = 0; //为了计算需要设置鼠标点击的在Z轴的坐标为0；
            vec -= pos;//计算出距离
            float _scaleX = mMoveObject.transform.localScale.x;
            Debug.Log(vec);
            // ZoomSpeed is a percentage: 1 grows the scale by 1% per frame the wheel turns.
            mMoveObject.transform.localScale *= (1 + ZoomSpeed * 0.01f);//改编自己身大小
            float scaleX = mMoveObject.transform.localScale.x;

            // With anchor scale 1, growing 1 to 1.01 gives -0.01, and an offset of (2,0,0) moves
            // the object by (-0.02,0,0), keeping the point near the cursor.
            _scaleX -= scaleX;
            //计算鼠标点击放大的比例
            _scaleX /= scale;//每次放大的倍数都用最开始的大小来计算，scale
            vec *= _scaleX;
            mMoveObject.transform.position += vec;
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            //找到鼠标点击在背景上的位置做为缩小的中心点
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Vector3 vec = Vector3.zero;
            vec.z = 0;
            //发射一条射线，与背景上的碰撞体相检测判断，找到点击的位置，从而获得该位置的坐标作为缩小的中心点。
            //我的背景图片是UI，必须添加碰撞体，否则找不到碰撞体的位置；
            foreach (RaycastHit hit in Physics.RaycastAll(ray))
            {
                if (hit.transform.tag == "BG")
                {
                    vec = hit.point;
                    break;
                }
            }

            //如果发射线检测到的中心店有变化时，从新计算。
            if (point != vec)
            {
                //获取中心点
                pos = mMoveObject.transform.position;
                point = vec;
                scale = mMoveObject.transform.localScale.x;
            }

            //缩小
            vec -= pos;//计算出距离
            {
                float _scaleX1 = mMoveObject.transform.localScale.x;
                // ZoomSpeed of 100 or more makes this factor zero or negative.
                mMoveObject.transform.localScale *= (1 - ZoomSpeed * 0.01f);//改编自己身大小
                {

                    float scaleX1 = mMoveObject.transform.localScale.x;

                    // Old minus new is positive here, so the object moves toward the point.
                    _scaleX1 -= scaleX1;
                    //计算鼠标点击缩小的比例
                    _scaleX1 /= scale;//每次缩小的倍数都用最开始的大小来计算，scale
                    vec *= _scaleX1;
                    mMoveObject.transform.position += vec;
                }
            }
        }

    }
}
