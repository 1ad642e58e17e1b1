using UnityEngine;

public class AboutUs : MonoBehaviour
{
    public GameObject AboutUsPanel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
