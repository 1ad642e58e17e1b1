using UnityEngine;

public class HeZuo : MonoBehaviour
{
    public GameObject HeZuoPanel;
    public BrowserController browserController;
    // Start is called before the first frame update
    void Start()
    {
        browserController.SetWebUrl("http://portal.example/html/#/recruting");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
