/*
 * Keeps one loading overlay under Parent and shows or hides it. GetInstance returns the instance
 * registered in Awake, and the last one to wake wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager Instance;
    /// <summary>
    /// 弹窗物体预设
    /// </summary>
    public GameObject LoadingPrefab;
    /// <summary>
    /// 弹窗物体生成后自动给它赋值
    /// </summary>
    private GameObject loadingwin;

    public Transform Parent;

    void Start()
    {
       
    }

    public static  LoadingManager GetInstance()
    {
        return Instance;
    }

    private void Awake()
    {
        Instance = this;
 

    }
    /// <summary>
    /// 弹出提示，参数:提示字符
    /// </summary>
    public void CreatLoading(string str)
    {
     
        loadingwin = GameObject.Instantiate(LoadingPrefab, Parent.transform.position, Parent.transform.rotation, Parent); //找到似乎生成对象								

        loadingwin.SetActive(false);          
    }

    public void Loading (  bool flag , string str = "加载中...")
    {
        // Each call destroys the current overlay and builds a fresh one from the prefab, so only
        // one exists at a time; its first child's Text shows str.
        Destroy (loadingwin); 
        loadingwin= GameObject.Instantiate(LoadingPrefab,Parent.transform.position, Parent.transform.rotation, Parent); //找到似乎生成对象								

        loadingwin.transform.GetChild(0).GetComponent<Text>().text= str;

        loadingwin.SetActive(flag);

    }

    private void Update()
    {
       

    }
}
